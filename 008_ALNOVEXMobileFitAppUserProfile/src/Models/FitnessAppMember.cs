/*
 * Data holder with a single logo string.
 */
namespace ALNOVEX.Mobile.FitApp.UserProfile.Models
{
    public class FitnessAppMember
    {
        public string Logo { get; set; }
    }
}
