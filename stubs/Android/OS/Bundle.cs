// Stand-in for Android.OS.Bundle: a map of named values.
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", _values.Select(v => v.Key + "=" + v.Value)) + "}]";
        }
    }
}
