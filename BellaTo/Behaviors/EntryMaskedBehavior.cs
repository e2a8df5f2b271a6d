/*
 * Applies a fixed-format mask to the text box inside an ImageEntry while the user types. Setting
 * Mask records every character other than 'X' as a literal at its index, and 'X' marks a free
 * slot. On each text change the handler drops input longer than the mask and inserts any missing
 * literals at their positions.
 */
using System.Collections.Generic;
using BellaTo.Controls;
using Xamarin.Forms;

namespace BellaTo.Behaviors
{
    public class EntryMaskedBehavior : Behavior<ImageEntry>
    {
        /// <summary>
        /// Maps each mask index to the literal expected there. It is null when Mask is null or
        /// empty, which turns masking off.
        /// </summary>
        IDictionary<int, char> _positions;
        string _mask = "";

        protected override void OnAttachedTo(ImageEntry bindable)
        {
            bindable.Entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(ImageEntry bindable)
        {
            bindable.Entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(bindable);
        }

        public string Mask
        {
            get => _mask;
            set
            {
                _mask = value;
                SetPositions();
            }
        }

        /// <summary>
        /// Example: for the mask "XX-XX" this builds {2: '-'}.
        /// </summary>
        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }

            var dict = new Dictionary<int, char>();
            for (int i = 0; i < Mask.Length; i++)
            {
                if (Mask[i] != 'X')
                {
                    dict.Add(i, Mask[i]);
                }
            }
            _positions = dict;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = sender as Xamarin.Forms.Entry;
            var text = entry.Text;

            if (string.IsNullOrWhiteSpace(text) || _positions == null)
            {
                return;
            }

            // Only the last character is removed. The assignment raises TextChanged again, which
            // re-runs this handler on the shortened text.
            if (text.Length > _mask.Length)
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            // Each insert shifts later characters right. Example: with mask "XX-XX", typed text
            // "123" has "3" at index 2, not '-', so it becomes "12-3".
            foreach (var pos in _positions)
            {
                if (text.Length >= pos.Key + 1)
                {
                    var value = pos.Value.ToString();
                    if (text.Substring(pos.Key, 1) != value)
                    {
                        text = text.Insert(pos.Key, value);
                    }
                }
            }

            // Assigning only when the text differs stops the handler from triggering itself
            // endlessly.
            if (entry.Text != text)
            {
                entry.Text = text;
            }
        }
    }
}
