// STAND-IN for the translation library. It reads the program's language file from
// WinFormGlobalizator.Path: "<product>.<culture>.lang", else "<product>.lang", one "name=text"
// line a message ("\n" in a text is a new line, lines starting with # are comments). A form's
// messages and controls are named "<FormType>.<name>"; a text missing from the file comes back as
// its name, and a control the file does not name keeps its own text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace EsyGlobalization
{
    public static class WinFormGlobalizator
    {
        public static string Path { get; set; }

        public static void TranslateForm(string product, CultureInfo culture, Form form)
        {
            Dictionary<string, string> texts = LanguageFile.Read(product, culture);
            string prefix = form.GetType().Name + ".";
            string text;
            if (texts.TryGetValue(prefix + "$this", out text)) form.Text = text;
            TranslateControls(texts, prefix, form.Controls);
        }

        private static void TranslateControls(Dictionary<string, string> texts, string prefix, Control.ControlCollection controls)
        {
            string text;
            foreach (Control control in controls)
            {
                if (texts.TryGetValue(prefix + control.Name, out text)) control.Text = text;
                TranslateControls(texts, prefix, control.Controls);
            }
        }

        public static void TranslateMenu(string product, CultureInfo culture, Form form, ContextMenuStrip menu, object unused)
        {
            Dictionary<string, string> texts = LanguageFile.Read(product, culture);
            string prefix = form.GetType().Name + ".";
            string text;
            foreach (ToolStripItem item in menu.Items)
            {
                if (texts.TryGetValue(prefix + item.Name, out text)) item.Text = text;
            }
        }

        public static string GetMessageString(string product, CultureInfo culture, Form form, string name)
        {
            return LanguageFile.Get(product, culture, form.GetType().Name + "." + name);
        }
    }

    public static class TextGlobalizator
    {
        public static string GetMessageString(string name, string product, CultureInfo culture)
        {
            return LanguageFile.Get(product, culture, name);
        }

        public static string GetGlobalMessageString(string name, string product, CultureInfo culture)
        {
            return LanguageFile.Get(product, culture, "Global." + name);
        }
    }

    public static class ObjectGlobalizator
    {
        /// <summary>
        /// The text is named "<ObjectType>.<function>", with ".<localVariable>" when one is given.
        /// </summary>
        public static string GetString(string product, CultureInfo culture, object obj, string function, string localVariable)
        {
            string name = obj.GetType().Name + "." + function;
            if (!string.IsNullOrEmpty(localVariable)) name += "." + localVariable;
            return LanguageFile.Get(product, culture, name);
        }
    }

    internal static class LanguageFile
    {
        internal static string Get(string product, CultureInfo culture, string name)
        {
            string text;
            return Read(product, culture).TryGetValue(name, out text) ? text : name;
        }

        internal static Dictionary<string, string> Read(string product, CultureInfo culture)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            string folder = WinFormGlobalizator.Path ?? string.Empty;
            string file = System.IO.Path.Combine(folder, product + "." + culture.Name + ".lang");
            if (culture.Name.Length == 0 || !File.Exists(file))
                file = System.IO.Path.Combine(folder, product + ".lang");
            if (!File.Exists(file))
                return texts;
            foreach (string line in File.ReadAllLines(file))
            {
                int equal = line.IndexOf('=');
                if (line.StartsWith("#") || equal < 1) continue;
                texts[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Replace("\\n", "\n");
            }
            return texts;
        }
    }
}
