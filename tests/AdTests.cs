using System;
using System.Reflection;
using AudienceNetwork;
using UnityEngine;
using Xunit;

// The engine and the scripts' statics are global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdTests
{
    [Fact]
    public void AnImpressionReportedByTheAndroidSideRunsTheAdsCallback()
    {
        var ad = new NativeAd();
        int impressions = 0;
        ad.NativeAdWillLogImpression = () => impressions++;
        var type = typeof(NativeAd).Assembly.GetType("AudienceNetwork.NativeAdBridgeImpressionListenerProxy");
        var proxy = (AndroidJavaProxy)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { ad, new AndroidJavaObject() }, null);

        // The Java bridge calls the listener's method by name.
        type.GetMethod("onLoggingImpression", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(proxy, new object[] { new AndroidJavaObject() });

        Assert.Equal(1, impressions);
    }
}
