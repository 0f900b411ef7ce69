namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// A class for managing listening to non skippable video ad events.
    /// </summary>
    public interface INonSkippableVideoAdListener
    {
        /// <summary>
        /// Raised when non skippable video ad is loaded and ready to be shown. This event may be called one or more times.
        /// </summary>
        void onNonSkippableVideoLoaded();

        /// <summary>
        /// Raised on non skippable video loading did fail. This event may be called one or more times.
        /// </summary>
        void onNonSkippableVideoFailedToLoad();

        /// <summary>
        /// Raised on non skippable video was shown. This may be called one or more times.
        /// </summary>
        void onNonSkippableVideoShown();

        /// <summary>
        /// Raised on non skippable video was finished. This may be called one or more times.
        /// </summary>
        void onNonSkippableVideoFinished();

        /// <summary>
        /// Raised on non skippable video was closed. This may be called one or more times.
        /// </summary>
        void onNonSkippableVideoClosed(bool finished);
    }
}
