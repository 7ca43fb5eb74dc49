// Stand-in for Xamarin.Forms.Platform.Android (not the real one): renderer lookup, as the platform uses it to show elements.
using System;
using System.Collections.Generic;
using Android.Content;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        private static readonly object _lock = new object();
        private static bool _registered;

        /// <summary>Renderers the stand-in uses when no exported one fits, nearest element type first.</summary>
        private static readonly List<(Type Element, Type Renderer)> _defaults = new List<(Type, Type)>
        {
            (typeof(NavigationPage), typeof(AppCompat.NavigationPageRenderer)),
            (typeof(Page), typeof(PageRenderer)),
            (typeof(Entry), typeof(EntryRenderer)),
            (typeof(Editor), typeof(EditorRenderer)),
            (typeof(DatePicker), typeof(DatePickerRenderer)),
            (typeof(Picker), typeof(AppCompat.PickerRenderer)),
            (typeof(Label), typeof(LabelRenderer)),
        };

        /// <summary>Registers the renderers and effects exported by the loaded assemblies (once the Forms platform services exist).</summary>
        internal static void RegisterExports()
        {
            lock (_lock)
            {
                if (_registered)
                {
                    return;
                }
                try
                {
                    Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
                    _registered = true;
                }
                catch (Exception)
                {
                    // No Forms platform services yet: the next lookup registers.
                }
            }
        }

        public static IVisualElementRenderer GetRenderer(VisualElement bindable)
        {
            return (IVisualElementRenderer)bindable.GetValue(RendererProperty);
        }

        public static void SetRenderer(VisualElement bindable, IVisualElementRenderer value)
        {
            bindable.SetValue(RendererProperty, value);
        }

        /// <summary>Makes the renderer Android would use for the element (the exported one, else the base one) and gives it the element.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            RegisterExports();
            var rendererType = Registrar.Registered.GetHandlerTypeForObject(element);
            if (rendererType == null || !typeof(IVisualElementRenderer).IsAssignableFrom(rendererType))
            {
                rendererType = typeof(DefaultRenderer);
                foreach (var (elementType, renderer) in _defaults)
                {
                    if (elementType.IsInstanceOfType(element))
                    {
                        rendererType = renderer;
                        break;
                    }
                }
            }
            var created = (IVisualElementRenderer)(rendererType.GetConstructor(new[] { typeof(Context) }) != null
                ? Activator.CreateInstance(rendererType, context)
                : Activator.CreateInstance(rendererType));
            created.SetElement(element);
            return created;
        }

        /// <summary>The cell renderer Android would use for the cell (the exported one, else the base one).</summary>
        public static CellRenderer CreateCellRenderer(Cell cell)
        {
            RegisterExports();
            var rendererType = Registrar.Registered.GetHandlerTypeForObject(cell);
            if (rendererType == null || !typeof(CellRenderer).IsAssignableFrom(rendererType))
            {
                rendererType = cell is ViewCell ? typeof(ViewCellRenderer) : typeof(CellRenderer);
            }
            return (CellRenderer)Activator.CreateInstance(rendererType);
        }
    }
}
