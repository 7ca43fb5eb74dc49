// Stand-in for Xamarin.Forms.Platform.Android (not the real one): renderer bases, effects, export attribute and color conversion.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Android.Widget;
using AView = Android.Views.View;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }

        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        void SetElement(VisualElement element);
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self)
        {
            int Part(double v) => (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
            return self.IsDefault ? AColor.Black : new AColor(Part(self.R), Part(self.G), Part(self.B), Part(self.A));
        }
    }

    /// <summary>An effect attached to a rendered element: Container is the renderer, Control its native control.</summary>
    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView>
    {
    }

    /// <summary>
    /// Renders one element: SetElement keeps it, follows its property changes and calls OnElementChanged; the
    /// renderer is the element's effect host.
    /// </summary>
    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer, IEffectControlProvider where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = (TElement)element;
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
                Platform.SetRenderer(Element, this);
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
            if (Element != null)
            {
                Element.EffectControlProvider = this;
            }
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(e.OldElement, e.NewElement));
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>The view effects are attached to.</summary>
        protected virtual AView EffectControl => this;

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(EffectControl);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Renders a view through a native control (Control), created on the first element.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected override AView EffectControl => (AView)Control ?? this;

        protected virtual TNativeView CreateNativeControl()
        {
            return null;
        }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = control;
            if (control != null)
            {
                AddView(control);
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(CreateNativeControl());
            }
            if (e.NewElement != null && Control != null)
            {
                Control.Enabled = e.NewElement.IsEnabled;
                Control.Visibility = e.NewElement.IsVisible ? ViewStates.Visible : ViewStates.Gone;
                UpdateNativeControl();
            }
            base.OnElementChanged(e);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Any property change, whatever its name, copies the enabled and visible state and
            // runs UpdateNativeControl here. Xamarin.Forms renderers update only the property that
            // changed.
            if (Control != null && Element != null)
            {
                Control.Enabled = Element.IsEnabled;
                Control.Visibility = Element.IsVisible ? ViewStates.Visible : ViewStates.Gone;
                UpdateNativeControl();
            }
        }

        /// <summary>Copies the element's state to the native control.</summary>
        protected virtual void UpdateNativeControl()
        {
        }
    }

    /// <summary>Renders a view whose native control is a text field; what is typed there goes to the element.</summary>
    public abstract class TextFieldRenderer<TView> : ViewRenderer<TView, EditText> where TView : View
    {
        protected TextFieldRenderer(Context context) : base(context)
        {
        }

        protected override EditText CreateNativeControl()
        {
            var control = new EditText(Context);
            control.TextChanged += (sender, args) => OnNativeTextChanged(args.Text);
            return control;
        }

        protected virtual void OnNativeTextChanged(string text)
        {
        }
    }

    public class EntryRenderer : TextFieldRenderer<Entry>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void UpdateNativeControl()
        {
            Control.Text = Element.Text;
            Control.Hint = Element.Placeholder;
            // The entry's Keyboard is not read here: the field is plain text, with the password
            // variation when IsPassword is set. Xamarin.Forms also derives the input class from
            // Keyboard.
            Control.InputType = Element.IsPassword ? global::Android.Text.InputTypes.ClassText | global::Android.Text.InputTypes.TextVariationPassword : global::Android.Text.InputTypes.ClassText;
        }

        protected override void OnNativeTextChanged(string text)
        {
            if (Element != null && Element.Text != text)
            {
                Element.SetValueFromRenderer(Entry.TextProperty, text);
            }
        }
    }

    public class EditorRenderer : TextFieldRenderer<Editor>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }

        protected override void UpdateNativeControl()
        {
            // No multi-line input type is set here, so the editor behaves like a single-line
            // field. Xamarin.Forms' editor is multi-line.
            Control.Text = Element.Text;
            Control.Hint = Element.Placeholder;
        }

        protected override void OnNativeTextChanged(string text)
        {
            if (Element != null && Element.Text != text)
            {
                Element.SetValueFromRenderer(Editor.TextProperty, text);
            }
        }
    }

    public class DatePickerRenderer : TextFieldRenderer<DatePicker>
    {
        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void UpdateNativeControl()
        {
            // Typed text never changes the date, since OnNativeTextChanged is not overridden.
            // Xamarin.Forms opens a date dialog instead of taking typed text.
            Control.Text = Element.Date.ToString(string.IsNullOrEmpty(Element.Format) ? "d" : Element.Format);
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        [Obsolete("Use LabelRenderer(Context) instead.")]
        public LabelRenderer() : base(Forms.Context ?? global::Android.App.Application.Context)
        {
        }

        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override TextView CreateNativeControl() => new TextView(Context);

        protected override void UpdateNativeControl()
        {
            // Formatted text becomes its plain ToString here, with no span styling. Xamarin.Forms
            // styles each span.
            Control.Text = Element.FormattedText != null ? Element.FormattedText.ToString() : Element.Text;
        }
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>Used for elements no renderer is exported for.</summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context)
        {
        }
    }

    public class CellRenderer
    {
        public Cell Cell { get; private set; }

        /// <summary>The native view for a list row.</summary>
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            Cell = item;
            return GetCellCore(item, convertView, parent, context);
        }

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            return convertView ?? new FrameLayout(context);
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            var container = convertView as FrameLayout ?? new FrameLayout(context);
            container.RemoveAllViews();
            if (item is ViewCell viewCell && viewCell.View != null)
            {
                container.AddView(Platform.CreateRendererWithContext(viewCell.View, context).View);
            }
            return container;
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int action_bar = 0x7f0a0030;
            public const int snackbar_text = 0x7f0a0120;
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class PickerRenderer : TextFieldRenderer<Picker>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override void UpdateNativeControl()
        {
            Control.Hint = Element.Title;
            Control.Text = Element.SelectedIndex >= 0 && Element.SelectedIndex < Element.Items.Count ? Element.Items[Element.SelectedIndex] : null;
        }
    }

    /// <summary>
    /// Renders a navigation page as a toolbar (title of the page on top) over the page; pushes and pops of the
    /// page come through OnPushAsync and OnPopViewAsync (the pages it already holds are pushed when it gets it).
    /// </summary>
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        private readonly AndroidX.AppCompat.Widget.Toolbar _toolbar;

        public NavigationPageRenderer(Context context) : base(context)
        {
            _toolbar = new AndroidX.AppCompat.Widget.Toolbar(context) { Id = Xamarin.Forms.Platform.Android.Resource.Id.action_bar };
            AddView(_toolbar);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            if (e.OldElement is INavigationPageController oldController)
            {
                oldController.PushRequested -= OnPushRequested;
                oldController.PopRequested -= OnPopRequested;
                oldController.PopToRootRequested -= OnPopToRootRequested;
            }
            if (e.NewElement is INavigationPageController controller)
            {
                controller.PushRequested += OnPushRequested;
                controller.PopRequested += OnPopRequested;
                controller.PopToRootRequested += OnPopToRootRequested;
                foreach (var page in e.NewElement.Navigation.NavigationStack.ToList())
                {
                    OnPushAsync(page, false);
                }
            }
            base.OnElementChanged(e);
        }

        private void OnPushRequested(object sender, Internals.NavigationRequestedEventArgs e) => e.Task = OnPushAsync(e.Page, e.Animated);

        private void OnPopRequested(object sender, Internals.NavigationRequestedEventArgs e) => e.Task = OnPopViewAsync(e.Page, e.Animated);

        private void OnPopToRootRequested(object sender, Internals.NavigationRequestedEventArgs e) => e.Task = OnPopToRootAsync(e.Page, e.Animated);

        protected virtual Task<bool> OnPushAsync(Page view, bool animated)
        {
            ShowPage(view);
            return Task.FromResult(true);
        }

        protected virtual Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            var stack = Element.Navigation.NavigationStack;
            var index = stack.ToList().IndexOf(page);
            ShowPage(index > 0 ? stack[index - 1] : stack.FirstOrDefault());
            return Task.FromResult(true);
        }

        protected virtual Task<bool> OnPopToRootAsync(Page page, bool animated)
        {
            ShowPage(Element.Navigation.NavigationStack.FirstOrDefault());
            return Task.FromResult(true);
        }

        private void ShowPage(Page page)
        {
            // Only the toolbar title changes. The page itself is not rendered or added as a child,
            // whereas Xamarin.Forms shows the page's own view.
            _toolbar.Title = page?.Title ?? string.Empty;
        }

        /// <summary>The toolbar spans the top (hidden when the page has no navigation bar); its views get text-sized widths.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var page = Element?.CurrentPage;
            _toolbar.Visibility = page == null || NavigationPage.GetHasNavigationBar(page) ? ViewStates.Visible : ViewStates.Gone;
            // The height is fixed at 56 × Density, so 112 pixels at density 2. Xamarin.Forms takes
            // it from the theme's action bar size.
            var height = (int)(56 * global::Android.StandInDevice.Density);
            _toolbar.Layout(0, 0, r - l, height);
            for (int i = 0; i < _toolbar.ChildCount; i++)
            {
                var child = _toolbar.GetChildAt(i);
                // Text children get an estimated width of characters × TextSize × 0.6 × Density:
                // 10 characters at size 14 and density 2 give 168 pixels. Other children are as
                // wide as the toolbar is high, where Android would measure them.
                var width = child is TextView text ? (int)((text.Text ?? string.Empty).Length * text.TextSize * 0.6f * global::Android.StandInDevice.Density) : height;
                child.Layout(0, 0, width, height);
            }
        }
    }
}
