/*
 * Minimal reply contract: a read-only status and a success flag.
 */
using ALNOVEX.Mobile.Common.Services.Models;

namespace ALNOVEX.MobileIdentity.Models.Service.Registration
{
    public interface IResponse
    {
        ResponseStatus ResponseStatus { get;  }
        bool IsSuccessful { get; }
    }
}
