/*
 * SQLite row for one cached logo, keyed by Name, whose non-null defaults keep new instances within
 * the NotNull columns.
 */
using SQLite;
using System;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    [Table("ImageLogoEntity")]
    public class ImageLogoEntity
    {
        /// <summary>
        /// Name is the primary key, so storing a second row under the same Name collides with the
        /// first.
        /// </summary>
        [PrimaryKey]
        public string Name { get; set; } = string.Empty;
        [NotNull]
        public string Source { get; set; } = string.Empty;
        [NotNull]
        public string CobrandLogoUrl { get; set; } = string.Empty;
        [NotNull]
        public Constants.ImageSourceType ImageSourceType { get; set; } = Constants.ImageSourceType.DbBase64;
        [NotNull]
        public bool HideSiteLogo { get; set; }
        [NotNull]
        public bool IsCustomized { get; set; }
        /// <summary>
        /// Set in UTC when the object is constructed. GetImage adds the cache duration to this
        /// value to decide whether the row is still fresh.
        /// </summary>
        [NotNull]
        public DateTime InsertedDate { get; set; } = DateTime.UtcNow;
    }
}
