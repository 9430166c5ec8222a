using System.Drawing;

namespace CadSign.Properties
{
    /// <summary>
    /// The dialog's images, embedded from Resources/*.png. The art is missing: each image is a blank
    /// placeholder of one colour.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap btn_gb
        {
            get
            {
                return Load("btn_gb");
            }
        }

        internal static Bitmap login_closed
        {
            get
            {
                return Load("login_closed");
            }
        }

        internal static Bitmap login_closed_hov
        {
            get
            {
                return Load("login_closed_hov");
            }
        }

        internal static Bitmap vbaCheck_gb
        {
            get
            {
                return Load("vbaCheck_gb");
            }
        }

        private static Bitmap Load(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("CadSign.Resources." + name + ".png"));
        }
    }
}
