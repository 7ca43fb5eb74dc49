/*
 * Header item types; Image is the default value.
 */
namespace ALNOVEX.MobileTemplate.Enums
{
    public enum HeaderItemType
    {
        Image, Button, Label, LabelButton
    }
}
