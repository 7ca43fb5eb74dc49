/*
 * Top bar button action types; Navigation is the default value.
 */
namespace ALNOVEX.MobileTemplate.Enums
{
    public enum TopBarButtonActionType
    {
        Navigation,
        SlideSideMenu
    }
}
