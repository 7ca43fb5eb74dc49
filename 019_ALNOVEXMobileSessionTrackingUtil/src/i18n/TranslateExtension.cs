/*
 * XAML markup extension that looks up Text as a key in the AppResources resource file for the
 * multilingual plugin's current culture. It returns the key itself when the lookup returns null.
 * The ResourceManager is built lazily on first use and shared by all instances.
 */
using Plugin.Multilingual;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.i18n
{
    [ContentProperty(nameof(Text))]
    internal class TranslateExtension : IMarkupExtension
    {
        private const string ResourceId = "ALNOVEX.Mobile.SessionTracking.Utilities.Resources.AppResources";
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Uses the plugin's current culture on every call rather than the AppResources.Culture
            // value set when the module initializes.
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;
            var translation = resmgr.Value.GetString(Text, ci);
            if (translation is null)
            {
                translation = Text; // returns the key if no translation exists
            }
            return translation;
        }
    }
}
