/*
 * Keeps the run score, best score, accumulated level score, play count and coin total, storing all
 * but the run score in PlayerPrefs and showing them in Text fields found under this object in
 * Awake. Game events drive it: GameInit clears the per-run values, GameStart counts a play, and
 * GameOver hands the result to EndPanel and adds the run score to the level total. During play,
 * SetPlayerDistance turns distance into score. AddCoinNum and AddCoinInMain add coins one at a
 * time in coroutines, each step going through totalCoinNum so every coin display refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScoreMgr : MonoBehaviour
{
    public static ScoreMgr Instance;

    /// <summary>
    /// 用于记录当前游戏时间场次
    /// </summary>
    private int _playTime;
    public int curScoreNum;//记录当局得分
    Text uiTotalCoinNumText;//开始菜单金币
    Text gameEndTotalCoinNumText;  //游戏结束面板的金币数量
    Text gameTotalCoinNumText;	//游戏中的金币数量
    Text shopTotalCoinNumText;	//商店里的金币数量
    Text bestScoreNumText;	//最高得分
    Text curScoreNumText;	//当前得分
    private Vector3 gameTotalCoinNumTextPos; //初始化 游戏金币图标 位置	
    Vector3 gameTotalCoinNumTextJumpOffset = Vector3.up * 20;  //游戏中的金币沿Y轴向上跳动20
    Vector3 gameMainTotalCoinNumTextJumpOffset = Vector3.up * 20;  //主界面的金币沿Y轴向上跳动20
    Vector3 gameMainTotalCoinNumTextPos; //初始化 游戏主界面金币图标 位置
    private bool isNewRecord; //是否打破纪录
    private Transform playerTrans;
    float scoreOffsetDistance = 1.55f;
    /// <summary>
    /// Score needed per level; StateEndScore subtracts it from the running total once it is
    /// reached.
    /// </summary>
    private int targetScoreNum = 300;  //记录下一关卡的总积分数
    EndPanel endPanel;
    /// <summary>
    /// totalCoinNum作为全局变量在所有的脚本中均进行使用
    /// </summary>
    /// :1 获取当前所有金币（上限9999）
    /// :2 只要发生金币数量的变化就需要刷新界面
    public int totalCoinNum
    {
        set
        {
            // Writes and refreshes only on change; any value above 9999 is stored as 9999.
            if (value != totalCoinNum)
            {
                if (value > 9999)
                {
                    value=9999;
                }
                PlayerPrefs.SetInt("TotalCoinNum", value);
                FreshTotalCoinNum();
            }
        }

        get
        {
            return PlayerPrefs.GetInt("TotalCoinNum",0); 
        }
    }
     private int bestScoreNum
    {
        set
        {
            // The best score can only rise; lower values are ignored.
            if (value > bestScoreNum)
            {
                PlayerPrefs.SetInt("BestScoreNum", value);
            }
        }

        get
        {
            return PlayerPrefs.GetInt("BestScoreNum", 0);
        }
    }

    private int totalScoreNum
    {
        set
        {
            if (value != totalScoreNum)
            {
                PlayerPrefs.SetInt("TotalScoreNum", value);
            }
        }

        get
        {
            return PlayerPrefs.GetInt("TotalScoreNum", 0);
        }
    }
    /// <summary>
    /// 该变量用于记录玩家游戏场数
    /// </summary>
    public int playTime
    {
        set
        {
                PlayerPrefs.SetInt("PlayTime",value);
        }

        get
        {
            return PlayerPrefs.GetInt("PlayTime", 0);
        }
    }
	// Use this for initialization
	void Awake () {
        //初始化
        Instance = this;
        // transform.Find returns null if one of these child paths is missing, so GetComponent
        // throws here and the rest of Awake does not run.
        uiTotalCoinNumText = transform.Find("MainPanel/UICoinContanier/NumText").GetComponent<Text> ();
        gameEndTotalCoinNumText = transform.Find("EndPanel/UICoinContanier/NumText").GetComponent<Text>();
        gameTotalCoinNumText = transform.Find("UpMenu/GameCoinContanier/NumText").GetComponent<Text>();
        shopTotalCoinNumText = transform.Find("ShopPanel/CoinContanier/NumText").GetComponent<Text>();
        bestScoreNumText = transform.Find("UpMenu/ScoreContanier/BestNum").GetComponent<Text>();
        curScoreNumText = transform.Find("UpMenu/ScoreContanier/ScoreNum").GetComponent<Text>();
        // Resting positions that the coin bounce tweens return to.
        gameTotalCoinNumTextPos = gameTotalCoinNumText.transform.localPosition;
        gameMainTotalCoinNumTextPos = uiTotalCoinNumText.transform.localPosition;
        endPanel = this.transform.Find("EndPanel").GetComponent<EndPanel>();
	}
        //监听各个状态的转换
        void OnEnable()
        {
            GameEventMgr.GameInit +=GameInit;
            GameEventMgr.GameStart += GameStart;
            GameEventMgr.GameOver += GameOver;
        }
        void OnDisable()
        {
            GameEventMgr.GameInit -= GameInit;
            GameEventMgr.GameStart -= GameStart;
            GameEventMgr.GameOver -= GameOver;
        }
    //游戏初始化时重置当局数据
        void GameInit() {
            isNewRecord = false;
            countCoinNum = 0;
            curScoreNum = 0;
            curScoreNumText.text = curScoreNum.ToString();
        }
    //游戏开始增加一次游戏场数
        void GameStart() {
            playTime++;
        }
        void GameOver() {
            // A coin level type is reset to Base when a run ends.
            if (GlobalData.Instance.levelType == LevelType.Coin)
            {
                GlobalData.Instance.levelType = LevelType.Base;
            }
            StateEndScore();
        }
	// Use this for initialization
	void Start () {
        FreshTotalCoinNum();
        FreshBestScoreNum();
	}
	
	// Update is called once per frame
	void Update () {}

    /// <summary>
    /// 根据玩家移动位置更新当前得分和最佳得分
   /// </summary>
   /// <param name="distance">玩家移动距离</param>
    public void SetPlayerDistance(float distance)
    {
        if (distance > 0)
        {
            // Truncates toward zero: a distance of 10 gives 10 / 1.55 = 6.45, so 6. Distances of
            // zero or less leave the score unchanged.
            curScoreNum = (int)(distance / scoreOffsetDistance);
            curScoreNumText.text = curScoreNum.ToString();
            if (curScoreNum > bestScoreNum)
            {
                bestScoreNum = curScoreNum;
                // Stays true for the rest of the run so the end panel can mark the record; only
                // GameInit clears it.
                isNewRecord = true;
                FreshBestScoreNum();
            }
        }
    }


    //当改动totalCoinNum时，使主菜单以及各个UI界面的金额同样变化
    public void FreshTotalCoinNum()
    {
        uiTotalCoinNumText.text = totalCoinNum.ToString();
        gameEndTotalCoinNumText.text = totalCoinNum.ToString();
        gameTotalCoinNumText.text = totalCoinNum.ToString();
        shopTotalCoinNumText.text = totalCoinNum.ToString();
    }

    //刷新最高得分显示
    public void FreshBestScoreNum()
    {
        bestScoreNumText.text = bestScoreNum.ToString();
    }

    //记录玩家吃到金币
    public int countCoinNum;

    //吃到金币时的增加游戏金币行为
    public void AddCoinNum(int num = 1)
    {
        countCoinNum += num;
        // The run count rises at once, but the stored total climbs one coin every 0.2 s in the
        // coroutine, each with a sound and a bounce.
        StartCoroutine(ToAddCoinNum(num));
    }

    //主界面金币逐个增加，完成后执行回调
    public void AddCoinInMain(int num,Action act=null)
    {
        StartCoroutine(AddMainCoinNum(num, act));
    }
    IEnumerator ToAddCoinNum(int num)
    {
        for (int i = 0; i < num; i++)
        {
            totalCoinNum += 1;
            SoundMgr.Instance.PlaySound1("coin");
            // Lifts the in-game coin text 12 units over 0.05 s; GameTotalCoinNumTextBack then
            // drops it back to its saved position.
            gameTotalCoinNumText.transform.DOLocalMoveY(gameTotalCoinNumTextPos.y + 12, 0.05f).SetEase(Ease.OutCirc).OnComplete(GameTotalCoinNumTextBack);
            yield return new WaitForSeconds(0.2f);
        }
    }
    IEnumerator AddMainCoinNum(int num,Action act)
    {
        SoundMgr.Instance.PlaySound2("sfx_coin_countup_long_v01");
        for (int i = 0; i < num; i++)
        {
            totalCoinNum += 1;
            // Yielding a non-null value such as 1 waits one frame, so the main menu count rises
            // one coin per frame under one long sound that is stopped afterwards.
            yield return 1;
        }
        SoundMgr.Instance.StopSound2();

        // The callback runs only after every coin has been added and the sound has stopped.
        if (act!=null)
        {
            act();
        }
    }

    IEnumerator ToAddMainCoin()
    {
        while (true)
        {
            uiTotalCoinNumText.transform.DOLocalMoveY(gameMainTotalCoinNumTextPos.y + 12, 0.05f).SetEase(Ease.OutCirc).OnComplete(GameMainTotalCoinNumTextBack);
            gameEndTotalCoinNumText.transform.DOLocalMoveY(gameMainTotalCoinNumTextPos.y + 12, 0.05f).SetEase(Ease.OutCirc).OnComplete(GameMainTotalCoinNumTextBack);
            yield return new WaitForSeconds(0.2f);
        }
    }
    void GameTotalCoinNumTextBack()
    {
        gameTotalCoinNumText.transform.DOLocalMoveY(gameTotalCoinNumTextPos.y, 0.1f).SetEase(Ease.OutBack);
    }
    void GameMainTotalCoinNumTextBack()
    {
        uiTotalCoinNumText.transform.DOLocalMoveY(gameTotalCoinNumTextPos.y, 0.1f).SetEase(Ease.OutBack);
        gameEndTotalCoinNumText.transform.DOLocalMoveY(gameTotalCoinNumTextPos.y, 0.1f).SetEase(Ease.OutBack);
    }

    //游戏结束
    void StateEndScore()
    {
        // EndPanel receives the level total from before this run is added.
        endPanel.SetEndRecord(isNewRecord,curScoreNum,totalScoreNum,targetScoreNum);
        totalScoreNum += curScoreNum;
        // Reaching the target carries over the excess: 250 + 80 = 330 reaches 300 and leaves 30.
        if (totalScoreNum >= targetScoreNum)
        {
            totalScoreNum -= targetScoreNum;
        }
    }
}
