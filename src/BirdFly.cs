using UnityEngine;

/// <summary>
/// A bird that flies up past the player and removes itself once 10 units away from it.
/// </summary>
public class BirdFly : MonoBehaviour
{
    private Transform player;
    private float moveSpeed = 3f;

    public void SetPlayer(Transform playerTrans)
    {
        player = playerTrans;
    }

    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
        if (Mathf.Abs(transform.position.y - player.position.y) > 10)
        {
            Destroy(gameObject);
        }
    }
}
