namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the positions for an ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions the ad at the top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Positions the ad at the bottom of the screen.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Positions the ad at upper left of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Positions the ad at upper right of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Positions the ad at bottom left of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Positions the ad at bottom right of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Positions the ad at center of the screen.
        /// </summary>
        Center = 6
    };
}
