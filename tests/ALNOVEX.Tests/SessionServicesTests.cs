/*
 * Runs session tracking services against a real SQLite file in a temporary folder: property
 * storage, account renewal, the cached logo service and the file logger. xUnit makes a new
 * instance per test, so each test gets its own folder and connection. The database fake hands out
 * the same connection for every call, so separately built repositories share one file and see each
 * other's rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Helpers;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Prism.AppModel;
using SQLite;
using Xunit;

namespace ALNOVEX.Tests
{
    public class SessionServicesTests : IDisposable
    {
        /// <summary>
        /// A GUID in N format (32 hex digits, no hyphens) keeps parallel runs in separate folders.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "alnovex-tests-" + Guid.NewGuid().ToString("N"));
        readonly SQLiteConnection _connection;
        readonly IDatabaseConnection _database;

        public SessionServicesTests()
        {
            Directory.CreateDirectory(_folder);
            _connection = new SQLiteConnection(Path.Combine(_folder, "app.db3"));
            _database = Fake<IDatabaseConnection>.Create((name, args) => _connection).Object;
        }

        public void Dispose()
        {
            // The connection is disposed before the folder is deleted, since an open database file
            // can block the delete.
            _connection.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void PropertyStorage_SaveOrReplace_InsertsThenUpdates()
        {
            var repository = new PropertyStorageRepository(_database);

            repository.SaveOrReplace(new PropertyStorage { Key = "k", Value = "first" });
            // Saving the same key twice leaves one row holding the latest value.
            repository.SaveOrReplace(new PropertyStorage { Key = "k", Value = "second" });

            // A fresh repository proves the value was read back from the file.
            Assert.Equal("second", new PropertyStorageRepository(_database).Get("k").Value);
            Assert.Equal(1, _connection.Table<PropertyStorage>().Count());
        }

        [Fact]
        public void Repository_GetOfAMissingKey_ReturnsABlankEntity()
        {
            var repository = new PropertyStorageRepository(_database);
            repository.Save(new PropertyStorage { Key = "k", Value = "v" });

            // A missing key yields an entity with empty Key and Value rather than null, so callers
            // can read Value without a null check.
            var entity = repository.Get("missing");

            Assert.NotNull(entity);
            Assert.Equal(string.Empty, entity.Key);
            Assert.Equal(string.Empty, entity.Value);
        }

        /// <summary>
        /// With a null token no account is registered, which makes renewal go to the account
        /// service.
        /// </summary>
        static IAccountContext Context(string token)
        {
            var context = new AccountContext(null);
            if (token != null)
                context.RegisterAccountProperties("member", "First", "Last", token);
            return context;
        }

        [Fact]
        public async Task Renew_WithATokenPresent_IsAuthenticatedWithoutLookup()
        {
            var accounts = Fake<IAccountService>.Create();

            // A token already present means Authenticated with no account lookup.
            var state = await new AccountContextService(accounts.Object, Context("token")).RenewAccountContextAsync();

            Assert.Equal(AccountContextState.Authenticated, state);
            Assert.Empty(accounts.Calls);
        }

        [Fact]
        public async Task Renew_WithoutToken_RegistersTheStoredAccount()
        {
            // The stored account carries its token under ias_access_token_. Renewal copies the
            // user name and that token into the context.
            var stored = new AccountInfo("stored", new Dictionary<string, string> { { "ias_access_token_", "saved" } });
            var accounts = Fake<IAccountService>.Create((name, args) => (IList<AccountInfo>)new List<AccountInfo> { stored });
            var context = Context(null);

            var state = await new AccountContextService(accounts.Object, context).RenewAccountContextAsync();

            Assert.Equal(AccountContextState.Authenticated, state);
            Assert.Equal("stored", context.UserName);
            Assert.Equal("saved", context.AccessToken);
        }

        [Fact]
        public async Task Renew_WhenTheLookupThrows_IsError()
        {
            // A lookup that throws becomes the Error state instead of an exception.
            var accounts = Fake<IAccountService>.Create((name, args) => throw new InvalidOperationException("keystore"));

            var state = await new AccountContextService(accounts.Object, Context(null)).RenewAccountContextAsync();

            Assert.Equal(AccountContextState.Error, state);
        }

        /// <summary>The logo service over the SQLite file, with a web service that offers the logo at <paramref name="url"/>.</summary>
        (ImageLogoService Service, Fake<IRequestService> Web) LogoService(string url, bool fails = false)
        {
            // The store answers every call with this whole dictionary, holding the logo base URL
            // and the auth and image paths.
            var store = Fake<IApplicationStore>.Create((name, args) => new Dictionary<string, object>
            {
                { "DorteVexBaseUrl", "http://logos" }, { "CustomizationAuthUrl", "/auth" }, { "CustomizationImageUrl", "/logo" }
            });
            // Authenticate returns a bearer value and Get returns the logo description. Any other
            // call, such as GetContent, returns an svg wrapping the URL. With fails set, every
            // call throws.
            var web = Fake<IRequestService>.Create((name, args) =>
            {
                if (fails)
                    throw new System.Net.Http.HttpRequestException("offline");
                switch (name)
                {
                    case "Authenticate": return "bearer";
                    case "Get": return new ImageCustomLogo { CustomLogo = new CustomLogo { CobrandColorLogo = new CobrandColorLogo { CobrandLogoUrl = url } } };
                    default: return "<svg>" + url + "</svg>";
                }
            });
            // The service gets the temp-file repository and the web fake. The tuple also returns
            // the fake so tests can read its calls.
            return (new ImageLogoService(new ImageLogoRepository(_database), null, store.Object, Context("token"), web.Object), web);
        }

        void StoreLogo(string url, DateTime inserted)
        {
            // Seeds the stored "logo" row. InsertedDate decides whether it counts as fresh against
            // the one-hour limit tests pass.
            new ImageLogoRepository(_database).Save(new ImageLogoEntity { Name = "logo", Source = "<svg>old</svg>", CobrandLogoUrl = url, InsertedDate = inserted });
        }

        [Fact]
        public void Logo_FreshRow_IsReusedWithoutDownload()
        {
            StoreLogo("http://logos/a.svg", DateTime.UtcNow);
            var (service, web) = LogoService("/b.svg");

            // A row inserted now is younger than one hour, so it is returned without any web call.
            var logo = service.GetImage("logo", TimeSpan.FromHours(1));

            Assert.Equal("<svg>old</svg>", logo.Source);
            Assert.Empty(web.Calls);
        }

        [Theory]
        [InlineData("/b.svg", "<svg>/b.svg</svg>")]
        [InlineData("/a.svg", "<svg>old</svg>")]
        public void Logo_ExpiredRow_IsRefreshedOnlyWhenTheUrlChanged(string offeredUrl, string expectedSource)
        {
            StoreLogo("http://logos/a.svg", DateTime.UtcNow.AddHours(-2));
            var (service, web) = LogoService(offeredUrl);

            var logo = service.GetImage("logo", TimeSpan.FromHours(1));

            Assert.Equal(expectedSource, logo.Source);
            Assert.Equal(expectedSource, new ImageLogoRepository(_database).Get("logo").Source);
            Assert.Contains(web.Calls, c => c.Name == "GetContent");
        }

        [Fact]
        public void Logo_FailedDownload_ReturnsTheStoredRow()
        {
            StoreLogo("http://logos/a.svg", DateTime.UtcNow.AddHours(-2));
            var (service, _) = LogoService("/b.svg", fails: true);

            // When every web call throws, the expired stored row is returned and the file keeps
            // it.
            var logo = service.GetImage("logo", TimeSpan.FromHours(1));

            Assert.Equal("<svg>old</svg>", logo.Source);
            Assert.Equal("<svg>old</svg>", new ImageLogoRepository(_database).Get("logo").Source);
        }

        [Fact]
        public void FileLogger_WritesToTheLogPathFile()
        {
            // The log path follows HOME. The old value is restored in finally so other tests see
            // it even if an assertion fails.
            var home = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", _folder);
            try
            {
                var factory = new FileLoggerFactory();
                var line = "logged " + Guid.NewGuid();

                new FileLoggerService(factory).Info(line);
                // Flush puts the line on disk. Clearing the configuration then releases the log
                // file before it is read and the folder deleted.
                NLog.LogManager.Flush();
                NLog.LogManager.Configuration = null;

                // Because HOME points at the temp folder, the log file lands inside it.
                Assert.StartsWith(_folder, factory.GetLogPath());
                Assert.Contains(line, File.ReadAllText(factory.GetLogPath()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }
    }
}
