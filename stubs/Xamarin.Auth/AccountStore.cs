// Stand-in for Xamarin.Auth: accounts kept per service id in accounts.json under the app data
// folder (Xamarin.Essentials.FileSystem.AppDataDirectory), not encrypted.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Xamarin.Auth
{
    /// <summary>
    /// Unlike Xamarin.Auth's Account, which also carries a cookie container, this one keeps only
    /// the username and its string properties.
    /// </summary>
    public class Account
    {
        public Account() : this(null)
        {
        }

        public Account(string username)
        {
            Username = username;
            Properties = new Dictionary<string, string>();
        }

        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; }
    }

    /// <summary>
    /// One account per username and service id; saving an account again replaces it.
    /// </summary>
    public class AccountStore
    {
        private static readonly object _fileLock = new object();

        protected AccountStore()
        {
        }

        /// <summary>
        /// Android passes its context and the store password; the stand-in keeps neither.
        /// </summary>
        public static AccountStore Create(object context, string password)
        {
            return new AccountStore();
        }

        public virtual Task<List<Account>> FindAccountsForServiceAsync(string serviceId)
        {
            lock (_fileLock)
            {
                var services = Load();
                var accounts = new List<Account>();
                if (services.TryGetValue(serviceId ?? string.Empty, out var stored))
                {
                    foreach (var entry in stored)
                    {
                        var account = new Account(entry.Key);
                        foreach (var property in entry.Value)
                        {
                            account.Properties.Add(property.Key, property.Value);
                        }
                        accounts.Add(account);
                    }
                }
                return Task.FromResult(accounts);
            }
        }

        public virtual Task SaveAsync(Account account, string serviceId)
        {
            lock (_fileLock)
            {
                var services = Load();
                if (!services.TryGetValue(serviceId ?? string.Empty, out var stored))
                {
                    stored = new Dictionary<string, Dictionary<string, string>>();
                    services[serviceId ?? string.Empty] = stored;
                }
                stored[account.Username ?? string.Empty] = new Dictionary<string, string>(account.Properties);
                Write(services);
                return Task.CompletedTask;
            }
        }

        public virtual Task DeleteAsync(Account account, string serviceId)
        {
            lock (_fileLock)
            {
                var services = Load();
                if (services.TryGetValue(serviceId ?? string.Empty, out var stored) && stored.Remove(account.Username ?? string.Empty))
                {
                    Write(services);
                }
                return Task.CompletedTask;
            }
        }

        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "accounts.json");

        private static Dictionary<string, Dictionary<string, Dictionary<string, string>>> Load()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(File.ReadAllText(FilePath))
                ?? new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        }

        private static void Write(Dictionary<string, Dictionary<string, Dictionary<string, string>>> services)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(services, Formatting.Indented));
        }
    }
}
