using System;
using System.Globalization;

using Prism.Ioc;
using Prism.Modularity;

using ALNOVEX.Mobile.UserReview.Resources;

using Plugin.Multilingual;

namespace ALNOVEX.Mobile.UserReview
{
    public class UserReview : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Falls back to English when the multilingual plugin has no implementation on the
            // current platform.
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                AppResources.Culture = new CultureInfo("en");
            }
        }
    }
}
