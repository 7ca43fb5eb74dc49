/*
 * Holds one staff entry's name, title, full header and content for the staff list page.
 */
namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    public class Staff
    {
        public string StaffName { get; set; }
        public string StaffHeader { get; set; }
        public string StaffInfo { get; set; }
        public string StaffTitle { get; set; }
    }
}
