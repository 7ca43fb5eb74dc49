/*
 * A guest pass id and URL; the class name clashes with the API GuestPass when both namespaces are
 * imported.
 */
namespace ALNOVEX.Connect.Models.Models.External.Fitness
{
    public class GuestPass
    {
        public int Id { get; set; }
        public string GuestPassUrl { get; set; }
    }
}
