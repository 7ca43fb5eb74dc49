// Stand-in for Android (not the real Mono.Android): Android.Graphics and Android.Graphics.Drawables.
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            A = (byte)a;
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Gray => new Color(136, 136, 136);
        public static Color Transparent => new Color(0, 0, 0, 0);

        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);
        public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static implicit operator int(Color color) => color.ToArgb();

        public override string ToString() => "#" + ToArgb().ToString("X8");
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; } = Color.Black;
        public float StrokeWidth { get; set; }
        public Style CurrentStyle { get; private set; } = Style.Fill;
        public Shader Shader { get; private set; }

        public void SetStyle(Style style) => CurrentStyle = style;

        public Shader SetShader(Shader shader)
        {
            Shader = shader;
            return shader;
        }

        public sealed class Style : Java.Lang.Object
        {
            private Style()
            {
            }

            public static Style Fill { get; } = new Style();
            public static Style Stroke { get; } = new Style();
            public static Style FillAndStroke { get; } = new Style();
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public static Typeface Default { get; } = new Typeface("default");
        public static Typeface DefaultBold { get; } = new Typeface("default-bold");

        /// <summary>Names the asset font; the stand-in draws no glyphs, so the file is not read.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path);

        /// <summary>
        /// The style argument is ignored and the name is kept as given, whereas Android's
        /// Typeface.Create applies the requested style.
        /// </summary>
        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName);
    }

    public class Shader : Java.Lang.Object
    {
        public sealed class TileMode : Java.Lang.Object
        {
            private TileMode()
            {
            }

            public static TileMode Clamp { get; } = new TileMode();
            public static TileMode Mirror { get; } = new TileMode();
            public static TileMode Repeat { get; } = new TileMode();
        }
    }

    public class LinearGradient : Shader
    {
        /// <summary>
        /// Only the two colours are kept here; the endpoints and tile mode are dropped, while
        /// Android's gradient uses them to place and repeat the colours.
        /// </summary>
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
            Color0 = color0;
            Color1 = color1;
        }

        public Color Color0 { get; }
        public Color Color1 { get; }
    }

    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
        /// <summary>The resource the bitmap stands for, when it comes from one.</summary>
        public string Name { get; set; }
    }
}

namespace Android.Graphics.Drawables
{
    using Android.Views;

    public class Drawable : Java.Lang.Object
    {
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class ShapeDrawable : Drawable
    {
        public Paint Paint { get; } = new Paint();

        /// <summary>
        /// Does nothing in this stub; Android's ShapeDrawable stores this padding.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }
    }

    public class LayerDrawable : Drawable
    {
        private readonly Drawable[] _layers;

        public LayerDrawable(Drawable[] layers)
        {
            _layers = layers;
        }

        public int NumberOfLayers => _layers.Length;

        public Drawable GetDrawable(int index) => _layers[index];

        /// <summary>
        /// Does nothing in this stub; Android insets the layer at that index by these amounts.
        /// </summary>
        public void SetLayerInset(int index, int l, int t, int r, int b)
        {
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
        public GravityFlags Gravity { get; set; }
        /// <summary>
        /// Reports the bitmap's raw size, whereas Android's BitmapDrawable scales it to the density
        /// taken from its resources.
        /// </summary>
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }
}
