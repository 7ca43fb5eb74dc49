/*
 * Carries an organization id and access token as plain public fields.
 */
using Prism.Events;


namespace ALNOVEX.Mobile.HealthDataManager.Models
{
    #region Validic User
    public class ValidicCredentials
    {
        public string OrganizationId;
        public string AccessToken;
        
    }   
    #endregion

}
