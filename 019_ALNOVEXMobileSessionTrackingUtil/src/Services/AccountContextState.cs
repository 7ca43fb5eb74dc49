namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    /// <summary>
    /// Outcome of RenewAccountContextAsync; the numbers are those of Constants.AccountContextResults.
    /// LoggedIn is the login page's name for the same successful outcome.
    /// </summary>
    public enum AccountContextState : byte
    {
        NoResult = 0,
        Error = 1,
        Authenticated = 2,
        NoInternetConnection = 3,
        LoggedIn = Authenticated
    }
}
