/*
 * Contract for a set of requirements. AddRequirement registers one, and
 * GetHighestPriorityRequirementAsync returns a single result for the account and parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IUserActionRequirementService
    {
        Task<UserActionRequirementResult> GetHighestPriorityRequirementAsync(
            IAccountContext accountContext,
            IDictionary<string, object> requirementParameters);

        void AddRequirement(IUserActionRequirement userActionRequirement);
    }
}
