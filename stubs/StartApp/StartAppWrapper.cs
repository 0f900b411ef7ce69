// Stand-in for the StartApp ad plug-in: there is no ad network, so no ad is loaded and the back key
// is never taken by an ad.
namespace StartApp
{
    public class StartAppWrapper
    {
        public static void loadAd() { }

        /// <summary>False: there is no ad to close, so the game handles the back key itself.</summary>
        public static bool onBackPressed(string gameObjectName) { return false; }
    }
}
