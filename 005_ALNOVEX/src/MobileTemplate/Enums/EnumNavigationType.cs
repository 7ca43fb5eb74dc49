/*
 * Navigation types, to a key or back; NavigateToKey is the default.
 */
namespace ALNOVEX.MobileTemplate.Enums
{
    public enum EnumNavigationType
    {
        NavigateToKey,
        NavigateGoBack
    }
}
