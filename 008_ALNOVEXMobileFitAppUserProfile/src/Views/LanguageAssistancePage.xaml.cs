/*
 * Code-behind for a compiled-XAML page that builds its layout and turns tap events into focus on
 * the language picker.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageAssistancePage : ContentPage
    {
        #region Constructor

        public LanguageAssistancePage()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Giving the picker focus makes the platform show its option list.
        /// </summary>
        private void LanguagePicker_Tapped(object sender, EventArgs e)
        {
            languagePicker.Focus();
        }
    }
}
