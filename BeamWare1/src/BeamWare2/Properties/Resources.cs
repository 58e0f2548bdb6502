/*
 * Gives the program's pictures as bitmaps read from PNG files embedded in the assembly, with each
 * property going through Load to find and decode its file.
 */
using System.Drawing;
using System.Reflection;

namespace BeamWare2.Properties
{
    /// <summary>
    /// The pictures of the program, embedded as BeamWare2.Resources.NAME.png.
    /// </summary>
    public static class Resources
    {
        private static Bitmap Load(string name)
        {
            // The name becomes the resource path, so "newarray" is read from
            // "BeamWare2.Resources.newarray.png". A name with no embedded resource gives a null
            // stream, and no bitmap can be built from it.
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("BeamWare2.Resources." + name + ".png"));
        }

        /// <summary>
        /// Every get calls Load again and decodes a new Bitmap, so two reads of one property return
        /// two separate objects.
        /// </summary>
        public static Bitmap standard_location { get { return Load("standard_location"); } }
        public static Bitmap new_project { get { return Load("new_project"); } }
        public static Bitmap open_project { get { return Load("open_project"); } }
        public static Bitmap save_project { get { return Load("save_project"); } }
        public static Bitmap scannetwork2 { get { return Load("scannetwork2"); } }
        public static Bitmap writenetwork4 { get { return Load("writenetwork4"); } }
        public static Bitmap newarray { get { return Load("newarray"); } }
        public static Bitmap Column_normal { get { return Load("Column_normal"); } }
        public static Bitmap Column_marked { get { return Load("Column_marked"); } }
        public static Bitmap Column_off2 { get { return Load("Column_off2"); } }
        public static Bitmap Column16_normal { get { return Load("Column16_normal"); } }
        public static Bitmap Column16_marked { get { return Load("Column16_marked"); } }
        public static Bitmap Column16_off2 { get { return Load("Column16_off2"); } }
    }
}
