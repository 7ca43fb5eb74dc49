/*
 * Checks how the version service compares the installed and store versions and which update alert
 * it raises. Each test gets a new Application holding the alert texts and the optional-prompt
 * switch. The field initializer sets this up before the constructor clears the record of opened
 * links. Dispose resets the device's version values so no later test inherits them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.Mobile.AppVersionChecker.Services;
using Prism.AppModel;
using Prism.Services;
using StandIn.Device;
using Xunit;
using static ALNOVEX.Mobile.AppVersionChecker.Services.AppVersionService;

namespace ALNOVEX.Tests
{
    public class VersionCheckTests : IDisposable
    {
        readonly Phone _phone = TestPhone.StartApp(new Dictionary<string, object>
        {
            { "PROMPT_OPTIONAL_UPDATE", true },
            { "FORCED_VERSION_UPDATE_TITLE", "Update required" }, { "FORCED_VERSION_UPDATE_BODY", "Please update" }, { "FORCED_VERSION_UPDATE_APPROVE", "Update" },
            { "OPTIONAL_VERSION_UPDATE_TITLE", "Update available" }, { "OPTIONAL_VERSION_UPDATE_BODY", "A new version" },
            { "OPTIONAL_VERSION_UPDATE_APPROVE", "Update" }, { "OPTIONAL_VERSION_UPDATE_CANCEL", "Later" }
        });

        public VersionCheckTests()
        {
            Xamarin.Essentials.StandInDevice.Opened.Clear();
        }

        public void Dispose()
        {
            Plugin.LatestVersion.StandInDevice.LatestVersion = null;
            Xamarin.Essentials.StandInDevice.AppVersion = "1.0.0";
        }

        /// <summary>
        /// Both versions are kept in shared device statics that the service reads, so they are set
        /// before it is built.
        /// </summary>
        static AppVersionService Service(string installed, string store)
        {
            Xamarin.Essentials.StandInDevice.AppVersion = installed;
            Plugin.LatestVersion.StandInDevice.LatestVersion = store;
            return new AppVersionService(new PageDialogService(), new ApplicationStore(), new AppVersionHelper());
        }

        /// <summary>
        /// "2.3.10" over "2.3.9" counts as Minor only when 10 and 9 are compared as numbers; in
        /// text order 2.3.10 would be older. An older store version gives None.
        /// </summary>
        [Theory]
        [InlineData("2.3.9", "2.3.10", AppVersionType.Minor)]
        [InlineData("2.3.9", "2.3.9", AppVersionType.None)]
        [InlineData("2.3.9", "3.0.0", AppVersionType.Major)]
        [InlineData("3.0.0", "2.9.9", AppVersionType.None)]
        public async Task VersionType_ComparesMajorThenMinorAndPatchAsNumbers(string installed, string store, AppVersionType expected)
        {
            Assert.Equal(expected, await Service(installed, store).GetAppVersionTypeAsync());
        }

        [Fact]
        public async Task NewerMajor_ForcesTheUpdateAlertThenOpensTheStore()
        {
            var service = Service("2.3.9", "3.0.0");

            // The check runs on the UI loop and is not awaited yet: its alert has to be shown and
            // answered before the task can finish.
            var needed = _phone.Loop.Invoke(() => service.IsAppUpgradeNeededAsync());
            Assert.Contains("ALERT \"Update required\"", _phone.Show());
            // Answering the forced alert makes the check report true and open a store link.
            _phone.Execute("tap 1");

            Assert.True(await needed);
            Assert.Contains(Xamarin.Essentials.StandInDevice.Opened, u => u.StartsWith("market://"));
        }

        [Fact]
        public async Task NewerMinor_OffersTheOptionalUpdate()
        {
            var service = Service("2.3.9", "2.4.0");

            var needed = _phone.Loop.Invoke(() => service.IsAppUpgradeNeededAsync());
            Assert.Contains("ALERT \"Update available\"", _phone.Show());
            // The second choice declines the optional update, so the check reports false and opens
            // nothing.
            _phone.Execute("tap 2");

            Assert.False(await needed);
            Assert.Empty(Xamarin.Essentials.StandInDevice.Opened);
        }

        [Fact]
        public async Task SameVersion_ShowsNothing()
        {
            var needed = _phone.Loop.Invoke(() => Service("2.3.9", "2.3.9").IsAppUpgradeNeededAsync());

            Assert.False(await needed);
            Assert.DoesNotContain("ALERT", _phone.Show());
        }
    }
}
