/*
 * Turns a HeaderItem descriptor into a Xamarin.Forms view. Both navigation kinds become a
 * HeaderItemNavigationView that receives the event aggregator to publish through. Images and
 * labels become plain controls built from the descriptor's data.
 */
using ALNOVEX.MobileTemplate.CustomViews.MainNavTemplate.Header;
using ALNOVEX.MobileTemplate.Enums;
using ALNOVEX.MobileTemplate.Models.HeaderItems;
using Prism.Events;
using System;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.Services.MainNavTemplate.Header
{
    public static class HeaderItemFactory
    {
        public static View GetHeaderItemView(
            IEventAggregator eventAggregator,
            HeaderItem item)
        {
            // The type chooses the cast. If an item's class does not match its declared type, the
            // as-cast yields null and the following member access throws.
            switch (item.Type)
            {
                case HeaderItemType.Button:
                    var button = item as HeaderItemNavigationButton;
                    return new HeaderItemNavigationView(eventAggregator, button);
                case HeaderItemType.LabelButton:
                    var labelButton = item as HeaderItemNavigationLabelButton;
                    return new HeaderItemNavigationView(eventAggregator, labelButton);
                case HeaderItemType.Image:
                    var image = item as HeaderItemImage;
                    var img = new Image();
                    // A non-empty ImgName is loaded as a file and takes precedence. Otherwise the
                    // descriptor's ImageSource is used, which is null for name-only items, giving
                    // an empty image.
                    if (!string.IsNullOrEmpty(image.ImgName)) {
                        img.Source = ImageSource.FromFile(image.ImgName);
                    }else{
                        img.Source = image.ImageSource;
                    }
                    return img;
                case HeaderItemType.Label:
                    var label = item as HeaderItemLabel;
                    var itemLabel = new Label();
                    itemLabel.Text = label.LabelText;
                    // FontAttributes is always assigned; the descriptor's default is no
                    // attributes.
                    itemLabel.FontAttributes = label.FontAttributes;
                    // Optional styling is applied only when present, so unset values keep the
                    // Label's defaults.
                    if(label.FontFamily != null)
                        itemLabel.FontFamily = label.FontFamily;
                    if (label.FontSize != null)
                        itemLabel.FontSize = (double)label.FontSize;
                    if (label.TextColor != null)
                        itemLabel.TextColor = label.TextColor;
                    return itemLabel;
                // Any type other than the four handled above is rejected.
                default:
                    throw new ArgumentException("Not Supported");
            }
        }
    }
}
