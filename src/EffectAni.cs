/*
 * Plays the sprite sequence once at aniFPS frames per second, then stops and destroys its game
 * object 0.1 seconds after the last frame is shown.
 */
using UnityEngine;

public class EffectAni : MonoBehaviour
{
    public enum EffectType
    {
        baozha,
        shou,
        shui,
        xing,
        yan
    }


    public EffectType effectType;

    public Sprite[] aniSprites;

    public SpriteRenderer sprite;

    public float aniFPS = 10;

    private float aniDelta;

    public bool isPlay = true;

    private int IdleIndex = 0;


    void Start()
    {

    }


    void Update()
    {
        if (isPlay)
        {
            aniDelta += Time.deltaTime;
            // With aniFPS 10, the next frame shows once more than 0.1 s has built up; resetting to
            // zero drops any extra time.
            if (aniDelta > 1 / aniFPS)
            {
                aniDelta = 0;
                sprite.sprite = aniSprites[IdleIndex];
                IdleIndex++;
                if (IdleIndex >= aniSprites.Length)
                {
                    isPlay = false;
                    Destroy(this.gameObject, 0.1f);
                }
            }
        }
    }
}
