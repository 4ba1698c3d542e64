/*
 * Cycles a UI Image through its sprites at aniFPS frames per second, starting again at the first
 * frame while isPlay stays true.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandAni : MonoBehaviour
{
    public Sprite[] aniSprites;

    public Image sprite;

    public float aniFPS = 10;

    private float aniDelta;

    public bool isPlay = true;

    public int idleIndex = 0;

    int IdleIndex
    {
        get { return idleIndex; }
        set
        {
            // Wraps the index so that stepping past the last sprite starts again at 0 instead of
            // going out of range.
            if (value >= aniSprites.Length)
            {
                value = 0;
            }
            idleIndex = value;
        }
    }


    // Update is called once per frame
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
