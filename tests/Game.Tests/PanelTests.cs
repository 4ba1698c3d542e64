/*
 * Exercises the side panels, shop, prize game, skin picker and settings through simulated taps and
 * timed frame runs. Results are read from ScoreMgr, GlobalData, PlayerPrefs and the harness's text
 * dump of the screen. Each test starts from Harness.NewGame, which seeds play count, coins, the
 * bonus state and flags. Several tests use Harness.Reload to check what survives a restart.
 * Driver.Execute is used where a tap must be turned down, and the test then expects its reply to
 * start with "refused". Engine.Run advances time so that tweens, ad callbacks and coin counters
 * finish before any value is read.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class PanelTests
{
    [Fact]
    public void TheDailyBonusCardFlipsPaysAndLocksTheOthersThenTheMenuComesIn()
    {
        Harness.NewGame(playTime: 5);
        // GetBonusState is expected to be true while today's bonus is unclaimed and false once a
        // card has been taken.
        Assert.True(SmallPanels.Instance.GetBonusState());
        Harness.Do("tap SmallPanels/BonusPanel/Content/Item_1");
        Assert.True(Harness.At("SmallPanels/BonusPanel/Content/Item_1/Sprite").GetComponent<UnityEngine.UI.Image>().enabled);
        // Once one card is flipped, the other cards must refuse taps.
        Assert.StartsWith("refused", Driver.Execute("tap SmallPanels/BonusPanel/Content/Item_3"));
        Engine.Run(5);
        // Five seconds let the flip and the coin count finish, after which the balance must read
        // 175.
        Assert.Equal(175, ScoreMgr.Instance.totalCoinNum);
        Assert.False(SmallPanels.Instance.GetBonusState());
        var look = Harness.Look();
        Assert.Contains("button MainPanel/PlayBtn", look);
        Assert.DoesNotContain("BonusPanel/Content", look);
        Harness.NoScriptErrors();
    }

    [Fact]
    public void TheDailyBonusOnTheDayAfterAResultsBonusHasItsTitleAndFreshCards()
    {
        Harness.NewGame(playTime: 5, bonusTaken: true);
        var bonus = SmallPanels.Instance.GetPanel(SmallPanels.PanelType.BonusPanel).GetComponent<BonusCtrl>();
        bool rewarded = false;
        // The bonus panel is opened by hand with a completion callback so the test can see whether
        // that callback fires.
        SmallPanels.Instance.ShowPanelLeftIn((int)SmallPanels.PanelType.BonusPanel);
        bonus.ShowReward(() => rewarded = true);
        Engine.Run(1);
        Harness.Do("tap SmallPanels/BonusPanel/Content/Item_0");
        Engine.Run(5);
        Assert.True(rewarded);
        rewarded = false;

        // Moving the saved bonus date back one day, written with the invariant culture, makes a
        // daily bonus due again. The trip to the shop and back lets the menu pick its side panel
        // anew.
        PlayerPrefs.SetString("BonusTime", DateTime.Today.AddDays(-1).ToString(CultureInfo.InvariantCulture));
        Harness.Do("tap MainPanel/ShopBtn");
        Engine.Run(1);
        Harness.Do("tap ShopPanel/BackBtn");
        Engine.Run(1);
        Assert.Equal("Daily Bonus", Harness.Text("SmallPanels/BonusPanel/Title"));
        Harness.Do("tap SmallPanels/BonusPanel/Content/Item_3");
        Engine.Run(5);
        // The callback handed to the earlier ShowReward must not fire for this second, daily
        // claim.
        Assert.False(rewarded);
        // The gain over the earlier balance of 175 must be one of the configured bonus values.
        Assert.Contains(ScoreMgr.Instance.totalCoinNum - 175, GlobalData.Instance.GetBonusValue());
        Assert.Contains("button MainPanel/PlayBtn", Harness.Look());
    }

    [Fact]
    public void TheShopsGiftsPayThroughTheAdAndLockBehindTheirCountdowns()
    {
        Harness.NewGame();
        Harness.Do("tap MainPanel/ShopBtn");
        Engine.Run(1);
        // While the shop is open, the map's parent object is switched off and no switch mask stays
        // on screen.
        Assert.False(MapManger.Instance.transform.parent.gameObject.activeSelf);
        Assert.False(Harness.Shown("SwitchPanelMask"));
        Harness.Do("tap ShopPanel/ShopPannel/OneTimeOnly/BuyBtn");
        Engine.Run(2);
        // The one-time gift pays 100 coins on top of the fresh save's balance.
        Assert.Equal(100, ScoreMgr.Instance.totalCoinNum);
        Harness.Do("tap ShopPanel/ShopPannel/BuyItem_0/BuyBtn");
        Harness.Do("tap ShopPanel/ShopPannel/BuyItem_1/BuyBtn");
        Engine.Run(2);
        // The two timed gifts add 40 between them, so 100 plus 40 gives 140, and the shop's coin
        // label must match.
        Assert.Equal(140, ScoreMgr.Instance.totalCoinNum);
        Assert.Equal("140", Harness.Text("ShopPanel/CoinContanier/NumText"));
        // Each countdown may have ticked once since the purchase, so both the full time and one
        // second less are accepted: three hours for the first gift and eight for the second.
        Assert.Contains(Harness.Text("ShopPanel/ShopPannel/BuyItem_0/CountText"), new[] { "03:00:00", "02:59:59" });
        Assert.Contains(Harness.Text("ShopPanel/ShopPannel/BuyItem_1/CountText"), new[] { "08:00:00", "07:59:59" });
        // All three gifts are locked right after paying out.
        foreach (var gift in new[] { "OneTimeOnly", "BuyItem_0", "BuyItem_1" })
            Assert.StartsWith("refused", Driver.Execute("tap ShopPanel/ShopPannel/" + gift + "/BuyBtn"));

        Harness.Do("tap ShopPanel/BackBtn");
        Engine.Run(1);
        Assert.True(MapManger.Instance.transform.parent.gameObject.activeSelf);
        Assert.Contains("button MainPanel/PlayBtn", Harness.Look());
        Harness.NoScriptErrors();
    }

    [Fact]
    public void DatesSavedUnderOneRegionStillReadUnderAnother()
    {
        // th-TH uses the Thai Buddhist calendar by default, whose years differ from the Gregorian
        // years of en-US. Saving here and reading back below checks that stored dates keep their
        // meaning across regions.
        Harness.InCulture("th-TH", () =>
        {
            Harness.NewGame(playTime: 5);
            Harness.Do("tap SmallPanels/BonusPanel/Content/Item_1");
            Engine.Run(5);
            Harness.Do("tap MainPanel/ShopBtn");
            Engine.Run(1);
            Harness.Do("tap ShopPanel/ShopPannel/OneTimeOnly/BuyBtn");
            Engine.Run(1);
        });
        Harness.InCulture("en-US", () =>
        {
            Harness.Reload();
            // Under en-US the reloaded game must still see today's bonus as taken and the one-time
            // gift as bought.
            Assert.False(Harness.Shown("SmallPanels/BonusPanel"));
            Harness.Do("tap MainPanel/ShopBtn");
            Engine.Run(1);
            Assert.Equal("refused: the button at ShopPanel/ShopPannel/OneTimeOnly/BuyBtn is disabled", Driver.Execute("tap ShopPanel/ShopPannel/OneTimeOnly/BuyBtn"));
            Harness.NoScriptErrors();
        });
    }

    [Fact]
    public void SmallPanelsSlideBetweenTheirOwnRestAndHidePositions()
    {
        Harness.NewGame();
        var small = SmallPanels.Instance;
        var title = small.GetPanel(SmallPanels.PanelType.TitleImg);
        var prize = small.GetPanel(SmallPanels.PanelType.PrizePanel);
        // HidePanel is called twice to check that hiding an already hidden panel leaves it at its
        // hidden spot.
        small.HidePanel();
        Engine.Run(0.5f);
        small.HidePanel();
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, 850, 0), title.localPosition);
        small.ShowPanel((int)SmallPanels.PanelType.TitleImg);
        // ShowPanel starts the panel at its hidden spot and moves it only once frames run.
        Assert.Equal(new Vector3(0, 850, 0), title.localPosition);
        Engine.Run(0.5f);
        small.HidePanel();
        // Hiding and showing in the same frame must end with only the new panel active.
        small.ShowPanel((int)SmallPanels.PanelType.PrizePanel);
        Engine.Run(0.5f);
        Assert.False(title.gameObject.activeSelf);
        Assert.True(prize.gameObject.activeSelf);

        var bonus = small.GetPanel(SmallPanels.PanelType.BonusPanel);
        small.ShowPanelLeftIn((int)SmallPanels.PanelType.BonusPanel);
        // A left-in panel enters from x = -600 and leaves toward x = 600 at its own y of 100. The
        // right-in result panel mirrors this at y = 250.
        Assert.Equal(new Vector3(-600, 100, 0), bonus.localPosition);
        Engine.Run(1);
        small.HideLeftInPanel();
        Engine.Run(1);
        Assert.Equal(new Vector3(600, 100, 0), bonus.localPosition);

        var result = small.GetPanel(SmallPanels.PanelType.ResultPanel);
        small.ShowPanelRightIn((int)SmallPanels.PanelType.ResultPanel);
        Assert.Equal(new Vector3(600, 250, 0), result.localPosition);
        Engine.Run(1);
        small.HideRightInPanel();
        Engine.Run(1);
        Assert.Equal(new Vector3(-600, 250, 0), result.localPosition);

        var hint = small.GetPanel(SmallPanels.PanelType.HintPanel);
        small.ShowHintPanel();
        // The hint panel starts at y = 700 and returns there when hidden.
        Assert.Equal(new Vector3(0, 700, 0), hint.localPosition);
        Engine.Run(0.5f);
        small.HideHintPanel();
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, 700, 0), hint.localPosition);
        Harness.NoScriptErrors();
    }

    [Fact]
    public void TheCoinOfferClaimsEachGiftThenStartsTheCoinLevelWhichEndsAtOneHundred()
    {
        Harness.NewGame(playTime: 5, coins: 10, bonusTaken: true);
        // Each claim of the coin offer raises the balance from 10 to 110, then 120, then 150, that
        // is +100, +10 and +30. After the third claim the offer becomes the coin level.
        foreach (var coins in new[] { 110, 120, 150 })
        {
            Assert.True(Harness.Shown("SmallPanels/CoinPanel"));
            Harness.Do("tap SmallPanels/CoinPanel/GetBtn");
            Engine.Run(2);
            Assert.Equal(coins, ScoreMgr.Instance.totalCoinNum);
        }
        Assert.Equal("Coin Level", Harness.Text("SmallPanels/CoinPanel/Content/TitleText"));

        // The coin level offer and its X100 label must survive a restart.
        Harness.Reload();
        Assert.Equal("Coin Level", Harness.Text("SmallPanels/CoinPanel/Content/TitleText"));
        Assert.Equal("X100", Harness.Text("SmallPanels/CoinPanel/Content/CoinText"));

        Harness.Do("tap SmallPanels/CoinPanel/GetBtn");
        Engine.Run(1);
        Assert.Equal(LevelType.Coin, GlobalData.Instance.levelType);
        Assert.True(PlayerCtrl.Instance.isStart);
        var map = MapManger.Instance.transform;
        // In the coin level, every pad on the map must be a coin pad.
        for (int i = 0; i < map.childCount; i++)
            Assert.Contains(map.GetChild(i).GetComponent<PostBase>().type, new[] { PostBase.PostType.Coin_1, PostBase.PostType.Coin_5 });

        // Starting the counter at 99 means the next coin pad carries it to at least 100. That must
        // end the round at once and hand back to the base level, showing the results but no revive
        // offer.
        ScoreMgr.Instance.countCoinNum = 99;
        Harness.JumpTo(Harness.NextPad().sprite.transform.position);
        Assert.False(PlayerCtrl.Instance.isStart);
        Engine.Run(2);
        Assert.Equal(LevelType.Base, GlobalData.Instance.levelType);
        Assert.True(Harness.Shown("SmallPanels/ResultPanel"));
        Assert.False(Harness.Shown("SmallPanels/RevivePanel"));
        Harness.NoScriptErrors();
    }

    [Fact]
    public void TwoHundredFiftyCoinsBuyAPrizeGameWhoseThreeMatchingCardsWinTheirPrize()
    {
        Harness.NewGame(playTime: 5, coins: 260, bonusTaken: true);
        Harness.Do("tap SmallPanels/PrizePanel/PrizeBtn");
        Engine.Run(3);
        // The prize game costs 250, leaving 10 of the 260.
        Assert.Equal(10, ScoreMgr.Instance.totalCoinNum);
        Assert.Contains("music MiniGameShowDraft1", Harness.Look());

        var cards = Harness.At("PrizePanel/Content");
        // The prize on card 0 is the target, and the loop taps the first three cards that hold the
        // same value.
        int prize = cards.GetChild(0).GetComponent<PrizeItem>().mType;
        int opened = 0;
        for (int i = 0; i < cards.childCount && opened < 3; i++)
            if (cards.GetChild(i).GetComponent<PrizeItem>().mType == prize)
            {
                Harness.Do("tap PrizePanel/Content/PrizeItem(Clone)[" + i + "]");
                opened++;
            }
        // Once three cards are open, further taps are refused.
        Assert.StartsWith("refused", Driver.Execute("tap PrizePanel/Content/PrizeItem(Clone)[11]"));
        Engine.Run(4);
        Assert.True(Harness.Shown("PrizePanel/GetPanel"));
        // A non-negative value is a skin index that must now be owned. A negative value names a
        // coin bonus, where -1 maps to bonus index 0 and -2 to index 1, and that bonus is added to
        // the 10 coins left.
        if (prize >= 0)
        {
            Assert.True(GlobalData.Instance.GetSkinState()[prize]);
            Assert.Equal(((SkinType)prize).ToString(), Harness.Text("PrizePanel/GetPanel/NameText"));
        }
        else Assert.Equal(10 + GlobalData.Instance.GetBonusValue()[-1 - prize], ScoreMgr.Instance.totalCoinNum);

        Harness.Do("tap PrizePanel/GetPanel/Continue");
        Engine.Run(1);
        Assert.Contains("button MainPanel/PlayBtn", Harness.Look());
        Harness.NoScriptErrors();
    }

    [Fact]
    public void TooFewCoinsForThePrizeGameShowTheHintPanelWhichLeadsToTheShop()
    {
        // Three claims of the coin offer bring the balance to 150, which is short of the 250 the
        // prize game needs.
        Harness.NewGame(playTime: 5, coins: 10, bonusTaken: true, flags: new[] { "CoinLevelDayCount", "CoinLevelDayAdsCount" });
        for (int i = 0; i < 3; i++)
        {
            Harness.Do("tap SmallPanels/CoinPanel/GetBtn");
            Engine.Run(2);
        }
        Assert.True(Harness.Shown("SmallPanels/PrizePanel"));
        Harness.Do("tap SmallPanels/PrizePanel/PrizeBtn");
        Engine.Run(1);
        // The turned-down purchase must leave the 150 untouched.
        Assert.Equal(150, ScoreMgr.Instance.totalCoinNum);
        Assert.Contains("text SmallPanels/HintPanel/Title \"Not enough coins\"", Harness.Look());
        Harness.Do("tap SmallPanels/HintPanel/Continue/Button");
        Engine.Run(1);
        Assert.False(Harness.Shown("SmallPanels/HintPanel"));

        // The second try takes the hint panel's shop route instead of Continue.
        Harness.Do("tap SmallPanels/PrizePanel/PrizeBtn");
        Engine.Run(1);
        Harness.Do("tap SmallPanels/HintPanel/Shop/Button");
        Engine.Run(1);
        Assert.Contains("text ShopPanel/Title/Text \"Shop\"", Harness.Look());
        Harness.NoScriptErrors();
    }

    [Fact]
    public void TheSkinPickerChoosesAnOwnedSkinAndKeepsLockedOnesDark()
    {
        Harness.NewGame();
        // The test relies on child 4 of the skin list being the Dog item and on child 2 being a
        // locked skin.
        GlobalData.Instance.SetSkinState(SkinType.Dog, true);
        Harness.Do("tap MainPanel/ChangeBtn");
        Engine.Run(1);
        var items = Harness.At("SkinPanel/Content");
        Assert.Equal(Color.black, items.GetChild(2).Find("Sprite").GetComponent<UnityEngine.UI.Image>().color);
        Assert.StartsWith("refused", Driver.Execute("tap SkinPanel/Content/SkinItem(Clone)[2]"));

        Harness.Do("tap SkinPanel/Content/SkinItem(Clone)[4]");
        Engine.Run(1);
        Assert.Equal((int)SkinType.Dog, PlayerPrefs.GetInt("CurSkinIndex"));
        // Both the menu button and the player sprite must switch to Dog frames.
        Assert.Equal("PlayerFrame/DogIdle_01", Harness.At("MainPanel/ChangeBtn/Sprite").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.StartsWith("PlayerFrame/Dog", PlayerCtrl.Instance.sprite.sprite.name);
        Assert.Contains("button MainPanel/PlayBtn", Harness.Look());
        Harness.NoScriptErrors();
    }

    [Fact]
    public void SettingsSwitchTheLanguageOfEveryPanelAndTurnSoundAndMusicOff()
    {
        Harness.NewGame(playTime: 5, coins: 10, bonusTaken: true);
        Harness.Reload();
        Harness.Do("tap MainPanel/SetBtn");
        Engine.Run(1);
        Harness.Do("tap SettingPanel/BtnPannel/Language");
        // The first Language tap switches the settings, shop and score labels to Chinese, and a
        // second tap brings English back.
        Assert.Equal("设置", Harness.Text("SettingPanel/Title/Text"));
        Assert.Equal("商店", Harness.Text("ShopPanel/Title/Text"));
        Assert.Equal("最佳", Harness.Text("UpMenu/ScoreContanier/BestText"));
        Harness.Do("tap SettingPanel/BtnPannel/Language");
        Assert.Equal("Settings", Harness.Text("SettingPanel/Title/Text"));

        Harness.Do("tap SettingPanel/BtnPannel/Sound");
        Assert.False(GlobalData.Instance.IsSoundOn);
        Assert.True(Harness.At("SettingPanel/BtnPannel/Sound/Close").GetComponent<UnityEngine.UI.Image>().enabled);
        // Played is cleared so the next check sees only sounds made by the Music tap, which must
        // be none while sound is off.
        AudioSource.Played.Clear();
        Harness.Do("tap SettingPanel/BtnPannel/Music");
        Assert.Empty(AudioSource.Played);
        Engine.Run(1);
        // With music off, the screen dump lists no music. Switching it back on restarts the ocean
        // loop within two seconds.
        Assert.DoesNotContain("music ", Harness.Look());
        Harness.Do("tap SettingPanel/BtnPannel/Music");
        Engine.Run(2);
        Assert.Contains("music sfx_ocean_loop_v01", Harness.Look());

        Harness.Do("tap SettingPanel/BackBtn");
        Engine.Run(1);
        Assert.Contains("button MainPanel/PlayBtn", Harness.Look());
        Harness.NoScriptErrors();
    }
}
