namespace game
{
    /// <summary>
    /// Each value names the hint image's Animator state that CTutorial plays.
    /// </summary>
    public enum TutorialArrowType
    {
        arrow_top,
        arrow_bottom,
        arrow_right,
        arrow_left,
        no_arrow,
        arrow_bottom_right
    }
}
