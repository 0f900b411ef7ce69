// Stand-in for the Appodeal ad plug-in: the client interface that each platform implements.
namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void disableLocationPermissionCheck();
        void onResume();
        bool isLoaded(int adTypes);
        bool show(int adTypes);
        void hide(int adTypes);
    }
}
