// Stand-in for the UniLocalNotification plugin, written for this project:
// nothing is scheduled; registered notifications are kept in a list.
using System.Collections.Generic;

public static class UniLocalNotification
{
    public class Notification
    {
        public int Seconds;
        public string Title;
        public string Message;
    }

    public static readonly List<Notification> Registered = new List<Notification>();

    public static void Initialize() => UnityEngine.Debug.Log("[Notification] Initialize");

    public static void Register(int seconds, string title, string message)
    {
        Registered.Add(new Notification { Seconds = seconds, Title = title, Message = message });
        UnityEngine.Debug.Log("[Notification] Register in " + seconds + "s: " + title + " / " + message);
    }
}
