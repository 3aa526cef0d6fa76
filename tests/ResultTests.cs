/*
 * Drives the Result scene through the Game harness and checks what it shows for a clear or a fail,
 * which ads appear, the popup offered after some stages, and where the Next and Share buttons
 * lead. Tests reach Result either by really clearing stage 1 of level 1 or through ToResult, which
 * writes the static ResultManager fields before loading the scene. Several tests reload Result
 * many times, so the counters and PlayerPrefs kept between loads decide each outcome. DialogShown
 * is the single popup check, used for both the shown and the hidden cases.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// Goes back to the title first, then sets the clear flag, level and stage before the load, so
    /// the newly loaded scene sees them; the 0.1 s wait lets the scene start before any assertion.
    /// </summary>
    static void ToResult(bool clear, int level, int stage)
    {
        Game.ToTitle();
        ResultManager.IsClear = clear;
        ResultManager.CurrentLevel = level;
        ResultManager.CurrentStage = stage;
        Game.Run("load Result", "wait 0.1");
    }

    /// <summary>
    /// Counts the popup as shown only when both its backdrop and its Yes button are enabled, so a
    /// half-open state reads as hidden.
    /// </summary>
    static bool DialogShown() => Game.Get<Image>("base_popup").enabled && Game.Get<Button>("ReleaseYesButton").enabled;

    [Fact]
    public void AClearShowsItsLabelSoundAndAdAndAFailShowsTheRetryArt()
    {
        Game.ToStage(1, 1);
        Game.ClearFirstStage();
        // A tap at the screen centre and a one-second wait move from the cleared stage to Result.
        Game.Run("press 540 960", "release 540 960", "wait 1");
        Assert.Equal("STAGE 1", Game.Get<Text>("StageNumberText").text);
        // A clear leaves result_image without a sprite, while the fail below sets img_faild.
        Assert.Null(Game.Get<Image>("result_image").sprite);
        Assert.Contains("ResultManager plays se_clear", Game.Log.ToString());
        Assert.Contains("ResultBGM plays bgm_result", Game.Log.ToString());
        Assert.True(admob.resultRectangle.IsShown);
        Assert.False(DialogShown());

        // A fail swaps in the retry art for the Next button.
        ToResult(false, 2, 4);
        Assert.Equal("img_faild", Game.Get<Image>("result_image").sprite.name);
        Assert.Equal("btn_retry_large", Game.Get<Image>("NextButton").sprite.name);
        // The clear logged se_clear above, so for this to hold the log must be emptied between the
        // two loads.
        Assert.DoesNotContain("se_clear", Game.Log.ToString());
    }

    [Fact]
    public void TheResultInterstitialAndTheAdgRectangleFollowTheirCounts()
    {
        // The ToResult load counts as the first: the second load shows neither the ADG rectangle
        // nor an interstitial, and the third shows both, with one interstitial in total.
        ToResult(true, 1, 1);
        // With the result rectangle moved off Admob, ADGUnityRectSDK is the one that shows.
        GlobalParams.IsResultRectangleAdmob = false;
        Game.Run("load Result", "wait 0.1");
        Assert.False(ADGUnityRectSDK.IsShown);
        Assert.Equal(0, InterstitialAd.ShowCount);
        Game.Run("load Result", "wait 0.1");
        Assert.True(ADGUnityRectSDK.IsShown);
        Assert.Equal(1, InterstitialAd.ShowCount);
    }

    [Fact]
    public void TheReviewDialogShowsOnceAfterStageFourOfLevelsThreeToSixAndYesReleasesTheNextLevel()
    {
        // Stage 4 itself opens no popup; every case below that opens it uses stage 5 or 6.
        ToResult(true, 3, 4);
        Assert.False(DialogShown());
        // Levels 2 and 7 lie just outside 3 to 6, and level 3 is tried as a fail, so none of these
        // three loads may open the popup.
        foreach (var (clear, level) in new[] { (true, 2), (true, 7), (false, 3) })
        {
            ResultManager.IsClear = clear;
            ResultManager.CurrentLevel = level;
            ResultManager.CurrentStage = 5;
            Game.Run("load Result", "wait 0.1");
            Assert.False(DialogShown());
        }
        ResultManager.IsClear = true;
        // With IsCamouflage set, even a level 3, stage 5 clear shows no popup.
        GlobalParams.IsCamouflage = true;
        ResultManager.CurrentLevel = 3;
        Game.Run("load Result", "wait 0.1");
        Assert.False(DialogShown());

        GlobalParams.IsCamouflage = false;
        Game.Run("load Result", "wait 0.1");
        // While the popup is up the result rectangle stays hidden; Yes closes it, shows the
        // rectangle, stores 1 under SUPER_RELEASE_KEY and logs an OpenURL call to the store page.
        Assert.True(DialogShown());
        Assert.False(admob.resultRectangle.IsShown);
        Game.Run("click ReleaseYesButton");
        Assert.False(DialogShown());
        Assert.True(admob.resultRectangle.IsShown);
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalParams.SUPER_RELEASE_KEY));
        Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=com.example.tsumiki", Game.Log.ToString());
        // Once answered, a further level 3 clear does not reopen the popup, yet level 6 below
        // still does, since it writes its own key.
        Game.Run("load Result", "wait 0.1");
        Assert.False(DialogShown());

        // The stored key lets LevelButton4 on Difficult lead to StageSelect, one level past the
        // level that was cleared.
        Game.Run("load Difficult", "click LevelButton4", "wait 0.1");
        Assert.Equal("StageSelect", Game.Scene);

        ResultManager.CurrentLevel = 6;
        Game.Run("load Result", "wait 0.1");
        Assert.True(DialogShown());
        Game.Run("click ReleaseYesButton");
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalParams.ULTIMATE_RELEASE_KEY));
        // Level 6's key likewise opens LevelButton7.
        Game.Run("load Difficult", "click LevelButton7", "wait 0.1");
        Assert.Equal("StageSelect", Game.Scene);
    }

    [Fact]
    public void NoClosesTheReviewDialogWithoutReleasing()
    {
        ToResult(true, 4, 6);
        Assert.True(DialogShown());
        // Level 4, stage 6 opens the popup; No closes it and shows the rectangle without writing
        // the key.
        Game.Run("click ReleaseNoButton");
        Assert.False(DialogShown());
        Assert.True(admob.resultRectangle.IsShown);
        Assert.Equal(0, PlayerPrefs.GetInt(GlobalParams.SPECIAL_RELEASE_KEY));
        // With SPECIAL_RELEASE_KEY still 0, LevelButton5 does nothing and the scene stays
        // Difficult.
        Game.Run("load Difficult", "click LevelButton5", "wait 0.1");
        Assert.Equal("Difficult", Game.Scene);
    }

    [Fact]
    public void NextPlaysTheNextStageAfterAClear()
    {
        Game.ToStage(1, 1);
        Game.ClearFirstStage();
        // Next after the clear loads stage 2 in the game scene; its label has no space, unlike the
        // Result label, and the result rectangle is hidden again.
        Game.Run("press 540 960", "release 540 960", "wait 1", "click NextButton", "wait 1");
        Assert.Equal("game", Game.Scene);
        Assert.Equal(2, createBlock.StageNumber);
        Assert.Equal("STAGE2", Game.Get<Text>("StageNumberText").text);
        Assert.False(admob.resultRectangle.IsShown);
    }

    [Fact]
    public void NextReplaysAFailedStageAndLeavesALevelAfterItsLastStage()
    {
        Game.ToTitle();
        // All 20 earlier stages of level 1 are marked done before button21 is chosen.
        for (int stage = 1; stage <= 20; stage++) PlayerPrefs.SetInt("LEVEL_1_" + stage + "_KEY", 1);
        Game.Run("click StartButton", "click LevelButton1", "wait 0.1", "click button21", "wait 1.5");
        // This drop ends stage 21 in a fail, so Next replays it and StageNumber stays 21.
        Game.Drop(0, 2.6f, 3);
        Game.Run("wait 1", "click NextButton", "wait 1");
        Assert.Equal("game", Game.Scene);
        Assert.Equal(21, createBlock.StageNumber);

        // A forced clear on stage 21, the level's last, makes Next leave for Difficult.
        ResultManager.IsClear = true;
        Game.Run("load Result", "wait 0.1", "click NextButton", "wait 1");
        Assert.Equal("Difficult", Game.Scene);
    }

    [Fact]
    public void ShareSendsTheClearWithItsScreenshotAndAFailAsText()
    {
        Game.ToStage(1, 1);
        Game.ClearFirstStage();
        Game.Run("press 540 960", "release 540 960", "wait 1", "click ShareButton");
        // A clear shares its stage number in the text plus ResultManager.ScreenShot, whose PNG
        // encoding must match the reported byte count.
        Assert.StartsWith("STAGE1までクリア！", SocialConnector.SocialConnector.LastText);
        byte[] png = ResultManager.ScreenShot.EncodeToPNG();
        Assert.Equal(png.Length, SocialConnector.SocialConnector.LastImageBytes);
        // The first four encoded bytes must equal a fixed header.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);

        // A fail at stage 7 shares the text for stage 6, one below the failed stage, and sends no
        // image bytes.
        ToResult(false, 1, 7);
        Game.Run("click ShareButton");
        Assert.StartsWith("STAGE6までクリア！", SocialConnector.SocialConnector.LastText);
        Assert.Equal(0, SocialConnector.SocialConnector.LastImageBytes);
    }
}
