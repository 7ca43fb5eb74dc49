namespace ALNOVEX.MobileTemplate.Models.Events
{
    /// <summary>
    /// Событие перехода в противоположную сторону 
    /// </summary>
    public class TemplateGoBackNavigationEventArgs : BaseTemplateNavigationEventArgs
    {
        public TemplateGoBackNavigationEventArgs()
            : base()
        {
            // Back navigation is animated by default; callers that want an instant pop must clear
            // the flag after construction.
            IsAnimated = true;
        }
    }
}
