namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Interface for listening to banner ad events.
    /// </summary>
    public interface IBannerAdListener
    {
        /// <summary>
        /// Raised when banner ad is loaded and ready to be shown. This event may be called one or more times.
        /// </summary>
        void onBannerLoaded(bool isPrecache);

        /// <summary>
        /// Raised on banner loading did fail. This event may be called one or more times.
        /// </summary>
        void onBannerFailedToLoad();

        /// <summary>
        /// Raised on banner is shown. This may be called one or more times.
        /// </summary>
        void onBannerShown();

        /// <summary>
        /// Raised on banner is clicked. This may be called one or more times.
        /// </summary>
        void onBannerClicked();
    }
}
