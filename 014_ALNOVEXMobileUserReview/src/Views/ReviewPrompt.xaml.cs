/*
 * Code-behind for the review prompt dialog, a Frame whose layout is loaded from XAML.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.UserReview.Views
{
    public partial class ReviewPrompt : Frame
    {
        public ReviewPrompt()
        {
            InitializeComponent();
        }
    }
}
