// Stand-in for the Java objects of the Android binding (Java.Lang): a Java string is its text.
namespace Java.Lang
{
    public class Object
    {
    }

    public sealed class String : Object
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
