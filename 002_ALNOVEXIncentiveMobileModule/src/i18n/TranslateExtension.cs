/*
 * XAML markup extension that looks up its Text in the module's embedded resource strings, using
 * the plugin's current culture. When no translation exists, it returns the key itself. The
 * resource manager is built lazily once and shared by every instance.
 */
using System;
using System.Reflection;
using ALNOVEX.Incentive.Mobile.Module.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Incentive.Mobile.Module.i18n
{
    [ContentProperty(nameof(Text))]
    internal class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "ALNOVEX.Incentive.Mobile.Module.Resources.AppResources";

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var ci = Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo;
            var translation = resmgr.Value.GetString(Text, ci);

            if (translation is null)
            {
                translation = Text;
            }

            return translation;
        }

        static readonly Lazy<System.Resources.ResourceManager> resmgr = new Lazy<System.Resources.ResourceManager>(() => new System.Resources.ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));
    }
}
