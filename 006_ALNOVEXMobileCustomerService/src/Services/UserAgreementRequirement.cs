/*
 * Fetches the signed-in user's current agreement through IUserAgreementService on every check and
 * maps it to a requirement result, so acceptance is asked of the content API each time rather than
 * remembered here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.Mobile.CustomerService.Services
{
    /// <summary>
    /// Required while the signed-in user has not accepted the current agreement: the action is
    /// TermsPage with the agreement as its "Eula" parameter.
    /// </summary>
    public class UserAgreementRequirement : IUserActionRequirement
    {
        private readonly IUserAgreementService _userAgreementService;

        public UserAgreementRequirement(IUserAgreementService userAgreementService)
        {
            _userAgreementService = userAgreementService;
        }

        /// <summary>
        /// A constant that does not depend on the user or the agreement.
        /// </summary>
        public int Priority => 1;

        public async Task<UserActionRequirementResult> ExecuteAsync(IAccountContext accountContext, IDictionary<string, object> requirementParameters)
        {
            var agreement = await _userAgreementService.GetUserAgreementAsync(accountContext);
            // A null agreement is treated like an accepted one, so a missing reply does not send
            // the user to the terms page.
            if (agreement == null || agreement.Agreed)
            {
                return new UserActionRequirementResult { IsRequired = false };
            }

            return new UserActionRequirementResult
            {
                IsRequired = true,
                ActionPageName = "TermsPage",
                ActionNavigationParameters = new Dictionary<string, object> { { "Eula", agreement } }
            };
        }
    }
}
