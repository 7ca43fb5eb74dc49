/*
 * Plain holder for program contact fields: name, phone label and number, days and hours, email,
 * two address lines, recipient name and a superscript string.
 */
namespace ALNOVEX.Mobile.FitApp.UserProfile.Templates
{
    public class ProgramInfo
    {
        public string ProgramName { get; set; }
        public string PhoneNumberLabel { get; set; }
        public string PhoneNumber { get; set; }
        public string DayOfOperation { get; set; }
        public string TimeOfOperation { get; set; }
        public string ProgramEmail { get; set; }
        public string ProgramAddress1 { get; set; }
        public string ProgramAddress2 { get; set; }
        public string RecipientName { get; set; }
        public string SuperScript { get; set; }
    }
}
