/*
 * Flat security question change request with no question id and no wrapper object.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class UpdateSecurityQuestionV2Request
    {
      public string Question { get; set; }      

      public string Answer { get; set; }

      public string Password { get; set; }
    }
}
