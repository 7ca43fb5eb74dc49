/*
 * Attaches to a FormsWebView and registers a local callback under the name held in FunctionName,
 * so that when the web content invokes that callback its string payload is handed to Command. The
 * registration follows the name: it is added on attach, moved from the old name to the new one
 * when FunctionName changes while attached, and removed on detach.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Prism.Behaviors;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Behaviors
{
    public class FormsWebViewCallBackBehavior : BehaviorBase<FormsWebView>
    {
        public static readonly BindableProperty FunctionNameProperty = BindableProperty.Create(nameof(FunctionName), typeof(string), typeof(FormsWebViewCallBackBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FormsWebViewCallBackBehavior));

        public string FunctionName
        {
            get => (string)GetValue(FunctionNameProperty);
            set => SetValue(FunctionNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(FormsWebView bindable)
        {
            base.OnAttachedTo(bindable);
            // A blank name registers nothing here; a name set later, while attached, is registered
            // by OnPropertyChanged.
            if (!string.IsNullOrWhiteSpace(FunctionName))
            {
                bindable.AddLocalCallback(FunctionName, OnLocalCallbackExecuted);
            }
        }

        protected override void OnDetachingFrom(FormsWebView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.RemoveLocalCallback(FunctionName);
        }

        /// <summary>
        /// Runs before FunctionName takes its new value, so the name read here is still the old one
        /// and its callback is removed; OnPropertyChanged then registers under the new name.
        /// </summary>
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if(AssociatedObject != null)
            {
                if (propertyName == nameof(FunctionName) && !string.IsNullOrWhiteSpace(FunctionName))
                {
                    AssociatedObject.RemoveLocalCallback(FunctionName);
                }
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (AssociatedObject != null)
            {
                if (propertyName == nameof(FunctionName) && !string.IsNullOrWhiteSpace(FunctionName))
                {
                    AssociatedObject.AddLocalCallback(FunctionName, OnLocalCallbackExecuted);
                }
            }
        }

        /// <summary>
        /// The raw string is used as the parameter for both CanExecute and Execute; nothing runs
        /// when Command is null or CanExecute returns false.
        /// </summary>
        private void OnLocalCallbackExecuted(string eventObj)
        {
            if (Command?.CanExecute(eventObj) == true)
            {
                Command.Execute(eventObj);
            }
        }
    }
}
