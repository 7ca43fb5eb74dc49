/*
 * Accreditation payload with a title, HTML-style content and a list of staff header and content
 * pairs.
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.CustomerService.Services
{
    public class AccreditationResponseDto
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public List<StaffMemberList> StaffList { get; set; }
    }

    public class StaffMemberList
    {
        public string StaffHeader { get; set; }
        public string StaffContent { get; set; }
    }
}
