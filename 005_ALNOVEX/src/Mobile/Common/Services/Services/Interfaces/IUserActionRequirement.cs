/*
 * Contract for one requirement check that, given an account context and parameters, returns a
 * UserActionRequirementResult and exposes an integer Priority.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IUserActionRequirement
    {
        int Priority { get; }

        Task<UserActionRequirementResult> ExecuteAsync(IAccountContext accountContext,
                                                        IDictionary<string, object> requirementParameters);
    }
}
