/*
 * A feedback form model with a required topic and message. Each setter stores the value and then
 * revalidates only that property, so Errors follows the user's latest input.
 */
namespace ALNOVEX.Mobile.UserReview.Models
{
    using System.ComponentModel.DataAnnotations;

    public class Feedback : BaseValidationModel
    {
        string _topic;
        string _message;

        [Required(ErrorMessage = "Please select a topic")]
        public string Topic
        {
            get => _topic;
            set
            {
                _topic = value;
                // CallerMemberName supplies "Topic" here, so only the Topic entry in Errors is
                // replaced.
                ValidateProperty(value);
            }
        }

        [Required(ErrorMessage = "Please enter at least one character")]
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                ValidateProperty(value);
            }
        }
    }
}
