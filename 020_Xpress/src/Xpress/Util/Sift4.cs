namespace Xpress.Util
{
    /// <summary>
    /// The string-distance helper that search items share (MainLayout.sifter), with its options.
    /// </summary>
    public class Sift4
    {
        public class Options
        {
        }

        public Sift4(Options options)
        {
        }
    }
}
