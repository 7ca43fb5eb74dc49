/*
 * Declares a platform hook that opens a PDF identified by name.
 */
namespace ALNOVEX.Shell.Helpers
{
    public interface IPDFHandler
    {
        void OpenPDF(string name);
    }
}
