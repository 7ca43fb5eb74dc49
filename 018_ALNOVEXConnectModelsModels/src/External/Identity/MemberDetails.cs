/*
 * Wraps a single Member, which stays null until assigned.
 */
namespace ALNOVEX.Connect.Models.Models.External.Identity
{
    public class MemberDetails
    {
        public Member Member { get; set; }
    }
}
