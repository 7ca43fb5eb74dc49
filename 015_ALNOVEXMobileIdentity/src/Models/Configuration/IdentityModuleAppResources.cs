/*
 * Supplies the identity part's alert texts, button captions and image names by reading the
 * matching AppResources members. The getter-only properties read AppResources on every access, so
 * a culture change shows on the next read. The two settable properties at the end copy their
 * resource once, when the object is built, and keep that text unless a host assigns another.
 */
using ALNOVEX.MobileIdentity.Resources;

namespace ALNOVEX.MobileIdentity.Models.Configuration
{
    /// <summary>
    /// The part's own texts and image names, read from AppResources in the current culture.
    /// </summary>
    public class IdentityModuleAppResources : IIdentityModuleAppResources
    {
        /// <summary>
        /// Cancel and confirm captions, read fresh on each access like every getter-only member
        /// here.
        /// </summary>
        public string Global_alert_cancel_button => AppResources.Global_alert_cancel_button;

        public string Global_alert_confirm_button => AppResources.Global_alert_confirm_button;

        /// <summary>
        /// Image names come from the resources as well, so they can differ per culture just as the
        /// texts do.
        /// </summary>
        public string Image_background => AppResources.Image_background;

        public string Image_checkbox_marked => AppResources.Image_checkbox_marked;

        public string Image_checkbox_unmarked => AppResources.Image_checkbox_unmarked;

        public string Image_faceId => AppResources.Image_faceId;

        public string Image_thumb => AppResources.Image_thumb;

        public string Image_shield_lock => AppResources.Image_shield_lock;

        /// <summary>
        /// Face and touch members come in pairs, such as these two invalid-credential formats, so a
        /// wording change for one method has a twin to check.
        /// </summary>
        public string LoginPage_alert_format_faceId_invalidCredential => AppResources.LoginPage_alert_format_faceId_invalidCredential;

        public string LoginPage_alert_format_touchId_invalidCredential => AppResources.LoginPage_alert_format_touchId_invalidCredential;

        public string LoginPage_alert_message_credentials_required => AppResources.LoginPage_alert_message_credentials_required;

        public string LoginPage_alert_message_device_no_support_biometricId => AppResources.LoginPage_alert_message_device_no_support_biometricId;

        public string LoginPage_alert_message_faceId => AppResources.LoginPage_alert_message_faceId;

        /// <summary>
        /// Alert titles and messages are separate members: the invalid-credentials alert pairs this
        /// message with LoginPage_alert_title_invalid_credentials.
        /// </summary>
        public string LoginPage_alert_message_invalid_credentials => AppResources.LoginPage_alert_message_invalid_credentials;

        public string LoginPage_alert_message_lockedoutUser_errors => AppResources.LoginPage_alert_message_lockedoutUser_errors;

        public string LoginPage_alert_message_no_account_linked_to_faceID_errors => AppResources.LoginPage_alert_message_no_account_linked_to_faceID_errors;

        public string LoginPage_alert_message_no_account_linked_to_touchID_errors => AppResources.LoginPage_alert_message_no_account_linked_to_touchID_errors;

        public string LoginPage_alert_message_no_internet_connection => AppResources.LoginPage_alert_message_no_internet_connection;

        public string LoginPage_alert_message_touchId => AppResources.LoginPage_alert_message_touchId;

        public string LoginPage_alert_message_touchid_not_supported => AppResources.LoginPage_alert_message_touchid_not_supported;

        public string LoginPage_alert_message_touchIdEnabled => AppResources.LoginPage_alert_message_touchIdEnabled;

        public string LoginPage_alert_message_unexpected_errors => AppResources.LoginPage_alert_message_unexpected_errors;

        /// <summary>
        /// The customer service phone number is also a resource string, so it is looked up per
        /// culture like the text around it.
        /// </summary>
        public string LoginPage_alert_phone_number_customer_service => AppResources.LoginPage_alert_phone_number_customer_service;

        public string LoginPage_alert_response_call_to_customer_service => AppResources.LoginPage_alert_response_call_to_customer_service;

        public string LoginPage_alert_title_biometric_authentication_not_supported => AppResources.LoginPage_alert_title_biometric_authentication_not_supported;

        public string LoginPage_alert_title_invalid_credentials => AppResources.LoginPage_alert_title_invalid_credentials;

        public string LoginPage_alert_title_lockedoutUser_errors => AppResources.LoginPage_alert_title_lockedoutUser_errors;

        public string LoginPage_alert_title_no_account_linked_to_faceID_errors => AppResources.LoginPage_alert_title_no_account_linked_to_faceID_errors;

        public string LoginPage_alert_title_no_account_linked_to_touchID_errors => AppResources.LoginPage_alert_title_no_account_linked_to_touchID_errors;

        public string LoginPage_alert_title_no_internet_connection => AppResources.LoginPage_alert_title_no_internet_connection;

        public string LoginPage_alert_title_preveted_errors => AppResources.LoginPage_alert_title_preveted_errors;

        public string LoginPage_alert_title_touchIdEnabled => AppResources.LoginPage_alert_title_touchIdEnabled;

        public string LoginPage_alert_title_unexpected_errors => AppResources.LoginPage_alert_title_unexpected_errors;

        /// <summary>
        /// The biometric fallback title and the disclaimer are read like the alerts, on each
        /// access.
        /// </summary>
        public string LoginPage_biometricId_fallbacktitle => AppResources.LoginPage_biometricId_fallbacktitle;

        public string LoginPage_disclaimer => AppResources.LoginPage_disclaimer;

        /// <summary>
        /// The username page error comes as a title and message pair, in the same way as the login
        /// alerts.
        /// </summary>
        public string Registration_alert_title_username_page_error => AppResources.Registration_alert_title_username_page_error;

        public string Registration_alert_message_username_page_error => AppResources.Registration_alert_message_username_page_error;

        public string ChangePassword_success_message => AppResources.ChangePassword_success_message;

        public string Global_next_button => AppResources.Global_next_button;

        public string Global_submit_button => AppResources.Global_submit_button;

        public string Eligibility_require_more_info_language => AppResources.Eligibility_require_more_info_language;

        public string Eligibility_eligibility_member_label => AppResources.Eligibility_eligibility_member_label;

        public string Eligibility_eligibility_member_error_message => AppResources.Eligibility_eligibility_member_error_message;

        /// <summary>
        /// The property name and the resource name differ here (No_Internet_ToastMessage). The
        /// initializer reads the resource once at construction, and the setter lets a host supply
        /// its own text.
        /// </summary>
        public string No_Internet_Toast_Message { get; set; } = AppResources.No_Internet_ToastMessage;

        /// <summary>
        /// Read once at construction, like the toast message, so later culture changes don't reach
        /// it unless it is assigned again.
        /// </summary>
        public string Unverified_email_error_message { get; set; } = AppResources.Unverified_email_error_message;
    }
}
