/*
 * Opens a file or folder with a maximized window. When the path exists as neither a file nor a
 * directory, it writes a console message and returns false. If Process.Start throws, it also shows
 * an error box and returns false; otherwise it returns true.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace SybeVan.ProcessTool
{
    class LaunchProcess

    {
      public static  bool launch(string path)
        {
            string cpath = System.IO.Path.Combine(path);
            if ((!File.Exists(cpath)) && (!System.IO.Directory.Exists(cpath)))
            {
                Console.WriteLine("LuanchProcess : Path or file not fide (" + cpath + ")");
                return false;
            }
            ProcessStartInfo startInfo = new ProcessStartInfo(cpath);
            startInfo.WindowStyle = ProcessWindowStyle.Maximized;
            try
            {
                Process.Start(startInfo);
            }
            catch (Exception e)
            {
                Console.WriteLine("LuanchProcess : " + e.Message);
                MessageBox.Show("Error : " + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
  
    }
}
