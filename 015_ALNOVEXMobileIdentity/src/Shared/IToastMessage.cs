/*
 * Shows one message string as a toast.
 */
namespace ALNOVEX.MobileIdentity.Shared
{
    public interface IToastMessage
    {
        void DisplayToast(string message);
    }
}
