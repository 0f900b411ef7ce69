namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Receives the player's answer to the storage and coarse location permission prompts; each
    /// result is passed on as an int.
    /// </summary>
    public interface IPermissionGrantedListener
    {
        /// <summary>
		/// Write external storage permission response. Raised after user interacts with permission popup message.
		/// </summary>
		void writeExternalStorageResponse(int result);

        /// <summary>
		/// Access coarse location permission response. Raised after user interacts with permission popup message.
		/// </summary>
		void accessCoarseLocationResponse(int result);
    }
}
