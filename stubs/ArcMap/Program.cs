// Stand-in for starting ArcMap (part of the host stand-in, see ArcMapHost.cs): opens the .gdb given on the command
// line with the GeoData Random Sampler's assembly registered.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ArcMap
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("Usage: mono ArcMap.exe <folder of a .gdb>");
                return 1;
            }
            Application.EnableVisualStyles();
            var host = new ArcMapHost(args[0], new[] { Assembly.Load("SelviTix.GeoData.RandomSampler") });
            Application.Run(new MainForm(host));
            return 0;
        }
    }
}
