using System.IO;
using System.Xml;

namespace SybeVan.XMLSaver
{
    /// <summary>
    /// The XML document of one profile file. A missing file starts as an empty Profiles element.
    /// </summary>
    public class XAccess : XmlDocument
    {
        private readonly string m_compliteFileName;

        public XAccess(string file)
        {
            m_compliteFileName = file;
            if (File.Exists(file))
                Load(file);
            else
                AppendChild(CreateElement(XEsyTouchProfile.xmlProfileBalisesName));
        }

        /// <summary>
        /// The file name the document was made with, the key XAccessManager keeps it under.
        /// </summary>
        public string CompliteFileName
        {
            get { return m_compliteFileName; }
        }

        public string ComplitePath
        {
            get { return Path.GetFullPath(m_compliteFileName); }
        }

        /// <summary>
        /// Writes the file, making its folder when needed.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ComplitePath));
            Save(ComplitePath);
        }
    }
}
