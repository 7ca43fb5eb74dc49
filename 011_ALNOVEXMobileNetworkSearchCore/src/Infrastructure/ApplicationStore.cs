using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure
{
    /// <summary>
    /// Interface for persisting/retrieving small, cross platform data
    /// </summary>
    public interface IApplicationStore
    {
        /// <summary>
        /// Gets a reference to all persisted properties
        /// </summary>
        IDictionary<string, object> Properties { get; }

        /// <summary>
        /// Sets a persisted property
        /// </summary>
        /// <param name="key">Name of the property</param>
        /// <param name="value">Value of the property</param>
        void Set(string key, object value);

        /// <summary>
        /// Finds a persisted property
        /// </summary>
        /// <param name="key">Name of the persisted property</param>
        /// <returns>Value of the persisted property</returns>
        object Find(string key);

        /// <summary>
        /// Finds a persisted property as a string value
        /// </summary>
        /// <param name="key">Name of the persisted property</param>
        /// <returns>Value of the persisted property</returns>
        string FindString(string key);

        /// <summary>
        /// Saves all persisted properties to Xamarin.Forms storage
        /// </summary>
        /// <returns>Task telling whether persist was successful</returns>
        Task SavePropertiesAsync();
    }

    /// <summary>
    /// Simple, cross platform data persistence backed by Xamarin.Forms
    /// </summary>
    public class ApplicationStore : IApplicationStore
    {
        /// <summary>
        /// Gets a reference to all persisted properties
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get
            {
                // Reads the live Xamarin.Forms application, so it needs Application.Current to be
                // set before any store call.
                return Application.Current.Properties;
            }
        }

        /// <summary>
        /// Sets a persisted property
        /// </summary>
        /// <param name="key">Name of the property</param>
        /// <param name="value">Value of the property</param>
        public void Set(string key, object value)
        {
            // Changes only the in-memory dictionary. The value is not persisted until
            // SavePropertiesAsync runs.
            Properties[key] = value;
        }

        /// <summary>
        /// Finds a persisted property
        /// </summary>
        /// <param name="key">Name of the persisted property</param>
        /// <returns>Value of the persisted property</returns>
        public object Find(string key)
        {
            // Returns null both for a missing key and for a key stored with a null value, so
            // callers cannot tell the two apart.
            return Properties.ContainsKey(key) ? Properties[key] : null;
        }

        /// <summary>
        /// Finds a persisted property as a string value
        /// </summary>
        /// <param name="key">Name of the persisted property</param>
        /// <returns>Value of the persisted property</returns>
        public string FindString(string key)
        {
            // Converts the stored object with ToString, so a stored int 5 comes back as "5".
            return Properties.ContainsKey(key) ? Properties[key]?.ToString() : null;
        }

        /// <summary>
        /// Saves all persisted properties to Xamarin.Forms storage
        /// </summary>
        /// <returns>Task telling whether persist was successful</returns>
        public Task SavePropertiesAsync() => Application.Current.SavePropertiesAsync();
    }
}
