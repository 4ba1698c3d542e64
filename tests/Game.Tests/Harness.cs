using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new game for each test: the engine emptied, the prefs cleared (kept in memory), the scripts'
/// static state dropped, the scene built as Play builds it, and the game driven through Play's
/// commands.
/// </summary>
public static class Harness
{
    /// <summary>mapData replaces the shipped MapData; each flag names an int pref set to 1.</summary>
    public static void NewGame(bool tutorialDone = true, int coins = 0, int playTime = 0, bool bonusTaken = false, int seed = 1, string mapData = null, params string[] flags)
    {
        Engine.Reset();
        AudioSource.Played.Clear();
        PlayerPrefs.DeleteAll();
        foreach (var f in typeof(GameEventMgr).GetFields(BindingFlags.Public | BindingFlags.Static)) f.SetValue(null, null);
        typeof(GlobalData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ZHLocalization).GetField("isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        RevivePanel.reviveCount = 0;
        Resources.Register("MapData/MapData", mapData == null ? null : new TextAsset(mapData));
        GlobalData.Instance.curLanguage = 0;
        GlobalData.Instance.SetGuide(tutorialDone);
        PlayerPrefs.SetInt("TotalCoinNum", coins);
        PlayerPrefs.SetInt("PlayTime", playTime);
        if (bonusTaken) PlayerPrefs.SetString("BonusTime", DateTime.Today.ToString(CultureInfo.InvariantCulture));
        foreach (var flag in flags) PlayerPrefs.SetInt(flag, 1);
        UnityEngine.Random.seed = seed;
        Scene.Build();
        Engine.Run(1);
    }

    /// <summary>Unity's scene reload: every object destroyed and the scene built anew; statics and prefs stay.</summary>
    public static void Reload()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Run(1);
    }

    /// <summary>Runs the action with the process in that culture, as a device set to that region.</summary>
    public static void InCulture(string name, Action action)
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(name);
        try { action(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    /// <summary>Runs a command through Play's driver; a refusal fails the test.</summary>
    public static void Do(string command)
    {
        var output = Driver.Execute(command);
        Assert.True(!output.StartsWith("refused") && !output.StartsWith("usage"), output);
    }

    public static string Look() { return Driver.Execute("look"); }

    public static Transform At(string path) { return Scene.Canvas.Find(path); }

    public static string Text(string path) { return At(path).GetComponent<UnityEngine.UI.Text>().text; }

    public static bool Shown(string path) { return At(path).gameObject.activeInHierarchy; }

    public static void StartRound()
    {
        Do("tap MainPanel/PlayBtn");
        Engine.Run(0.5f);
        Assert.True(PlayerCtrl.Instance.isStart);
    }

    /// <summary>The nearest pad above the player; the collider (the sprite, for rafts) is what a jump aims at.</summary>
    public static PostBase NextPad()
    {
        PostBase next = null;
        var y = PlayerCtrl.Instance.transform.position.y + 1;
        var map = MapManger.Instance.transform;
        for (int i = 0; i < map.childCount; i++)
        {
            var post = map.GetChild(i).GetComponent<PostBase>();
            float py = post.sprite.transform.position.y;
            if (py > y && (next == null || py < next.sprite.transform.position.y)) next = post;
        }
        return next;
    }

    static float Flat(Vector3 a, Vector3 b) { a.z = b.z = 0; return Vector3.Distance(a, b); }

    /// <summary>Holds until the aim head is nearest to the target, then releases; true if time slowed on the way.</summary>
    public static bool ReleaseNear(Vector3 target)
    {
        var head = GuideLine.Instance.headImg.transform;
        float best = float.MaxValue;
        bool slowed = false;
        Engine.Step();
        for (int i = 0; i < 600; i++)
        {
            Engine.Step();
            slowed |= Time.timeScale < 1;
            float d = Flat(head.position, target);
            if (d > best) break;
            best = d;
        }
        Do("release");
        return slowed;
    }

    /// <summary>Presses below the player, away from the target, as a player aims, and releases over it.</summary>
    public static void JumpTo(Vector3 target)
    {
        var player = PlayerCtrl.Instance.transform.position;
        target.z = player.z;
        var press = Camera.main.WorldToScreenPoint(player - Vector3.Normalize(target - player) * 2);
        Do(string.Format(CultureInfo.InvariantCulture, "press {0} {1}", press.x, press.y));
        ReleaseNear(target);
        Engine.Run(2);
    }

    public static void NoScriptErrors()
    {
        Assert.Empty(Engine.Exceptions);
    }
}
