/*
 * Covers PlayData saving through PlayerPrefs and the GodTouch input wrapper, which is fed by the
 * harness's press, move and release commands. The save test clears the singleton's cached instance
 * by reflection, so the next Instance access has to read back from storage. The touch tests load
 * GodTouchesDemo and check phase, position and delta frame by frame, then the demo's drag-and-snap
 * object and its click, long-press and drag detector.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class TouchAndSaveTests
{
    [Fact]
    public void PlayDataIsSavedLoadedAndReset()
    {
        Game.Start();
        PlayData.Instance.playerName = "tsumu";
        PlayData.Instance.experience = 12;
        PlayData.Instance.stages.Add(new PlayData.Stage());
        PlayData.Instance.Save();
        // Save stores the object as JSON under the PlayData key.
        Assert.Contains("\"playerName\":\"tsumu\"", PlayerPrefs.GetString("PlayData"));

        // Nulling the private static field and reloading PlayerPrefs forces Instance to be rebuilt
        // from the saved JSON.
        typeof(SavableSingleton<PlayData>).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        PlayerPrefs.Reload();
        Assert.Equal("tsumu", PlayData.Instance.playerName);
        Assert.Equal(12, PlayData.Instance.experience);
        Assert.Single(PlayData.Instance.stages);

        // Reset deletes the key and leaves an empty name and no stages.
        PlayData.Instance.Reset();
        Assert.False(PlayerPrefs.HasKey("PlayData"));
        Assert.Equal(string.Empty, PlayData.Instance.playerName);
        Assert.Empty(PlayData.Instance.stages);
    }

    [Fact]
    public void GodTouchGivesThePhasesAndDeltasOfTheMouse()
    {
        Game.Start();
        Game.Run("load GodTouchesDemo", "press 100 200");
        Assert.Equal(GodPhase.Began, GodTouch.GetPhase());
        Assert.Equal(new Vector3(100, 200), GodTouch.GetPosition());
        // The first frame of a press has zero delta.
        Assert.Equal(Vector3.zero, GodTouch.GetDeltaPosition());
        Game.Run("move 110 205");
        Assert.Equal(GodPhase.Moved, GodTouch.GetPhase());
        Assert.Equal(new Vector3(10, 5), GodTouch.GetDeltaPosition());
        // A second read with no further movement gives zero, so each delta is reported once.
        Assert.Equal(Vector3.zero, GodTouch.GetDeltaPosition());
        Game.Run("release 110 205");
        Assert.Equal(GodPhase.Ended, GodTouch.GetPhase());
        Game.Run("wait 0.1");
        // One frame after Ended the phase is back to None and the position to zero.
        Assert.Equal(GodPhase.None, GodTouch.GetPhase());
        Assert.Equal(Vector3.zero, GodTouch.GetPosition());
    }

    [Fact]
    public void DemoDragsAndSnapsBackButLeavesPressesOnTheDetectorAlone()
    {
        Game.Start();
        Game.Run("load GodTouchesDemo", "wait 0.1");
        Transform move = GameObject.Find("Move").transform;
        Game.Run("press 100 100", "move 200 300");
        Assert.Equal(new Vector3(200, 300), move.position);
        Game.Run("release 200 300");
        // On release Move snaps back to 540, 400.
        Assert.Equal(new Vector3(540, 400), move.position);

        // A click, a 0.6 s long press and a drag on the detector leave Move in place; the detector
        // runs only during the drag and logs the three gestures in order.
        Game.Run("press 540 1400", "release 540 1400");
        Game.Run("press 540 1400", "wait 0.6", "release 540 1400");
        Game.Run("press 540 1400", "move 600 1450");
        Assert.Equal(new Vector3(540, 400), move.position);
        Assert.True(Game.Get<GodTouches.ClickLongPressDrag>("ClickLongPressDrag").IsRunning);
        Game.Run("release 600 1450");
        Assert.False(Game.Get<GodTouches.ClickLongPressDrag>("ClickLongPressDrag").IsRunning);
        Assert.Contains("Click\nLongPress\nDrag\n", Game.Log.ToString().Replace("\r", ""));
    }
}
