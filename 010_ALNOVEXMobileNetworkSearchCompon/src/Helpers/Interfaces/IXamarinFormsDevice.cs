/*
 * Declares an instance contract for opening a URI, implemented by XamarinFormsDevice.
 */
using System;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Helpers.Interfaces
{
    public interface IXamarinFormsDevice
    {
        void OpenUri(Uri uri);
    }
}
