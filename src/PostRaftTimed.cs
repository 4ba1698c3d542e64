/*
 * Timed raft: landing runs the moving-raft effects, then after countTime seconds hides the sprite
 * and reports to PlayerCtrl.CheckRaftTimed; a revive stops that timer and shows the sprite again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

//定时木筏类型（继承移动木筏）
public class PostRaftTimed : PostRaft
{
    private float countTime = 3f;

    public override void PlayerEnter()
    {
        base.PlayerEnter();
        Debug.Log("PlayerEnter(PostRaftTimed)");
        // Started by name so that GameRevive can stop it by the same name.
        StartCoroutine("WaitForBreak");
    }

    /// <summary>
    /// 等待计时结束后隐藏木筏并通知玩家
    /// </summary>
    IEnumerator WaitForBreak()
    {
        yield return new WaitForSeconds(countTime);
        sprite.enabled = false;
        PlayerCtrl.Instance.CheckRaftTimed(this);
    }



    public override void GameRevive()
    {
        if (isEnter)
        {
            StopCoroutine("WaitForBreak");
            sprite.enabled = true;
        }
    }
}
