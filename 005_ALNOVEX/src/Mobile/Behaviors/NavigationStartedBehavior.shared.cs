/*
 * Relays the start of each FormsWebView navigation to a bindable command. The handler passes on
 * the DecisionHandlerDelegate from the event as the command parameter, so the command receives the
 * same object the web view raised. The command runs only when it is set and CanExecute returns
 * true.
 */
using System.Windows.Input;
using Prism.Behaviors;
using Xam.Plugin.WebView.Abstractions;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Behaviors
{
    public class NavigationStartedBehavior : BehaviorBase<FormsWebView>
    {
        public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(NavigationStartedBehavior), null, BindingMode.OneWay);
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(FormsWebView bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.OnNavigationStarted += OnNavigationStartedHandler;
        }

        protected override void OnDetachingFrom(FormsWebView bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.OnNavigationStarted -= OnNavigationStartedHandler;
        }

        /// <summary>
        /// The event argument goes on unchanged, and the behavior itself reads nothing from it.
        /// </summary>
        private void OnNavigationStartedHandler(object sender, DecisionHandlerDelegate e)
        {
            if (Command?.CanExecute(e) == true)
            {
                Command.Execute(e);
            }
        }
    }
}
