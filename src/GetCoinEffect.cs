/*
 * Plays a one-shot sprite animation while a DOTween tween lifts the object 2.5 units in half a
 * second, then destroys the object 0.1 seconds after the last frame.
 */
using UnityEngine;
using DG.Tweening;

public class GetCoinEffect : MonoBehaviour {
    public Sprite[] aniSprites;
    public SpriteRenderer sprite;
    public float aniFPS = 10;
    public bool isPlay = true;
    private float aniDelta;
    private int IdleIndex;

	// Use this for initialization
    void Start()
    {
        transform.DOLocalMoveY(transform.localPosition.y + 2.5f, 0.5f).SetEase(Ease.OutCirc);
	}
	
	// Update is called once per frame
	void Update () {
	    if (isPlay)
        {
            aniDelta += Time.deltaTime;
            // At the default 10 FPS a frame advances every 0.1 seconds; clearing isPlay stops
            // indexing past the array during the destroy delay.
            if (aniDelta > 1 / aniFPS)
            {
                aniDelta = 0;
                sprite.sprite = aniSprites[IdleIndex];
                IdleIndex++;
                if (IdleIndex >= aniSprites.Length)
                {
                    isPlay = false;
                    Object.Destroy(gameObject,0.1f);
                }
            }
        }
	}
}
