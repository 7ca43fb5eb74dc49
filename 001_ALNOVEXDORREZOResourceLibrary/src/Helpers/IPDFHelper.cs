/*
 * A contract for opening PDFs, either asynchronously from a permission flag or from a path and
 * file name.
 */
using System.Threading.Tasks;

namespace ALNOVEX.DORREZO.ResourceLibrary.Helpers
{
    public interface IPDFHelper
    {
        Task OpenPDFAsync(bool hasPermission);
        void OpenPDF(string filePath, string filename);
    }
}
