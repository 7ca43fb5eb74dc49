/*
 * Eligibility check request wrapping a first name, a last name and a nullable date of birth that
 * may be left unset.
 */
using System;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class PostRegistrationEligibilityRequestDto
    {
        public PostRegistrationEligibility RegistrationEligibility { get; set; }
    }
    public class PostRegistrationEligibility
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? DateOfBirth { get; set; }
    }
}
