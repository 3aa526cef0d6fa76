/*
 * Sends a score to the one leaderboard and, only if that succeeds, loads its scores and copies the
 * local user's rank into Rank. Both calls answer through callbacks, so Rank changes later, and it
 * keeps its old value if the user is not listed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// ランキング(リーダーボード)とのやりとり
/// </summary>
public static class RankingUtility
{
    private const string LeaderboardId = "tsumiki_total_stars";

    // リーダーボードでの自分の順位
    public static int Rank = 0;

    /// <summary>スコアを送り、送れたら自分の順位を読み直す</summary>
    public static void ReportScore(int score)
    {
        Social.ReportScore(score, LeaderboardId, success =>
        {
            if (!success) return;
            Social.LoadScores(LeaderboardId, scores =>
            {
                foreach (IScore s in scores)
                {
                    if (s.userID == Social.localUser.id) Rank = s.rank;
                }
            });
        });
    }

    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
