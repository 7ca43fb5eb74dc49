using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    /// <summary>
    /// The requirement that callers ask before letting the user on: it answers with the first
    /// required action among those added to the IUserActionRequirementService (for example
    /// accepting the terms), or with a result that is not required when none is pending.
    /// </summary>
    public class UserActionRequirement : IUserActionRequirement
    {
        private readonly IUserActionRequirementService _userActionRequirementService;

        public UserActionRequirement(IUserActionRequirementService userActionRequirementService)
        {
            _userActionRequirementService = userActionRequirementService;
        }

        public int Priority => 0;

        public async Task<UserActionRequirementResult> ExecuteAsync(IAccountContext accountContext, IDictionary<string, object> requirementParameters)
        {
            // Callers read IsRequired at once, so "nothing pending" is a result rather than null.
            var result = await _userActionRequirementService.GetHighestPriorityRequirementAsync(accountContext, requirementParameters);
            return result ?? new UserActionRequirementResult { IsRequired = false };
        }
    }
}
