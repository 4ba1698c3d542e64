/*
 * Runs the daily prize widget: four item slots show skins or coin prizes read from PrizePanel, and
 * the button spends prizePrice coins to open the prize panel, or shows the hint panel when coins
 * are short. Two coroutines, restarted on every enable, refresh the button's off overlay each
 * second and pulse the items and a button every few seconds. isShowCoin and CoinBtnClick read and
 * set the PlayerPrefs counters that SmallPanels clears on a new day, allowing one coin level start
 * per day.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PrizeCtrl : MonoBehaviour
{
    /// <summary>
    /// An entry of 0 or more is a SkinType; a negative entry -n picks coin bonus n-1.
    /// </summary>
    private int[] prizeArr;                                 // 奖品数组
    private Button checkBtn;                           // 奖品按钮
    public GameObject checkBtnOff;
#pragma warning disable 649
    /// <summary>
    /// Filled in Awake from Content/Item_0 to Content/Item_3.
    /// </summary>
    private ItemAni[] prizeImages = new ItemAni[4];  // 奖品图片

    public bool isShowCoin
    {
        get
        {
            // Not started today: true. Started today with CoinLevelDayAdsCount 0: true about half
            // the time, since Random.Range(0, 2) returns 0 or 1. Otherwise false. Each read rolls
            // again.
            if (PlayerPrefs.GetInt("CoinLevelDayCount", 0) == 0)
            {
                return true;
            }
            else
            {
                if (PlayerPrefs.GetInt("CoinLevelDayAdsCount", 0) == 0)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    void Awake()
    {
        for (int i = 0; i < prizeImages.Length; i++)
        {
            prizeImages[i] = transform.Find("Content/Item_" + i).GetComponent<ItemAni>();
        }
        checkBtn = transform.Find("PrizeBtn").GetComponent<Button>();
        checkBtn.onClick.AddListener(CheckBtnClick);

        Localization();
        GameEventMgr.Localization += Localization;
    }

    private void OnDestroy()
    {
        GameEventMgr.Localization -= Localization;
    }

    void Localization()
    {
        checkBtn.transform.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("dailyPrizeButton");
    }

    private void OnEnable()
    {
        // Coroutines started by name are stopped by the same name; stopping first keeps a single
        // copy running.
        StopCoroutine("ShowCheckBtnState");
        StartCoroutine("ShowCheckBtnState");
        // Disabling stops the pulse too, so it starts again here.
        StopCoroutine("ShowAni");
        StartCoroutine("ShowAni");
    }

    void Start()
    {
        // Start runs once, so the slots only change later if FreshPrizeSprite is called again.
        FreshPrizeSprite();
    }

    public void FreshPrizeSprite()
    {
        // 从大面板里获取数组
        prizeArr = PanelMgr.Instance.transform.Find("PrizePanel").GetComponent<PrizePanel>().GetPrizeArr();

        // 塞进去
        for (int i = 0; i < prizeImages.Length; i++)
        {
            // E.g. prizeArr[i] = -1 reads GetBonusValue()[0] and -3 reads [2], building the sprite
            // name coin_prize_<value>.
            if (prizeArr[i] >= 0)
            {
                // 不放金币
                prizeImages[i].isPlay = true;
                prizeImages[i].SetSkin((SkinType)prizeArr[i]);
            }
            else
            {
                // 放金币
                prizeImages[i].isPlay = false;
                prizeImages[i].image.sprite = ImageLib.Instance.GetUIImg(
                    $"coin_prize_{GlobalData.Instance.GetBonusValue()[-1 - prizeArr[i]]}"
                    );
            }
        }
    }

    IEnumerator ShowAni()
    {
        while (true)
        {
            // 一开始等五秒
            yield return new WaitForSeconds(5f);

            // 依次播放动画
            for (int i = 0; i < prizeImages.Length; i++)
            {
                // Each item grows to 1.1 then settles at 0.9, with the next item starting 0.07 s
                // later.
                Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.05f, Vector3.one * 1.1f, prizeImages[i].image.gameObject);
                yield return new WaitForSeconds(0.04f);
                Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 0.9f, prizeImages[i].image.gameObject);
                yield return new WaitForSeconds(0.03f);
            }

            // 间隔半秒
            yield return new WaitForSeconds(0.5f);
            // With enough coins the prize button pulses; otherwise the PlayBtn under MainPanel,
            // two parents up, pulses instead and returns to scale 1.
            if (ScoreMgr.Instance.totalCoinNum >= GlobalData.Instance.prizePrice)
            {
                Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 1.1f, checkBtn.gameObject);
                yield return new WaitForSeconds(0.1f);
                Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 0.9f, checkBtn.gameObject);
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 1.2f, transform.parent.parent.Find("MainPanel/PlayBtn").gameObject);
                yield return new WaitForSeconds(0.1f);
                Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one, transform.parent.parent.Find("MainPanel/PlayBtn").gameObject);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    IEnumerator ShowCheckBtnState()
    {
        while (true)
        {
            // Polled once a second, so the overlay can lag a coin change by up to 1 s.
            if (ScoreMgr.Instance.totalCoinNum >= GlobalData.Instance.prizePrice)
            {
                checkBtnOff.SetActive(false);
            }
            else
            {
                checkBtnOff.SetActive(true);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    // 开奖按钮 点击
    void CheckBtnClick()
    {
        if (ScoreMgr.Instance.totalCoinNum >= GlobalData.Instance.prizePrice)
        {
            // Coins are deducted before the panel transition begins.
            ScoreMgr.Instance.totalCoinNum -= GlobalData.Instance.prizePrice;
            SoundMgr.Instance.PlaySound1("sfx_button_minigame_v01");   // 音效

            PanelMgr.Instance.ShowSwitchPanelMask();
            // 隐藏主界面
            PanelMgr.Instance.ShowMainPanel(false, () =>
            {
                // 进入到选奖励界面
                PanelMgr.Instance.ShowPrizePanel(true);
            });
        }
        else
        {
            SmallPanels.Instance.ShowHintPanel();
        }
    }


    public void CoinBtnClick()
    {
        Debug.Log("CoinBtnClick");
        // The counter is set to 1 before the level starts, so further calls do nothing until
        // SmallPanels resets it on a new day.
        if (PlayerPrefs.GetInt("CoinLevelDayCount", 0) == 0)
        {
            PlayerPrefs.SetInt("CoinLevelDayCount", 1);
            StartCoinLevel();
        }
    }

    private void StartCoinLevel()
    {
        // levelType is set first so the init event and PlayBtnClick both run with the coin level
        // type.
        GlobalData.Instance.levelType = LevelType.Coin;
        GameEventMgr.TriggerOnGameInit();
        PanelMgr.Instance.ShowSwitchPanelMask();
        PanelMgr.Instance.transform.Find("MainPanel").GetComponent<MainPanel>().PlayBtnClick();

    }
}
