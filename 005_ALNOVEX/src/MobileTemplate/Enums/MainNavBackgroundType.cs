namespace ALNOVEX.MobileTemplate.Enums
{
    /// <summary>
    /// FromStatusBarToBottom is the zero value, so content runs under the status bar unless this is
    /// set.
    /// </summary>
    public enum MainNavBackgroundType
    {
        FromStatusBarToBottom, // Content View bleeds through the Status Bar Height
        BelowStatusBarToBottom // Content View is below the Status Bar Height
    }
}
