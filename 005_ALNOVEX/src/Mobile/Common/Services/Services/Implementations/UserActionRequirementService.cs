/*
 * Holds user-action requirements with unique priorities and runs them all at once for an account,
 * returning the one with the lowest priority value that reports IsRequired. Non-required results
 * are cached for the current access token. When every requirement came back non-required for that
 * token, later calls skip running them and return null. A new token or a newly added requirement
 * clears the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class UserActionRequirementService : IUserActionRequirementService
    {
        private readonly IList<IUserActionRequirement> _requirements = new List<IUserActionRequirement>();
        private readonly List<UserActionRequirementResult> _currentCompleted = new List<UserActionRequirementResult>();
        /// <summary>
        /// The access token that the cached results in _currentCompleted belong to.
        /// </summary>
        private string _currentIdToken = string.Empty;        

        public UserActionRequirementService()
        {

        }

        public void AddRequirement(IUserActionRequirement userActionRequirement)
        {
            // A duplicate priority throws ArgumentException, and the list and cache stay
            // unchanged.
            if (_requirements.FirstOrDefault(y => y.Priority == userActionRequirement.Priority) != null)
            {
                throw new ArgumentException("Requirement with same priority exists.");
            }

            _requirements.Add(userActionRequirement);
            // Clearing the cache makes the next call run every requirement, including the new one.
            _currentIdToken = string.Empty;
            _currentCompleted.Clear();
        }

        public async Task<UserActionRequirementResult> GetHighestPriorityRequirementAsync(IAccountContext accountContext, IDictionary<string, object> requirementParameters = null)
        {
            UserActionRequirementResult result = null;

            // Returns null without touching the cache when there are no requirements or the
            // account has no access token.
            if (_requirements.Count() == 0 || string.IsNullOrEmpty(accountContext.AccessToken))
            {
                return result;
            }

            var orderedRequirements = _requirements.OrderBy(y => y.Priority);

            // A different token, for example one received after a refresh, clears the cache so
            // every requirement is evaluated again.
            if (!_currentIdToken.Equals(accountContext.AccessToken))
            {
                _currentIdToken = accountContext.AccessToken;
                _currentCompleted.Clear();
            }
            
            // The cache counts as complete only when every requirement was non-required last time.
            // With three requirements and three cached results, the call returns null at once. If
            // one was required, 2 ≠ 3, so all three run again next time.
            if (_currentCompleted.Count() != orderedRequirements.Count())
            {
                var requirementTasks = new List<Task<UserActionRequirementResult>>();
                
                foreach (var requirement in orderedRequirements)
                {
                    // All tasks are started before any is awaited, so they run at the same time.
                    // Null parameters are replaced by a new empty dictionary for each requirement.
                    requirementTasks.Add(requirement.ExecuteAsync(accountContext, requirementParameters ?? new Dictionary<string, object>()));
                }

                // If any requirement throws, the exception propagates before the cache is cleared
                // below, so the previous cache stays as it was.
                await Task.WhenAll(requirementTasks);

                // Select keeps the order of the task list, which is priority order.
                var reqResults = requirementTasks.Select(y => y.Result);

                _currentCompleted.Clear();

                foreach (var reqResult in reqResults)
                {
                    // Results arrive in priority order, so the first required one wins.
                    // Non-required results replace the previous evaluation's cache, so the count
                    // above reflects only the latest run.
                    if (!reqResult.IsRequired)
                    {
                        _currentCompleted.Add(reqResult);
                    }
                    else if(result == null)
                    {
                        result = reqResult;
                    }                    
                }                
            }

            return result;
        }
    }
}
