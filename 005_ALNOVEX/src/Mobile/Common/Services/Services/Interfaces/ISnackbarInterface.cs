/*
 * Contract that shows a snackbar built from the extended toast config and returns an IDisposable.
 */
using Acr.UserDialogs;
using ALNOVEX.Mobile.Common.Services.Models.UserDialogs;
using System;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface ISnackbarInterface
    {
        IDisposable SnackbarShow(ALNOVEXToastConfig toastConfig);
    }
}
