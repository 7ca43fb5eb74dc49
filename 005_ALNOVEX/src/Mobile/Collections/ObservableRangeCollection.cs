namespace ALNOVEX.Mobile.Collections
{
    /// <summary>
    /// The range-notifying collection of Refractored.MvvmHelpers under this library's namespace.
    /// </summary>
    public class ObservableRangeCollection<T> : MvvmHelpers.ObservableRangeCollection<T>
    {
    }
}
