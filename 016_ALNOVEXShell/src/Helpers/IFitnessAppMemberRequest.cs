/*
 * Contract for fetching the fitness-app member record and, for a given member, its search info.
 */
using System.Threading.Tasks;
using ALNOVEX.Shell.Model;

namespace ALNOVEX.Shell.Helpers
{
    public interface IFitnessAppMemberRequest
    {
        Task<FitnessAppMemberResponse> GetFitnessAppMemberInfo();
        Task<SearchInfo> GetSearchInfo(Member member);
    }
}
