/*
 * Singleton that slides the small panels named in PanelType in and out with DOTween. Awake finds
 * each panel child by enum name and records its rest position plus two off-screen positions, so
 * the enum, the child names and hidePosOffsetArr must stay in the same order. ShowPanel,
 * ShowPanelLeftIn and ShowPanelRightIn set curIndex, which the hide methods then move away. The
 * hint panel uses its own fixed index and a fading mask, so it can cover another panel without
 * changing curIndex. Showing the prize panel also clears the daily coin level counters on a new
 * day.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SmallPanels : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null before that runs.
    /// </summary>
    public static SmallPanels Instance;

    /// <summary>
    /// Panel the next HidePanel, HideLeftInPanel or HideRightInPanel moves; ShowHintPanel leaves it
    /// unchanged.
    /// </summary>
    private int curIndex = 0;
    private Transform[] panels;                         // 存放PanelType的子物体
    private Vector3[] initPosArr;                       // 面板初始位置
    private Vector3[] hidePosArr;                       // 面板第二位置
    private Vector3[] hideLeftInPosArr;             // 左右挤入时第二位置
    /// <summary>
    /// One entry per PanelType in enum order, in local units; e.g. RevivePanel hides 850 above its
    /// rest position. A PanelType without an entry makes Awake read past this array.
    /// </summary>
    private Vector3[] hidePosOffsetArr = new Vector3[]  // 面板第二位置相对于第一位置的偏移
    {
            new Vector3(0, 500, 0),             // TitleImg
            new Vector3(0, 600, 0),             // BonusPanel
            new Vector3(0, 600, 0),             // PrizePanel
            new Vector3(0, 650, 0),             // ResultPanel
            new Vector3(0, 850, 0),             // RevivePanel
            new Vector3(0, 600, 0),             // HintPanel
            new Vector3(0, 600, 0),             // CoinPanel
    };
    /// <summary>
    /// Added for the left-in start and subtracted for the right-in start, so left-in begins 600 to
    /// the left of rest and right-in 600 to the right.
    /// </summary>
    private Vector3 leftInOffset = new Vector3(-600, 0, 0);       // 左右挤入时第二位置相对于第一位置的偏移
    private Action act;

    private Image hintPanelMask;

    public Transform GetPanel(PanelType type)
    {
        // Looks the child up by enum name; returns null when no child has that name.
        return transform.Find(type.ToString());
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        hintPanelMask = transform.Find("HintPanelMask").GetComponent<Image>();
        // Sized from the enum's member count, 7 for the members listed below.
        panels = new Transform[Enum.GetNames(typeof(PanelType)).Length];
        initPosArr = new Vector3[panels.Length];
        hidePosArr = new Vector3[panels.Length];
        hideLeftInPosArr = new Vector3[panels.Length];

        // 将PanelType对应的子物体存入
        for (int i = 0; i < panels.Length; i++)
        {
            // The cast relies on the members keeping the default values 0 to 6.
            panels[i] = transform.Find(((PanelType)i).ToString());
        }
        // 记录初始位置和第二位置
        for (int i = 0; i < initPosArr.Length; i++)
        {
            initPosArr[i] = panels[i].localPosition;
            hidePosArr[i] = initPosArr[i] + hidePosOffsetArr[i];
            hideLeftInPosArr[i] = initPosArr[i] + leftInOffset;
        }
    }

    // 根据index显示面板
    public void ShowPanel(int index)
    {
        curIndex = index;
        // 超过阈值之后再刷新
        if (index == (int)PanelType.PrizePanel)
        {
            if (PlayerPrefs.GetInt("PlayGameCount", 0) >= 2)
            {
                // Resets the daily coin level counters when the stored day differs from today, but
                // only after at least 2 games. The date is stored as invariant-culture text.
                if (PlayerPrefs.GetString("CoinLevelDay", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)) != DateTime.Today.ToString(CultureInfo.InvariantCulture))
                {
                    // E.g. a stored day before today sets both counters to 0, so isShowCoin is
                    // true again and CoinBtnClick can start the level.
                    PlayerPrefs.SetString("CoinLevelDay", DateTime.Today.ToString(CultureInfo.InvariantCulture));
                    PlayerPrefs.SetInt("CoinLevelDayCount", 0);
                    PlayerPrefs.SetInt("CoinLevelDayAdsCount", 0);
                }
            }
        }

        // 加到屏幕外
        panels[curIndex].localPosition = hidePosArr[curIndex];
        if (!panels[curIndex].gameObject.activeSelf)
        {
            panels[curIndex].gameObject.SetActive(true);
        }
        if (index == (int)PanelType.BonusPanel)
        {
            // BonusPanel's ShowDaily is called each time before it slides in.
            panels[index].GetComponent<BonusCtrl>().ShowDaily();
        }

        // 还原面板
        float duration = 0.2f;
        // Slides from the hide position to rest in 0.2 s with a slight overshoot; RevivePanel
        // starts only after it has arrived.
        panels[curIndex].DOLocalMove(initPosArr[index], duration).SetEase(Ease.OutBack).OnComplete(() =>
        {
            ShowPanelCallBack(index);
        });
    }

    private void ShowPanelCallBack(int index)
    {
        if (index == (int)PanelType.RevivePanel)
        {
            panels[index].GetComponent<RevivePanel>().ShowPanel();
        }
    }

    // 隐藏当前面板，传入回调中切跳转到某个面板
    public void HidePanel(Action act = null)
    {
        // Hidden at the panel's own hide position, so hiding twice leaves it there.
        Vector3 hidePos = hidePosArr[curIndex];
        float duration = 0.2f;
        // The index is taken now, so a panel shown within the 0.2 s is not the one deactivated.
        int index = curIndex;
        panels[curIndex].DOLocalMove(hidePos, duration).SetEase(Ease.OutBack).OnComplete(() =>
        {
            panels[index].gameObject.SetActive(false);
            // act runs after deactivation, so if it shows the same panel again, ShowPanel
            // reactivates it.
            act?.Invoke();
        });
    }


    // 左侧进入显示面板
    public void ShowPanelLeftIn(int index, TweenCallback act = null)
    {
        curIndex = index;
        // 加到屏幕外
        panels[curIndex].localPosition = hideLeftInPosArr[curIndex];
        if (!panels[curIndex].gameObject.activeSelf)
        {
            panels[curIndex].gameObject.SetActive(true);
        }
        // 还原面板
        float duration = 0.8f;
        panels[curIndex].DOLocalMove(initPosArr[index], duration).SetEase(Ease.OutCubic).OnComplete(act);
    }

    // 隐藏当前面板，传入回调中切跳转到某个面板
    public void HideLeftInPanel(Transform trans = null)
    {
        // Moves away from the current position by the left-in offset, to the other side.
        Vector3 hidePos = panels[curIndex].localPosition - leftInOffset;
        float duration = 0.8f;
        // No completion step: the panel stays active at its new position.
        panels[curIndex].DOLocalMove(hidePos, duration).SetEase(Ease.OutCubic);
    }

    // 右侧进入显示面板
    public void ShowPanelRightIn(int index, Action act = null)
    {
        curIndex = index;
        // 加到屏幕外
        panels[curIndex].localPosition = initPosArr[curIndex] - leftInOffset;
        if (!panels[curIndex].gameObject.activeSelf)
        {
            panels[curIndex].gameObject.SetActive(true);
        }
        // 还原面板
        float duration = 0.8f;
        panels[curIndex].DOLocalMove(initPosArr[index], duration).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            act?.Invoke();
        });
    }

    // 隐藏当前面板，传入回调中切跳转到某个面板
    public void HideRightInPanel(Transform trans = null)
    {
        // Moves 600 to the left of where it is now, the opposite way to HideLeftInPanel.
        Vector3 hidePos = panels[curIndex].localPosition + leftInOffset;
        float duration = 0.8f;
        panels[curIndex].DOLocalMove(hidePos, duration).SetEase(Ease.OutCubic);
    }

    public void ShowHintPanel()
    {
        // A fixed index, so curIndex still points at the panel underneath.
        int index = (int)PanelType.HintPanel;
        // 加到屏幕外
        panels[index].localPosition = hidePosArr[index];
        if (!panels[index].gameObject.activeSelf)
        {
            panels[index].gameObject.SetActive(true);
        }

        if (!hintPanelMask.gameObject.activeSelf)
        {
            hintPanelMask.gameObject.SetActive(true);
        }
        // 还原面板
        float duration = 0.2f;
        // Alpha is reset to 0 so each show fades from clear to 0.6, even if a hide fade was cut
        // short.
        hintPanelMask.color = new Color(0, 0, 0, 0);
        hintPanelMask.DOFade(0.6f, duration).SetEase(Ease.Linear);
        panels[index].DOLocalMove(initPosArr[index], duration).SetEase(Ease.OutBack).OnComplete(() =>
        {
            act?.Invoke();
        });
    }

    // 隐藏当前面板，传入回调中切跳转到某个面板
    public void HideHintPanel(Action act = null)
    {
        int index = (int)PanelType.HintPanel;
        Vector3 hidePos = hidePosArr[index];
        float duration = 0.2f;
        hintPanelMask.DOFade(0f, duration).SetEase(Ease.Linear);
        panels[index].DOLocalMove(hidePos, duration).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // Panel and mask turn off only after the 0.2 s move; act runs last.
            panels[index].gameObject.SetActive(false);
            hintPanelMask.gameObject.SetActive(false);
            act?.Invoke();
        });
    }

    public bool GetBonusState()
    {
        return panels[(int)PanelType.BonusPanel].GetComponent<BonusCtrl>().getState();
    }

    // 小面板类型
    public enum PanelType
    {
        /// <summary>
        /// Names must match the child objects, and the order must match hidePosOffsetArr.
        /// </summary>
        TitleImg,
        BonusPanel,
        PrizePanel,
        ResultPanel,
        RevivePanel,
        HintPanel,
        CoinPanel,
    }
}
