/*
 * Shop screen offering three ad-rewarded coin gifts: one claimable once per calendar day and two
 * on timers. CheckTime runs once from Start and greys out all three. It then re-enables the daily
 * gift if its saved date is not today and starts one countdown coroutine per timed gift, which
 * enables its button when the saved end timestamp passes. A completed ad calls GetAward, which
 * pays coins, stores the next date or end time in PlayerPrefs and greys the button again. Gift
 * index 0 is the daily gift, and indices 1 and 2 map to shopItemBtns[0] and shopItemBtns[1].
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ShopPannel : PanelBase
{
    //返回按钮
    private Button backBtn;
    private Button oneTimeOnlyBtn;
    private Button[] shopItemBtns;
    public Text countTimeText1;
    public Text countTimeText2;
    int[] priceArr = new int[] { 1, 2, 3, 4 };
    int[] coinArr = new int[] {100,200,300,400};
    /// <summary>
    /// One flag per gift, in the same 0/1/2 order as GetAward's type; set true when a gift becomes
    /// claimable and false on claim or in CheckTime.
    /// </summary>
    public bool[] isEnableGet = new bool[3];

    private void Awake()
    {
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        oneTimeOnlyBtn = transform.Find("ShopPannel/OneTimeOnly/BuyBtn").GetComponent<Button>();
        // Only the two timed items live here, found as BuyItem_0 and BuyItem_1; the daily gift has
        // its own button.
        shopItemBtns = new Button[2];
        for (int i = 0; i < shopItemBtns.Length; i++)
        {
            shopItemBtns[i] = transform.Find("ShopPannel/BuyItem_" + i + "/BuyBtn").GetComponent<Button>();
        }
        backBtn.onClick.AddListener(BackBtnClick);
        oneTimeOnlyBtn.onClick.AddListener(OneTimeOnlyBtnClick);
        Localization();
    }

    private void OnEnable()
    {
        GameEventMgr.Localization += Localization;
    }

    private void OnDisable()
    {
        GameEventMgr.Localization -= Localization;
    }

    private void Localization()
    {
     transform.Find("Title/Text").GetComponent<Text>().text = ZHLocalization.GetText("shopTitle");
     transform.Find("ShopPannel/OneTimeOnly/Text").GetComponent<Text>().text = ZHLocalization.GetText("shopOneTimeOnly");
     transform.Find("ShopPannel/OneTimeOnly/BuyBtn/Text").GetComponent<Text>().text = ZHLocalization.GetText("shopBuy");
        for (int i = 0; i < shopItemBtns.Length; i++)
        {
            transform.Find("ShopPannel/BuyItem_" + i + "/BuyBtn/Text").GetComponent<Text>().text = ZHLocalization.GetText("shopBuy");
        }
    }

    void Start()
    {
        foreach (var btn in shopItemBtns)
        {
            GameObject go = btn.gameObject;
            // go is a fresh local on each iteration, so every lambda captures its own button
            // rather than the last one.
            btn.onClick.AddListener(() => ShopItemBtnsClick(go));
        }
        // Runs for the panel's lifetime; hiding only moves the panel, so the pulse keeps going
        // while it is off screen.
        StartCoroutine(ShowAni());

        CheckTime();
    }

    /// <summary>
    /// 检查商品是否可以领取（第一个按钮只需要保存日期，其余两个按钮需要保存时间）
    /// </summary>
    void CheckTime()
    {
        //限时礼包（每天）
        isEnableGet[0] = false;
        oneTimeOnlyBtn.enabled = false;
        oneTimeOnlyBtn.transform.parent.Find("WatchAdsOff").gameObject.SetActive(true);
        oneTimeOnlyBtn.transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAdsOff");
        //限时礼包（1小时）
        isEnableGet[1] = false;
        shopItemBtns[0].enabled = false;
        shopItemBtns[0].transform.parent.Find("WatchAdsOff").gameObject.SetActive(true);
        shopItemBtns[0].transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAdsOff");
        //限时礼包（2小时）
        isEnableGet[2] = false;
        shopItemBtns[1].enabled = false;
        shopItemBtns[1].transform.parent.Find("WatchAdsOff").gameObject.SetActive(true);
        shopItemBtns[1].transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAdsOff");

        // A missing key falls back to 1970-01-01, which never equals today, so on the first run
        // the daily gift is claimable. Parse and ToString both use the invariant culture, so a
        // saved date still reads after the device's region changes.
        DateTime circleDate = System.DateTime.Parse(PlayerPrefs.GetString("ShopCountDayOnly",new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        DateTime circleDate2 = System.DateTime.Parse(PlayerPrefs.GetString("ShopCountDay", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        DateTime nowDate = DateTime.Today;
        if (circleDate != nowDate)
        {
            //可领取
            isEnableGet[0] = true;
            oneTimeOnlyBtn.enabled = true;
            oneTimeOnlyBtn.transform.parent.Find("WatchAdsOff").gameObject.SetActive(false);
            oneTimeOnlyBtn.transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAds");
        }
        // On the first open of a new day both timer end stamps are reset to now, so each countdown
        // finds a span of zero, skips its loop and enables its gift straight away.
        if (circleDate2 != nowDate)
        {
            PlayerPrefs.SetString("ShopCountDay", DateTime.Today.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt("ShopCountTime1", Util.GetTimestamp(DateTime.Now));
            PlayerPrefs.SetInt("ShopCountTime2", Util.GetTimestamp(DateTime.Now));
        }
        StartCoroutine(CountTime1());
        StartCoroutine(CountTime2());
    }


    /// <summary>
    /// 倒计时1
    /// </summary>
    /// <returns></returns>
    IEnumerator CountTime1()
    {
        // Saved end stamp minus now, read as seconds by the formatting below; a missing key gives
        // 0, so the span is negative and the gift is claimable at once.
        int timeSpan = PlayerPrefs.GetInt("ShopCountTime1", 0) - Util.GetTimestamp(DateTime.Now);
        while (timeSpan > 0)
        {
            // Hours are not wrapped at 24; e.g. 3725 gives 01:02:05 (3725/3600 = 1, 3725/60 % 60 =
            // 2, 3725 % 60 = 5).
            countTimeText1.text = string.Format("{0}:{1}:{2}", (timeSpan / 3600).ToString("00"), (timeSpan / 60 % 60).ToString("00"), (timeSpan % 60).ToString("00"));
            yield return new WaitForSeconds(1);
            // Recomputed from the stored stamp rather than decremented, so the display follows the
            // clock even if a wait runs long.
            timeSpan = PlayerPrefs.GetInt("ShopCountTime1", 0) - Util.GetTimestamp(DateTime.Now);
        }
        countTimeText1.text = "00:00:00";
        isEnableGet[1] = true;
        shopItemBtns[0].enabled = true;
        shopItemBtns[0].transform.parent.Find("WatchAdsOff").gameObject.SetActive(false);
        shopItemBtns[0].transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAds");
    }
    /// <summary>
    /// 倒计时2
    /// </summary>
    /// <returns></returns>
    IEnumerator CountTime2()
    {
        // Same as CountTime1 but for the second timed gift, with its own key, text and button.
        int timeSpan = PlayerPrefs.GetInt("ShopCountTime2", 0) - Util.GetTimestamp(DateTime.Now);
        while (timeSpan > 0)
        {
            countTimeText2.text = string.Format("{0}:{1}:{2}", (timeSpan / 3600).ToString("00"), (timeSpan / 60 % 60).ToString("00"), (timeSpan % 60).ToString("00"));
            yield return new WaitForSeconds(1);
            timeSpan = PlayerPrefs.GetInt("ShopCountTime2", 0) - Util.GetTimestamp(DateTime.Now);
        }
        countTimeText2.text = "00:00:00";
        isEnableGet[2] = true;
        shopItemBtns[1].enabled = true;
        shopItemBtns[1].transform.parent.Find("WatchAdsOff").gameObject.SetActive(false);
        shopItemBtns[1].transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAds");
    }

    /// <summary>
    /// 文字动画
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowAni()
    {
        // Endless pulse: wait 3 s, then six 0.1 s scale tweens alternating 1.1 and 0.9, four on
        // the label and two on the buy button, for a 3.6 s cycle; each element is left at 0.9
        // until its next pulse.
        while (true)
        {
            yield return new WaitForSeconds(3);
            Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 1.1f, transform.Find("ShopPannel/OneTimeOnly/Text").gameObject);
            yield return new WaitForSeconds(0.1f);
            Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 0.9f, transform.Find("ShopPannel/OneTimeOnly/Text").gameObject);
            yield return new WaitForSeconds(0.1f);
            Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 1.1f, transform.Find("ShopPannel/OneTimeOnly/Text").gameObject);
            yield return new WaitForSeconds(0.1f);
            Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 0.9f, transform.Find("ShopPannel/OneTimeOnly/Text").gameObject);
            yield return new WaitForSeconds(0.1f);
            Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 1.1f, oneTimeOnlyBtn.gameObject);
            yield return new WaitForSeconds(0.1f);
            Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 0.9f, oneTimeOnlyBtn.gameObject);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    void BackBtnClick()
    {
        Debug.Log("返回");
        PanelMgr.Instance.ShowShopPanel(false);
    }

    /// <summary>
    /// 只有一次机会按钮（看广告）
    /// </summary>
    void OneTimeOnlyBtnClick()
    {
        Debug.Log("看广告得金币");
        WatchAdForAward(0);
    }

    /// <summary>
    /// 看完广告后领取第 type 个奖励
    /// </summary>
    void WatchAdForAward(int type)
    {
        // Only a completed ad pays out; an incomplete one leaves the button enabled so it can be
        // tried again.
        GameObject.Find("TJSDK").GetComponent<AdsBase>().ShowIncent((complete) =>
        {
            if (complete)
            {
                GetAward(type);
            }
        });
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetAward(int type)
    {
        // type must be 0, 1 or 2, matching the length of isEnableGet and the branches below.
        isEnableGet[type] = false;
        if (type == 0)
        {
            //领取第一个按钮
            ScoreMgr.Instance.AddCoinInMain(GlobalData.Instance.shopCoinArr[0]);
            // Saving today keeps CheckTime's date comparison from re-enabling the daily gift until
            // the next day, even across restarts.
            PlayerPrefs.SetString("ShopCountDayOnly", DateTime.Today.ToString(CultureInfo.InvariantCulture));
            oneTimeOnlyBtn.enabled = false;
            oneTimeOnlyBtn.transform.parent.Find("WatchAdsOff").gameObject.SetActive(true);
            oneTimeOnlyBtn.transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAdsOff");
        }
        else if (type == 1)
        {
            //领取第二个按钮
            PlayerPrefs.SetInt("ShopCountTime1", Util.GetTimestamp(DateTime.Now + new System.TimeSpan(GlobalData.Instance.shopCoinTime[1], 0, 0)));
            ScoreMgr.Instance.AddCoinInMain(GlobalData.Instance.shopCoinArr[1]);
            shopItemBtns[0].enabled = false;
            shopItemBtns[0].transform.parent.Find("WatchAdsOff").gameObject.SetActive(true);
            shopItemBtns[0].transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAdsOff");
            // The end stamp was set to now plus shopCoinTime[1] hours, e.g. 2 hours gives a
            // 7200-second span; restarting the countdown shows it and re-enables the button once
            // it reaches zero.
            StartCoroutine(CountTime1());
        }
        else if (type == 2)
        {
            //领取第三个按钮
            PlayerPrefs.SetInt("ShopCountTime2", Util.GetTimestamp(DateTime.Now + new System.TimeSpan(GlobalData.Instance.shopCoinTime[2], 0, 0)));
            ScoreMgr.Instance.AddCoinInMain(GlobalData.Instance.shopCoinArr[2]);
            shopItemBtns[1].enabled = false;
            shopItemBtns[1].transform.parent.Find("WatchAdsOff").gameObject.SetActive(true);
            shopItemBtns[1].transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAdsOff");
            // Same pattern for the second timed gift, using shopCoinTime[2] and the ShopCountTime2
            // key.
            StartCoroutine(CountTime2());
        }
    }

    void ShopItemBtnsClick(GameObject go)
    {
        for (int i = 0; i < shopItemBtns.Length; i++)
        {
            // Matches by GameObject identity; the award type is i + 1 because type 0 is the daily
            // gift, so BuyItem_0 claims type 1.
            if (go == shopItemBtns[i].gameObject)
            {
                Debug.Log("ShopItemBtnsClick:" + i);
                WatchAdForAward(i + 1);
                break;
            }
        }
    }

    public void ShowPanel()
    {
        transform.localPosition = Vector3.zero;
    }
    public void HidePanel()
    {
        transform.localPosition = Vector3.right * 3000;//发射到天上去
    }
}
