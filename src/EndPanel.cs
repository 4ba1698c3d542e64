/*
 * Drives the end-of-round screen. The rank button, the coin counter, the continue button and two
 * reward-ad buttons slide in from offsets, the score counts into a progress bar, and a full bar
 * hands off to the bonus panel. Awake records each element's resting position in initPosArr and a
 * matching hidden position in hidePosArr, and every show or hide tweens between the two. After
 * ShowPanel, SetEndRecord starts the count coroutine; a full bar goes through the bonus reward and
 * BackToAdd, which runs the count again with the leftover points. Continue calls HidePanel, whose
 * rank-button tween ends in MoveFinish, which tears the screen down and returns to the main panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class EndPanel : MonoBehaviour
{
    private Transform maskTrans;
    private Transform resultContain;
    private Transform coinTrans;

    private Button rankBtn;
    private Button watchAdBtn1;
    private Button watchAdBtn2;
    private Button continueBtn;
    private Text scoreText;

    private Text progressText;
    private Text newRecord;
    private Image progressImage;
    /// <summary>
    /// Resting positions captured in Awake, indexed 0 result panel, 1 rank button, 2 first ad
    /// button, 3 continue button, 4 coin container, 5 second ad button; hidePosArr uses the same
    /// indices.
    /// </summary>
    private Vector3[] initPosArr = new Vector3[6];
    private Vector3[] hidePosArr = new Vector3[6];

    void Awake()
    {
        maskTrans = transform.Find("Mask");
        // The result panel lives under the parent's SmallPanels container, not under this panel;
        // it is shown and hidden through SmallPanels, and this class only sets its starting
        // offset.
        resultContain = transform.parent.Find("SmallPanels/ResultPanel");
        coinTrans = transform.Find("UICoinContanier");

        rankBtn = transform.Find("RankBtn").GetComponent<Button>();
        watchAdBtn1 = transform.Find("WatchADBtn1").GetComponent<Button>();
        watchAdBtn2 = transform.Find("WatchADBtn2").GetComponent<Button>();
        continueBtn = transform.Find("ContinueBtn").GetComponent<Button>();
        rankBtn.onClick.AddListener(RankBtnClick);
        watchAdBtn1.onClick.AddListener(WatchADBtn1Click);
        watchAdBtn2.onClick.AddListener(WatchADBtn2Click);
        continueBtn.onClick.AddListener(ContinueBtnClick);
        scoreText = resultContain.Find("ScoreText").GetComponent<Text>();

        progressText = resultContain.Find("ProgressText").GetComponent<Text>();
        newRecord = resultContain.Find("NewRecord").GetComponent<Text>();
        progressImage = resultContain.Find("ProgressBar").GetComponent<Image>();

        initPosArr[0] = resultContain.localPosition;
        initPosArr[1] = rankBtn.transform.localPosition;
        initPosArr[2] = watchAdBtn1.transform.localPosition;
        initPosArr[3] = continueBtn.transform.localPosition;
        initPosArr[4] = coinTrans.localPosition;
        initPosArr[5] = watchAdBtn2.transform.localPosition;

        // Hidden spots are fixed offsets from the resting ones: the result panel sits 500 units up
        // and the top row (rank button, coins) 120 up, while the bottom row sits below (ad buttons
        // 500, continue 300).
        hidePosArr[0] = initPosArr[0] + Vector3.up * 500;
        hidePosArr[1] = initPosArr[1] + Vector3.up * 120;
        hidePosArr[2] = initPosArr[2] + Vector3.down * 500;
        hidePosArr[3] = initPosArr[3] + Vector3.down * 300;
        hidePosArr[4] = initPosArr[4] + Vector3.up * 120;
        hidePosArr[5] = initPosArr[5] + Vector3.down * 500;
        // Fills the texts once here, because the OnEnable subscription only catches later language
        // changes.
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
        resultContain.Find("TitleText").GetComponent<Text>().text = ZHLocalization.GetText("endTitle");
        newRecord.text = ZHLocalization.GetText("endNewBest");
        // The coin amounts in these labels are fixed strings and match the 25 and 50 granted in
        // the two ad callbacks.
        watchAdBtn1.transform.Find("SetBGSprite/Text").GetComponent<Text>().text = "25 " + ZHLocalization.GetText("coins");
        watchAdBtn2.transform.Find("SetBGSprite/Text").GetComponent<Text>().text = "50 " + ZHLocalization.GetText("coins");
    }

    void Start()
    {
        // Shakes each ad button's background in an endless loop (SetLoops(-1)), starting after a
        // 2-second delay.
        DOTween.Sequence().Append(watchAdBtn1.transform.Find("SetBGSprite").DOShakeScale(0.5f, 0.1f, 10, 90, true)).SetDelay(2).SetLoops(-1);
        DOTween.Sequence().Append(watchAdBtn2.transform.Find("SetBGSprite").DOShakeScale(0.5f, 0.1f, 10, 90, true)).SetDelay(2).SetLoops(-1);
    }

    public void ShowPanel()
    {        
        // Zero local position brings the panel back from the x = 2000 parking spot that MoveFinish
        // sets; the mask is switched on with it.
        transform.localPosition = Vector3.zero;
        maskTrans.gameObject.SetActive(true);
        // Every element starts at its hidden offset. Only the rank button and the coins slide in
        // here; the continue and ad buttons arrive when the score count finishes.
        resultContain.localPosition = initPosArr[0] + Vector3.up * 500;
        rankBtn.transform.localPosition = initPosArr[1] + Vector3.up * 120;
        watchAdBtn1.transform.localPosition = initPosArr[2] + Vector3.down * 500;
        watchAdBtn2.transform.localPosition = initPosArr[5] + Vector3.down * 500;
        continueBtn.transform.localPosition = initPosArr[3] + Vector3.down * 300;
        coinTrans.localPosition = initPosArr[4] + Vector3.up * 120;
        SmallPanels.Instance.ShowPanel((int)SmallPanels.PanelType.ResultPanel);
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, initPosArr[1], rankBtn.gameObject);
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, initPosArr[4], coinTrans.gameObject);
    }

    public void HidePanel()
    {
        SmallPanels.Instance.HidePanel();
        // Only the rank button's tween carries a callback, so MoveFinish runs once, when that
        // 0.3-second move ends; the other four moves share the same duration.
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, hidePosArr[1], rankBtn.gameObject, true, 0f, false, MoveFinish);
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, hidePosArr[2], watchAdBtn1.gameObject);
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, hidePosArr[3], continueBtn.gameObject);
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, hidePosArr[4], coinTrans.gameObject);
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, hidePosArr[5], watchAdBtn2.gameObject);
    }

    void RankBtnClick()
    {
        Debug.Log("RankBtnClick");
    }

    void WatchADBtn1Click()
    {
        Debug.Log("WatchADBtnClick");
        // The ad component is looked up by object name on each click; the bool passed to the
        // callback decides whether coins are granted.
        GameObject.Find("TJSDK").GetComponent<AdsBase>().ShowIncent(WatchADBtn1ClickCallBack);
    }

    void WatchADBtn1ClickCallBack(bool complete)
    {
        if (complete)
        {
            ScoreMgr.Instance.AddCoinInMain(25);
        }
        // The button slides to its hidden spot whether or not coins were granted, so the offer
        // leaves the screen after one attempt.
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, hidePosArr[2], watchAdBtn1.gameObject);
    }

    void WatchADBtn2Click()
    {
        Debug.Log("WatchADBtnClick");
        GameObject.Find("TJSDK").GetComponent<AdsBase>().ShowIncent(WatchADBtn2ClickCallBack);
    }

    void WatchADBtn2ClickCallBack(bool complete)
    {
        if (complete)
        {
            ScoreMgr.Instance.AddCoinInMain(50);
        }
        // Same handling as the first ad button, with 50 coins and the second button's hidden spot.
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, hidePosArr[5], watchAdBtn2.gameObject);
    }

    void ContinueBtnClick()
    {
        Debug.Log("ContinueBtnClick");
        // Hiding and the full-screen mask sweep start together; the mask is given no action, so
        // the main panel comes back only through MoveFinish.
        HidePanel();
        PanelMgr.Instance.ShowSwitchPanelMask();
    }

    void MoveFinish()
    {
        maskTrans.gameObject.SetActive(false);
        // Parks the panel 2000 units to the right instead of deactivating it, so ShowPanel can
        // bring it back by resetting the position.
        transform.localPosition = Vector3.right * 2000;
        PanelMgr.Instance.UIBGShow(true);
        GameEventMgr.TriggerOnGameInit();
        PanelMgr.Instance.ShowMainPanel(true);
    }

    public void SetEndRecord(bool isNewRecord, int value, int total, int target)
    {
        // The label is enabled only for a new best, then popped to 1.5x scale in 0.2 s and shrunk
        // back to 1 by NewRecordTosmall.
        newRecord.enabled = isNewRecord;
        if (isNewRecord)
        {
            Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.2f, Vector3.one * 1.5f, newRecord.gameObject, true, 0f, false, NewRecordTosmall);                
        }
        scoreText.text = value.ToString();
        // The bar fills when earned points reach the remaining gap. For example, total 80, value
        // 30 and target 100 give 110 >= 100 and take the full branch, while total 40 and value 30
        // give 70, which does not.
        if (total + value >= target)
        {
            StartCoroutine(ShowEndScoreProgress(value, total, target, true));
        }
        else
        {
            StartCoroutine(ShowEndScoreProgress(value, total, target, false));
        }
    }

    void NewRecordTosmall()
    {
        Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.2f, Vector3.one, newRecord.gameObject);
    }

    IEnumerator ShowEndScoreProgress(int value, int total, int target, bool isFull = false)
    {
        // Shows the starting total first, so the bar begins where earlier rounds left it.
        progressText.text = string.Format("{0}/{1}", total, target);
        progressImage.fillAmount = (float)total / target;
        Debug.Log("isFull:" + isFull);
        yield return new WaitForSeconds(1);
        int step = 10;
        int temp = 0;
        SoundMgr.Instance.PlaySound2("sfx_score_countup_v02");
        // Eleven steps, i = 0..10, in integer arithmetic. Full with total 80 and target 100 shows
        // 80, 82, ... 100; not full with total 40 and value 30 shows 40, 43, ... 70. Yielding 1
        // waits one frame per step.
        for (int i = 0; i <= step; i++)
        {
            if (isFull)
            {
                temp = (target - total) * i / step + total;
            }
            else
            {
                temp = value * i / step + total;
            }
            progressText.text = string.Format("{0}/{1}", temp, target);
            progressImage.fillAmount = (float)temp / target;
            yield return 1;
        }
        // The count-up sound started before the loop stops once the last step is drawn.
        SoundMgr.Instance.StopSound2();
        yield return new WaitForSeconds(0.2f);
        if (isFull)
        {
            yield return new WaitForSeconds(0.3f);
            SmallPanels.Instance.HideLeftInPanel();
            SmallPanels.Instance.ShowPanelLeftIn((int)SmallPanels.PanelType.BonusPanel);
            // After the bonus reward, BackToAdd restarts the count from 0 with the points past the
            // target: 30 - 100 + 80 = 10 shows 0/100 rising to 10/100.
            SmallPanels.Instance.transform.Find("BonusPanel").GetComponent<BonusCtrl>().ShowReward(() => {
                BackToAdd(value - target + total, target);
            });
        }
        else
        {
            // Only a count that does not fill the bar brings in the continue and ad buttons, so a
            // filled bar holds them back until the leftover pass.
            Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, initPosArr[3], continueBtn.gameObject);
            Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, initPosArr[2], watchAdBtn1.gameObject);
            Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, 0.3f, initPosArr[5], watchAdBtn2.gameObject);
            SoundMgr.Instance.PlaySound1("sfx_ui_flyin_v02a");
        }
    }

    public void BackToAdd(int value, int target)
    {
        // isFull is left false, so this second pass always ends in the branch that brings in the
        // buttons.
        StartCoroutine(ShowEndScoreProgress(value, 0, target));
    }
}
