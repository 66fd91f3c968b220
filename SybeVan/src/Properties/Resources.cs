/*
 * Serves the program's icons from resources embedded in the assembly, named SybeVan.Properties
 * plus the file name; every property read opens the stream again and returns a new Icon.
 */
using System.Drawing;

namespace SybeVan.Properties
{
    /// <summary>
    /// The program's icons, embedded beside this file.
    /// </summary>
    internal static class Resources
    {
        internal static Icon IconSybevan
        {
            get { return load("IconSybevan.ico"); }
        }

        internal static Icon IconEsytouch
        {
            get { return load("IconEsytouch.ico"); }
        }

        private static Icon load(string name)
        {
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("SybeVan.Properties." + name));
        }
    }
}
