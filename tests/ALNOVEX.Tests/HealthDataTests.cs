/*
 * Checks that the apps and devices page sorts supported devices by the stored value under each
 * device's database entry. In this test, only the value true counts as connected, while an empty
 * value or false leaves a device available. The storage fake answers each lookup from the statuses
 * map, using its first argument as the key, and the source fake returns the device list for any
 * call.
 */
using System.Collections.Generic;
using ALNOVEX.Mobile.HealthDataManager.DataSources.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Models;
using ALNOVEX.Mobile.HealthDataManager.ViewModels;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using Xunit;

namespace ALNOVEX.Tests
{
    public class HealthDataTests
    {
        [Fact]
        public void AppsAndDevices_StatusSplitsAvailableFromConnected()
        {
            // One device per status: a is empty, b is false, c is true.
            var statuses = new Dictionary<string, string> { { "a", "" }, { "b", "false" }, { "c", "true" } };
            var devices = new List<SupportedDevice>();
            foreach (var key in statuses.Keys)
                devices.Add(new SupportedDevice { DeviceName = key, DatabaseEntry = key });
            var source = Fake<ICustomAppsAndDevices>.Create((name, args) => devices);
            var storage = Fake<IPropertyStorageRepository>.Create((name, args) => new PropertyStorage { Key = (string)args[0], Value = statuses[(string)args[0]] });
            var page = new AppsAndDevicesPageViewModel(null, null, null, null, Fake<IFileLoggerService>.Create().Object,
                Fake<IAnalyticsService>.Create().Object, storage.Object, source.Object);

            page.OnAppearing();

            Assert.Equal(new[] { "a", "b" }, page.AvailableDevices.ConvertAll(d => d.DeviceName));
            Assert.Equal(new[] { "c" }, page.ConnectedDevices.ConvertAll(d => d.DeviceName));
            // With at least one connected device, the connected section is shown.
            Assert.True(page.ConnectedAppsVisible);
        }
    }
}
