// Stand-in for Xamarin.CommunityToolkit: XCT.Init and the SemanticEffect.Description attached
// property that XAML sets (kept as a plain value), under the toolkit's XAML namespace.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    public static class SemanticEffect
    {
        public static readonly BindableProperty DescriptionProperty = BindableProperty.CreateAttached("Description", typeof(string), typeof(SemanticEffect), null);

        public static string GetDescription(BindableObject view) => (string)view.GetValue(DescriptionProperty);

        public static void SetDescription(BindableObject view, string value) => view.SetValue(DescriptionProperty, value);
    }
}
