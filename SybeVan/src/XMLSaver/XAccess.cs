using System.IO;
using System.Xml;

namespace SybeVan.XMLSaver
{
    /// <summary>
    /// The XML document of one profile file. A missing file starts as an empty Profiles element.
    /// </summary>
    public class XAccess : XmlDocument
    {
        private readonly string m_completeFileName;

        public XAccess(string file)
        {
            m_completeFileName = file;
            if (File.Exists(file))
                Load(file);
            else
                AppendChild(CreateElement(XEsyTouchProfile.xmlProfileBalisesName));
        }

        /// <summary>
        /// The file name the document was made with, the key XAccessManager keeps it under.
        /// </summary>
        public string CompleteFileName
        {
            get { return m_completeFileName; }
        }

        public string CompletePath
        {
            get { return Path.GetFullPath(m_completeFileName); }
        }

        /// <summary>
        /// Writes the file, making its folder when needed.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CompletePath));
            Save(CompletePath);
        }
    }
}
