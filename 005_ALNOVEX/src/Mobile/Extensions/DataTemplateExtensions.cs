/*
 * Builds a view for one item from a template, resolving a selector first, unwrapping a ViewCell if
 * needed, and binding the view to the item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ListView = Xamarin.Forms.ListView;

namespace ALNOVEX.Mobile.Extensions
{
    public static class DataTemplateExtensions
    {
        public static View ViewFor(this DataTemplate ItemTemplate, object item, BindableObject container)
        {
            View view = null;
            object content = null;

            if (ItemTemplate is DataTemplateSelector template)
                content = template.SelectTemplate(item, container).CreateContent();
            else if (ItemTemplate != null)
                content = ItemTemplate.CreateContent();

            // Content that is neither a View nor a ViewCell throws InvalidCastException; null
            // content yields a null view.
            view = content is View view1 ? view1 : ((ViewCell)content)?.View;

            if (view != null)
                view.BindingContext = item;

            return view;
        }
    }
}
