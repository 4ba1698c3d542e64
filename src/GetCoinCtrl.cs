/*
 * Runs a small coin reward panel. ShowPanel stores a reward index in awardType: 0 to 2 pick an
 * amount from coinNums, while 3 or more offers the coin level with coinModeLimit as the shown
 * amount. GetBtnClick then acts on that index, granting coins through ShopPannel.GetAward and
 * moving to the next reward the shop still allows, or handing over to the prize or coin panel
 * through SmallPanels. The PlayerPrefs counter CoinLevelDayCount decides whether the coin level
 * entry shows the ad icon. Texts are set in Awake and again on each GameEventMgr.Localization
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCoinCtrl : MonoBehaviour
{
    int awardType = 0;

    /// <summary>
    /// Coin amounts for awardType 0, 1 and 2; e.g. type 2 shows X30.
    /// </summary>
    int[] coinNums = { 100, 10, 30 };

    // 纯UI
    public Button getBtn;
    public Text coinText;
#pragma warning disable 649

    private void Awake()
    {
        getBtn.onClick.AddListener(GetBtnClick);
        Localization();
        // Removed again in OnDestroy so the static event does not call into a destroyed panel.
        GameEventMgr.Localization += Localization;
    }

    private void OnDestroy()
    {
        GameEventMgr.Localization -= Localization;
    }

    void Localization()
    {
        transform.Find("Content/TitleText").GetComponent<Text>().text = ZHLocalization.GetText("getCoins");
        getBtn.transform.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("shopBuy");
    }

    // Use this for initialization
    void Start()
    {

    }

    public void ShowPanel(int type)
    {

        if (type < 3)
        {
            transform.Find("Content/TitleText").GetComponent<Text>().text = ZHLocalization.GetText("getCoins");
            getBtn.transform.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("shopBuy");

            coinText.text = "X" + coinNums[type];
            getBtn.transform.Find("Text").localPosition = new Vector3(32, 1.6f, 0);
            getBtn.transform.Find("WatchAds").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Content/TitleText").GetComponent<Text>().text = ZHLocalization.GetText("coinLevel");
            getBtn.transform.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("mainPlay");

            coinText.text = "X" + GlobalData.Instance.coinModeLimit;
            // 0 means the coin level has not been started today, so the ad icon is hidden and the
            // label moves from x 32 to x 5.
            if (PlayerPrefs.GetInt("CoinLevelDayCount", 0) == 0)
            {
                getBtn.transform.Find("WatchAds").gameObject.SetActive(false);
                getBtn.transform.Find("Text").localPosition = new Vector3(5, 1.6f, 0);
            }
            else
            {
                getBtn.transform.Find("WatchAds").gameObject.SetActive(true);
                getBtn.transform.Find("Text").localPosition = new Vector3(32, 1.6f, 0);
            }
        }
        awardType = type;

        // Re-arms the button, undoing the disabled state GetBtnClick leaves after a claim.
        getBtn.enabled = true;
        getBtn.transform.parent.Find("WatchAdsOff").gameObject.SetActive(false);
        getBtn.transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAds");
    }

    public void GetBtnClick()
    {
        // 看广告
        Debug.Log("看广告得金币");
        // Rewards 0 to 2 are granted in this branch; the coin level is handled in the else branch.
        if (awardType < 3)
        {
            // 看完广告
            Debug.Log("看完广告了");
            PanelMgr.Instance.transform.Find("ShopPanel").GetComponent<ShopPannel>().GetAward(awardType);

            // The button stays disabled until ShowPanel or the loop below re-enables it, so the
            // same reward is not granted twice.
            getBtn.enabled = false;
            getBtn.transform.parent.Find("WatchAdsOff").gameObject.SetActive(true);
            getBtn.transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAdsOff");

            // Adding this reward reaches the prize price, so the panel hands over to the prize panel
            // instead of offering another reward. For example, 230 coins plus 30 is 260.
            if (ScoreMgr.Instance.totalCoinNum + coinNums[awardType] >= GlobalData.Instance.prizePrice)
            {
                // 切回去调用领赏面板
                SmallPanels.Instance.HidePanel(() =>
                {
                    SmallPanels.Instance.ShowPanel((int)SmallPanels.PanelType.PrizePanel);
                });
            }
            else
            {
                // Switches to the first reward the shop still flags as available and returns
                // without hiding; e.g. flags false, true, true select type 1 and show X10.
                bool[] isEnableArr = PanelMgr.Instance.transform.Find("ShopPanel").GetComponent<ShopPannel>().isEnableGet;
                for (int i = 0; i < isEnableArr.Length; i++)
                {
                    if (isEnableArr[i])
                    {
                        awardType = i;
                        coinText.text = "X" + coinNums[i];
                        getBtn.enabled = true;
                        getBtn.transform.parent.Find("WatchAdsOff").gameObject.SetActive(false);
                        getBtn.transform.Find("WatchAds").GetComponent<Image>().sprite = ImageLib.Instance.GetUIImg("WatchAds");
                        return;
                    }
                }
                // Nothing left to claim: after the hide animation, isShowCoin picks between
                // reopening this panel as the coin level offer and showing the prize panel.
                SmallPanels.Instance.HidePanel(() =>
                {
                    if (SmallPanels.Instance.GetPanel(SmallPanels.PanelType.PrizePanel).GetComponent<PrizeCtrl>().isShowCoin)
                    {
                        ShowPanel(3);
                        SmallPanels.Instance.ShowPanel((int)SmallPanels.PanelType.CoinPanel);
                    }
                    else
                    {
                        SmallPanels.Instance.ShowPanel((int)SmallPanels.PanelType.PrizePanel);
                    }
                });
            }
        }
        else
        {
            // Both branches hide the panel and call CoinBtnClick, which starts the coin level only
            // while CoinLevelDayCount is 0, so in the second branch that call starts nothing.
            if (PlayerPrefs.GetInt("CoinLevelDayCount", 0) == 0)
            {
                SmallPanels.Instance.HidePanel();
                SmallPanels.Instance.GetPanel(SmallPanels.PanelType.PrizePanel).GetComponent<PrizeCtrl>().CoinBtnClick();
            }
            else
            {
                SmallPanels.Instance.HidePanel();
                SmallPanels.Instance.GetPanel(SmallPanels.PanelType.PrizePanel).GetComponent<PrizeCtrl>().CoinBtnClick();
                // 看完广告
                Debug.Log("看完广告了");
            }
        }
    }
}
