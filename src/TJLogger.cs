using UnityEngine;

/// <summary>
/// Base of the ad SDK's components, which sit on the GameObject named TJSDK that the Java side
/// sends its answers to.
/// </summary>
public class TJLogger : MonoBehaviour
{
    protected void TJLog(string msg)
    {
        Debug.Log("[TJSDK] " + msg);
    }

    protected void TJLogError(string msg)
    {
        Debug.LogError("[TJSDK] " + msg);
    }
}
