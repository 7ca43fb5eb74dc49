/*
 * Forwards each OpenUri call to the static Xamarin.Forms Device API through an injectable
 * IXamarinFormsDevice instance.
 */
using ALNOVEX.Mobile.NetworkSearch.Components.Helpers.Interfaces;
using System;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Helpers.Implementations
{
    public class XamarinFormsDevice : IXamarinFormsDevice
    {

        public void OpenUri(Uri uri)
        {
            Xamarin.Forms.Device.OpenUri(uri);
        }
    }
}
