/*
 * Owns the UI panels under its transform and routes between them. Awake publishes the object as
 * PanelMgr.Instance and looks up each panel by its PanelType name, so the enum names must match
 * the child objects' names. A game-over event shows the end panel half a second later. Closing the
 * shop, setting, prize or skin panel re-enables the map's parent object and runs the switch-mask
 * sweep, whose completion shows the main panel. In that sweep the mask slides across the screen,
 * and the queued action runs only after it has crossed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelMgr : MonoBehaviour
{    
    /// <summary>
    /// Each name doubles as the name of a child object that Awake and GetPanel search for.
    /// </summary>
    public enum PanelType
    {
        MainPanel,
        EndPanel,
        ShopPanel,
        SettingPanel,
        SkinPanel,        
        PrizePanel,
        GuideCtrl
    }
    MainPanel mainPanel;
    EndPanel endPanel;
    ShopPannel shopPanel;
    SettingPanel settingPanel;
    SkinPanel skinPanel;
    PrizePanel prizePanel;
    GuideCtrl guideCtrl;

    Image switchPanelMask;

    Transform bg;
    public static PanelMgr Instance;

    public Transform GetPanel(PanelType type)
    {
        // Transform.Find returns null when no child bears the enum's name.
        return transform.Find(type.ToString());
    }

    void Awake()
    {
        // A later PanelMgr's Awake would replace this reference.
        Instance = this;
        bg = transform.root.Find("BG");
        mainPanel = transform.Find(PanelType.MainPanel.ToString()).GetComponent<MainPanel>();
        endPanel = transform.Find(PanelType.EndPanel.ToString()).GetComponent<EndPanel>();
        shopPanel = transform.Find(PanelType.ShopPanel.ToString()).GetComponent<ShopPannel>();
        settingPanel = transform.Find(PanelType.SettingPanel.ToString()).GetComponent<SettingPanel>();
        skinPanel = transform.Find(PanelType.SkinPanel.ToString()).GetComponent<SkinPanel>();        
        prizePanel = transform.Find(PanelType.PrizePanel.ToString()).GetComponent<PrizePanel>();
        guideCtrl = transform.Find(PanelType.GuideCtrl.ToString()).GetComponent<GuideCtrl>();
        switchPanelMask = transform.Find("SwitchPanelMask").GetComponent<Image>();
        // Guide mode hides the background and turns the guide on; Start then fires the game-start
        // event directly instead of showing the main panel.
        if (GlobalData.Instance.isGuideMode)
        {
            UIBGShow(false);
            guideCtrl.gameObject.SetActive(true);
        }
        else
        {
            bg.gameObject.SetActive(true);
        }
    }

    private void OnEnable()
    {
        GameEventMgr.GameStart += GameStart;
        GameEventMgr.GameOver += GameOver;
    }

    private void OnDisable()
    {
        GameEventMgr.GameStart -= GameStart;
        GameEventMgr.GameOver -= GameOver;
    }

    private void GameStart()
    {
        Debug.Log("GameStart");
    }

    private void GameOver()
    {
        Debug.Log("GameOver");
        // The end panel appears 0.5 s after the game-over event, through WaitForShowOver.
        StartCoroutine(WaitForShowOver());
    }

    void Start()
    {        
        if (GlobalData.Instance.isGuideMode)
        {
            GameEventMgr.TriggerOnGameStart();
        }
        else
        {
            mainPanel.ShowPanel();
        }
        SoundMgr.Instance.PlayMusic2("sfx_ocean_loop_v01");
    }

    public void ShowEndPanel(bool show = true)
    {
        if (show)
        {            
            endPanel.ShowPanel();
        }
        else
        {
            endPanel.HidePanel();
        }
    }

    public void UIBGShow(bool show)
    {
        bg.gameObject.SetActive(show);
    }

    public void ShowMainPanel(bool show = true, TweenCallback act = null)
    {
        if (show)
        {
            mainPanel.ShowPanel();
        }
        else
        {
            mainPanel.HidePanel(act);
        }
    }

    public void ShowShopPanel(bool show = true, TweenCallback act = null)
    {
        if (show)
        {
            shopPanel.ShowPanel();
            // The map's parent object is switched off while this panel is open and back on when it
            // closes; the setting, prize and skin panels repeat the same pattern.
            MapManger.Instance.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            shopPanel.HidePanel();
            MapManger.Instance.transform.parent.gameObject.SetActive(true);
            // The main panel returns only when the mask sweep finishes, 0.4 s later.
            ShowSwitchPanelMask(() => ShowMainPanel());
        }
    }

    public void ShowSettingPanel(bool show = true)
    {
        if (show)
        {
            settingPanel.ShowPanel();
            MapManger.Instance.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            settingPanel.HidePanel();
            MapManger.Instance.transform.parent.gameObject.SetActive(true);
            ShowSwitchPanelMask(() => ShowMainPanel());
        }
    }

    public void ShowPrizePanel(bool show = true)
    {
        if (show)
        {
            // The prize panel swaps the ocean loop for its own music; closing it restores the
            // ocean loop and the player's music.
            SoundMgr.Instance.PlayMusic1("MiniGameShowDraft1", false);
            SoundMgr.Instance.StopMusic2();
            prizePanel.ShowPanel();
            MapManger.Instance.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            PlayerCtrl.Instance.PlayMusic(true);
            SoundMgr.Instance.PlayMusic2("sfx_ocean_loop_v01");
            prizePanel.HidePanel();
            MapManger.Instance.transform.parent.gameObject.SetActive(true);
            ShowSwitchPanelMask(() => ShowMainPanel());
        }
    }

    public void ShowSkinPanel(bool show = true)
    {
        if (show)
        {
            skinPanel.ShowPanel();
            MapManger.Instance.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            skinPanel.HidePanel();
            MapManger.Instance.transform.parent.gameObject.SetActive(true);
            ShowSwitchPanelMask(() => ShowMainPanel());
        }
    }

    IEnumerator WaitForShowOver()
    {
        yield return new WaitForSeconds(0.5f);
        endPanel.ShowPanel();
    }

    public void ShowSwitchPanelMask(bool show, Action act)
    {
        switchPanelMask.gameObject.SetActive(true);
        switchPanelMask.transform.localPosition = Vector3.left * 950f;
        SoundMgr.Instance.PlaySound1("sfx_ui_flyin_v02b");
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.Linear, 0.4f, Vector3.right * 950f, switchPanelMask.gameObject, true, 0f, false, () =>
        {
            HideSwitchPanelMask(act);
        });
    }

    public void ShowSwitchPanelMask(Action act)
    {
        switchPanelMask.gameObject.SetActive(true);
        // Every sweep starts at x = -950 and moves linearly to +950 in 0.4 s, with the sound
        // played at its start.
        switchPanelMask.transform.localPosition = Vector3.left * 950f;
        SoundMgr.Instance.PlaySound1("sfx_ui_flyin_v02b");
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.Linear, 0.4f, Vector3.right * 950f, switchPanelMask.gameObject, true, 0f, false, () =>
        {
            // The action runs from HideSwitchPanelMask after the mask is hidden, so a panel it
            // shows appears once the sweep has passed.
            HideSwitchPanelMask(act);
        });
    }

    /// <summary>
    /// The same sweep with nothing to run after it.
    /// </summary>
    public void ShowSwitchPanelMask()
    {
        ShowSwitchPanelMask(null);
    }

    void HideSwitchPanelMask(Action act = null)
    {
        switchPanelMask.gameObject.SetActive(false);
        // Resetting to -950 leaves the mask at the start point for the next sweep; a null act just
        // ends the sweep.
        switchPanelMask.transform.localPosition = Vector3.left * 950f;
        if (act != null)
        {
            act();
        }
    }
}
