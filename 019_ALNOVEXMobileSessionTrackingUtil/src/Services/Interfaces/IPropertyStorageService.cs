/*
 * Contract for a key-value store over PropertyStorage rows, with separate insert, update,
 * insert-or-replace and delete calls, and a lookup returning the value as a string.
 */
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces
{
    public interface IPropertyStorageService
    {
        int SavePropertyStorage(PropertyStorage propertyStorage);
        string GetValueWithKey(string key);
        int UpdateValueWithKey(PropertyStorage propertyStorage);
        int InsertOrReplaceProperty(PropertyStorage propertyStorage);
        void DeleteProperty(PropertyStorage propertyStorage);
    }
}
