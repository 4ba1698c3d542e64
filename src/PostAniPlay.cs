/*
 * Animates a post's SpriteRenderer, taken from its PostBase component, by looping frames loaded by
 * name from ImageLib. SetSkin chooses the frame set from a theme and an AniType passed as an int:
 * coin types use names without the theme, RaftCircular reuses the theme's Basic frames, and other
 * types use the theme plus their own name. SetOff switches coin posts to a four-frame "_Off" set
 * and restarts the loop; for other types it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostAniPlay : MonoBehaviour {
    public enum AniType
    {
        Basic,
        Coin_1,
        Coin_5,
        Post,
        Raft,
        RaftTimed,
        RaftCircular
    }
    private Sprite[] aniSprites;
    private SpriteRenderer sprite;
    public float aniFPS = 10;
    public bool isPlay = true;
    private float aniDelta;

    public Theme mapTheme;
    private AniType mAniType;

    public int idleIndex;
    private int IdleIndex
    {
        set
        {
            // Wraps at loopFrame, so the index cycles through 0 to 11 for Coin_5 and 0 to 3
            // otherwise.
            if (value >= loopFrame)
            {
                value = 0;
            }
            idleIndex = value;
        }
        get
        { return this.idleIndex; }
    }
    private int loopFrame = 4;

    void Awake()
    {
        sprite = GetComponent<PostBase>().sprite;

        // Sets an initial first-frame sprite from mAniType, which is Basic until SetSkin runs,
        // giving the theme name followed by "_Basic (1)".
        if (mAniType == AniType.Coin_1 || mAniType == AniType.Coin_5)
        {
            sprite.sprite = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0} ({1})", mAniType.ToString(), 1));
        }
        else if (mAniType == AniType.RaftCircular)
        {
            sprite.sprite = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0}_{1} ({2})", mapTheme.ToString(), AniType.Basic.ToString(), 1));
        }
        else
        {
            sprite.sprite = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0}_{1} ({2})", mapTheme.ToString(), mAniType.ToString(), 1));
        }

    }

    public void SetOff()
    {
        if (mAniType == AniType.Coin_1 || mAniType == AniType.Coin_5)
        {
            sprite.sprite = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0}_Off ({1})", mAniType.ToString(), 1));
            // Resizes before resetting the index so the wrap and the frame array agree on four
            // frames, for example after a 12-frame Coin_5 set.
            if (loopFrame != 4)
            {
                loopFrame = 4;
                aniSprites = new Sprite[loopFrame];
            }
            IdleIndex = 0;
            for (int i = 0; i < aniSprites.Length; i++)
            {
                aniSprites[i] = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0}_Off ({1})", mAniType.ToString(), (i + 1).ToString()));
            }           
        }
    }

    public void SetSkin(Theme _mapTheme, int aniType)
    {
        mapTheme = _mapTheme;
        // The int must follow the AniType order: for example, 2 is Coin_5 and 6 is RaftCircular.
        mAniType = (AniType)aniType;

        if (mAniType == AniType.Coin_5)
        {
            loopFrame = 12;
        }
        else
        {
            loopFrame = 4;
        }
        aniSprites = new Sprite[loopFrame];

        for (int i = 0; i < aniSprites.Length; i++)
        {
            if (mAniType == AniType.Coin_1 || mAniType == AniType.Coin_5)
            {
                // Coin frame names take the form "Coin_5 (3)", with the frame number not
                // zero-padded.
                aniSprites[i] = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0} ({1})", mAniType.ToString(), (i + 1).ToString()));
            }
            else if (mAniType == AniType.RaftCircular)
            {
                aniSprites[i] = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0}_{1} ({2})", mapTheme.ToString(), AniType.Basic.ToString(), i + 1));
            }
            else
            {
                aniSprites[i] = MonoSingleton<ImageLib>.Instance.GetPostImg(string.Format("{0}_{1} ({2})", mapTheme.ToString(), mAniType.ToString(), i + 1));
            }

        }
    }

    void Update()
    {
        if (isPlay)
        {
            aniDelta += Time.deltaTime;
            if (aniDelta > 1 / aniFPS)
            {
                aniDelta = 0;
                sprite.sprite = aniSprites[IdleIndex];
                IdleIndex++;
            }
        }
    }
}
