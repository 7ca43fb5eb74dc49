/*
 * XAML markup extension that looks up Text as a key in the embedded AppResources resources, using
 * the current culture from the multilingual plugin. When no string is found, it falls back to the
 * key itself.
 */
using Plugin.Multilingual;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.FitApp.UserProfile.i18n
{
    [ContentProperty("Text")]
    internal class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// Lazy delays building the ResourceManager until the first lookup, then shares it across
        /// all instances. Because ResourceId is a const, its declaration order does not matter.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        private const string ResourceId = "ALNOVEX.Mobile.FitApp.UserProfile.Resources.AppResources";

        public string Text { get; set; }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            CultureInfo ci = CrossMultilingual.Current.CurrentCultureInfo;
            var translation = resmgr.Value.GetString(Text, ci);

            if (translation == null)
            {
                translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
            }
            return translation;
        }
    }
}
