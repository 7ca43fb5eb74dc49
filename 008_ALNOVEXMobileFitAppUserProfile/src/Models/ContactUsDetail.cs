/*
 * Object graph for the Contact Us response: a root holding business info, which nests an address
 * and one day/time pair of business hours. ContactUsDataService returns this shape, filled with
 * empty strings when a request fails.
 */
namespace ALNOVEX.Mobile.FitApp.UserProfile.Models
{
    public class ContactUsDetail
    {
        public BusinessInfo BusinessInfo { get; set; }
    }

    public class BusinessInfo
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public Address Address { get; set; }
        public BusinessHours BusinessHrs { get; set; }
        public string IntellectualPropertyType { get; set; }
    }

    public class Address
    {
        public string ProductName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
    }

    public class BusinessHours
    {
        public string Day { get; set; }
        public string Time { get; set; }
    }
}
