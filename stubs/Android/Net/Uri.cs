// Stand-in for Android.Net.Uri: the parsed text of an address.
namespace Android.Net
{
    public class Uri
    {
        private readonly string _uriString;

        private Uri(string uriString)
        {
            _uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _uriString;
        }
    }
}
