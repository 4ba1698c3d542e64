/*
 * Checks data and SDK scripts on a freshly built game: map rows read from the shipped file,
 * localized texts and how subscribers are re-texted on a language switch, and the ad SDK's default
 * answers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void MapDataRowsComeFromTheShippedFileAndThePastTheEndIndexReadsTheLastRow()
    {
        // The game is built under a culture that writes decimals with a comma, so the 0.8 and 0.2
        // below show that rows parse the same whatever the device's region.
        Harness.InCulture("fr-FR", () => Harness.NewGame());
        var first = GlobalData.Instance.GetMapData(0);
        Assert.Equal(7, first.Length);
        Assert.Equal(0.8f, first[0]);
        Assert.Equal(0.2f, first[1]);
        // Index 1000 is past the end and must give the same row as 40; that row's seven weights
        // add up to 1.
        var last = GlobalData.Instance.GetMapData(40);
        Assert.Equal(last, GlobalData.Instance.GetMapData(1000));
        Assert.True(last[6] > 0);
        Assert.Equal(1f, last.Sum(), 3);
    }

    [Fact]
    public void LocalizationGivesEachLanguagesTextAndReTextsSubscribersOnASwitch()
    {
        Harness.NewGame();
        Assert.Equal("Revive", ZHLocalization.GetText("reviveButton"));
        string seen = null;
        GameEventMgr.Localization += () => seen = ZHLocalization.GetText("reviveButton");
        // The switch raises GameEventMgr.Localization, so the subscriber and the scene's own
        // labels both read the new language's text.
        ZHLocalization.ManualSetLanguage(SystemLanguage.ChineseTraditional);
        Assert.Equal("复活", seen);
        Assert.Equal("最佳", Harness.Text("UpMenu/ScoreContanier/BestText"));
        Assert.Equal(SystemLanguage.English, ZHLocalization.GetLanguageHP(SystemLanguage.English));
    }

    [Fact]
    public void TheAdSdksDefaultsAnswerNotReadyAndOnlyOnOpensTheAdSwitch()
    {
        Harness.NewGame();
        var sdk = new GameObject("TJSDK");
        Assert.False(sdk.AddComponent<AdsBase>().IsIncentReady());
        var location = sdk.AddComponent<AdLocation>();
        Assert.Equal(AdLocation.AdLocState.UnInit, location.GetAdLocState());
        location.OnADLocCallBack("on");
        Assert.Equal(AdLocation.AdLocState.Open, location.GetAdLocState());
        // Any answer but "on", even an unknown one, closes the switch right after it was opened.
        foreach (var answer in new[] { "off", "error", "maybe" })
        {
            location.OnADLocCallBack("on");
            location.OnADLocCallBack(answer);
            Assert.Equal(AdLocation.AdLocState.Close, location.GetAdLocState());
        }
    }
}
