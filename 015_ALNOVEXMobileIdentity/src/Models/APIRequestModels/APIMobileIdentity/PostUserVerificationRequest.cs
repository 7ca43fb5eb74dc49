/*
 * Identity verification request wrapping one user record; DataMember attributes give most
 * properties camel-case serialized names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class PostUserVerificationRequestDto
    {
        public PostUserVerification UserVerification { get; set; }
    }
    public class PostUserVerification
    {
        /// <summary>
        /// Required marks both names for DataAnnotations validation, which takes effect only when a
        /// validator is run against the object.
        /// </summary>
        [Required]
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        [Required]
        [DataMember(Name = "firstName")]
        public string FirstName { get; set; }

        [DataMember(Name = "suffix")]
        public string Suffix { get; set; }
        [DataMember(Name = "dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }
        /// <summary>
        /// Email, Phone and Blob have no DataMember attribute, so they keep their property names.
        /// </summary>
        public string Email { get; set; }
        public string Phone { get; set; }
        [DataMember(Name = "nonce")]
        public string Nonce { get; set; }
        [DataMember(Name = "token")]
        public string Token { get; set; }
        [DataMember(Name = "fitnessId")]
        public string FitnessId { get; set; }
        [DataMember(Name = "eligibilityId")]
        public string EligibilityId { get; set; }
        public string Blob { get; set; }
    }
}
