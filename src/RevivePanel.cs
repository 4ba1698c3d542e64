/*
 * Shows a revive offer with a two-second countdown bar after the player dies. If the countdown
 * runs out, the game ends; if the player taps the button, a rewarded ad plays while the game is
 * paused. ShowPanel starts the countdown coroutine by name, and both ways out reset the bar and
 * hide a panel before either reviving the player or triggering game over. The static reviveCount
 * counts offers since the last GameInit or GameStart event and feeds the remaining-count hint.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复活弹窗
/// </summary>
public class RevivePanel : PanelBase
{
    //复活弹窗
    private float countTime;
    private Text hintText;
    private Text progressText;
    private Image progressImage;
    private Button reviveBtn;

    /// <summary>
    /// Static, so it is shared by every instance; ShowPanel formats the hint with 3 minus this
    /// value before incrementing it, so the first offer shows 3 and the second shows 2.
    /// </summary>
    public static int reviveCount=0;//复活次数
    private float waitTime=2;//等待倒计时时间

    private void Awake()
    {
        hintText = transform.Find("HintText").GetComponent<Text>();
        progressImage = transform.Find("ProgressBar").GetComponent<Image>();
        progressText = transform.Find("ProgressText").GetComponent<Text>();
        reviveBtn = transform.Find("ReviveBtn").GetComponent<Button>();
        reviveBtn.onClick.AddListener(ReviveBtnClick);
        Localization();
    }

    private void OnEnable()
    {
        GameEventMgr.GameInit += GameInit;
        GameEventMgr.GameStart += GameStart;
        GameEventMgr.Localization += Localization;
    }

    private void OnDisable()
    {
        GameEventMgr.GameInit -= GameInit;
        GameEventMgr.GameStart -= GameStart;
        GameEventMgr.Localization -= Localization;
    }

    private void Localization()
    {
            transform.Find("TitleText").GetComponent<Text>().text = ZHLocalization.GetText("reviveTitle");
            transform.Find("HintText").GetComponent<Text>().text = ZHLocalization.GetText("reviveHint");
            reviveBtn.transform.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("reviveButton");
    }

    private void GameInit()
    {
        reviveCount = 0;
    }

    private void GameStart()
    {
        reviveCount = 0;
    }

    void Start()
    {
  
    }
    /// <summary>
    /// 看广告复活
    /// </summary>
    void ReviveBtnClick()
    {
        // Time.time is scaled time, so with the scale at 0 the CountTime loop keeps polling each
        // frame but its remaining time stops shrinking while the ad plays.
        Time.timeScale = 0;//看广告时暂停，ReviveCallBack里复原
        GameObject.Find("TJSDK").GetComponent<AdsBase>().ShowIncent(ReviveCallBack);
    }
    /// <summary>
    /// 看广告获取复活结果
    /// </summary>
    /// <param name="complete"></param>
    void ReviveCallBack(bool complete)
    {
        Time.timeScale = 1;//在完成视频的回调里复原时间流动
        // Stopping by name only works because ShowPanel started the coroutine with the same
        // string.
        StopCoroutine("CountTime");
        progressText.text = 0.ToString("0.00");
        progressImage.fillAmount = 0;
        SmallPanels.Instance.HidePanel();
        if (complete)// 是否看完
        {
            PlayerCtrl.Instance.Revive();//成功
        }
        else
        {
            GameEventMgr.TriggerOnGameOver();//失败
        }
    }

    public void ShowPanel()
    {
        hintText.text = string.Format(ZHLocalization.GetText("reviveHint"),3 - reviveCount);
        reviveCount++;
        transform.localPosition = Vector3.zero;
        StartCoroutine("CountTime");//倒计时
    }
    public void HidePanel()
    {
        transform.localPosition = Vector3.right * 3000;//发射到天上去
    }

    IEnumerator CountTime()
    {
        countTime = Time.time;
        while (countTime + waitTime > Time.time)
        {
            // Remaining seconds, e.g. 0.5 s after the start with waitTime 2 the text is "1.50" and
            // the fill is 0.75.
            progressText.text = (countTime + waitTime - Time.time).ToString("0.00");
            progressImage.fillAmount = (countTime + waitTime - Time.time) / waitTime;
            yield return 1;
        }
        //倒计时结束
        progressText.text = 0.ToString("0.00");
        progressImage.fillAmount = 0;
        HidePanel();
        GameEventMgr.TriggerOnGameOver();
    }

}
