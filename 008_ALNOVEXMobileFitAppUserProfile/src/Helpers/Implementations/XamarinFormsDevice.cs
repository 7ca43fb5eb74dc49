/*
 * Thin injectable wrapper that forwards a URI to Xamarin.Forms Device.OpenUri, so callers can
 * depend on an interface.
 */
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces;
using System;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Implementations
{
    public class XamarinFormsDevice : IXamarinFormsDevice
    {
        public void OpenUri(Uri uri)
        {
            Device.OpenUri(uri);
        }
    }
}
