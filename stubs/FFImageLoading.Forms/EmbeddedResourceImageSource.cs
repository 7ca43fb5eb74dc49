// Stand-in for FFImageLoading.Forms' EmbeddedResourceImageSource: an image read from a resource
// embedded in the given assembly.
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class EmbeddedResourceImageSource : StreamImageSource
    {
        public EmbeddedResourceImageSource(string resourceName, Assembly assembly)
        {
            Stream = cancellationToken => Task.FromResult(assembly.GetManifestResourceStream(resourceName));
        }
    }
}
