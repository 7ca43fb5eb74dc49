/*
 * XAML markup extension that looks up Text in the assembly's AppResources for the culture reported
 * by CrossMultilingual, returning Text itself when the lookup yields null.
 */
using System;
using System.Reflection;
using System.Resources;
using ALNOVEX.DORREZO.ResourceLibrary.Resources;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.DORREZO.ResourceLibrary.i18n
{
    [ContentProperty("Text")]
    internal class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "ALNOVEX.DORREZO.ResourceLibrary.Resources.AppResources";

		/// <summary>
		/// Created on the first lookup and then shared by every instance.
		/// </summary>
		static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(
			() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

		public string Text { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			var ci = CrossMultilingual.Current.CurrentCultureInfo;

			var translation = resmgr.Value.GetString(Text, ci);
			if (translation == null)
			{
				translation = Text;
			}
			return translation;
		}
	}
}
