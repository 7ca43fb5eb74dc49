/*
 * Supplies the display text and image settings used by the identity screens: shared buttons,
 * images, login alerts, registration, password change and eligibility texts. Every member is a
 * string. All but the last two are read-only, so only the no-internet toast message and the
 * unverified-email message can be replaced at runtime through this interface.
 */
namespace ALNOVEX.MobileIdentity.Models.Configuration
{
    public interface IIdentityModuleAppResources
    {
        string Global_alert_cancel_button { get;  }

        string Global_alert_confirm_button { get;  }

        string Image_background { get;  }

        string Image_checkbox_marked { get;  }

        string Image_checkbox_unmarked { get;  }

        string Image_faceId { get;  }

        string Image_thumb { get;  }

        string Image_shield_lock { get;  }

        /// <summary>
        /// Most login alerts come as a title and message pair for the same case, such as invalid
        /// credentials, locked-out user, no internet connection and unexpected errors.
        /// </summary>
        string LoginPage_alert_format_faceId_invalidCredential { get;  }

        string LoginPage_alert_format_touchId_invalidCredential { get;  }

        string LoginPage_alert_message_credentials_required { get;  }

        string LoginPage_alert_message_device_no_support_biometricId { get;  }

        string LoginPage_alert_message_faceId { get;  }

        string LoginPage_alert_message_invalid_credentials { get;  }

        string LoginPage_alert_message_lockedoutUser_errors { get;  }

        string LoginPage_alert_message_no_account_linked_to_faceID_errors { get;  }

        string LoginPage_alert_message_no_account_linked_to_touchID_errors { get;  }

        string LoginPage_alert_message_no_internet_connection { get;  }

        string LoginPage_alert_message_touchId { get;  }

        string LoginPage_alert_message_touchid_not_supported { get;  }

        string LoginPage_alert_message_touchIdEnabled { get;  }

        string LoginPage_alert_message_unexpected_errors { get;  }

        string LoginPage_alert_phone_number_customer_service { get;  }

        string LoginPage_alert_response_call_to_customer_service { get;  }

        string LoginPage_alert_title_biometric_authentication_not_supported { get;  }

        string LoginPage_alert_title_invalid_credentials { get;  }

        string LoginPage_alert_title_lockedoutUser_errors { get;  }

        string LoginPage_alert_title_no_account_linked_to_faceID_errors { get;  }

        string LoginPage_alert_title_no_account_linked_to_touchID_errors { get;  }

        string LoginPage_alert_title_no_internet_connection { get;  }

        string LoginPage_alert_title_preveted_errors { get;  }

        string LoginPage_alert_title_touchIdEnabled { get;  }

        string LoginPage_alert_title_unexpected_errors { get;  }

        string LoginPage_biometricId_fallbacktitle { get;  }

        string LoginPage_disclaimer { get;  }

        /// <summary>
        /// The registration texts cover only the username page error, as a title and message pair.
        /// </summary>
        string Registration_alert_title_username_page_error { get;  }

        string Registration_alert_message_username_page_error { get;  }

        string ChangePassword_success_message { get;  }

        string Global_next_button { get;  }

        string Global_submit_button { get;  }

        /// <summary>
        /// The eligibility strings cover the extra-information text, the member label and its error
        /// message.
        /// </summary>
        string Eligibility_require_more_info_language { get;  }

        string Eligibility_eligibility_member_label { get;  }

        string Eligibility_eligibility_member_error_message { get;  }

        string No_Internet_Toast_Message { get; set; }
        string Unverified_email_error_message
        {
            get;
            set;
        }
    }
}
