/*
 * Tests play on stage 1 of level 1, reached through Game.ToStage(1, 1). Taps turn tray blocks and
 * drags drop them, and landing every block clears the stage. The tests also follow stars, saved
 * counts, ad rectangles and the fail and retry path. Pointer commands come from Game's helpers,
 * which map a world point (x, y) to screen pixels 540 + 192x and 960 + 192y.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    static Transform Block(int slot) => GameObject.Find("block_" + slot + "(Clone)").transform;

    [Fact]
    public void ATapTurnsATrayBlockBy45Degrees()
    {
        Game.ToStage(1, 1);
        // Tap(0) presses and releases at Slot(0), world (-2, -2.5), which is screen (156, 480);
        // each tap adds 45 degrees and leaves the block in its slot.
        Game.Tap(0);
        Assert.Equal(45f, Block(0).localEulerAngles.z, 3);
        Assert.Contains("block_0(Clone) plays se_rotation", Game.Log.ToString());
        Game.Tap(0);
        Assert.Equal(90f, Block(0).localEulerAngles.z, 3);
        Assert.Equal(new Vector3(-2f, -2.5f, 1f), Block(0).position);
    }

    [Fact]
    public void ABlockDroppedBelowTheLineOrOntoAnotherReturnsAndALandedOneCounts()
    {
        Game.ToStage(1, 1);
        // Screen y 300 is world y (300 - 960) / 192 = -3.44, and a drop this low is refused: the
        // block goes back to its slot, shrunk to 0.95 and unturned.
        Game.Run("press " + Game.Slot(0), "move 540 300", "wait 0.1", "release 540 300", "wait 1");
        Assert.Equal(new Vector3(-2f, -2.5f, 1f), Block(0).position);
        Assert.Equal(new Vector3(0.95f, 0.95f), Block(0).localScale);
        Assert.Equal(0f, Block(0).localEulerAngles.z, 3);

        // Drop releases 342.857 px, about 1.79 units, below its target, here at screen (540,
        // 1001.1); the block lands at y 1.065 and rests as physicsStill.
        Game.Drop(0, 0, 2);
        Assert.Equal(new Vector3(0, 1.065f, 0), Block(0).position);
        Assert.Equal(blockobject.status.physicsStill, Block(0).GetComponent<blockobject>().currentStatus);
        Assert.Contains("block_0(Clone) plays se_put", Game.Log.ToString());
        Assert.False(Game.Get<createBlock>("createBlock").isClear);

        // Block 1, dropped onto block 0, goes back to slot 1 with status none, and the timer
        // sprite stays hidden.
        Game.Drop(1, 0, 1.3f);
        Assert.Equal(new Vector3(-0.66f, -2.5f, 1f), Block(1).position);
        Assert.Equal(blockobject.status.none, Block(1).GetComponent<blockobject>().currentStatus);
        Assert.False(GameObject.Find("timer").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void LandingEveryBlockClearsTheStageSavesTheStarsAndReportsTheScore()
    {
        Game.ToStage(1, 1);
        Game.ClearFirstStage();
        createBlock game = Game.Get<createBlock>("createBlock");
        Assert.True(game.isClear);
        Assert.True(GameObject.Find("frame_screenshot").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1f, GameObject.Find("base_popup").GetComponent<SpriteRenderer>().color.a, 3);
        Assert.True(Game.Get<Text>("clear_text").enabled);
        Assert.Equal(new Vector3(0.9f, 0.9f), GameObject.Find("icon_star_on_3").transform.localScale);
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_1_1_KEY"));
        Assert.Equal(3, GlobalParams.TotalGetStars);
        Assert.Equal(1, RankingUtility.Rank);
        // A tap at the screen centre after the clear leads to the Result scene, where the rank
        // text now reads 1.
        Game.Run("press 540 960", "release 540 960", "wait 1");
        Assert.Equal("Result", Game.Scene);
        Assert.True(ResultManager.IsClear);
        Assert.Equal("1", Game.Get<Text>("stagerankText").text);
    }

    [Fact]
    public void StarsGoAtTheTablesTimesAndOnlyTheBestCountIsKept()
    {
        Game.ToStage(1, 1);
        Game.Tap(0);
        // After 17.5 s the third star is gone, and after 16 s more (33.5 s in all) the second one
        // is too, so this late clear stores 1.
        Game.Run("wait 17.5");
        Assert.Equal(new Vector3(0, 0), GameObject.Find("StarImage3").transform.localScale);
        Assert.Equal(Vector3.one, GameObject.Find("StarImage2").transform.localScale);
        Game.Run("wait 16");
        Assert.Equal(new Vector3(0, 0), GameObject.Find("StarImage2").transform.localScale);
        Game.ClearFirstStage();
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_1_1_KEY"));
        Assert.Equal(new Vector3(0, 0), GameObject.Find("icon_star_on_2").transform.localScale);

        Game.Run("load game", "wait 1");
        // A quick replay stores 3, and the total stays 3 rather than 4, because the stage's best
        // count replaces its old one.
        Game.ClearFirstStage();
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_1_1_KEY"));
        Assert.Equal(3, GlobalParams.TotalGetStars);

        Game.Run("load game", "wait 1");
        Game.Tap(0);
        // A slow run after that still leaves 3 stored, so a lower count never overwrites the best.
        Game.Run("wait 17");
        Game.ClearFirstStage();
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_1_1_KEY"));
        Assert.Equal(3, GlobalParams.TotalGetStars);
    }

    [Fact]
    public void TheGameRectangleComesAfterTheSetNumberOfClearsAndItsCloseButtonLeaves()
    {
        Game.ToStage(1, 1);
        // With the count set to 2, the first clear shows no rectangle and the second one does.
        GlobalParams.DispGameRectangleCount = 2;
        Game.ClearFirstStage();
        Assert.False(Game.Get<createBlock>("createBlock").isRectangle);
        Game.Run("load game", "wait 1");
        Game.ClearFirstStage();
        Assert.True(Game.Get<createBlock>("createBlock").isRectangle);
        Game.Run("wait 1.5");
        Assert.True(admob.gameRectangle.IsShown);
        Assert.Equal(new Vector3(1, 1), GameObject.Find("CloseButton").transform.localScale);
        // While the rectangle is up, a tap at the centre keeps the game scene; only CloseButton
        // hides the ad and goes to Result.
        Game.Run("press 540 960", "release 540 960", "wait 1");
        Assert.Equal("game", Game.Scene);
        Game.Run("click CloseButton", "wait 1");
        Assert.False(admob.gameRectangle.IsShown);
        Assert.Equal("Result", Game.Scene);

        // With the AdMob flag off, two more clears leave ADGUnityGameRectSDK not shown, and
        // CloseButton still leads to Result.
        GlobalParams.IsGameRectangleAdmob = false;
        Game.Run("load game", "wait 1");
        Game.ClearFirstStage();
        Game.Run("load game", "wait 1");
        Game.ClearFirstStage();
        Game.Run("wait 1.5");
        Assert.False(ADGUnityGameRectSDK.IsShown);
        Game.Run("click CloseButton", "wait 1");
        Assert.Equal("Result", Game.Scene);
    }

    [Fact]
    public void ABlockOffTheSideEndsInAFailAndRetryRestartsTheStage()
    {
        Game.ToStage(1, 1);
        // Tap(1) turns block 1, and Retry reloads the game, so the block is back at 0 degrees and
        // the timer reads 0.0s.
        Game.Tap(1);
        Game.Run("click RetryButton", "wait 1");
        Assert.Equal("game", Game.Scene);
        Assert.Equal(0f, Block(1).localEulerAngles.z, 3);
        Assert.Equal("0.0s", Game.Get<Text>("TimerText").text);

        // A block dropped at world x 2.6, off the side, fails the stage: the fail sound plays,
        // Result opens with IsClear false, and no stars are stored.
        Game.Drop(0, 2.6f, 2);
        Assert.Contains("createBlock plays se_failed", Game.Log.ToString());
        Game.Run("wait 1");
        Assert.Equal("Result", Game.Scene);
        Assert.False(ResultManager.IsClear);
        Assert.Equal(0, PlayerPrefs.GetInt("LEVEL_1_1_KEY"));
    }
}
