/*
 * Asks an Android plugin for a remote ad switch and keeps its answer. Init creates the Java object
 * once, passes it the callback target names, then starts the request with the key. The answer
 * later arrives as a string in OnADLocCallBack, which sets the state that GetAdLocState returns.
 */
using UnityEngine;

/// <summary>
/// 广告开关模块
/// </summary>
public class AdLocation : TJLogger
{
    private AndroidJavaObject jo;

    public enum AdLocState
    {
        /// <summary>
        /// 不使用开关
        /// </summary>
        UnUse,
        /// <summary>
        /// 未初始化
        /// </summary>
        UnInit,
        /// <summary>
        /// 广告开关打开
        /// </summary>
        Open,
        /// <summary>
        /// 广告开关关闭
        /// </summary>
        Close
    }

    /// <summary>
    /// Stays UnInit until the first callback arrives; UnUse is never set in this class.
    /// </summary>
    private AdLocState adLocState = AdLocState.UnInit;

    public void Init(string key)
    {
        if (jo == null)
        {
            jo = new AndroidJavaObject("com.location.Main");
            // 设置返回类
            jo.CallStatic("setCallBack", "TJSDK", "OnADLocCallBack");
            // 初始化广告开关参数,并开始请求开关
            jo.CallStatic("init", key);
        }
    }

    public void OnADLocCallBack(string result)
    {
        TJLog("广告开关回调：" + result);
        // Only "on" opens the switch; "off", "error" and any other string, empty included, close
        // it.
        switch (result)
        {
            case "on":
                adLocState = AdLocState.Open;
                break;
            case "off":
                adLocState = AdLocState.Close;
                break;
            case "error":
                adLocState = AdLocState.Close;
                break;
            default:
                adLocState = AdLocState.Close;
                break;
        }

        TJLog("广告开关回调：" + adLocState.ToString());
    }

    public AdLocState GetAdLocState()
    {
        return adLocState;
    }
}
