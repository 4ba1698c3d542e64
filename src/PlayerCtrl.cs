/*
 * Controls the player character: a four-frame flip-book animation, aiming input, jumps between
 * pads and the result of each landing. In Idle while the round runs, pressing below the player
 * starts GuideLine aiming away from the press point, and releasing jumps to the position GuideLine
 * returns. Jump checks the target with a raycast and tweens the player there over distance / 4.5
 * seconds while scale tweens fake the arc. JumpFinish then raycasts at the landing spot to either
 * settle on a pad, counting coins, or fall into the water. Game events reset, start and stop the
 * round, and Revive restores the player on the last pad.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerCtrl : MonoBehaviour
{
    public State state;
    public SkinType mSkinType;
    public int idleIndex;
    public int rollIndex;

    /// <summary>
    /// Wraps past 3 back to 0 to step through the four idle frames, so 4 becomes 0; RollIndex does
    /// the same for the roll frames.
    /// </summary>
    int IdleIndex
    {
        get
        {
            return idleIndex;
        }
        set
        {
            if(value > 3)
            {
                value = 0;
            }
            idleIndex = value;
        }
    }

    int RollIndex
    {
        get
        {
            return rollIndex;
        }
        set
        {
            if (value > 3)
            {
                value = 0;
            }
            rollIndex = value;
        }
    }

    public SpriteRenderer sprite;
    public Transform shadow;


    /// <summary>
    /// Shadow rest values; JumpPreHalf moves the shadow by shadowPosOffset at the top of a jump and
    /// JumpNextHalf returns it here.
    /// </summary>
    Vector3 initShadowScale = new Vector3(0.56f, 0.56f, 1f);
    Vector3 shadowScaleOffset = new Vector3(-0.3f, -0.3f, 0f);

    Vector3 initShadowPos = new Vector3(0,-0.28f,0.01f);
    Vector3 shadowPosOffset = new Vector3(-0.08f, -0.8f, 0);

    private Sprite[] idleSprites = new Sprite[4];
    private Sprite[] rollSprites = new Sprite[4];

    /// <summary>
    /// A frame advances once more than 1 / FPS seconds have passed; the counter resets to zero
    /// rather than subtracting, so at 10 FPS each frame lasts a little over 0.1 seconds.
    /// </summary>
    public float idleFPS = 10;
    public float rollFPS = 10;

    float idleDelta = 0;
    float rollDelta = 0;

    /// <summary>
    /// Jump speed in units per second; CheckStartPoint divides the distance by it, so a 4 unit jump
    /// lasts about 0.89 seconds.
    /// </summary>
    float speed = 4.5f;

    float jumpDurTime = 0;

    Vector3 mDirection;
    Vector3 mPressPos;
    Vector3 mPrePos;

    public bool isStart;

    public static PlayerCtrl Instance;

    bool isDown;

    float jumpTime;

    PostBase postBase;

    Vector3 playerInitScale = Vector3.one;

	private void Awake()
	{
		Instance = this;
        // Local start position, reused by GameInit for the reset and by the score as the origin of
        // the climbed distance.
        initPos = transform.localPosition;
	}

	private void OnEnable()
	{
		GameEventMgr.GameInit += GameInit;
		GameEventMgr.GameStart += GameStart;
		GameEventMgr.GameOver += GameOver;
	}
	private void OnDisable()
	{
		GameEventMgr.GameInit -= GameInit;
		GameEventMgr.GameStart -= GameStart;
		GameEventMgr.GameOver -= GameOver;
	}

    Vector3 initPos;
    private void GameInit()
    {
        isStart = false;
        transform.localPosition = initPos;
        sprite.enabled = true;
        shadow.gameObject.SetActive(true);

        isFirstJump = true;
        prePostBase = null;

        // Before the round both the theme music and the ocean loop play; GameStart stops the
        // theme, and the first real jump brings it back and stops the ocean loop.
        PlayMusic(true);
        SoundMgr.Instance.PlayMusic2("sfx_ocean_loop_v01");
    }
    private void GameStart() {
        prePostBase = null;
        isStart = true;
        isFirstJump = true;
        SoundMgr.Instance.StopMusic1();
        
    }
    private void GameOver()
    {
        isStart = false;
    }

	void Start()
    {
        mask = 1;
        mSkinType = (SkinType)GlobalData.Instance.GetCurSkin();

        InitSkin(mSkinType);
    }


    LayerMask mask;
    RaycastHit objhit;
    Ray ray;
    Vector3 rayOrigin;
    RaycastHit hit;

    PostBase prePostBase;

    void Update()
    {

        #region 动画逻辑
        if(state == State.Idle)
        {
            idleDelta += Time.deltaTime;
            if (idleDelta > (1 / idleFPS))
            {
                idleDelta = 0;
                sprite.sprite = idleSprites[IdleIndex];
                IdleIndex++;
            }
        }
        else if(state == State.Roll)
        {
            rollDelta += Time.deltaTime;
            jumpDurTime += Time.deltaTime;

            if (rollDelta > 1 / rollFPS)
            {
                rollDelta = 0;
                sprite.sprite = rollSprites[RollIndex];
                RollIndex++;
            }
        }
       

        #endregion


        // A jump already in the air keeps updating the distance score even after isStart has been
        // cleared.
        if (isStart  || state ==  State.Roll)
        {

            if (state == State.Idle)
            {

                //按下事件
                if (Input.GetMouseButtonDown(0))
                {
                    // In guide mode a press counts only while the guide controller reports one.
                    if (!GlobalData.Instance.isGuideMode || (GlobalData.Instance.isGuideMode && GuideCtrl.Instance.isDown == true))
                    {
						isDown = true;
                        mPressPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        mPressPos.z = transform.position.z;

                        // Only presses at least 0.3 units below the player aim; the direction
                        // points from the press toward the player, so pressing below aims upward.
                        if (mPressPos.y < transform.position.y - 0.3f)
                        {
                            mDirection = Vector3.Normalize((transform.position - mPressPos));
                            if (GlobalData.Instance.isGuideMode)
                            {
                                // Guide mode ignores the press point and aims at the next fixed
                                // guide pad.
                                mDirection = Vector3.Normalize(new Vector3(MapManger.Instance.guidePosts[GuideCtrl.Instance.guideStep + 1].x, MapManger.Instance.guidePosts[GuideCtrl.Instance.guideStep + 1].y,
                                    transform.position.z) - transform.position);
                            }

                            GuideLine.Instance.PressedDown(mDirection);
                        }

                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    if (isDown)
                    {
                        isDown = false;
                        Vector3 releasePos = GuideLine.Instance.PressedUp();
                        // Vector3.right * 10 from GuideLine means the aim ran out of range, so no
                        // jump happens.
                        if (releasePos != Vector3.right * 10f)
                        {
                            Jump(releasePos);
                        }
                        else
                        {
                            Debug.Log("已经出界了");
                        }
                    }
                }
            }
           else if(state == State.Roll)
            {
                ScoreMgr.Instance.SetPlayerDistance(transform.localPosition.y - initPos.y);
            }
        }
    }


    bool isFirstJump = true;

    public void Jump(Vector3 targetPos)
    {
        // The first non-guide jump switches from the ocean loop to the theme music; the flag is
        // set again on init, start and revive.
        if (isFirstJump)
        {
            if (!GlobalData.Instance.isGuideMode)
            {
                isFirstJump = false;
                PlayMusic();
                SoundMgr.Instance.StopMusic2();
            }
        }

        // CheckStartPoint also sets jumpTime, which the move tween and the scale tweens below use,
        // so it has to run first.
        if (CheckStartPoint(targetPos))
        {
            jumpDurTime = 0;
            Util.DoTweenHandle(mITweenType.MoveTo, Ease.Linear, jumpTime, targetPos, gameObject, false, 0, false, delegate () { JumpFinish(targetPos);  });
            state = State.Roll;

          
            JumpPreHalf();

            SoundMgr.Instance.PlaySound1("sfx_shot_release_v04b");
            EffectMgr.Instance.CreateBaozhaEffect(transform.position);

           if(GlobalData.Instance.isGuideMode) GuideCtrl.Instance.Release();
        }
        else
        {
            Debug.Log("目标位置无效:" + targetPos);
        }
    }

    /// <summary>
    /// First half of the arc: over jumpTime / 2 the sprite grows to 1.5 while the shadow shrinks
    /// and drops away. JumpNextHalf then reverses this down to 0.9, and JumpSpring settles the
    /// sprite at 1 over 0.2 seconds.
    /// </summary>
    void JumpPreHalf()
    {
        sprite.transform.DOScale(1.5f, jumpTime/2).SetEase(Ease.OutCubic).OnComplete(JumpNextHalf);
        shadow.transform.DOScale(0.5f, jumpTime / 2).SetEase(Ease.OutCubic);
        shadow.transform.DOLocalMove(initShadowPos + shadowPosOffset, jumpTime / 2).SetEase(Ease.OutCubic);
    }

    void JumpNextHalf()
    {
        sprite.transform.DOScale(0.9f, jumpTime / 2).SetEase(Ease.InCubic).OnComplete(JumpSpring);
        shadow.transform.DOScale(0.56f, jumpTime / 2).SetEase(Ease.InCubic);
        shadow.transform.DOLocalMove(initShadowPos, jumpTime / 2).SetEase(Ease.InCubic);
    }

    void JumpSpring()
    {
        sprite.transform.DOScale(1f,0.2f).SetEase(Ease.OutCubic);
    }

    public void PlayMusic(bool isUI = false)
    {
        if(MapManger.Instance.mapTheme==Theme.Grass)
        {
            SoundMgr.Instance.PlayMusic1("GrassThemeMusic", isUI);
        }else if(MapManger.Instance.mapTheme == Theme.Sand)
        {
            SoundMgr.Instance.PlayMusic1("TropicalThemeMusic", isUI);
        }
        else if (MapManger.Instance.mapTheme == Theme.Snow)
        {
            SoundMgr.Instance.PlayMusic1("SnowThemeMusic", isUI);
        }
    }

    /// <summary>
    /// Rejects jumps under 1 unit. The ray starts at z = -1 and runs 1.5 units along +z, so it
    /// finds colliders between z = -1 and 0.5 under the target. A Post hit fails if it is the pad
    /// the player stands on. Any other hit is accepted except in guide mode, where only pads count,
    /// and no hit fails.
    /// </summary>
    bool CheckStartPoint(Vector3 pos)
    {
        float distance = Vector3.Distance(pos, transform.position);

        jumpTime = distance / speed;

        if (distance < 1f)
        {
            Debug.Log("距离过短");
            return false;
        }

        pos.z = -1;

        ray = new Ray(pos, Vector3.forward);

        if (Physics.Raycast(ray, out hit,1.5f))
        {
            if (hit.collider.CompareTag("Post"))
            {
                postBase = hit.collider.GetComponent<PostBase>();
                // As in JumpFinish, a collider on a child of the pad finds the PostBase on the parent.
                if (postBase == null)
                {
                    postBase = hit.collider.transform.parent.GetComponent<PostBase>();
                }

                if(prePostBase == postBase)
                {
                    Debug.Log("还是同一片荷叶");
                    return false;
                }

                return true;
            }
            else
            {
                if (GlobalData.Instance.isGuideMode)
                {
                    return false;
                }
                return true;
            }

            
        }else
        {
            Debug.Log("无目标");
            return false;
        }
    }


    GameObject CheckEndPoint(Vector3 pos)
    {

        // Same ray as in CheckStartPoint; returns null when nothing is under the point.
        pos.z = -1;

        ray = new Ray(pos, Vector3.forward);

        if (Physics.Raycast(ray, out hit, 1.5f))
        {
            return hit.collider.gameObject;
        }
        else
        {
            Debug.Log("没找到目标");
            return null;
        }
    }


    void JumpFinish(Vector3 targetPos)
    {

        // Tests where the player actually is after the tween, not the requested target.
        GameObject obj = CheckEndPoint(transform.position);
        if (obj.CompareTag("Post"))
        {
            Debug.Log("跳到荷叶上了");

            postBase = obj.GetComponent<PostBase>();

            if (postBase==null)
            {
                postBase = obj.transform.parent.GetComponent<PostBase>();
            }

            // prePostBase feeds the same-pad check, CheckRaftTimed and Revive's respawn point.
            prePostBase = postBase;

            state = State.Idle;

            postBase.PlayerEnter();

            EffectMgr.Instance.CreateXingEffect(transform.position);

            if(postBase.type == PostBase.PostType.Coin_1)
            {
                ScoreMgr.Instance.AddCoinNum(1);
                EffectMgr.Instance.CreateCoinEffect(postBase.transform.position);
            }else if(postBase.type == PostBase.PostType.Coin_5)
            {
                ScoreMgr.Instance.AddCoinNum(5);
                EffectMgr.Instance.CreateCoinEffect5(postBase.transform.position);
            }


            mPrePos = transform.localPosition;

            //金币模式达成条件判定
            if (GlobalData.Instance.levelType == LevelType.Coin && ScoreMgr.Instance.countCoinNum >= GlobalData.Instance.coinModeLimit)
            {
                // Reaching the coin goal ends the round as a finish: WaitForOver(true) goes
                // straight to game over with no revive offer.
                state = State.Idle;
                isStart = false;

                SoundMgr.Instance.StopMusic1();

                StartCoroutine(WaitForOver(true));
            }

        }
        else if (obj.CompareTag("Water"))
        {
            Debug.Log("跳到水里了");
            // A water landing calls WaitForOver without isOver, so a revive may be offered.
            FallInWater();
            StartCoroutine(WaitForOver());
        }
    }

    void FallInWater()
    {
        state = State.Idle;
        sprite.enabled = false;
        shadow.gameObject.SetActive(false);
        isStart = false;
        EffectMgr.Instance.CreateShuiEffect(transform.position);
        SoundMgr.Instance.PlaySound1("splash_01");

        SoundMgr.Instance.StopMusic1();
    }

    System.Collections.IEnumerator WaitForOver(bool isOver = false)
    {

        // Waits one second before either outcome. While RevivePanel.reviveCount is below 3 the
        // revive panel is shown; otherwise, or when isOver is set, the game ends.
        yield return new WaitForSeconds(1f);

        if (isOver)
        {
            GameEventMgr.TriggerOnGameOver();
        }
        //进行复活判断
        else if (RevivePanel.reviveCount < 3)
        {
            //弹出复活界面
            SmallPanels.Instance.ShowPanel((int)SmallPanels.PanelType.RevivePanel);
        }
        else
        {
            GameEventMgr.TriggerOnGameOver();
        }
    }

    /// <summary>
    /// Pop effect: the sprite starts at double size and the shadow smaller and offset, and both
    /// tween back to their rest values over 0.4 seconds; then the frames for the new skin are
    /// loaded.
    /// </summary>
    public void ChangeSkin(SkinType skinType)
    {
        SoundMgr.Instance.PlayAnimal(skinType.ToString());
        sprite.transform.localScale = Vector3.one * 2;
        shadow.localScale = initShadowScale + new Vector3(-0.1f,-0.1f,0);


        float dur = 0.4f;
        Util.DoTweenHandle(mITweenType.ScaleTo, Ease.Linear, dur, Vector3.one, sprite.gameObject, true,0.3f);
        shadow.localPosition = initShadowPos + new Vector3(-0.1f, -1, 0);
        Util.DoTweenHandle(mITweenType.ScaleTo, Ease.Linear, dur, initShadowScale, shadow.gameObject, true,0.3f);
        Util.DoTweenHandle(mITweenType.MoveTo, Ease.Linear, dur, initShadowPos, shadow.gameObject, true, 0.3f);


        mSkinType = skinType;
        InitSkin(mSkinType);
    }

    void InitSkin(SkinType skinType)
    {
        // Sprite names join the skin name, Idle or Roll, and a two-digit frame number, so frame
        // index 0 loads ...Idle_01 and index 3 loads ...Roll_04.
        sprite.sprite = ImageLib.Instance.GetPlayerImg(string.Format("{0}{1}_{2}", skinType.ToString(), "Idle", "01"));
        for(int i = 0; i < idleSprites.Length; i++)
        {
            idleSprites[i] = ImageLib.Instance.GetPlayerImg(string.Format("{0}{1}_{2}", skinType.ToString(), "Idle", (i + 1).ToString("00")));
        }

        for (int i = 0; i < rollSprites.Length; i++)
        {
            rollSprites[i] = ImageLib.Instance.GetPlayerImg(string.Format("{0}{1}_{2}", skinType.ToString(), "Roll", (i + 1).ToString("00")));
        }
    }

    /// <summary>
    /// 荷叶计时爆炸
    /// </summary>
    public void CheckRaftTimed(PostBase post)
    {
        // Only while the round goes on: after a fall into the water the raft's break ends nothing.
        if(isStart && state == State.Idle && prePostBase == post)
        {
            Debug.Log("计时荷叶爆炸了,you die");
            FallInWater();
            StartCoroutine(WaitForOver(false));
        }
    }

    public void Revive()
    {
        // Util.DoTweenKill runs on the player object before it is moved; the GameRevive event
        // makes GuideLine call Init and hide its head.
        Util.DoTweenKill(gameObject, false);
        GameEventMgr.TriggerOnGameRevive();

        if (prePostBase != null)
        {
            // Respawns 0.5 units above the last landed pad's sprite, keeping the player's z.
            transform.position = new Vector3(prePostBase.sprite.transform.position.x, prePostBase.sprite.transform.position.y + 0.5f, transform.position.z);
        }
        else
        {
            transform.position = initPos;
        }

        Debug.Log("复活了");
        isStart = true;
        state = State.Idle;

        sprite.enabled = true;
        shadow.gameObject.SetActive(true);

        // Replays the skin pop and reloads the frames; isFirstJump brings the theme music back on
        // the next jump, since falling stopped it.
        ChangeSkin(mSkinType);

        isFirstJump = true;
    }

    /// <summary>
    /// Idle takes input and plays idle frames; Roll is the state of a jump in flight.
    /// </summary>
    public enum State { 
        Idle,
        Roll
    }

}
