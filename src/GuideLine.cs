/*
 * Draws the aiming line for a jump. PressedDown resets it to the player and sends the head sprite
 * along a direction each frame, dropping a pooled dot roughly every 0.88 units. Leaving a box
 * around the player, or a call to PressedUp, runs Finish to fade everything out. PressedUp returns
 * the head position as the jump target, or Vector3.right * 10 once the head had run out of range.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class GuideLine : MonoBehaviour
{
    public Transform playerTrans;
    public SpriteRenderer headImg;
    /// <summary>
    /// Pool of ten dots filled in Start from the children Dot/Dot_0 to Dot/Dot_9; Init hides them
    /// by alpha rather than disabling them.
    /// </summary>
    SpriteRenderer[] dotPreImgs = new SpriteRenderer[10];

    bool ispressing = false;
    Vector3 direction = Vector3.up;
    float speed = 6.6f;

    public static GuideLine Instance;

    Vector3 prePos;
    int dotIndex;

    /// <summary>
    /// Set when the head ran out of range; PressedUp reads and clears it to tell an aborted aim
    /// from a normal release.
    /// </summary>
    bool isEnd = false;

    private void Awake()
    {
        Instance = this;
        
    }

    private void OnEnable()
    {
        GameEventMgr.GameRevive += GameRevive;
    }

    private void OnDisable()
    {
        GameEventMgr.GameRevive -= GameRevive;
    }

    private void GameRevive()
    {
        Init();
        // Init makes the head opaque, so it is hidden again here until the next press.
        headImg.color = new Color(1,1,1,0);
    }


    void Start()
    {
        prePos = headImg.transform.localPosition;
        for (int i = 0; i < 10; i++)
        {
            dotPreImgs[i] = transform.Find("Dot/Dot_" + i).GetComponent<SpriteRenderer>();
        }
    }


    System.Collections.Generic.List<SpriteRenderer> dotImgList = new System.Collections.Generic.List<SpriteRenderer>();

 
    void Update()
    {
        if (ispressing)
        {
            // The head may go up to 6.9 units vertically and 3.3 horizontally from the player, so
            // at 6.6 units per second a straight upward aim reaches the limit in about a second.
            if (Mathf.Abs(headImg.transform.position.y - playerTrans.position.y) < 6.9f
                && Mathf.Abs(headImg.transform.position.x - playerTrans.position.x) < 3.3f)
            {
                headImg.transform.position += direction * speed * Time.deltaTime;
            }
            else
            {
                if (!isEnd)
                {
                    isEnd = true;
                    StartCoroutine(Finish());
                }
            }

            // A dot is placed each time the head is more than 0.88 units past the last one, so at
            // full speed one appears about every 0.13 seconds, popping from scale 0 to 0.8 over
            // 0.4 seconds.
            if (Vector3.Distance(headImg.transform.position, prePos) > 0.88f)
            {
                prePos = headImg.transform.position;
                dotPreImgs[dotIndex].transform.localScale = Vector3.zero;
                dotPreImgs[dotIndex].color = Color.white;
                dotPreImgs[dotIndex].transform.position = prePos + Vector3.forward * 0.01f;
                Util.DoTweenHandle(mITweenType.ScaleTo, Ease.OutCirc, 0.4f, Vector3.one * 0.8f, dotPreImgs[dotIndex].gameObject);
                dotIndex++;
            }

        }
    }

    void Init()
    {
        headImg.DOKill();
        dotIndex = 0;
        isEnd = false;

        headImg.transform.position = playerTrans.position;
        headImg.transform.localEulerAngles = Vector3.zero;
        prePos = headImg.transform.position;
        headImg.color = Color.white;
        for(int i=0;i< dotPreImgs.Length; i++)
        {
            dotPreImgs[i].DOKill();
            dotPreImgs[i].color = new Color(1, 1, 1, 0);
        }
    }

    public void PressedDown(Vector3 dir)
    {
        Init();
        ispressing = true;
        direction = dir;
        SoundMgr.Instance.PlaySound2("sfx_shot_indicator_v01");
    }
    public Vector3 PressedUp()
    {
        
        ispressing = false;
        if (isEnd == false)
        {
            StartCoroutine(Finish());
            return headImg.transform.position;
        }
        else
        {
            isEnd = false;
            return Vector3.right * 10f;
        }
    }

    IEnumerator Finish()
    {
        headImg.DOKill();
        headImg.DOColor(new Color(1, 1, 1, 0), 0.5f).SetEase(Ease.Linear);
        headImg.transform.DORotate(Vector3.back * 270f, 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        SoundMgr.Instance.StopSound2();
        for(int i=0;i< dotPreImgs.Length; i++)
        {
            dotPreImgs[i].DOKill();
        }
        for(int i = 0; i < dotPreImgs.Length; i++)
        {
            dotPreImgs[i].transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear);
            dotPreImgs[i].DOColor(new Color(1, 1, 1, 0),  0.5f).SetEase(Ease.Linear);
            // Yielding an int waits one frame, so the dots begin shrinking one per frame rather
            // than all at once.
            yield return 1;
        }
    }
}
