/*
 * Immutable description of one tab in the tab menu. It holds the tab's name, images for its
 * selected and unselected states, a navigation URL, an ordering priority and an initial selection
 * flag.
 */
namespace ALNOVEX.MobileTemplate.Models
{
    public class TabItem
    {
        /// <summary>
        /// Each argument maps in order onto one property. No value is checked, so nulls pass
        /// straight through.
        /// </summary>
        public TabItem(string name, string imgName_Selected, string img_unselected, string navigationurl, int priority, bool selected)
        {
            Name = name;
            ImgName_Selected = imgName_Selected;
            ImgName_Unselected = img_unselected;
            NavigationUrl = navigationurl;
            Priority = priority;
            Selected = selected;
        }

        public string Name { get; }
        public string ImgName_Selected { get; }
        public string ImgName_Unselected { get; }
        public string NavigationUrl { get; }
        public int Priority { get; }
        public bool Selected { get; }
    }
}
