/*
 * Base class for ad network adapters. Every virtual method here only logs an error, and the
 * readiness checks also return false, so a subclass must override whatever it uses. It holds one
 * result callback per ad type and a Java object for subclasses. Nested string constants name the
 * networks, the ad types and the callback event names.
 */
using System;
using UnityEngine;

public class AdsBase : TJLogger
{
    /// <summary>
    /// One slot per ad type; the base class never reads or writes these, so they exist for
    /// subclasses.
    /// </summary>
    protected Action<bool> bannerCallBack;
    protected Action<bool> insertCallBack;
    protected Action<bool> incentCallBack;
    protected Action<bool> videoCallBack;
    protected Action<bool> nativeCallBack;
    /// <summary>
    /// Left null here; nothing in the base class assigns it.
    /// </summary>
    protected AndroidJavaObject jo;


    /// <summary>
    /// 广告标记
    /// </summary>
    public class AdsTags
    {
        public const string gdt = "Gdt";
        public const string ali = "Ali";
        public const string applovin = "Applovin";
        public const string vungle = "Vungle";
        public const string lestore = "Lestore";
        public const string oppo = "Oppo";
        public const string yumi = "Yumi";
    }

    /// <summary>
    /// 广告类型
    /// </summary>
    public class AdsTypes
    {
        public const string splash = "Splash";
        public const string banner = "Banner";
        public const string insert = "Insert";
        public const string incent = "Incent";
        public const string video = "Video";
        public const string native = "Native";
    }

    /// <summary>
    /// 广告回调状态
    /// </summary>
    public class AdsStates
    {
        /// <summary>
        /// 收到广告
        /// </summary>
        public const string recive = "onADReceive";

        /// <summary>
        /// 没有广告
        /// </summary>
        public const string noAD = "onNoAD";

        /// <summary>
        /// 视频打开
        /// </summary>
        public const string open = "onADOpened";

        /// <summary>
        /// 视频曝光
        /// </summary>
        public const string exposure = "onADExposure";

        /// <summary>
        /// 视频完播
        /// </summary>
        public const string complete = "onADComplete";

        /// <summary>
        /// 视频未完整播放
        /// </summary>
        public const string incomplete = "onADIncomplete";

        /// <summary>
        /// 视频点击
        /// </summary>
        public const string click = "onADClick";

        /// <summary>
        /// 视频关闭
        /// </summary>
        public const string closed = "onADClosed";

        /// <summary>
        /// 视频错误
        /// </summary>
        public const string error = "onADError";
    }

    /// <summary>
    /// 横幅大小模式
    /// </summary>
    protected enum BannerwWidth
    {
        /// <summary>
        /// Protected, so only AdsBase and its subclasses can name this width mode.
        /// </summary>
        wrap,
        fill
    }

    public enum BannerPos
    {
        /// <summary>
        /// down is the first member, value 0, so an unset BannerPos field defaults to down.
        /// </summary>
        down,
        up
    }

    /// <summary>
    /// params accepts any number of keys, including none; the base version ignores them.
    /// </summary>
    public virtual void Init(params string[] key)
    {
        TJLogError("请重载 Init 方法");
    }

    /// <summary>
    /// ac is optional; the base version never invokes it, so a caller waiting for the result gets
    /// no answer unless a subclass overrides this.
    /// </summary>
    public virtual void ShowBanner(Action<bool> ac = null)
    {
        TJLogError("请重载 ShowBanner 方法");
    }

    public virtual void CloseBanner()
    {
        TJLogError("请重载 CloseBanner 方法");
    }


    public virtual void ShowNative(Action<bool> ac = null)
    {
        TJLogError("请重载 ShowNative 方法");
    }

    public virtual void CloseNative()
    {
        TJLogError("请重载 CloseNative 方法");
    }
   


    public virtual void ShowInsert(Action<bool> ac = null)
    {
        TJLogError("请重载 ShowInsert 方法");
    }

    public virtual void ShowIncent(Action<bool> ac = null)
    {
        // The log names ShowIncentVideo, not ShowIncent; LoadIncent below logs LoadIncentVideo the
        // same way.
        TJLogError("请重载 ShowIncentVideo 方法");
    }
    public virtual void ShowInsertVideo(Action<bool> ac = null)
    {
        TJLogError("请重载 ShowInsertVideo 方法");
    }
    public virtual void ShowAwake(Action<bool> ac = null)
    {
        TJLogError("请重载 ShowAwake 方法");
    }



    public virtual void LoadInsert()
    {
        TJLogError("请重载 LoadInsert 方法");
    }

    public virtual void LoadIncent()
    {
        TJLogError("请重载 LoadIncentVideo 方法");
    }

    /// <summary>
    /// Returning false means an adapter that does not override this is reported as not ready.
    /// </summary>
    public virtual bool IsBannerReady()
    {
        TJLogError("请重载 IsBannerReady 方法");
        return false;
    }
    public virtual bool IsInsertReady()
    {
        TJLogError("请重载 IsInsertReady 方法");
        return false;
    }

    public virtual bool IsIncentReady()
    {
        TJLogError("请重载 IsIncentReady 方法");
        return false;
    }

    public virtual void OnADCallback(string ev)
    {
        TJLogError("请重载 AdsCallback 方法");
    }

    public virtual void RemoveAd()
    {
        TJLogError("请重载 RemoveAd 方法");
    }
}
