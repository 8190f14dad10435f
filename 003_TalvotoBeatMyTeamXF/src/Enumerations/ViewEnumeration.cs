/*
 * Defines a fixed set of view identifiers, each a static instance pairing a numeric id with a
 * name.
 */
namespace Talvoto.BeatMyTeam.XF.Enumerations
{
    public class ViewEnumeration : EnumerationBase
    {
        /// <summary>
        /// Being protected, new values can come only from the static fields here or from a derived
        /// class.
        /// </summary>
        protected ViewEnumeration(int id, string name) : base(id, name)
        {

        }

        /// <summary>
        /// Ids run from 1 to 9 in declaration order, and each name matches its field name.
        /// </summary>
        public static ViewEnumeration Login = new ViewEnumeration(1, "Login");
        public static ViewEnumeration Register = new ViewEnumeration(2, "Register");
        public static ViewEnumeration Splash = new ViewEnumeration(3, "Splash");
        public static ViewEnumeration MainPage = new ViewEnumeration(4, "MainPage");
        public static ViewEnumeration Main = new ViewEnumeration(5, "Main");
        public static ViewEnumeration Contests = new ViewEnumeration(6, "Contests");
        public static ViewEnumeration NewContests = new ViewEnumeration(7, "NewContests");
        public static ViewEnumeration Inventory = new ViewEnumeration(8, "Inventory");
        public static ViewEnumeration Shop = new ViewEnumeration(9, "Shop");
    }
}
