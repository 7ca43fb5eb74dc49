namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    /// <summary>
    /// Property names raised in change notices.
    /// </summary>
    public static class PropertyNames
    {
        public const string SetCommand = "SetCommand";
        public const string StaffList = "StaffList";
    }
}
