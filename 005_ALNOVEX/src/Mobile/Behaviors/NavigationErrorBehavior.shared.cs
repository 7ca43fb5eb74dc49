/*
 * Forwards a FormsWebView navigation error to a bindable command. Attaching subscribes to
 * OnNavigationError and detaching unsubscribes. The handler passes the event's integer value
 * unchanged as the command parameter once CanExecute approves it.
 */
using System.Windows.Input;
using Prism.Behaviors;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Behaviors
{
    public class NavigationErrorBehavior : BehaviorBase<FormsWebView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(NavigationErrorBehavior), null, BindingMode.OneWay);
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(FormsWebView bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.OnNavigationError += Bindable_OnNavigationError;
        }

        private void Bindable_OnNavigationError(object sender, int e)
        {
            // If Command is null or refuses the value, the error passes without any call.
            if (Command?.CanExecute(e) == true)
            {
                Command.Execute(e);
            }
        }

        protected override void OnDetachingFrom(FormsWebView bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.OnNavigationError -= Bindable_OnNavigationError;
        }
    }
}
