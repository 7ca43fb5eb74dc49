using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.CustomerService.Views;
using ALNOVEX.Mobile.FitApp.UserProfile.Views;
using ALNOVEX.Mobile.SessionTracker.Views;
using ALNOVEX.Mobile.UserReview.Views;
using ALNOVEX.NetworkSearch.Mobile.Views;
using ALNOVEX.Shell.Droid;
using ALNOVEX.Shell.Model.Events;
using ALNOVEX.Shell.Views;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Button = Android.Widget.Button;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(CustomNavigationRenderer))]
namespace ALNOVEX.Shell.Droid
{
    /// <summary>
    /// Replaces the default navigation bar renderer for every NavigationPage: it titles and colors
    /// the toolbar per page type and adds Accept/Decline or Log Out buttons to it.
    /// </summary>
    public class CustomNavigationRenderer : Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer
    {
        /// <summary>
        /// The toolbar and its title view are looked up lazily, in OnLayout and OnPushAsync,
        /// because they exist only after the base renderer has inflated its layout.
        /// </summary>
        private Toolbar _toolbar;
        private Button acceptButton;
        private Button declineButton;
        private Button logOutButton;
        private Page currentPage;
        private TextView title;
        private bool hideBackButton;
        /// <summary>
        /// Set on every push and pop so the next layout pass renames the toolbar; cleared once
        /// NamePages has run.
        /// </summary>
        private bool changedPage;
        /// <summary>
        /// Becomes true on the first push after the log-out button exists; from then on OnLayout no
        /// longer repositions it.
        /// </summary>
        private bool logOutButtonInitialized = false;

        /// <summary>
        /// Last measured title width, so the title is re-centered only when its width changes.
        /// </summary>
        int titleMeasuredWidth;

        public CustomNavigationRenderer(Context context) : base(context)
        {
        }



        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            // The title is the first non-Button TextView child, because the added Accept, Decline
            // and Log Out buttons are also TextViews. The loop keeps the last match, so the search
            // has to run before any button is added.
            if (title == null)
            {
                _toolbar = FindViewById<Toolbar>(Resource.Id.action_bar);
                for (int i = 0; i < _toolbar?.ChildCount; i++)
                {
                    if (_toolbar.GetChildAt(i) is TextView &&
                        !(_toolbar.GetChildAt(i) is Button))
                    {
                        title = _toolbar.GetChildAt(i) as TextView;
                        title.SetTypeface(Android.Graphics.Typeface.CreateFromAsset(Context.Assets, "Montserrat-SemiBold.ttf"), Android.Graphics.TypefaceStyle.Normal);
                        title.TextSize = 16;
                    }
                }
            }
            // An empty title means the base renderer has reset it, so the page-specific name is
            // applied again.
            if (string.IsNullOrEmpty(_toolbar?.Title) || changedPage)
            {
                NamePages(); //name and style current page
                changedPage = false;
            }

            if (currentPage is TermsPage)
            {
                if (acceptButton != null && declineButton != null)
                {
                    float margin = 5;
                    // Button positions depend on measured widths, which are known only after
                    // layout. Accept is pinned 5 px from the right edge and Decline 5 px from the
                    // left.
                    acceptButton.SetX(_toolbar.MeasuredWidth - acceptButton.MeasuredWidth - margin);
                    declineButton.SetX(margin);
                }
                if (!hideBackButton)
                {
                    ChangeBackButtonImage();
                }
                else
                {
                    // While the agreement buttons are shown, the back arrow is removed so the user
                    // has to choose Accept or Decline.
                    _toolbar.NavigationIcon = null;
                }

            }
            else if (currentPage is NetworkSearchPage && _toolbar != null && !_toolbar.Title.Equals("Search"))

            {
                // Something reset the search page's title, so it is renamed here.
                NamePages();
            }

            if ((currentPage is NotificationsPage || currentPage is LanguageAssistancePage || currentPage is InformationPage ||
                 currentPage is MyAccountContactUsPage || currentPage is ProgramSelectPage))
            {
                ChangeBackButtonImage();
            }

            if (_toolbar != null && title != null)
            {
                // Integer division happens before the float conversion. For example, a 1081 px
                // toolbar gives 540, and a 301 px title gives 150, so the title's X is 390.
                float parentWidth = _toolbar.MeasuredWidth / 2;

                if (titleMeasuredWidth != title.MeasuredWidth)
                {
                    titleMeasuredWidth = title.MeasuredWidth;
                    float centeredChildWidth = (titleMeasuredWidth / 2);

                    title.SetX(parentWidth - centeredChildWidth);
                }
            }

            if (logOutButton != null && !logOutButtonInitialized)
            {
                float margin = 5;
                logOutButton.SetX(_toolbar.MeasuredWidth - logOutButton.MeasuredWidth - margin);
            }
        }

        protected override Task<bool> OnPushAsync(Page view, bool animated)
        {
            _toolbar = FindViewById<Toolbar>(Resource.Id.action_bar);
            currentPage = view;

            // The second-to-last stack entry is read as the previous page. With a single entry,
            // the first page is used instead.
            var previousPage = Element.Navigation.NavigationStack.Count > 1 ? Element?.Navigation?.NavigationStack?.ElementAt(Element.Navigation.NavigationStack.Count - 2) : Element?.Navigation?.NavigationStack?.First();

            changedPage = true;

            // Hidden on every push and shown again only for MyAccountPage, so the button never
            // appears on other screens.
            if (logOutButton != null)
            {
                logOutButton.Visibility = Android.Views.ViewStates.Invisible;
                logOutButtonInitialized = true;
            }

            // The Accept/Decline header appears only when the terms are reached from the login
            // page.
            if (currentPage is TermsPage && previousPage is FitnessLoginPage)
            {
                DisplayTermsHeader();
            }

            else

            if (view is SessionHomePage)
            {
                NavigationPage.SetHasNavigationBar(view, false);
            }
            else if (view is DashboardPage || view is DORREZO.ResourceLibrary.Views.ResourceLibraryLandingPage ||
                     view is DORREZO.ResourceLibrary.Views.DigitalWorkoutsLandingPage)
            {
                NavigationPage.SetHasNavigationBar(view, true);
            }
            else if (view is UserFeedbackPage)
            {
                NavigationPage.SetHasNavigationBar(view, false);
            }
            else if (currentPage is MyAccountPage)
            {
                if (logOutButton == null)
                {
                    AddLogOutBtn();
                }
                else
                {
                    logOutButton.Visibility = Android.Views.ViewStates.Visible;
                }
            }

            return base.OnPushAsync(view, animated);
        }

        protected override Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            var previousPage = Element.Navigation.NavigationStack.Count > 1 ? Element?.Navigation?.NavigationStack?.ElementAt(Element.Navigation.NavigationStack.Count - 2) : Element?.Navigation?.NavigationStack?.First();

            changedPage = true;

            // Set before the checks below so that OnLayout and NamePages work on the page being
            // returned to.
            currentPage = previousPage;

            // The agreement buttons are removed from the toolbar so they don't stay on the page
            // being returned to.
            if (page is TermsPage && acceptButton != null && declineButton != null)
            {
                _toolbar.RemoveView(acceptButton);
                _toolbar.RemoveView(declineButton);
            }

            if (previousPage is MyAccountPage)
            {
                if (page is InformationPage || page is MyAccountContactUsPage ||
                    page is NotificationsPage || page is LanguageAssistancePage)
                {
                    // This assumes logOutButton has already been created, which happens when
                    // MyAccountPage is pushed first.
                    logOutButton.Visibility = Android.Views.ViewStates.Visible;
                }
            }

            if ((page is PrivacyStatementPage || page is TermsPage) && previousPage is InformationPage)
            {
                _toolbar.Title = "Information";
            }
            else if ((page is PrivacyStatementPage || page is TermsPage || page is ProgramSelectPage) &&
                     previousPage is FitnessLoginPage)
            {
                _toolbar.Title = "";
                _toolbar.NavigationIcon = null;
                if (page is PrivacyStatementPage)
                {
                    page.IsVisible = false;
                }
                else if (page is TermsPage)
                {
                    hideBackButton = false;
                }
            }
            else if (page is InformationPage)
            {
                _toolbar.Title = "My Account";
            }

            return base.OnPopViewAsync(page, animated);
        }


        /// <summary>
        /// The buttons are shown only when the app property SHOW_TERMS_BUTTONS exists and is true.
        /// Otherwise the page keeps its normal back button.
        /// </summary>
        private void DisplayTermsHeader()
        {
            App current = (App)Xamarin.Forms.Application.Current;

            if (current.Properties.ContainsKey("SHOW_TERMS_BUTTONS") &&
                (bool)current.Properties["SHOW_TERMS_BUTTONS"])
            {
                hideBackButton = true;
                // Accept and Decline are added to the toolbar as extra children, which OnLayout
                // then positions.
                AddAcceptBtn();
                AddDeclineBtn();
            }
        }

        private void AddDeclineBtn()
        {
            declineButton = new Button(_toolbar.Context)
            {
                Text = "Decline"
            };
            declineButton.Click += DeclineButton_Click;
            declineButton.SetBackgroundColor(Color.FromHex("#002855").ToAndroid());
            declineButton.SetTextColor(Color.FromHex("#FFFFFF").ToAndroid());
            declineButton.StateListAnimator = null;
            declineButton.SetTypeface(Android.Graphics.Typeface.CreateFromAsset(Context.Assets, "Montserrat-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
            declineButton.TextSize = 16;
            _toolbar.AddView(declineButton);
        }

        /// <summary>
        /// The decision is published through Prism's event aggregator, which is resolved from the
        /// app container on each click.
        /// </summary>
        private void DeclineButton_Click(object sender, EventArgs e)
        {
            App current = (App)Xamarin.Forms.Application.Current;

            ((IEventAggregator)current.Container.Resolve(typeof(IEventAggregator)))
                .GetEvent<UserAgreementEvent>()
                .Publish(new UserAgreementEventArgs { Accepted = false });
        }

        private void AddAcceptBtn()
        {
            acceptButton = new Button(_toolbar.Context)
            {
                Text = "Accept"
            };
            acceptButton.Click += AcceptButton_Click;
            acceptButton.SetBackgroundColor(Color.FromHex("#002855").ToAndroid());
            acceptButton.SetTextColor(Color.FromHex("#FFFFFF").ToAndroid());
            acceptButton.StateListAnimator = null;
            acceptButton.SetTypeface(Android.Graphics.Typeface.CreateFromAsset(Context.Assets, "Montserrat-SemiBold.ttf"), Android.Graphics.TypefaceStyle.Normal);
            acceptButton.TextSize = 16;
            _toolbar.AddView(acceptButton);
        }

        private void AcceptButton_Click(object sender, EventArgs e)
        {
            App current = (App)Xamarin.Forms.Application.Current;

            ((IEventAggregator)current.Container.Resolve(typeof(IEventAggregator)))
                .GetEvent<UserAgreementEvent>()
                .Publish(new UserAgreementEventArgs { Accepted = true });
        }

        private void AddLogOutBtn()
        {
            logOutButton = new Button(_toolbar.Context)
            {
                Text = "Log Out"
            };
            logOutButton.Click += LogOut_Click;
            logOutButton.SetBackgroundColor(Color.FromHex("#002855").ToAndroid());
            logOutButton.SetTextColor(Color.FromHex("#FFFFFF").ToAndroid());
            logOutButton.StateListAnimator = null;
            logOutButton.SetTypeface(Android.Graphics.Typeface.CreateFromAsset(Context.Assets, "Montserrat-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
            logOutButton.TextSize = 16;
            _toolbar.AddView(logOutButton);
        }

        private void LogOut_Click(object sender, EventArgs e)
        {
            App current = (App)Xamarin.Forms.Application.Current;

            ((IEventAggregator)current.Container
                .Resolve(typeof(IEventAggregator)))
                .GetEvent<LogOutEvent>()
                .Publish();
        }

        /// <summary>
        /// The "back" drawable is resolved by name at runtime. If it is missing, resID is 0.
        /// </summary>
        private void ChangeBackButtonImage()
        {
            var imageName = "back";
            int resID = Context.Resources.GetIdentifier(imageName, "drawable",
                         Android.App.Application.Context.PackageName);

            if (_toolbar != null)
            {
                //change image back
                _toolbar.NavigationContentDescription = "back";
                _toolbar.NavigationIcon = ContextCompat.GetDrawable(Context, resID);
            }
        }

        /// <summary>
        /// Sets the toolbar title and background color for the current page. Pages not listed keep
        /// their existing title, and every page except the login/registration pages gets a white
        /// background.
        /// </summary>
        private void NamePages()
        {

            Android.Graphics.Color color = Android.Graphics.Color.White;
            App current = (App)Xamarin.Forms.Application.Current;

            if (currentPage is Incentive.Mobile.Module.Views.PlanSummaryPage)
            {
                _toolbar.Title = "Plan Summary";
            }
            else if (currentPage is Incentive.Mobile.Module.Views.RewardPage)
            {
                _toolbar.Title = "Redeem Rewards";
            }
            else if (currentPage is NetworkSearchPage)
            {
                _toolbar.Title = "Search";
            }
            else if (currentPage is SessionPausedPage)
            {
                _toolbar.Title = "Workout Paused";
            }
            else if (currentPage is TermsPage)
            {
                NavigationPage.SetHasNavigationBar(currentPage, true);
                _toolbar.Title = "User Agreement";
            }
            else if (currentPage is PrivacyStatementPage)
            {
                NavigationPage.SetHasNavigationBar(currentPage, true);
            }
            else if (currentPage is UserFeedbackPage)
            {
                NavigationPage.SetHasNavigationBar(currentPage, false);
            }
            else if (currentPage is MyAccountPage)
            {
                _toolbar.Title = "My Account";
            }

            else if (currentPage is NewsletterPage)
            {
                _toolbar.Title = "Newsletter";
            }
            else if (currentPage is MyAccountContactUsPage || currentPage is ProgramSelectPage)
            {
                // This throws if PROGRAM_SELECTION_TITLE has not been stored in the app
                // properties.
                _toolbar.Title = current.Properties["PROGRAM_SELECTION_TITLE"].ToString();
            }
            else if (currentPage is MobileIdentity.Views.RegistrationPageOne || currentPage is FitnessLoginPage)
            {
                // The login and registration pages use a dark blue bar instead of white, and their
                // title is not changed.
                color = new Android.Graphics.Color(3, 46, 90);
            }
            else if (currentPage is InformationPage)
            {
                _toolbar.Title = "Information";
            }
            else if (currentPage is NotificationsPage)
            {
                _toolbar.Title = "Notifications";
            }
            else if (currentPage is DORREZO.ResourceLibrary.Views.ResourceLibraryLandingPage)
            {
                _toolbar.Title = "Resource Library";
            }
            else if (currentPage is DORREZO.ResourceLibrary.Views.DigitalWorkoutsLandingPage)
            {
                _toolbar.Title = "Digital Workouts";
            }
            else if (currentPage is LanguageAssistancePage)
            {
                _toolbar.Title = "Language Assistance";
            }

            this.SetBackgroundColor(color);
        }
    }
}
