namespace GoogleMobileAds.Api
{
    /// <summary>
    ///  Represents the position where an ad is placed on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Ads are placed at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Ads are placed at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Ads are placed in the upper-left corner of the screen on iOS devices.
        /// If used on Android devices, will be treated as equivalent to Top.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Ads are placed in the upper-right corner of the screen on iOS devices.
        /// If used on Android devices, will be treated as equivalent to Top.
        /// </summary>
        TopRight,

        /// <summary>
        /// Ads are placed in the lower-left corner of the screen on iOS devices.
        /// If used on Android devices, will be treated as equivalent to Bottom.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Ads are placed in the lower-right corner of the screen on iOS devices.
        /// If used on Android devices, will be treated as equivalent to Bottom.
        /// </summary>
        BottomRight
    }
}
