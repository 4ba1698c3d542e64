/*
 * Coin platform: the base landing effects, then SetOff on the PostAniPlay component that the same
 * object must carry.
 */
using UnityEngine;
using DG.Tweening;

//收集型金币场地类型
public class PostCoin : PostBase
{
    //重写父类
    public override void PlayerEnter()
    {
        base.PlayerEnter();
        Debug.Log("PlayerEnter(PostCoin)");
        GetComponent<PostAniPlay>().SetOff();
    }
}
