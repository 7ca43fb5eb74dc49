/*
 * Contract for an item whose selected state can be read and set.
 */
namespace ALNOVEX.Mobile.Controls
{
    public interface ISelectableItem
    {
        bool IsSelected { get; set; }

    }
}
