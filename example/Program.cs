using System;

namespace CadSign.Example
{
    /// <summary>
    /// The host program's part: shows the dialog with the prompt, link and link flag from its command line.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            new VbaCheck(args[0], args[1], bool.Parse(args[2])).ShowDialog();
        }
    }
}
