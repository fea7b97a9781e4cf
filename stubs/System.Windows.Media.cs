// Stand-in for System.Windows.Media's Color and Colors (Silverlight for Windows Phone), which .NET 10
// on Linux lacks: the five colours that StatsViewModel.TotalColor returns.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        internal Color( byte r, byte g, byte b )
        {
            A = 255;
            R = r;
            G = g;
            B = b;
        }
    }

    public static class Colors
    {
        public static Color Red { get { return new Color( 255, 0, 0 ); } }

        public static Color Yellow { get { return new Color( 255, 255, 0 ); } }

        public static Color Gray { get { return new Color( 128, 128, 128 ); } }

        public static Color LightGray { get { return new Color( 211, 211, 211 ); } }

        public static Color White { get { return new Color( 255, 255, 255 ); } }
    }
}
