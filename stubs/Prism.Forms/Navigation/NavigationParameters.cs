// Stand-in for Prism.Navigation.NavigationParameters (Prism.Forms): named values handed to a navigation.
using System.Collections;
using System.Collections.Generic;

namespace Prism.Navigation
{
    /// <summary>
    /// Unlike Prism's class, this one has no indexer or key lookups.
    /// </summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
