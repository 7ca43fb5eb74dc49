/*
 * Runs a configurable script in a FormsWebView each time a page finishes loading. Attaching
 * subscribes to the view's PropertyChanged event, and detaching removes that subscription. The
 * handler watches the Navigating property and injects ScriptSource once it turns false.
 */
using System;
using System.ComponentModel;
using Prism.Behaviors;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Behaviors
{
    public class JavascriptInjectionBehavior : BehaviorBase<FormsWebView>
    {
        /// <summary>
        /// Bindable so the script text can be set or data-bound from XAML; it defaults to null.
        /// </summary>
        public static readonly BindableProperty ScriptSourceProperty =
            BindableProperty.Create(
                nameof(ScriptSource),
                typeof(string),
                typeof(JavascriptInjectionBehavior),
                null,
                BindingMode.OneWay);

        public string ScriptSource
        {
            get => (string)GetValue(ScriptSourceProperty);
            set => SetValue(ScriptSourceProperty, value);
        }

        protected override void OnAttachedTo(FormsWebView bindable)
        {
            bindable.PropertyChanged += PropertyChangedHandler;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(FormsWebView bindable)
        {
            bindable.PropertyChanged -= PropertyChangedHandler;
            base.OnDetachingFrom(bindable);
        }

        private async void PropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Navigating")
            {
                FormsWebView wv = sender as FormsWebView;
                // Navigating turning false marks the end of a navigation, so the script runs
                // against the loaded page rather than one still loading.
                if (!wv.Navigating)
                {
                    await wv.InjectJavascriptAsync(ScriptSource);
                }
            }
        }
    }
}
