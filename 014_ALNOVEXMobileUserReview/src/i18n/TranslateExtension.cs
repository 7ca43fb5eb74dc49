/*
 * A XAML markup extension that looks up Text as a key in the embedded AppResources, using the
 * plugin's current culture. It falls back to the key itself when no translation exists.
 */
using System;
using System.Reflection;
using System.Resources;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.UserReview.i18n
{
    [ContentProperty("Text")]
    class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "ALNOVEX.Mobile.UserReview.Resources.AppResources";

        /// <summary>
        /// Lazy creates the manager on the first lookup, and every instance shares it.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() =>
            new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        { 
			// The lookup uses CrossMultilingual's current culture, not the AppResources.Culture
			// that the module sets.
			var ci = CrossMultilingual.Current.CurrentCultureInfo;
			var translation = resmgr.Value.GetString(Text, ci);

            if (translation == null)
            {
                translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
            }

            return translation;
        }
    }
}
