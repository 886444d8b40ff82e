/*
 * Wraps a generic enumerator of string and JsonData pairs as a non-generic IDictionaryEnumerator.
 * Entries come out in the same order the wrapped enumerator yields them. MoveNext and Reset are
 * passed straight through. Current, Entry, Key and Value read the wrapped enumerator's current
 * pair.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;

namespace LitJson
{
    [SuppressMessage(
        "Microsoft.Design",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "JSON")]
    internal class
OrderedDictionaryEnumerator : IDictionaryEnumerator {
        #region Private Fields
        IEnumerator<KeyValuePair<string, JsonData>>
            list_enumerator;
        #endregion

        #region Constructors
        public OrderedDictionaryEnumerator (
            IEnumerator<KeyValuePair<string, JsonData>> enumerator)
        {
            list_enumerator = enumerator;
        }
        #endregion

        #region Properties
        public object Current {
            get { return Entry; }
        }

        /// <summary>
        /// Builds a new DictionaryEntry on every read, boxing the current key and value.
        /// </summary>
        public DictionaryEntry Entry {
            get {
                KeyValuePair<string, JsonData> curr = list_enumerator.Current;
                return new DictionaryEntry (curr.Key, curr.Value);
            }
        }

        public object Key {
            get { return list_enumerator.Current.Key; }
        }

        public object Value {
            get { return list_enumerator.Current.Value; }
        }
        #endregion

        #region Public Methods
        public bool MoveNext ()
        {
            return list_enumerator.MoveNext ();
        }


        /// <summary>
        /// Behaves the same as the wrapped enumerator's Reset, including any exception it throws.
        /// </summary>
        public void Reset ()
        {
            list_enumerator.Reset ();
        }
        #endregion
    }
}
