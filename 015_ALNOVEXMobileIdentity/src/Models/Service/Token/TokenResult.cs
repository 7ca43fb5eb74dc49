/*
 * Token refresh results are told apart by subtype. SuccessfulTokenResult sets IsSuccessful and
 * leaves ResultCode at its default, while FailureTokenResult leaves IsSuccessful false and records
 * the failing code.
 */
namespace ALNOVEX.MobileIdentity.Models.Service.Token
{
    /// <summary>
    /// Outcome of a token refresh; ResultCode tells which step failed.
    /// </summary>
    public abstract class TokenResult
    {
        public bool IsSuccessful { get; protected set; }

        public EnumTokenResultCode ResultCode { get; protected set; }
    }

    public class SuccessfulTokenResult : TokenResult
    {
        public SuccessfulTokenResult()
        {
            IsSuccessful = true;
        }
    }

    public class FailureTokenResult : TokenResult
    {
        public FailureTokenResult(EnumTokenResultCode resultCode)
        {
            ResultCode = resultCode;
        }
    }
}
