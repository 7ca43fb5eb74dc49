/*
 * Base class for service results. An error exists when ResponseStatus holds any Errors entry or a
 * non-empty ErrorCode, and IsSuccessful is the negation of that check.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.MobileIdentity.Models.Service.Registration;

namespace ALNOVEX.MobileIdentity.Models
{
    public class BaseResponse : IResponse
    {
        public bool HasError => (this.ResponseStatus?.Errors?.Count > 0) || (!(string.IsNullOrEmpty(this.ResponseStatus?.ErrorCode)));
        public ResponseStatus ResponseStatus { get; set; }
        public bool IsSuccessful => !HasError;
    }
}
