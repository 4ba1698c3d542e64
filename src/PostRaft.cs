/*
 * Raft platform that moves its sprite back and forth along a line, or in a circle, around its
 * starting point until the player lands. Start records that point and sizes and rotates a guide
 * line to match the path. Update runs CheckMove each frame while the player has started.
 * PlayerEnter stops the motion through isEnter and fades the guide out.
 */
using UnityEngine;


//移动木筏类型（可左右，上下，左下右上，左上右下移动，还可以转圈）
public class PostRaft : PostBase
{
    public enum MoveDirection
    {
        Null,
        leftRight,       //左右移动
        upDown,          //上下移动
        leftDown_RightUp,//左下右上移动
        leftUp_RightDown,//左上右下移动
        circular,        //转圈
    }
    public SpriteRenderer line;           //横线指向图片的渲染组件
    public MoveDirection moveDirction = MoveDirection.leftRight;   //移动方向（枚举类型）
    /// <summary>
    /// Taken from the sprite, not this object, in Start; every bound and the circle's centre are
    /// measured from it.
    /// </summary>
    Vector3 initPos;            //记录初始坐标
    public Transform targetTrans;            //转圈移动时的目标点
    /// <summary>
    /// Full travel span: the sprite turns around about dictance/2 either side of initPos, and the
    /// circle's radius is dictance/2.
    /// </summary>
    public float dictance = 2;           //移动范围差距

    // Use this for initialization
    void Start()
    {
        base.Start();
        initPos = sprite.transform.position;
        // Puts the orbit point on the circle's left edge, where circular motion starts.
        targetTrans.position = initPos + Vector3.left * dictance / 2;

        //根据移动方向设置横线指向图片的缩放和角度
        if (moveDirction == MoveDirection.leftRight || moveDirction == MoveDirection.upDown)
        {
            // With dictance 2 this gives an x scale of 8.2 + 12.6 = 20.8; diagonal guides below
            // give 7.8 + 17.8 = 25.6.
            line.transform.localScale = new Vector3(8.2f + 6.3f * dictance, 0.5f, 1);
            if (moveDirction == MoveDirection.upDown)
            {
                line.transform.localEulerAngles = new Vector3(0, 0, 90);
            }
        }

        else if (moveDirction == MoveDirection.leftDown_RightUp || moveDirction == MoveDirection.leftUp_RightDown)
        {
            line.transform.localScale = new Vector3(7.8f + 8.9f * dictance, 0.5f, 1);
            if (moveDirction == MoveDirection.leftDown_RightUp)
            {
                line.transform.localEulerAngles = new Vector3(0, 0, 45);
            }
            else if (moveDirction == MoveDirection.leftUp_RightDown)
            {
                line.transform.localEulerAngles = new Vector3(0, 0, -45);
            }
        }
    }

    /// <summary>
    ///平台进入触碰 （重写）横线指向图片渐隐
    /// </summary>
    public override void PlayerEnter()
    {
        base.PlayerEnter();
        Util.AlphaTo(line.gameObject, line.color.a, 0, 0.3f, null);
        Debug.Log("PlayerEnter(PostRaft)");
    }


    void Update()
    {
        base.Update();
        // Uses the player's start flag rather than this platform's isStart, and stops for good
        // once the player has landed.
        if (!isEnter && PlayerCtrl.Instance.isStart)
        {
            //木筏移动
            CheckMove();
        }
    }

    //木筏移动
    void CheckMove()
    {
        // Bounds are checked before the step, so the sprite slightly passes a bound before
        // turning; with dictance 2 and initPos.x 0 it turns once x goes below -1 or above 1.
        if (sprite.transform.position.x + dictance / 2 < initPos.x)
        {
            moveSpeed = Mathf.Abs(moveSpeed);
        }
        if (sprite.transform.position.x - dictance / 2 > initPos.x)
        {
            moveSpeed = -Mathf.Abs(moveSpeed);
        }
        if (moveDirction == MoveDirection.leftRight)
        {
            sprite.transform.Translate(Util.Vector3Right * moveSpeed * Time.deltaTime, Space.World);
        }
        else if (moveDirction == MoveDirection.upDown)
        {
            // x never changes on this path, so only these y bounds reverse the direction.
            if (sprite.transform.position.y + dictance / 2 < initPos.y)
            {
                moveSpeed = Mathf.Abs(moveSpeed);
            }
            if (sprite.transform.position.y - dictance / 2 > initPos.y)
            {
                moveSpeed = -Mathf.Abs(moveSpeed);
            }
            sprite.transform.Translate(Util.Vector3Up * moveSpeed * Time.deltaTime, Space.World);
        }
        else if (moveDirction == MoveDirection.leftDown_RightUp)
        {
            // Both axes take the same signed step, so the x bounds alone turn diagonal motion
            // around.
            sprite.transform.Translate(Util.Vector3Right * moveSpeed * Time.deltaTime, Space.World);
            sprite.transform.Translate(Util.Vector3Up * moveSpeed * Time.deltaTime, Space.World);
        }
        else if (moveDirction == MoveDirection.leftUp_RightDown)
        {
            sprite.transform.Translate(Util.Vector3Right * moveSpeed * Time.deltaTime, Space.World);
            sprite.transform.Translate(Util.Vector3Down * moveSpeed * Time.deltaTime, Space.World);
        }
        else if (moveDirction == MoveDirection.circular)
        {
            moveSpeed = Mathf.Abs(moveSpeed);
            // Turns moveSpeed degrees each frame around initPos, not scaled by deltaTime.
            targetTrans.RotateAround(initPos, Vector3.forward, moveSpeed);
            sprite.transform.position = targetTrans.position;
        }
    }
}
