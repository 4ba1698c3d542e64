/*
 * Base behaviour for platforms the player lands on. It sets the starting scale and follows the
 * game start, over and revive events while enabled. When PlayerEnter is called it plays a bounce
 * tween and a sound that depends on theme and type. It destroys the platform once the player is
 * more than 10 units above it. Subclasses override PlayerEnter and GameRevive and chain to these
 * base versions.
 */
using UnityEngine;
using DG.Tweening;

//场地（平台）脚本基类
public class PostBase : MonoBehaviour
{
    public enum PostType
    {
        Basic,           //普通平台
        Coin_1,         //1金币
        Coin_5,         //5金币
		Post,			//竖台
        Raft,           //木筏
        RaftTimed,      //定时木筏
    }
    public PostType type;             //平台类型（枚举）
    public Theme theme;               //场景主题
    /// <summary>
    /// Set by PlayerEnter and never cleared in this class; subclasses read it to stop moving or to
    /// know their timer has started.
    /// </summary>
    protected bool isEnter;              //玩家是否触碰过平台
    protected bool isStart;
    public SpriteRenderer sprite;           //平台图片
    public float moveSpeed = 1f;               //平台移动速度
    public float initScale = 1.2f;
    /// <summary>
    /// Added to initScale for the landing bounce: with the defaults, 1.2 + 0.15 grows the platform
    /// to 1.35 before it returns to 1.2.
    /// </summary>
    protected float changeScale = 0.15f;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps disabled or destroyed platforms out of
    /// the static event lists.
    /// </summary>
    void OnEnable()
    {
        GameEventMgr.GameStart += GameStart;
        GameEventMgr.GameOver += GameOver;
        GameEventMgr.GameRevive += GameRevive;
    }

    void OnDisable()
    {
        GameEventMgr.GameStart -= GameStart;
        GameEventMgr.GameOver -= GameOver;
        GameEventMgr.GameRevive -= GameRevive;
    }

    void GameStart()
    {
        isStart = true;
    }

    void GameOver()
    {
        isStart = false;
    }

    public virtual void GameRevive()
    {

    }


    // Use this for initialization
    public void Start()
    {
        this.transform.localScale = new Vector3(initScale, initScale, 1);
    }

    /// <summary>
    /// 平台进入触碰（播放缩放动画及音效）
    /// </summary>
    public virtual void PlayerEnter()
    {
        isEnter = true;
        // Grows the platform over 0.1 s; ToSmall is handed to the tween call and scales it back to
        // initScale.
        Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, new Vector3(initScale + changeScale, initScale + changeScale, 1), gameObject, true, 0f, false, ToSmall);
        if (theme == Theme.Grass)
        {
            if (type == PostType.Basic)
            {
                SoundMgr.Instance.PlaySound1("impact_grass_01");
            }
            else if (type == PostType.Post)
            {
                SoundMgr.Instance.PlaySound1("pole_impact_v01");
            }
            else if (type == PostType.Raft || type == PostType.RaftTimed)
            {
                SoundMgr.Instance.PlaySound1("raft_grass_impact_v01");
            }
        }
        else if (theme == Theme.Sand)
        {
            if (type == PostType.Basic)
            {
                SoundMgr.Instance.PlaySound1("sand_impact_v01");
            }
            else if (type == PostType.Post)
            {
                SoundMgr.Instance.PlaySound1("pole_impact_v01");
            }
            else if (type == PostType.Raft || type == PostType.RaftTimed)
            {
                SoundMgr.Instance.PlaySound1("raft_sand_impact_v01");
            }
        }
        else if (theme == Theme.Snow)
        {
            if (type == PostType.Basic)
            {
                SoundMgr.Instance.PlaySound1("snow_impact_v01");
            }
            else if (type == PostType.Post)
            {
                SoundMgr.Instance.PlaySound1("pole_impact_v01");
            }
            else if (type == PostType.Raft || type == PostType.RaftTimed)
            {
                SoundMgr.Instance.PlaySound1("ice_impact_v01a");
            }
        }
        // Coin platforms match none of the theme branches above, so this is their only sound, and
        // it plays whatever the theme.
        if(type == PostType.Coin_1 || type == PostType.Coin_5)
        {
            SoundMgr.Instance.PlaySound1("coin");
        }
    }

    void ToSmall()
    {
        Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCubic, 0.1f, new Vector3(initScale, initScale, 1), gameObject, true, 0f, false, null);
    }

    /// <summary>
    /// Protected and non-virtual: a subclass that declares its own Update must call base.Update, or
    /// its platforms are never destroyed.
    /// </summary>
    protected void Update()
    {
        //平台低于玩家10以上，则自动销毁
        if ((PlayerCtrl.Instance.transform.position.y - transform.position.y) > 10)
        {
            Destroy(this.gameObject);
        }
    }
}
