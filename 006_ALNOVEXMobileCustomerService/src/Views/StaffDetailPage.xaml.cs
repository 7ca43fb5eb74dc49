/*
 * Shows one staff member's header and details as HTML in a web view, with a back button in a
 * custom page header. The constructor fills an HTML template from the Staff argument, turns it
 * into Source through HTMLEx.GetSource, and hands Source to the web view. Link taps go through
 * OnNavigatingHandler, which stops mail, phone and web links from loading in the view and opens
 * them outside the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsControls.Base;
using Xamarin.Essentials;
using Prism.Commands;
using ALNOVEX.Mobile.CustomerService.ViewModels;
using Xam.Plugin.WebView.Abstractions.Delegates;
using ALNOVEX.Mobile.CustomerService.Helpers;
using ALNOVEX.Mobile.Behaviors;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    public partial class StaffDetailPage : ContentPage, IAnimationPage
    {
        #region Constructor

        public StaffDetailPage(Staff staff)
        {
            InitializeComponent();

            // The two marker tokens must match the Replace arguments exactly, or the marker text
            // stays in the HTML.
            string s = @"<div>
                            <h2><---STAFF--></h2>
                                <br />
                            <div><!---DETAIL--></div>
                        </div>";

            s = s.Replace("<---STAFF-->", staff.StaffHeader).Replace("<!---DETAIL-->", staff.StaffInfo);

            this.Source = HTMLEx.GetSource(s);


            var backButton = new Button() { AutomationId = "btn-back", ImageSource = "back", BackgroundColor = Color.Transparent };
            backButton.Command = new DelegateCommand(BackHandler);

            Label headerLabel = new Label()
            {
                AutomationId = "label-staff",
                Text = "Board Member Detail",
                FontSize = 16,
                FontFamily = "Karla",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White
            };

            globalPageHeaderLayout.AddViews(backButton, headerLabel, null);

            forms.Source = Source;
            // Passes each navigation decision from the view to OnNavigatingHandler, which can
            // cancel it.
            started.Command = new DelegateCommand<DecisionHandlerDelegate>(OnNavigatingHandler);
        }

        #endregion

        #region Properties

        private Staff _staff;

        public Staff Staff
        {
            get { return _staff; }

            set
            {
                // Setting an equal value returns early, so no change notification fires.
                if (Equals(_staff, value))
                    return;

                _staff = value;
                OnPropertyChanged(nameof(Staff));
            }
        }

        string _source;

        private string Source
        {
            get { return _source; }

            set
            {
                // The ordinal comparison means only an exact character-for-character change raises
                // PropertyChanged.
                if (string.Equals(_source, value, StringComparison.Ordinal))
                    return;

                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        #endregion

        #region IAnimationPage implementation

        public IPageAnimation PageAnimation
        {
            get
            {
                // Builds a new animation object on every read.
                return new SlidePageAnimation() { Subtype = AnimationSubtype.FromBottom, Duration = AnimationDuration.Medium, };
            }
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        #endregion

        #region Methods

        async void BackHandler()
        {
            // Pops the top modal page, so this page must have been pushed modally.
            await this.Navigation.PopModalAsync();
        }

        void OnNavigatingHandler(DecisionHandlerDelegate arg)
        {
            // Setting Cancel keeps the view from loading the link itself, and URIs that match no
            // prefix navigate normally. The mailto and tel checks are case-sensitive, while the
            // http check ignores case and also matches "https".
            if (arg.Uri.StartsWith("mailto"))
            {
                arg.Cancel = true;
                Launcher.TryOpenAsync(new Uri(arg.Uri));
            }

            if (arg.Uri.StartsWith("tel:"))
            {
                arg.Cancel = true;
                // Strips the scheme: "tel:5551234" dials "5551234".
                PhoneDialer.Open(arg.Uri.Substring("tel:".Length));
            }

            if (arg.Uri.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                arg.Cancel = true;
                Browser.OpenAsync(arg.Uri, BrowserLaunchMode.External);
            }
        }

        #endregion
    }
}
