/*
 * Contract for handing a URI to the platform to open.
 */
using System;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces
{
    public interface IXamarinFormsDevice
    {
        void OpenUri(Uri uri);
    }
}
