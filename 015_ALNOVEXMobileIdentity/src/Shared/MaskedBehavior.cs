/*
 * An Entry behavior that applies a fixed-length mask. Setting Mask records each non-'X' character
 * with its index. Every text change then trims the text to the mask length and inserts those
 * literal characters at their indexes.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity.Shared
{
    public class MaskedBehavior : Behavior<Entry>
    {
        #region "Properties"

        private string _mask = "";
        private IDictionary<int, char> _positions;

        #endregion

        /// <summary>
        /// Format of the Textbox.
        ///     * X - user input
        ///     * Any other character is inserted as a literal at that position.
        ///     MaskText = X***-****-***X
        /// </summary>
        public string Mask
        {
            get { return _mask; }
            set
            {
                _mask = value;
                // Positions are rebuilt on every assignment; a null or empty mask sets _positions
                // to null, which turns formatting off.
                SetPositions();
            }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            // This subscription is paired with the unsubscribe in OnDetachingFrom, so a detached
            // entry is no longer reformatted.
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }

            var result = new Dictionary<int, char>();
            for (var i = 0; i < Mask.Length; i++)
            {
                // Only an uppercase 'X' marks a user slot; a lowercase 'x' is kept as a literal.
                if (Mask[i] == 'X') continue;
                result.Add(i, Mask[i]);
            }
            _positions = result;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Entry;
            var text = entry.Text;
            if (string.IsNullOrWhiteSpace(text) || _positions == null) return;

            // Only one trailing character is removed per pass; assigning Text raises TextChanged
            // again, which reruns this handler on the shorter text.
            if (text.Length > _mask.Length)
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            foreach (var position in _positions)
            {
                // Literals beyond the current text are skipped, so a separator appears only once
                // the user has typed up to it. With mask "XXX-XX" and text "1234", index 3 holds
                // '4' rather than '-', so the text becomes "123-4".
                if (text.Length < position.Key + 1) continue;
                var format = position.Value.ToString();
                if (text.Substring(position.Key, 1) != format)
                    text = text.Insert(position.Key, format);
            }

            // Assigning only when the text differs stops the handler from setting Text again when
            // there is nothing to change.
            if (entry.Text != text)
                entry.Text = text;
        }
    }
}
