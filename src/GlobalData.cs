using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Lazily created single shared object that keeps sound, music, language, guide and skin choices in
/// PlayerPrefs, keeps skin ownership in memory, and loads a numeric map table from a resource when
/// it is first built.
/// </summary>
public class GlobalData {

    public int coinModeLimit = 100;

    private int _curLanguage;
    public List<SystemLanguage> languages = new List<SystemLanguage> () { SystemLanguage.English, SystemLanguage.ChineseSimplified };
    public LevelType levelType;

    private static GlobalData instance;

    bool[] skinState;
    int curSkinIndex;
    float[,] mapData;
    /// <summary>
    /// Sound counts as on when the key has never been saved, because the default read is 1.
    /// </summary>
    public bool IsSoundOn
    {
        get
        {
            return PlayerPrefs.GetInt ("IsSoundOn", 1) == 1;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt ("IsSoundOn", 1);
            }
            else
            {
                PlayerPrefs.SetInt ("IsSoundOn", 0);
            }
        }
    }

    /// <summary>
    /// Music counts as on when the key has never been saved, because the default read is 1.
    /// </summary>
    public bool IsMusicOn
    {
        get
        {
            return PlayerPrefs.GetInt ("IsMusicOn", 1) == 1;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt ("IsMusicOn", 1);
            }
            else
            {
                PlayerPrefs.SetInt ("IsMusicOn", 0);
            }
        }
    }

    /// <summary>
    /// The getter returns -1 until a value is stored. The setter writes 0 for any out-of-range
    /// value, which makes SwitchLanguage wrap around: with two languages, 1 + 1 = 2 is stored as 0.
    /// </summary>
    public int curLanguage
    {
        get
        {
            return PlayerPrefs.GetInt ("curLanguage", -1);
        }
        set
        {
            if (value >= languages.Count || value < 0)
            {
                value = 0;
            }
            PlayerPrefs.SetInt ("curLanguage", value);
        }
    }

    /// <summary>
    /// Runs only when no language has been stored yet. It picks the system language's index if that
    /// language is in the list, and otherwise index 0.
    /// </summary>
    public void InitLanguage ()
    {
        var systemLanguage = ZHLocalization.GetLanguageHP (Application.systemLanguage);
        if (curLanguage < 0)
        {
            if (languages.Contains (systemLanguage))
            {
                curLanguage = languages.IndexOf (systemLanguage);
            }
            else
            {
                curLanguage = 0;
            }
        }
    }

    public void SwitchLanguage ()
    {
        curLanguage++;
        ZHLocalization.ManualSetLanguage (GetCurLanguage ());
    }

    /// <summary>
    /// Reads the stored index on every call, so it expects InitLanguage to have stored a valid
    /// value first.
    /// </summary>
    public SystemLanguage GetCurLanguage ()
    {
        return languages[curLanguage];
    }

    public static GlobalData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GlobalData ();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns a new array holding one row of the table. An index past the last row is clamped:
    /// with 10 rows, index 12 reads row 9.
    /// </summary>
    public float[] GetMapData (int index)
    {
        var data = new float[mapData.GetLength (1)];
        if (index >= mapData.GetLength (0))
            index = mapData.GetLength (0) - 1;
        for (int i = 0; i < data.Length; i++)
            data[i] = mapData[index, i];
        return data;
    }

    /// <summary>
    /// Stays true while the stored value is 0, which is also the default, until SetGuide(true)
    /// stores 1.
    /// </summary>
    public bool isGuideMode
    {
        get
        {
            return PlayerPrefs.GetInt ("isGuideMode", 0) == 0;
        }
    }

    public void SetGuide (bool complete)
    {
        if (complete)
        {
            PlayerPrefs.SetInt ("isGuideMode", 1);
        }
        else
        {
            PlayerPrefs.SetInt ("isGuideMode", 0);
        }
    }

    int[] bonusValues = { 50, 75, 100, 125, 150, 175, 200, 250 };
    public int[] shopCoinArr = { 100, 10, 30 };
    public int[] shopCoinTime = { 24, 3, 8 };
    public int prizePrice = 250;
    /// <summary>
    /// Returns the field's own array, so any change a caller makes alters the values seen later.
    /// </summary>
    public int[] GetBonusValue ()
    {
        return bonusValues;
    }

    /// <summary>
    /// Private, so objects come only from Instance. Skin state loads before the map table.
    /// </summary>
    GlobalData ()
    {
        InitSkinState ();
        InitMapData ();
    }

    /// <summary>
    /// Splits only on "\n" and keeps empty entries, so a trailing newline adds an empty last line.
    /// </summary>
    string[] GetLineArray (string url)
    {
        var txt = Resources.Load (url, typeof (TextAsset)) as TextAsset;
        return txt.text.Split (new string[] { "\n" }, StringSplitOptions.None);
    }
    void InitMapData ()
    {
        var lineArr = GetLineArray ("MapData/MapData");
        // The first line is treated as a header and skipped, so there are lineArr.Length - 1 rows
        // of 7 columns each.
        mapData = new float[lineArr.Length - 1, 7];
        for (int i = 1; i < lineArr.GetLength (0); i++)
        {
            var values = lineArr[i].Split (new[] { "," }, StringSplitOptions.None);
            // Starts at 1, so the first field of each line is skipped and file field k fills
            // column k - 1. An empty line leaves its row at zeros.
            for (int i1 = 1; i1 < values.Length; i1++)
            {
                try
                {
                    mapData[i - 1, i1 - 1] = float.Parse (values[i1], CultureInfo.InvariantCulture);
                }
                catch
                {
                    // A field that cannot be parsed is stored as 0.
                    mapData[i - 1, i1 - 1] = 0;
                }
            }
        }
    }

    void InitSkinState ()
    {
        // There is one slot per SkinType name. Slot 0 is always owned and is never read from
        // PlayerPrefs.
        skinState = new bool[Enum.GetNames (typeof (SkinType)).Length];
        skinState[0] = true;
        for (int i = 1; i < skinState.Length; i++)
        {
            skinState[i] = PlayerPrefs.GetInt ("SkinState_" + ((SkinType)i).ToString (), 0) == 1;
        }
        curSkinIndex = PlayerPrefs.GetInt ("CurSkinIndex", 0);
    }

    /// <summary>
    /// Writes both PlayerPrefs and the in-memory array so the two stay consistent.
    /// </summary>
    public void SetSkinState (SkinType skinType, bool own)
    {
        if (own)
        {
            PlayerPrefs.SetInt ("SkinState_" + skinType.ToString (), 1);
            skinState[(int)skinType] = true;
        }
        else
        {
            PlayerPrefs.SetInt ("SkinState_" + skinType.ToString (), 0);
            skinState[(int)skinType] = false;
        }
    }

    /// <summary>
    /// Returns the internal array itself, so a caller's changes alter the state here without being
    /// saved.
    /// </summary>
    public bool[] GetSkinState ()
    {
        return skinState;
    }

    /// <summary>
    /// Saves the index immediately so the selection survives a restart.
    /// </summary>
    public void SetCurSkin (int index)
    {
        curSkinIndex = index;
        PlayerPrefs.SetInt ("CurSkinIndex", curSkinIndex);
    }

    public int GetCurSkin ()
    {
        return curSkinIndex;
    }
}
