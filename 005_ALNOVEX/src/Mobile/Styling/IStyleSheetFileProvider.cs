/*
 * Contract that returns a style sheet as a Stream, looked up by name.
 */
using System.IO;

namespace ALNOVEX.Mobile.Styling
{
    public interface IStyleSheetFileProvider
    {
        Stream GetStyleSheetStream(string name);
    }
}
