/*
 * Extends a Xamarin.Auth account with a provider name, and treats two accounts as equal when both
 * username and provider match.
 */
using Xamarin.Auth;
using System;

namespace ALNOVEX.Mobile.Common.Services.Models
{
    public partial class AccountInfo : Account, IEquatable<AccountInfo>
    {
        public string Provider { get; set; }

        public bool Equals(AccountInfo accounInfo)
        {
            // This instance's Username and Provider must be non-null, or the call throws.
            return (this.Username.Equals(accounInfo.Username) && this.Provider.Equals(accounInfo.Provider) ) ? true : false;
        }
    }
}
