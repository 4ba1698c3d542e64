/*
 * Plays rounds through the harness by jumping the player to chosen points, either onto the next
 * pad or into the water beside it. The helpers share one way to fall, and FallAndWaitForResults
 * waits until the results panel is up. The tests check scoring by height, coin pads and their
 * sound, pads built from CSV map text, timed rafts, revive, the results ad payouts and the
 * progress bar that opens the bonus cards.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>A jump to a point between the current pad and the next, off to the side: the water.</summary>
    static void JumpIntoTheWater()
    {
        Harness.JumpTo(PlayerCtrl.Instance.transform.position + new Vector3(2.6f, 1.2f, 0));
        // A hidden player sprite marks the fall into the water.
        Assert.False(PlayerCtrl.Instance.sprite.enabled);
    }

    static void FallAndWaitForResults()
    {
        JumpIntoTheWater();
        // 3.5 seconds cover the fall and the revive offer running out before the results show.
        Engine.Run(3.5f);
        Assert.True(Harness.Shown("SmallPanels/ResultPanel"));
    }

    [Fact]
    public void ARoundLandsOnPadsScoresByDistancePaysCoinPadsAndEndsInTheWater()
    {
        // Seed 3 makes the first pad a one-coin pad.
        Harness.NewGame(seed: 3);
        Harness.StartRound();
        // Floating leaves bob 0.1 above their own spot, wherever they float.
        var floats = 0;
        var effects = EffectMgr.Instance.transform;
        for (int i = 0; i < effects.childCount; i++)
        {
            var effect = effects.GetChild(i).GetComponent<FloatEffect>();
            if (effect == null) continue;
            floats++;
            // The upper bound allows 0.1 plus a small float tolerance.
            Assert.InRange(effect.sprite.transform.localPosition.y, 0f, 0.1001f);
        }
        Assert.True(floats > 0);
        var startY = PlayerCtrl.Instance.transform.position.y;
        var pad = Harness.NextPad();
        Assert.Equal(PostBase.PostType.Coin_1, pad.type);
        Harness.JumpTo(pad.sprite.transform.position);

        Assert.Equal(PlayerCtrl.State.Idle, PlayerCtrl.Instance.state);
        Assert.True(PlayerCtrl.Instance.sprite.enabled);
        // Score is the height climbed in steps of 1.55 units, truncated. For example, a climb of
        // 3.2 units gives (int)(3.2 / 1.55) = 2.
        int score = (int)((PlayerCtrl.Instance.transform.position.y - startY) / 1.55f);
        Assert.True(score > 0);
        Assert.Equal(score, ScoreMgr.Instance.curScoreNum);
        Assert.Equal(score.ToString(), Harness.Text("UpMenu/ScoreContanier/ScoreNum"));
        Assert.Equal("1", Harness.Text("UpMenu/GameCoinContanier/NumText"));
        Assert.Contains("AudioClip/coin", AudioSource.Played);

        JumpIntoTheWater();
        Assert.Contains("text SmallPanels/RevivePanel/HintText \"Watch an ad to revive (3 left)\"", Harness.Look());
        Engine.Run(4.5f);
        Assert.Equal(score.ToString(), Harness.Text("SmallPanels/ResultPanel/ScoreText"));
        // On a fresh save any score is a new record. It must be saved as the best score and fill
        // the 300-point progress bar by its own amount.
        Assert.True(Harness.At("SmallPanels/ResultPanel/NewRecord").GetComponent<UnityEngine.UI.Text>().enabled);
        Assert.Equal(score + "/300", Harness.Text("SmallPanels/ResultPanel/ProgressText"));
        Assert.Equal(score, PlayerPrefs.GetInt("BestScoreNum"));
        Harness.NoScriptErrors();
    }

    [Fact]
    public void ALandingOnAGrassPadPlaysTheGrassImpact()
    {
        // Seed 1 gives the grass theme and a basic first pad.
        Harness.NewGame(seed: 1);
        Assert.Equal(Theme.Grass, MapManger.Instance.mapTheme);
        Harness.StartRound();
        var pad = Harness.NextPad();
        Assert.Equal(PostBase.PostType.Basic, pad.type);
        Harness.JumpTo(pad.sprite.transform.position);
        Assert.Contains("impact_grass_01", Harness.Look());
    }

    [Fact]
    public void PadsFollowMapDataAndATimedRaftBreaksThreeSecondsAfterTheLanding()
    {
        // Each CSV row after the header gives a pad index and a 1 under its type. Pad 0 is Basic,
        // and pads 1 and 2 are timed rafts.
        Harness.NewGame(mapData: "Index,Basic,Coin_1,Coin_5,Post,Raft,RaftTimed,RaftCircular\n0,1,0,0,0,0,0,0\n1,0,0,0,0,0,1,0\n2,0,0,0,0,0,1,0");
        Harness.StartRound();
        var map = MapManger.Instance.transform;
        // The last map child is a timed raft, and it must already be moving before any landing.
        var moving = (PostRaft)map.GetChild(map.childCount - 1).GetComponent<PostBase>();
        Assert.Equal(PostBase.PostType.RaftTimed, moving.type);
        var before = moving.sprite.transform.position;
        Engine.Run(0.5f);
        Assert.NotEqual(before, moving.sprite.transform.position);

        var raft = Harness.NextPad();
        Assert.Equal(PostBase.PostType.RaftTimed, raft.type);
        Harness.JumpTo(raft.sprite.transform.position);
        Assert.True(PlayerCtrl.Instance.sprite.enabled);
        // The raft must be gone, and the player with it, within 2.5 seconds of the landing
        // returning. The revive offer follows 1.5 seconds later.
        Engine.Run(2.5f);
        Assert.False(raft.sprite.enabled);
        Assert.False(PlayerCtrl.Instance.sprite.enabled);
        Engine.Run(1.5f);
        Assert.True(Harness.Shown("SmallPanels/RevivePanel"));
    }

    [Fact]
    public void TheRevivePanelsAdPutsThePlayerBackOnTheLastPad()
    {
        Harness.NewGame();
        Harness.StartRound();
        var pad = Harness.NextPad();
        Harness.JumpTo(pad.sprite.transform.position);
        JumpIntoTheWater();

        Harness.Do("tap SmallPanels/RevivePanel/ReviveBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(PlayerCtrl.Instance.sprite.enabled);
        Assert.True(PlayerCtrl.Instance.isStart);
        // Revive puts the player 0.5 above the last pad it stood on, compared to three decimals,
        // with time back at full speed.
        Assert.Equal(pad.sprite.transform.position.y + 0.5f, PlayerCtrl.Instance.transform.position.y, 3);
        Engine.Run(4);
        Assert.False(Harness.Shown("SmallPanels/RevivePanel"));
        // After four seconds neither the revive panel nor the results panel may be on screen, so
        // the round carries on.
        Assert.False(Harness.Shown("SmallPanels/ResultPanel"));

        Harness.JumpTo(Harness.NextPad().sprite.transform.position);
        Assert.Equal(PlayerCtrl.State.Idle, PlayerCtrl.Instance.state);
        Assert.True(PlayerCtrl.Instance.sprite.enabled);
        Harness.NoScriptErrors();
    }

    [Fact]
    public void TheResultsAdButtonsPayTwentyFiveAndFifty()
    {
        Harness.NewGame(coins: 5);
        Harness.StartRound();
        FallAndWaitForResults();
        Engine.Run(1.5f);
        var look = Harness.Look();
        Assert.Contains("button EndPanel/WatchADBtn1\ntext EndPanel/WatchADBtn1/SetBGSprite/Text \"25 Coins\"", look);
        Assert.Contains("button EndPanel/WatchADBtn2\ntext EndPanel/WatchADBtn2/SetBGSprite/Text \"50 Coins\"", look);
        Harness.Do("tap EndPanel/WatchADBtn1");
        Engine.Run(1);
        // From 5 coins, the first ad pays 25 to reach 30 and the second pays 50 to reach 80. Each
        // button refuses a second tap.
        Assert.Equal(30, ScoreMgr.Instance.totalCoinNum);
        Assert.StartsWith("refused", Driver.Execute("tap EndPanel/WatchADBtn1"));
        Harness.Do("tap EndPanel/WatchADBtn2");
        Engine.Run(1.5f);
        Assert.Equal(80, ScoreMgr.Instance.totalCoinNum);
        Assert.StartsWith("refused", Driver.Execute("tap EndPanel/WatchADBtn2"));
        Assert.Equal("80", Harness.Text("EndPanel/UICoinContanier/NumText"));
    }

    [Fact]
    public void AFullProgressBarOpensTheBonusCardsThenContinueReturnsToTheMenu()
    {
        Harness.NewGame(playTime: 5, bonusTaken: true, coins: 0);
        // With 299 points saved, any score fills the 300-point bar. The 300 is used up and the
        // rest, score + 299 - 300 = score - 1, is saved, so a score of 4 leaves 3.
        PlayerPrefs.SetInt("TotalScoreNum", 299);
        Harness.StartRound();
        Harness.JumpTo(Harness.NextPad().sprite.transform.position);
        FallAndWaitForResults();
        int score = ScoreMgr.Instance.curScoreNum;
        Engine.Run(2);
        Assert.Equal("300/300", Harness.Text("SmallPanels/ResultPanel/ProgressText"));
        Assert.Equal(score - 1, PlayerPrefs.GetInt("TotalScoreNum"));
        Assert.True(Harness.Shown("SmallPanels/BonusPanel"));
        // A full bar opens the bonus cards under the Prize Bonus title rather than Daily Bonus.
        Assert.Equal("Prize Bonus", Harness.Text("SmallPanels/BonusPanel/Title"));

        Harness.Do("tap SmallPanels/BonusPanel/Content/Item_2");
        Assert.Equal("refused: the button at SmallPanels/BonusPanel/Content/Item_0 is disabled", Driver.Execute("tap SmallPanels/BonusPanel/Content/Item_0"));
        Engine.Run(6);
        // The chosen card pays 175 from zero coins, and the bar then shows the carried-over score
        // - 1.
        Assert.Equal(175, ScoreMgr.Instance.totalCoinNum);
        Assert.Equal((score - 1) + "/300", Harness.Text("SmallPanels/ResultPanel/ProgressText"));
        Assert.DoesNotContain("BonusPanel/Content", Harness.Look());

        Harness.Do("tap EndPanel/ContinueBtn");
        Engine.Run(1);
        var look = Harness.Look();
        Assert.Contains("button MainPanel/PlayBtn", look);
        Assert.DoesNotContain("BonusPanel/Content", look);
        // Continue returns to the menu with the player stopped but still visible.
        Assert.False(PlayerCtrl.Instance.isStart);
        Assert.True(PlayerCtrl.Instance.sprite.enabled);
        Harness.NoScriptErrors();
    }
}
