/*
 * Navigation item types, two prefixed Predefinded_; Group is the default value.
 */
namespace ALNOVEX.MobileTemplate.Enums
{
    public enum NavItemType
    {
        Group,
        Navigation,
        Switch,
        AdHoc,
        Category,
        Predefinded_BiometricIdSwitch,
        Predefinded_LogOut,
        Browser
    }
}
