/*
 * Drives the menu flow through the test harness. One test walks a fresh player through the
 * tutorial's four guided jumps until the main menu appears. The other reseeds saved state to check
 * which side panel the main menu shows for each mix of play count, coins and a taken daily bonus.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheTutorialGuidesFourJumpsThenOpensTheMainMenu()
    {
        Harness.NewGame(tutorialDone: false);
        Engine.Run(1);
        Assert.True(Harness.Shown("GuideCtrl/TapHint/Btn"));
        // While the tutorial runs, the Play button must refuse taps.
        Assert.StartsWith("refused", Driver.Execute("tap MainPanel/PlayBtn"));
        for (int step = 0; step < 4; step++)
        {
            Harness.Do("press GuideCtrl/TapHint/Btn");
            // Each pass holds the hint, releases over the next guide post and waits out the
            // landing, so guideStep must advance by exactly one.
            Assert.True(Harness.ReleaseNear(MapManger.Instance.guidePosts[step + 1]), "the release hint slows time over the pad");
            Assert.Equal(1f, Time.timeScale);
            Engine.Run(2.5f);
            Assert.Equal(step + 1, GuideCtrl.Instance.guideStep);
            Assert.Equal(PlayerCtrl.State.Idle, PlayerCtrl.Instance.state);
        }
        Engine.Run(5);
        Assert.False(GlobalData.Instance.isGuideMode);
        Assert.False(Harness.At("GuideCtrl").gameObject.activeSelf);
        Assert.Contains("button MainPanel/PlayBtn", Harness.Look());
        Harness.NoScriptErrors();
    }

    [Fact]
    public void TheMainMenuPicksItsSidePanelByPlaysBonusCoinsAndGifts()
    {
        Harness.NewGame(playTime: 0);
        Assert.True(Harness.Shown("SmallPanels/TitleImg"));
        Assert.Contains("button MainPanel/PlayBtn", Harness.Look());

        Harness.NewGame(playTime: 5);
        Assert.True(Harness.Shown("SmallPanels/BonusPanel"));
        Assert.Equal("Daily Bonus", Harness.Text("SmallPanels/BonusPanel/Title"));
        Assert.DoesNotContain("button MainPanel/PlayBtn", Harness.Look());
        Assert.StartsWith("refused", Driver.Execute("tap MainPanel/PlayBtn"));

        // With the bonus already taken, 300 coins bring the prize panel and 10 coins bring the
        // coin offer.
        Harness.NewGame(playTime: 5, coins: 300, bonusTaken: true);
        Assert.True(Harness.Shown("SmallPanels/PrizePanel"));

        Harness.NewGame(playTime: 5, coins: 10, bonusTaken: true);
        Assert.True(Harness.Shown("SmallPanels/CoinPanel"));
        Assert.Equal("X100", Harness.Text("SmallPanels/CoinPanel/Content/CoinText"));
        Harness.NoScriptErrors();
    }
}
