/*
 * Writes load-file actions into the profile XML and reads them back. Writing builds the element
 * shared by all actions through the base class, adds one child holding the full path, and appends
 * it under the profile's node in the document held by m_XAccess. Reading is positional: the path
 * is taken from the sibling after the node it is given.
 */
namespace SybeVan.XMLSaver
{
    using System;
    using System.Xml;

    /// <summary>
    /// Writes and reads load-file actions: the path of the file after the common children of the
    /// action.
    /// </summary>
    class XEsyTouchLoadFileAction : XEsyTouchAction
    {
        #region Xml Balise name

        /// <summary>
        /// Both writing and reading use this spelling, so changing it would leave files already
        /// saved unreadable by readLoadFileAction.
        /// </summary>
        public static string xmlLoadFileAction_CompletePathFile = "ComplitePathFile";
        #endregion
        #region Constructor

        public XEsyTouchLoadFileAction(XAccess p_XmlDocument)
            : base(p_XmlDocument)
        {
        }

        #endregion

        /// <summary>
        /// Returns false and writes nothing when the profile already has an action matching this
        /// one; pass SaveAfterAction as false to add several and save once.
        /// </summary>
        public bool Add(
            EsyTouchProfile esyTouchProfile,
            EsyTouchLoadFileAction esyTouchLoadFileAction,
            bool SaveAfterAction = true)
        {
            if (IsActionExist(esyTouchProfile, esyTouchLoadFileAction))
            {
                Console.WriteLine("Error XEsyTouchLoadFileAction.Add : Action ever exist (ProcessName => {0}, KeyPress => {1}, IsLongPress => {2}"
                          , esyTouchProfile.ProcessName
                          , esyTouchLoadFileAction.esyTouchKey
                          , esyTouchLoadFileAction.esyTouchKey.IsLongPress
                          );
                return false;
            }
            XmlElement xmlAction = this.makeLoadFileAction(esyTouchLoadFileAction);

            XmlNode xmlParentProf = XEsyTouchProfile.GetXmlNode(m_XAccess, esyTouchProfile);
            xmlParentProf.AppendChild(xmlAction);
            if (SaveAfterAction)
            {
                this.m_XAccess.Save();
            }
            return true;
        }

        internal XmlElement makeLoadFileAction(EsyTouchLoadFileAction esyTouchLoadFileAction)
        {
            XmlElement returnValue = this.makeActionElement(esyTouchLoadFileAction);

            // The path is stored as element text, so characters special to XML are escaped on save
            // and come back unescaped through InnerText.
            XmlElement xmlPath = m_XAccess.CreateElement(xmlLoadFileAction_CompletePathFile);
            xmlPath.AppendChild(m_XAccess.CreateTextNode(esyTouchLoadFileAction.CompletePathFile));
            returnValue.AppendChild(xmlPath);
            return returnValue;
        }

        /// <summary>
        /// CompletePathFile must be the sibling right after the node passed in; otherwise null.
        /// </summary>
        internal EsyTouchLoadFileAction readLoadFileAction(XmlNode xActionNode, EsyTouchLoadFileAction newEsyTouchLoadFileAction)
        {
            XmlNode xNode_Path = xActionNode.NextSibling;
            if (xNode_Path == null || xNode_Path.Name != xmlLoadFileAction_CompletePathFile)
            {
                Console.WriteLine("Error XEsyTouchLoadFileAction.readLoadFileAction : ComplitePathFile expected after {0}", xActionNode.Name);
                return null;
            }
            newEsyTouchLoadFileAction.CompletePathFile = xNode_Path.InnerText;
            return newEsyTouchLoadFileAction;
        }

        internal EsyTouchActionList readAndConvertLoadFileAction(XmlNode xActionNode, EsyTouchActionList newEsyTouchActionList)
        {
            // The action joins the list whether or not the path was read; when the path node is
            // missing it carries only the list's name.
            EsyTouchLoadFileAction newEsyTouchLoadFileAction = new EsyTouchLoadFileAction(newEsyTouchActionList.Name);
            this.readLoadFileAction(xActionNode, newEsyTouchLoadFileAction);
            newEsyTouchActionList.Add(newEsyTouchLoadFileAction);
            return newEsyTouchActionList;
        }
    }
}
