/*
 * Loops a four-frame idle animation for a player skin on a UI Image, with frames loaded by name
 * from ImageLib in SetSkin; Awake must run first because it sizes the frame array.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAni : MonoBehaviour {

    private Sprite[] aniSprites;
    public Image image;
    public float aniFPS = 10;
    public bool isPlay = true;
    private float aniDelta;

    public int idleIndex;
    private int IdleIndex
    {
        set
        {
            // Wraps the index at loopFrame, so with 4 frames the sequence is 0, 1, 2, 3, 0.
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

    private SkinType mSkinType;

    void Awake()
    {
        loopFrame = 4;
        aniSprites = new Sprite[loopFrame];
    }

    public void SetSkin(SkinType skinType)
    {
        mSkinType = skinType;
        image.sprite = MonoSingleton<ImageLib>.Instance.GetPlayerImg(string.Format("{0}{1}_{2}", skinType.ToString(), "Idle", "01"));
        for (int i = 0; i < aniSprites.Length; i++)
        {
            // Frame names are the skin name plus "Idle_" and a two-digit number from 01 to 04.
            aniSprites[i] = MonoSingleton<ImageLib>.Instance.GetPlayerImg(string.Format("{0}{1}_{2}", skinType.ToString(), "Idle", (i + 1).ToString("00")));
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
                // Shows the current frame, then advances; at 10 FPS one full loop takes 0.4
                // seconds.
                image.sprite = aniSprites[IdleIndex];
                IdleIndex++;
            }
        }
    }


}
