/*
 * Lets a user restore a page's original content with a refresh button, after optionally reloading
 * the page's binding context. The constructor records which view to restore, and the click handler
 * puts that view back into the same place it was taken from.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.Common.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Obsolete("RefreshView has been deprecated. Use RefreshPage in ALNOVEX.MobileTemplate.")]
    public partial class RefreshView : ContentView
    {
        /// <summary>
        /// Set once in the constructor and never changed, so each refresh restores the same view
        /// instance.
        /// </summary>
        View _originalContentView { get; set; }
        ContentPage _contentPage { get; set; }
        bool IsChecking { get; set; }

        public RefreshView(ContentPage contentPage)
        {
            InitializeComponent();
            _contentPage = contentPage;

            // For a ContentView with a ControlTemplate, only its inner Content is kept, so the
            // template wrapper stays in place on refresh.
            if (_contentPage.Content is ContentView currentPageTemplate)
            {
                if (currentPageTemplate.ControlTemplate != null)
                {
                    _originalContentView = currentPageTemplate.Content;
                }
                else
                {
                    _originalContentView = currentPageTemplate;
                }
            }
            else
            {
                _originalContentView = _contentPage.Content;
            }
        }

        async void RefershButton_Clicked(object sender, EventArgs e)
        {
            // A click that arrives while the flag is still set is ignored.
            if (IsChecking)
            {
                return;
            }

            IsChecking = true;

            // A null binding context, or one not implementing IReloadBindingContext, skips the
            // reload.
            if (_contentPage.BindingContext != null && typeof(IReloadBindingContext).IsAssignableFrom(_contentPage.BindingContext.GetType()))
            {
                (_contentPage.BindingContext as IReloadBindingContext).ReloadBindingContext();
            }

            // Mirrors the constructor's choice, so the view goes back into the templated
            // ContentView or onto the page itself.
            if (_contentPage.Content is ContentView currentPageTemplate && currentPageTemplate.ControlTemplate != null)
            {
                currentPageTemplate.Content = _originalContentView;
            }
            else
            {
                _contentPage.Content = _originalContentView;
            }

            IsChecking = false;
        }
    }
}
