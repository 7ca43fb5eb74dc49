/*
 * XAML markup extension that returns the translation of Text from the embedded AppResources, using
 * the culture CrossMultilingual reports. When no entry exists, it falls back to Text itself.
 */
using Plugin.Multilingual;
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;


namespace ALNOVEX.Mobile.HealthDataManager.i18n
{
    [ContentProperty("Text")]
    internal class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "ALNOVEX.Mobile.HealthDataManager.Resources.AppResources";

        /// <summary>
        /// Lazy builds one ResourceManager on first use, shared by every instance of the extension.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = 
            new Lazy<ResourceManager>(() => new ResourceManager (ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;

            string translation = resmgr.Value.GetString(Text, ci);

            // A missing key makes GetString return null, so the page shows the raw key instead.
            if (translation == null)
            {
                translation = Text; 
            }
            return translation;

        }
    }
}
