using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ALNOVEX.MobileTemplate.Helpers
{
    public static class ViewHelper
    {
        /// <summary>
        /// For example ("NavItemAdHocView", "Grid", "Help") gives "NavItemAdHocView_Grid_Help".
        /// </summary>
        public static string GenerateViewAutomationId(string viewType, string part, string title)
        {
            return $"{viewType}_{part}_{title}";
        }

        /// <summary>
        /// Finds an element by its x:Name inside the view's control template, or null.
        /// </summary>
        public static T FindTemplateElementByName<T>(this TemplatedView view, string name) where T : Element
        {
            return FindByName<T>(view, name);
        }

        /// <summary>
        /// Sets the automation test id through AutomationBinding.
        /// </summary>
        public static void SetAutomationId(this BindableObject target, string value)
        {
            AutomationBinding.SetAutomationId(target, value);
        }

        private static T FindByName<T>(Element element, string name) where T : Element
        {
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                if (child is T found && child.StyleId == name)
                {
                    return found;
                }
                if (NameScope.GetNameScope(child)?.FindByName(name) is T named)
                {
                    return named;
                }
                var inner = FindByName<T>(child, name);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }
    }
}
