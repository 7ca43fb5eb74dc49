// Stand-in for Android (not the real Mono.Android): Android.Views, Android.Widget, Android.Text and Android.Animation.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
        ActionBar = 8,
        ActionBarOverlay = 9
    }

    public class Window : Java.Lang.Object
    {
        public List<WindowFeatures> Features { get; } = new List<WindowFeatures>();

        public bool RequestFeature(WindowFeatures featureId)
        {
            Features.Add(featureId);
            return true;
        }
    }

    /// <summary>A view of the stand-in view tree: plain state the device can read and act on (Click).</summary>
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Drawable Background { get; set; }
        public Color BackgroundColor { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Animation.StateListAnimator StateListAnimator { get; set; }
        public string ContentDescription { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width => MeasuredWidth;
        public int Height => MeasuredHeight;
        public float X { get; set; }
        public float Y { get; set; }
        public Resources Resources => Context?.Resources ?? StandInDevice.Application.Resources;

        public event EventHandler Click;

        public void SetX(float x) => X = x;
        public void SetY(float y) => Y = y;
        public float GetX() => X;

        public virtual void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            Background = new ColorDrawable(color);
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public bool PerformClick()
        {
            // This stub returns false without raising Click when the view is disabled. Android's
            // performClick calls the click listener whatever the enabled state.
            if (Click == null || !Enabled)
            {
                return false;
            }
            Click(this, EventArgs.Empty);
            return true;
        }

        public void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        /// <summary>Places the view (and sizes it to the given box), then runs OnLayout.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r - l != MeasuredWidth || b - t != MeasuredHeight;
            Left = l;
            Top = t;
            // Layout overwrites the measured size with the laid-out box here, and Width and Height
            // read that same size. In Android, layout leaves the measured size alone.
            SetMeasuredDimension(r - l, b - t);
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasWindowFocus)
        {
        }

        protected virtual void OnWindowVisibilityChanged(ViewStates visibility)
        {
        }

        /// <summary>Tells the view and its children that their window was shown or hidden.</summary>
        public virtual void DispatchWindowVisibilityChanged(ViewStates visibility)
        {
            OnWindowVisibilityChanged(visibility);
        }

        public virtual void DispatchWindowFocusChanged(bool hasFocus)
        {
            OnWindowFocusChanged(hasFocus);
        }

        public View FindViewById(int id)
        {
            return FindViewById<View>(id);
        }

        /// <summary>
        /// The view with the id in this subtree. The stand-in inflates no layouts, so an id that no view carries
        /// finds the first view of the asked type.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            var all = Descendants().ToList();
            return all.OfType<T>().FirstOrDefault(v => v.Id == id && id != 0) ?? (all.Any(v => v.Id == id && id != 0) ? null : all.OfType<T>().FirstOrDefault());
        }

        public IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup group)
            {
                foreach (var child in group.Children.ToList())
                {
                    foreach (var view in child.Descendants())
                    {
                        yield return view;
                    }
                }
            }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public IReadOnlyList<View> Children => _children;
        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child)
        {
            // A child that already has a parent is moved here. Android throws instead when the
            // child still has a parent.
            child.Parent?.RemoveView(child);
            _children.Add(child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children.ToList())
            {
                RemoveView(child);
            }
        }

        public override void DispatchWindowVisibilityChanged(ViewStates visibility)
        {
            base.DispatchWindowVisibilityChanged(visibility);
            foreach (var child in _children.ToList())
            {
                child.DispatchWindowVisibilityChanged(visibility);
            }
        }

        public override void DispatchWindowFocusChanged(bool hasFocus)
        {
            base.DispatchWindowFocusChanged(hasFocus);
            foreach (var child in _children.ToList())
            {
                child.DispatchWindowFocusChanged(hasFocus);
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source?.Width ?? WrapContent, source?.Height ?? WrapContent)
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        ImeNull = 0,
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        TextVariationEmailAddress = 32,
        TextVariationPassword = 128,
        TextFlagNoSuggestions = 524288
    }
}

namespace Android.Animation
{
    public class StateListAnimator : Java.Lang.Object
    {
    }
}

namespace Android.Widget
{
    using Android.Views;
    using Android.Util;

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        private string _text;

        public virtual string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(value));
                }
            }
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public string Hint { get; set; }
        public float TextSize { get; set; } = 14;
        public GravityFlags Gravity { get; set; }
        public Typeface Typeface { get; private set; }
        public TypefaceStyle TypefaceStyle { get; private set; }
        public Paint Paint { get; } = new Paint();
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Text.InputTypes InputType { get; set; } = Android.Text.InputTypes.ClassText;
        public Views.InputMethods.ImeAction ImeOptions { get; set; }
        public string ImeActionLabel { get; private set; }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
            Paint.Color = color;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            // TextSize holds density-independent units here: Px is divided by
            // StandInDevice.Density, so 42 px at density 3 gives 14, and any other unit is stored
            // unchanged. Android's TextSize reports pixels.
            TextSize = unit == ComplexUnitType.Px ? size / StandInDevice.Density : size;
        }

        public void SetTypeface(Typeface typeface, TypefaceStyle style)
        {
            Typeface = typeface;
            TypefaceStyle = style;
        }

        public void SetImeActionLabel(string label, Views.InputMethods.ImeAction actionId)
        {
            // The action id is dropped in this stub. Android keeps it with the label as the IME
            // action id.
            ImeActionLabel = label;
        }

        public void SetWidth(int pixels)
        {
            // The measured width changes at once here. Android's setWidth fixes the minimum and
            // maximum width and waits for the next layout.
            SetMeasuredDimension(pixels, MeasuredHeight);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>Shown on the device as a message.</summary>
    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The context and the duration are ignored in this stub. Android uses the duration to
        /// decide how long the toast stays up.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            StandInDevice.ShowMessage(_text);
        }
    }
}
