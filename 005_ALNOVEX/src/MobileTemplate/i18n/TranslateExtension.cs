/*
 * Turns a XAML resource key into text for the current multilingual culture, and falls back to the
 * key itself when no translation exists.
 */
using Plugin.Multilingual;
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileTemplate.i18n
{
    /// <summary>
    /// Конвертер для получения строкового ресурса в xaml
    /// </summary>
    [ContentProperty("Text")]
    internal class TranslateExtension : IMarkupExtension
    {
        private const string ResourceId = "ALNOVEX.MobileTemplate.Resources.AppResources";

        /// <summary>
        /// Built on first lookup and shared by all instances; it reads the resources embedded in
        /// this assembly.
        /// </summary>
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var ci = CrossMultilingual.Current.CurrentCultureInfo;
            var translation = resmgr.Value.GetString(Text, ci);
            // A missing key gives null, so the raw key is shown.
            if (translation == null)
            {
                translation = Text;
            }

            return translation;
        }
    }
}
