using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity
{
    using UnityEngine;

    class AppodealAdsClientFactory
    {
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
#if UNITY_EDITOR
            return new AndroidAppodealClient();
#elif UNITY_ANDROID
        return new AndroidAppodealClient();
#else
		return null;
#endif
        }
    }
}
