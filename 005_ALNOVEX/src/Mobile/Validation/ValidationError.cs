namespace ALNOVEX.Mobile.Validation
{
    /// <summary>
    /// One entry of an ObservableErrorCollection.
    /// </summary>
    public class ValidationError
    {
    }
}
