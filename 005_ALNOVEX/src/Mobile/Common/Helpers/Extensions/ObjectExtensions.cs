namespace ALNOVEX.Mobile.Common.Helpers.Extensions
{
    /// <summary>
    /// Null test used by the identity part's registration view model.
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNotNull(this object value)
        {
            return value != null;
        }
    }
}
