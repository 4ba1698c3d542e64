// Stand-in for the Android ad SDKs' provider, which can't be had here: a component derived from
// AdsBase on the GameObject named TJSDK. It shows no ad; a rewarded video is reported as watched
// to the end.
using System;

public class AdsStandIn : AdsBase
{
    public override void ShowIncent(Action<bool> ac = null)
    {
        TJLog("ShowIncent: no ad here, reported as watched");
        if (ac != null)
        {
            ac(true);
        }
    }
}
