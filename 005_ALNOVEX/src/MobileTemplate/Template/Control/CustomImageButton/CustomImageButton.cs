/*
 * Builds a tappable button from an image and a label in a horizontal stack inside a frame. Most
 * properties write straight through to those child controls; only Command and NormalBorderColor
 * are bindable properties. A tap sets the pressed colours, runs Command if it can execute, then
 * restores the normal colours, all in one synchronous call.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.Template.Control.CustomImageButton
{
    /// <summary>
    /// Sets where the image sits relative to the text inside the button. Left is the enum's default
    /// value, so it is what an unset field holds.
    /// </summary>
    public enum ImagePosition
    {
        Left,
        Right
    }

    /// <summary>
    /// A button made of an image and a text side by side; a tap runs Command. The Normal colours
    /// are shown at rest and the Pressed colours while the tap is handled.
    /// </summary>
    public class CustomImageButton : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomImageButton), null);

        /// <summary>
        /// Each change is copied to the frame's BorderColor. The default value is not copied, since
        /// propertyChanged does not run for it.
        /// </summary>
        public static readonly BindableProperty NormalBorderColorProperty =
            BindableProperty.Create(nameof(NormalBorderColor), typeof(Color), typeof(CustomImageButton), Color.Default,
                                    propertyChanged: (b, o, n) => ((CustomImageButton)b)._frame.BorderColor = (Color)n);

        private readonly Frame _frame;
        private readonly StackLayout _stack;
        private readonly Image _image;
        private readonly Label _label;
        private ImagePosition _imagePosition;
        /// <summary>
        /// The normal colours are kept in fields so OnTapped can restore them after showing the
        /// pressed ones.
        /// </summary>
        private Color _normalTextColor = Color.Default;
        private Color _normalBackgroundColor = Color.Default;

        public CustomImageButton()
        {
            _image = new Image { VerticalOptions = LayoutOptions.Center };
            _label = new Label { VerticalOptions = LayoutOptions.Center };
            _stack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { _image, _label } };
            _frame = new Frame { HasShadow = false, Padding = 0, Content = _stack };
            Content = _frame;
            // The tap command wraps OnTapped, and the button's own Command is read at tap time, so
            // it can be bound or changed later.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public Color NormalBorderColor
        {
            get => (Color)GetValue(NormalBorderColorProperty);
            set => SetValue(NormalBorderColorProperty, value);
        }

        public string ImageResource
        {
            // The getter reads back only a file image source; a source set any other way gives
            // null. The setter relies on ImageSource's implicit conversion from string.
            get => (_image.Source as FileImageSource)?.File;
            set => _image.Source = value;
        }

        public string Text
        {
            get => _label.Text;
            set => _label.Text = value;
        }

        public double ImageTextSpacing
        {
            get => _stack.Spacing;
            set => _stack.Spacing = value;
        }

        public double ImageWidth
        {
            get => _image.WidthRequest;
            set => _image.WidthRequest = value;
        }

        public double ImageHeight
        {
            get => _image.HeightRequest;
            set => _image.HeightRequest = value;
        }

        public double FontSize
        {
            get => _label.FontSize;
            set => _label.FontSize = value;
        }

        public double ImageCornerRadiusPercentage { get; set; }

        public double NormalBorderWidth { get; set; }

        public Color PressedTextColor { get; set; }

        public Color PressedBackgroundColor { get; set; }

        public Color NormalTextColor
        {
            get => _normalTextColor;
            // The chained assignment stores the value and applies it to the label in one step.
            set => _label.TextColor = _normalTextColor = value;
        }

        public Color NormalBackgroundColor
        {
            get => _normalBackgroundColor;
            set => _frame.BackgroundColor = _normalBackgroundColor = value;
        }

        /// <summary>
        /// Right puts the image after the text.
        /// </summary>
        public ImagePosition ImagePosition
        {
            get => _imagePosition;
            set
            {
                _imagePosition = value;
                // Clearing and re-adding both children reorders them. For example, Right gives
                // label then image, and any other value gives image then label.
                _stack.Children.Clear();
                if (value == ImagePosition.Right)
                {
                    _stack.Children.Add(_label);
                    _stack.Children.Add(_image);
                }
                else
                {
                    _stack.Children.Add(_image);
                    _stack.Children.Add(_label);
                }
            }
        }

        private void OnTapped()
        {
            _label.TextColor = PressedTextColor;
            _frame.BackgroundColor = PressedBackgroundColor;
            // Command receives null as its parameter. If it is null or cannot execute, the colours
            // below are still restored.
            if (Command?.CanExecute(null) == true)
            {
                Command.Execute(null);
            }
            _label.TextColor = _normalTextColor;
            _frame.BackgroundColor = _normalBackgroundColor;
        }
    }
}
