/*
 * One app or device entry: the apps page reads the stored status under DatabaseEntry and navigates
 * to CommandParameter when it is tapped.
 */
namespace ALNOVEX.Mobile.HealthDataManager.Models
{
    public class SupportedDevice
    {
        public string ImageSource { get; set; } = string.Empty;
        public string DeviceName { get; set; } = string.Empty;
        public string CommandParameter { get; set; } = string.Empty;
        public string DatabaseEntry { get; set; } = string.Empty; 
    }
}
