namespace ALNOVEX.Mobile.CustomerService.Services
{
    /// <summary>
    /// Markup put into the privacy page template: the head part and the body part around the
    /// fetched text. The shell supplies the implementation.
    /// </summary>
    public interface IHtmlService
    {
        string ReplaceHtmlInsideHeadTags();

        string ReplaceHtmlInsideBodyTags();
    }
}
