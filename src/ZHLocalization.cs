/*
 * Serves localized strings from key=value text tables. Each language's table is loaded on first
 * use and then cached. The first GetText call takes the language from GlobalData.
 * ManualSetLanguage replaces it afterwards and raises the localization event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strings by key from the tables in Resources/Localization, one per language.
/// </summary>
public static class ZHLocalization
{
    private const string tablePath = "Localization/";
    private static bool isInit;
    private static SystemLanguage curLanguage;
    private static Dictionary<SystemLanguage, Dictionary<string, string>> tables = new Dictionary<SystemLanguage, Dictionary<string, string>>();

    /// <summary>
    /// The current language's text, else the English text, else the key itself.
    /// </summary>
    public static string GetText(string key)
    {
        // The language is read from GlobalData only once. After that it changes only through
        // ManualSetLanguage.
        if (!isInit)
        {
            GlobalData.Instance.InitLanguage();
            curLanguage = GlobalData.Instance.GetCurLanguage();
            isInit = true;
        }
        string text;
        // A key missing from the current table is looked up in English. A key missing from both
        // comes back unchanged.
        if (GetTable(curLanguage).TryGetValue(key, out text) || GetTable(SystemLanguage.English).TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    /// <summary>
    /// Chinese and its simplified and traditional variants share the simplified table.
    /// </summary>
    public static SystemLanguage GetLanguageHP(SystemLanguage language)
    {
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            return SystemLanguage.ChineseSimplified;
        }
        return language;
    }

    public static void ManualSetLanguage(SystemLanguage language)
    {
        // No table is loaded here; the next lookup loads it. The event lets listeners refresh
        // their texts.
        curLanguage = GetLanguageHP(language);
        isInit = true;
        GameEventMgr.TriggerOnLocalization();
    }

    private static Dictionary<string, string> GetTable(SystemLanguage language)
    {
        Dictionary<string, string> table;
        // A language without an asset caches an empty table, so its lookups fall back to English
        // without trying the load again.
        if (!tables.TryGetValue(language, out table))
        {
            table = new Dictionary<string, string>();
            var txt = Resources.Load(tablePath + language.ToString(), typeof(TextAsset)) as TextAsset;
            if (txt != null)
            {
                foreach (var line in txt.text.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Lines without '=', or starting with it, are skipped. Only the first '='
                    // splits, so "a=b=c" stores key a with value b=c, and a repeated key keeps its
                    // last value.
                    int index = line.IndexOf('=');
                    if (index > 0)
                    {
                        // TrimEnd('\r') strips the carriage return left by CRLF line endings.
                        table[line.Substring(0, index)] = line.Substring(index + 1).TrimEnd('\r');
                    }
                }
            }
            tables[language] = table;
        }
        return table;
    }
}
