/*
 * A Xamarin.Forms Picker with an added bindable string Image property, which defaults to an empty
 * string and binds two-way by default.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.UserReview.Helpers
{
    public class CustomFormsPicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create("Image", typeof(string), typeof(CustomFormsPicker), string.Empty, BindingMode.TwoWay);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
