/*
 * A XAML markup extension that looks up its Text key in the assembly's embedded string resources,
 * using the culture reported by the multilingual plugin, and returns the translated string.
 */
using Plugin.Multilingual;
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.NetworkSearch.Components.i18n
{
    [ContentProperty("Text")]
    class TranslateExtension : IMarkupExtension
    {
        private const string ResourceId = "ALNOVEX.Mobile.NetworkSearch.Components.Resources.AppResources";

        /// <summary>
        /// The ResourceManager is built on the first lookup and shared by all instances.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() =>
            new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var ci = CrossMultilingual.Current.CurrentCultureInfo;
            var translation = resmgr.Value.GetString(Text, ci);
            // A null result means the key was not found for this culture or any fallback. This
            // throws an ArgumentException naming the key, resource set and culture.
            if (translation == null)
            {
                throw new ArgumentException(
                    $"Key '{Text}' was not found in resources '{ResourceId}' for culture '{ci.Name}'.",
                    "Text");
            }
            return translation;
        }
    }
}
