namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Gravities for popups.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Values equal Android's Gravity constants; renumbering would change where popups appear.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }
}
