// Stand-in for the Appodeal ad plug-in: the calls the game makes, handed to the client that the
// game's own AppodealAdsClientFactory gives out.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;

        static IAppodealAdsClient client;

        static IAppodealAdsClient getInstance()
        {
            if (client == null)
                client = AppodealAdsClientFactory.GetAppodealAdsClient();
            return client;
        }

        public static void initialize(string appKey, int adTypes) { getInstance().initialize(appKey, adTypes); }
        public static void disableLocationPermissionCheck() { getInstance().disableLocationPermissionCheck(); }
        public static void onResume() { getInstance().onResume(); }
        public static bool isLoaded(int adTypes) { return getInstance().isLoaded(adTypes); }
        public static bool show(int adTypes) { return getInstance().show(adTypes); }
        public static void hide(int adTypes) { getInstance().hide(adTypes); }
    }
}
