/*
 * Contract with one method that reloads a binding context.
 */
namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IReloadBindingContext
    {
        void ReloadBindingContext();
    }
}
