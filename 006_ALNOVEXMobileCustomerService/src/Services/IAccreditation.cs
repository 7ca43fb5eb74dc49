using System.Threading.Tasks;

namespace ALNOVEX.Mobile.CustomerService.Services
{
    /// <summary>
    /// Member-rights and editorial-policy texts from the customer-service content API.
    /// </summary>
    public interface IAccreditation
    {
        Task<string> GetMemberRightsAsync();

        Task<AccreditationResponseDto> GetEditorialPolicyAsync();
    }
}
