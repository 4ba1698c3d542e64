/*
 * Plays a sprite animation and drifts upward at one unit per second, but only while within 5 units
 * of the player vertically. After the last frame it plays the "splash_01" sound and destroys
 * itself.
 */
using UnityEngine;

public class Yuyou : MonoBehaviour {

    public Sprite[] aniSprites;
    public SpriteRenderer sprite;
    public float aniFPS = 10;
    public bool isPlay = true;
    private float aniDelta;

    public int idleIndex;
    private int IdleIndex;
    public Transform player;
    private float moveSpeed = 1f;

    void Start()
    {

    }

    void Update()
    {
        if (isPlay)
        {
            // Outside this range neither the animation nor the movement advances, so the object
            // waits until the player comes near.
            if ((player.position.y - transform.position.y) > -5 && (player.position.y - transform.position.y) < 5)
            {
                aniDelta += Time.deltaTime;
                if (aniDelta > 1 / aniFPS)
                {
                    aniDelta = 0;
                    sprite.sprite = aniSprites[IdleIndex];
                    IdleIndex++;
                    if (IdleIndex >= aniSprites.Length)
                    {
                        SoundMgr.Instance.PlaySound1("splash_01");
                        Object.Destroy(gameObject);
                    }
                }
                transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
            }
        }
    }
}
