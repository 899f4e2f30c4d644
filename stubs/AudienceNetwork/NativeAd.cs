// Stand-in for the Audience Network SDK's NativeAd, with only what
// NativeAdBridgeImpressionListenerProxy calls.
using System;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public Action NativeAdWillLogImpression;

        public void executeOnMainThread(Action action)
        {
            action();
        }
    }
}
