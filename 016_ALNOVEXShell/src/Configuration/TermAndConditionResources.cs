/*
 * Supplies fixed English strings for the no-internet-connection popup; each property returns the
 * same literal on every read.
 */
using ALNOVEX.Mobile.CustomerService.Models.Configuration;

namespace ALNOVEX.Shell.Configuration
{
    public class TermAndConditionResources : ITermAndConditionAppResource
    {
        public string Popup_No_Internet_Connection_Button => "OK";
        public string Popup_No_Internet_Connection_Message => "Please check your internet connection and try again.";
        public string Popup_No_Internet_Connection_Title => "No Internet Connection";
    }
}
