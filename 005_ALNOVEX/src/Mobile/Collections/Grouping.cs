/*
 * Collections that carry a key, or a key and a sub-key, alongside their items, and fill themselves
 * at construction from the given sequence with one AddRange call using the Add action.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ALNOVEX.Mobile.Collections
{
    public class Grouping<TKey, TItem> : ObservableRangeCollection<TItem>
    {
        public TKey Key { get; }

        /// <summary>
        /// Re-exposes the base class's inner list as a public property.
        /// </summary>
        public new IList<TItem> Items => base.Items;

        public Grouping(TKey key, IEnumerable<TItem> items)
        {
            Key = key;            
            AddRange(items, NotifyCollectionChangedAction.Add);
        }
    }

    public class Grouping<TKey, TSubKey, TItem> : ObservableRangeCollection<TItem>
    {
        public TKey Key { get; }

        public TSubKey SubKey { get; }

        public new IList<TItem> Items => base.Items;

        public Grouping(TKey key, TSubKey subkey, IEnumerable<TItem> items)
        {
            Key = key;
            SubKey = subkey;
            AddRange(items, NotifyCollectionChangedAction.Add);
        }
    }
}
