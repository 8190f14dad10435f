/*
 * Base for enumeration-style classes that hold an Id and a Name, which can be set only through the
 * protected constructor.
 */
namespace Talvoto.BeatMyTeam.XF.Enumerations
{
    public class EnumerationBase
    {
        public int Id { get; }
        public string Name { get; }

        /// <summary>
        /// Leaves Id at 0 and Name null.
        /// </summary>
        protected EnumerationBase() { }

        protected EnumerationBase(int id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
