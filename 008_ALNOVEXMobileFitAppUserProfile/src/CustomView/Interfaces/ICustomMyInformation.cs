/*
 * Contract for the My Information data source: a row list and the method that appends its rows.
 */
using System.Collections.Generic;
using InfoLabel = ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels.InfoLabel;

namespace ALNOVEX.Mobile.FitApp.UserProfile.CustomView.Interfaces
{
    public interface ICustomMyInformation
    {
        List<InfoLabel> InfoLabelList { get; set; }
        void SetInfoLabelsList();
    }
}
