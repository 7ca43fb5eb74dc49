/*
 * SQLite key-value row keyed by Key, whose values default to empty text for the NotNull Value
 * column.
 */
using Prism.Mvvm;
using SQLite;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Models
{
    [Table("PropertyStorage")]
    public class PropertyStorage 
    {
        [PrimaryKey]
        public string Key { get; set; } = string.Empty;

        [NotNull]
        public string Value { get; set; } = string.Empty;
    }
}
