namespace ALNOVEX.Mobile.CustomerService.Services
{
    /// <summary>
    /// Optional last change to the terms text before it is shown.
    /// </summary>
    public interface IContentCustomizationService
    {
        string Customize(string content);
    }
}
