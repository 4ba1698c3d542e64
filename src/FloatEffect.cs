/*
 * Shows a random sprite that bobs 0.1 units up and back down in an endless DOTween yoyo, and
 * destroys itself once the player is more than 5 units above it.
 */
using UnityEngine;
using DG.Tweening;

public class FloatEffect : MonoBehaviour
{

    public Sprite[] aniSprites;

    public SpriteRenderer sprite;

    public Transform player;

    // Use this for initialization
    void Start()
    {
        sprite.sprite = aniSprites[Random.Range(0, aniSprites.Length)];
        sprite.transform.DOLocalMoveY(sprite.transform.localPosition.y + 0.1f, 2).SetEase(Ease.InSine).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {
        if (player.position.y - transform.position.y > 5)
        {
            Destroy(this.gameObject);
        }
    }
}
