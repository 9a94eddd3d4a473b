namespace GoogleMobileAds.Api
{
    // Represents a position where a banner ad can be placed in relation to the device screen.
    public enum AdPosition
    {
        // The banner ad will stick to the top-center of the screen.
        Top,

        // The banner ad will stick to the bottom-center of the screen.
        Bottom,

        // The banner ad will stick to the top-left corner of the screen.
        TopLeft,

        // The banner ad will stick to the top-right corner of the screen.
        TopRight,

        // The banner ad will stick to the bottom-left corner of the screen.
        BottomLeft,

        // The banner ad will stick to the bottom-right corner of the screen.
        BottomRight
    }
}
