/*
 * A XAML markup extension that turns a resource key into localized text for the current
 * multilingual culture. Text holds the key, and ProvideValue looks it up in the app's resource
 * file.
 */
using System;
using System.Reflection;
using System.Resources;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ResourceLibrary.FeaturedList.i18n
{
    /// <summary>
    /// Marking Text as the content property lets XAML give the key directly inside the extension.
    /// </summary>
    [ContentProperty(nameof(Text))]
    class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "ResourceLibrary.FeaturedList.Resources.AppResources";

        /// <summary>
        /// Lazy builds the ResourceManager on first lookup, and every instance shares it.
        /// </summary>
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(
            () => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var ci = CrossMultilingual.Current.CurrentCultureInfo;
            var translation = resmgr.Value.GetString(Text, ci);
            // A missing key throws instead of returning blank text, so a wrong key fails when the
            // markup loads.
            if (translation == null)
            {
                throw new ArgumentException(
                    $"Key '{Text}' was not found in resources '{ResourceId}' for culture '{ci.Name}'.",
                    nameof(Text));
            }
            return translation;
        }
    }

}
