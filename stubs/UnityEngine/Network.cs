// Stand-in for UnityWebRequest (UnityEngine.Networking) and the leaderboard service behind
// UnityEngine.Social, written for this project. Requests are real HTTP GETs, made when sent;
// reported scores are kept on this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; private set; }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        /// <summary>
        /// Blocks until the response arrives or 10 seconds pass, and the operation it returns is
        /// already done; Unity's Send returns at once and the request finishes over later frames.
        /// </summary>
        public UnityWebRequestAsyncOperation Send()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        // Send keeps no connection open, so there is nothing more to release.
        public void Dispose() { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class User : ILocalUser
        {
            public string id => Environment.UserName;
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public static ILocalUser localUser { get; } = new User();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            scores[localUser.id] = Math.Max(score, scores.TryGetValue(localUser.id, out long best) ? best : 0);
            Debug.Log("[Social] " + board + ": " + localUser.id + " reports " + score);
            callback?.Invoke(true);
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            boards.TryGetValue(board, out var scores);
            var ranked = (scores ?? new Dictionary<string, long>()).OrderByDescending(s => s.Value)
                .Select((s, i) => (IScore)new Score { userID = s.Key, value = s.Value, rank = i + 1 });
            callback(ranked.ToArray());
        }

        public static void ShowLeaderboardUI() => Debug.Log("[Social] ShowLeaderboardUI");
    }
}
