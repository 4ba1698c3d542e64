/*
 * Static event hub: code announces a game state by calling a Trigger method, and listeners add and
 * remove handlers on the matching delegate field, as EffectMgr and GuideCtrl do in OnEnable and
 * OnDisable.
 */
using UnityEngine;

public class GameEventMgr
{
    public delegate void GameEvent();

    public static GameEvent GameInit;
    public static GameEvent GameStart;
    public static GameEvent GameOver;
    public static GameEvent GameRevive;
    public static GameEvent Localization;

    public static void TriggerOnGameInit()
    {
        // The null check covers the case with no subscribers, where invoking the delegate would
        // throw.
        if (GameInit != null)
            GameInit();
    }

    public static void TriggerOnGameStart()
    {
        if (GameStart != null)
            GameStart();
    }

    public static void TriggerOnGameOver()
    {
        if (GameOver != null)
            GameOver();
    }
    public static void TriggerOnGameRevive()
    {
        if (GameRevive != null)
            GameRevive();
    }

    public static void TriggerOnLocalization()
    {
        if (Localization != null)
            Localization();
    }
}
