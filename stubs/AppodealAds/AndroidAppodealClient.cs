// Stand-in for the Appodeal ad network on Android: it shows nothing. It remembers what was
// initialised, shown and hidden, and counts an ad type as loaded once it was initialised.
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        public static int initialized;
        public static readonly List<int> shown = new List<int>();
        public static readonly List<int> hidden = new List<int>();

        /// <summary>For the host: forgets all that the network was asked.</summary>
        public static void Clear()
        {
            initialized = 0;
            shown.Clear();
            hidden.Clear();
        }

        public void initialize(string appKey, int adTypes) { initialized |= adTypes; }
        public void disableLocationPermissionCheck() { }
        public void onResume() { }
        public bool isLoaded(int adTypes) { return (initialized & adTypes) == adTypes; }

        public bool show(int adTypes)
        {
            shown.Add(adTypes);
            return true;
        }

        public void hide(int adTypes) { hidden.Add(adTypes); }
    }
}
