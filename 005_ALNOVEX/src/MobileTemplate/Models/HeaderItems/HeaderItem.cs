/*
 * Defines immutable descriptors for the items shown in the page header. The base class only
 * records a HeaderItemType, which each subclass constructor fixes: Image, Label, Button or
 * LabelButton. HeaderItemFactory switches on that type and casts to the matching subclass to build
 * a view, so a subclass's declared type and its class must agree. The two navigation kinds carry a
 * navigation type and an optional page key; the image and label kinds carry only display data.
 */
using ALNOVEX.MobileTemplate.Enums;
using System;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.Models.HeaderItems
{
    public class HeaderItem
    {
        public HeaderItemType Type { get; }

        /// <summary>
        /// Protected, so a descriptor can only be made through a subclass, which supplies its own
        /// type.
        /// </summary>
        protected HeaderItem(HeaderItemType type)
        {
            Type = type;
        }
    }

    /// <summary>
    /// Exactly one source is filled, depending on the constructor used, and the other stays null.
    /// The factory uses ImgName when it is non-empty and falls back to ImageSource otherwise.
    /// </summary>
    public class HeaderItemImage : HeaderItem
    {
        public HeaderItemImage(string imageName) : base(HeaderItemType.Image)
        {
            ImgName = imageName;
        }

        public HeaderItemImage(ImageSource imageSource) : base(HeaderItemType.Image)
        {
            ImageSource = imageSource;
        }

        public string ImgName { get; }

        public ImageSource ImageSource { get; }
    }

    public class HeaderItemLabel : HeaderItem
    {
        public string LabelText { get; }
        public string FontFamily { get; }
        public FontAttributes FontAttributes { get; }
        public Color TextColor { get; }
        public double? FontSize { get; }

        /// <summary>
        /// Leaves FontFamily and FontSize null and the other styling properties at their defaults.
        /// The factory skips null values, so the label keeps its own defaults for those.
        /// </summary>
        public HeaderItemLabel(string labelText) : base(HeaderItemType.Label)
        {
            LabelText = labelText;
        }

        public HeaderItemLabel(string labelText, FontAttributes fontAttributes, Color textColor, string fontFamily, double fontSize) : base(HeaderItemType.Label)
        {
            LabelText = labelText;
            FontAttributes = fontAttributes;
            TextColor = textColor;
            FontFamily = fontFamily;
            FontSize = fontSize;
        }
    }

    /// <summary>
    /// Header button drawn as an image.
    /// </summary>
    public class HeaderItemNavigationButton : HeaderItem
    {
        /// <summary>
        /// Navigation is fixed to NavigateToKey, so the page key is the target.
        /// </summary>
        public HeaderItemNavigationButton(string imageName, string navigationToPageKey) : base(HeaderItemType.Button)
        {
            ImageName = imageName;
            NavigationToPageKey = navigationToPageKey;
            NavigationType = EnumNavigationType.NavigateToKey;
        }

        /// <summary>
        /// Lets the caller choose another navigation type. The key defaults to null for types that
        /// need no page.
        /// </summary>
        public HeaderItemNavigationButton(string imageName, EnumNavigationType navigationType, string navigationToPageKey = null) : base(HeaderItemType.Button)
        {
            ImageName = imageName;
            NavigationToPageKey = navigationToPageKey;
            NavigationType = navigationType;
        }

        public string ImageName { get; }
        public string NavigationToPageKey { get; }
        public EnumNavigationType NavigationType { get; }
    }

    /// <summary>
    /// Text counterpart of the image button, with the same two constructor patterns: fixed
    /// NavigateToKey, or a caller-chosen type with an optional key.
    /// </summary>
    public class HeaderItemNavigationLabelButton : HeaderItem
    {
        public HeaderItemNavigationLabelButton(string buttonText, Color buttonTextColor, string navigationToPageKey) : base(HeaderItemType.LabelButton)
        {
            ButtonText = buttonText;
            NavigationToPageKey = navigationToPageKey;
            ButtonTextColor = buttonTextColor;
            NavigationType = EnumNavigationType.NavigateToKey;
        }

        public HeaderItemNavigationLabelButton(string buttonText, Color buttonTextColor, EnumNavigationType navigationType, string navigationToPageKey = null) : base(HeaderItemType.LabelButton)
        {
            ButtonText = buttonText;
            NavigationToPageKey = navigationToPageKey;
            ButtonTextColor = buttonTextColor;
            NavigationType = navigationType;
        }

        public string ButtonText { get; }
        public Color ButtonTextColor { get; }
        public string NavigationToPageKey { get; }
        public EnumNavigationType NavigationType { get; }
    }
}
