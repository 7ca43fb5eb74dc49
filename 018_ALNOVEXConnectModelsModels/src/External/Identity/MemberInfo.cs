/*
 * Identity claims for a member, with names used as written, underscores included. Sub, Auth_time
 * and MemberId are ints, unlike the string MemberId in Member.
 */
namespace ALNOVEX.Connect.Models.Models.External.Identity
{
    public class MemberInfo
    {
        public int Sub { get; set; }
        public string Name { get; set; }
        public string Idp { get; set; }
        public int Auth_time { get; set; }
        public string Site { get; set; }
        public string Preferred_username { get; set; }
        public int MemberId { get; set; }
        public string Family_name { get; set; }
        public string Given_name { get; set; }
    }
}
