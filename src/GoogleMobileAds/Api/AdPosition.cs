namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum representing the position of an adView.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Screen edge or corner the banner is anchored to.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
}
