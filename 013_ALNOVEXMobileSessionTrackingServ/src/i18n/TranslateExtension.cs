/*
 * XAML markup extension that uses Text, which can also be set as element content, as a key into
 * the AppResources strings. It returns the translation for the plugin's current culture, or the
 * key itself when no entry is found.
 */
using Plugin.Multilingual;
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Services.i18n
{
    [ContentProperty("Text")]
    internal class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "ALNOVEX.Mobile.SessionTracking.Services.Resources.AppResources";

        /// <summary>
        /// Lazy builds the resource manager once, on the first translation, and all instances share
        /// it.
        /// </summary>
        static readonly Lazy<ResourceManager> resMgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;
            string translation = resMgr.Value.GetString(Text, ci);
            if (translation == null)
            {
                translation = Text;
            }
            return translation;
        }
    }
}
