using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Tween helpers shared by the scripts: move or scale an object, kill its tweens, fade it.
/// </summary>
public static class Util
{
    public static readonly Vector3 Vector3Right = Vector3.right;
    public static readonly Vector3 Vector3Up = Vector3.up;
    public static readonly Vector3 Vector3Down = Vector3.down;

    public static void DoTweenHandle(mITweenType type, Ease ease, float duration, Vector3 to, GameObject go, bool isLocal = true, float delay = 0, bool isLoop = false, TweenCallback onComplete = null)
    {
        Tweener tweener;
        if (type == mITweenType.MoveTo)
        {
            tweener = isLocal ? go.transform.DOLocalMove(to, duration) : go.transform.DOMove(to, duration);
        }
        else
        {
            tweener = go.transform.DOScale(to, duration);
        }
        tweener.SetEase(ease).SetDelay(delay).OnComplete(onComplete);
        if (isLoop)
        {
            tweener.SetLoops(-1, LoopType.Yoyo);
        }
    }

    public static void DoTweenHandle(mITweenType type, Ease ease, float duration, Vector3 to, GameObject go, TweenCallback onComplete)
    {
        DoTweenHandle(type, ease, duration, to, go, true, 0, false, onComplete);
    }

    /// <summary>
    /// Kills the move and scale tweens on the object; complete makes them jump to their end first.
    /// </summary>
    public static void DoTweenKill(GameObject go, bool complete)
    {
        go.transform.DOKill(complete);
    }

    /// <summary>
    /// Fades the Text, Image or SpriteRenderer on the object from one alpha to another.
    /// </summary>
    public static void AlphaTo(this GameObject go, float from, float to, float duration, TweenCallback onComplete = null)
    {
        Graphic graphic = go.GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, from);
            graphic.DOFade(to, duration).OnComplete(onComplete);
            return;
        }
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, from);
            sprite.DOFade(to, duration).OnComplete(onComplete);
        }
    }

    /// <summary>
    /// Whole seconds from 1970-01-01 to the given time.
    /// </summary>
    public static int GetTimestamp(DateTime time)
    {
        return (int)(time - new DateTime(1970, 1, 1)).TotalSeconds;
    }
}
