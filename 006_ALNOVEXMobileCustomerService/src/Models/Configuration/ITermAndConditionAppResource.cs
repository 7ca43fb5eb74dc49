namespace ALNOVEX.Mobile.CustomerService.Models.Configuration
{
    /// <summary>
    /// Texts of the alert shown when accepting the terms fails. The shell supplies them.
    /// </summary>
    public interface ITermAndConditionAppResource
    {
        string Popup_No_Internet_Connection_Title { get; }
        string Popup_No_Internet_Connection_Message { get; }
        string Popup_No_Internet_Connection_Button { get; }
    }
}
