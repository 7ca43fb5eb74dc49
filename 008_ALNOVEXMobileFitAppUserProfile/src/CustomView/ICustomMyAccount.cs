/*
 * Contract for the My Account data source: first-name and initial getters, plus a row list that
 * SetInfoLabelsList fills.
 */
using System.Collections.Generic;
using InfoLabel = ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels.InfoLabel;

namespace ALNOVEX.Mobile.FitApp.UserProfile.CustomView
{
    public interface ICustomMyAccount
    {
        string GetUserFirstName();
        string GetUserFirstNameInitial();
        List<InfoLabel> InfoLabelList { get; set; }
        void SetInfoLabelsList();
    }
}
