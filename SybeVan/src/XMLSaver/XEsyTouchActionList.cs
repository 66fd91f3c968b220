/*
 * Reads and writes lists of actions as XML elements under profile nodes in the document held by an
 * XAccess. readActionList turns an EsyTouchActionList element, or a lone action element, into an
 * EsyTouchActionList and hands each child to the shared XEsyTouchAction reader.
 * makeActionListElement does the reverse, sending each action by its type code to a type-specific
 * writer. Add and Remove find the target profile and list with XPath queries built from the
 * process name, key code and long-press flag, and save the document unless told to wait. The
 * navigator and the action reader must stay bound to the same XAccess as this object.
 */
namespace SybeVan.XMLSaver
{
    using System;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.XPath;

    class XEsyTouchActionList
    {
        /// <summary>
        /// UP XPath navigator for the Xml file
        /// </summary>
        protected XPathNavigator m_Navigator;

        /// <summary>
        /// Underlying XAccess
        /// </summary>
        protected XAccess m_XAccess;

        /// <summary>
        /// Reader for single action elements; readActionList passes it child nodes, and the XAccess
        /// setter rebinds it so it reads and builds nodes in the same document as this object.
        /// </summary>
        private XEsyTouchAction m_xEsyTouchAction;
        /// <summary>
        /// Gets or sets the XML access.
        /// </summary>
        /// <value>
        /// The XML access.
        /// </value>
        public XAccess XAccess
        {
            get
            {
                return m_XAccess;
            }
            set
            {
                // Replacing the document also rebuilds the navigator and rebinds the action
                // reader; skipping either would leave them working on the previous document.
                this.m_XAccess = value;
                this.m_Navigator = this.m_XAccess.CreateNavigator();
                this.m_xEsyTouchAction.XAccess = value;

            }
        }

        #region Xml Balise name

        /// <summary>
        /// Main Balise name for asCodeEsyTouchActionList.
        /// </summary>
        public static string xmlActionListBaliseName = "EsyTouchActionList";
        /// <summary>
        ///Main Attrib for all the EsyTouchActionList.
        /// </summary>
        public static string xmlActionList_Name = "Name";
        /// <summary>
        ///Main Attrib for all the EsyTouchActionList.
        /// </summary>
        public static string xmlActionList_EsyTouchKey = "EsyTouchKey";
        /// <summary>
        ///Main Attrib for all the EsyTouchActionList.
        /// </summary>
        public static string xmlActionList_IsLongPress = "IsLongPress";
        #endregion

        #region Constructor

        public XEsyTouchActionList(XAccess p_XmlDocument)
        {
            m_XAccess = p_XmlDocument;
            m_Navigator = m_XAccess.CreateNavigator();
            m_xEsyTouchAction = new XEsyTouchAction(m_XAccess);
        }

        #endregion


        internal EsyTouchActionList readActionList(System.Xml.XmlNode xActionNodeList)
        {
            EsyTouchActionList returnActionList = null;
            // Anything other than an element, such as whitespace or a comment node, yields null.
            if (xActionNodeList.NodeType != XmlNodeType.Element)
            {
                Console.WriteLine("Error XEsyTouchActionList.readActionList : xAtionNode.NodeType => {0}", xActionNodeList.NodeType);
                return returnActionList;
            }
            // A lone action element saved directly under a profile is still accepted:
            // readAndConvertAction returns a list built from that one action.
            if (xActionNodeList.Name == XEsyTouchAction.xmlActionBaliseName)
            {

                Console.WriteLine("Info XEsyTouchActionList.readActionList : xActionNodeList.Name => {0}", xActionNodeList.Name);
                returnActionList = m_xEsyTouchAction.readAndConvertAction(xActionNodeList);
                return returnActionList;
            }
            if (xActionNodeList.Name != XEsyTouchActionList.xmlActionListBaliseName)
            {
                Console.WriteLine("Error XEsyTouchActionList.readActionList : xActionNodeList.Name => {0}", xActionNodeList.Name);
                returnActionList = null;
                return returnActionList;
            }

            // Balise XEsyTouchActionList
            XmlNamedNodeMap xActionNodeListAttrib = xActionNodeList.Attributes;
            returnActionList = new EsyTouchActionList();

            // Balise XEsyTouchActionList/Name
            XmlNode xActionNodeList_Name = xActionNodeList.FirstChild;

            // The list's first child must be the Name element that makeActionListElement writes
            // first; otherwise the whole list is dropped.
            if (xActionNodeList_Name == null || xActionNodeList_Name.NodeType != XmlNodeType.Element)
            {
                Console.WriteLine("Error XEsyTouchActionList.readActionList : xActionNodeList_Name.NodeType => {0}",
                                  xActionNodeList_Name == null ? "null" : xActionNodeList_Name.NodeType.ToString());
                returnActionList = null;
                return returnActionList;
            }

            if (xActionNodeList_Name.Name != XEsyTouchActionList.xmlActionList_Name)
            {
                Console.WriteLine("Error XEsyTouchActionList.readActionList : xActionNodeList_Name.Name => {0}",
                                  xActionNodeList_Name.Name);
                returnActionList = null;
                return returnActionList;

            }
            returnActionList.Name = xActionNodeList_Name.InnerText;

            // Attributes EsyTouchKey
            System.Xml.XmlNode xActionNodeAttrib_EsyTouchKey = xActionNodeListAttrib.GetNamedItem(XEsyTouchActionList.xmlActionList_EsyTouchKey);
            if (xActionNodeAttrib_EsyTouchKey == null)
            {
                Console.WriteLine("Error XEsyTouchActionList.readActionList : xAtionNodeAttrib_EsyTouchKey => null");
                returnActionList = null;
                return returnActionList;
            }
            string strEsyTouchKey = xActionNodeAttrib_EsyTouchKey.Value;
            // A negative, non-numeric or out-of-range key value makes uint.Parse throw, and the
            // list is dropped.
            try
            {
                returnActionList.esyTouchKey = uint.Parse(strEsyTouchKey);
            }
            catch (Exception )
            {
                Console.WriteLine("Error XEsyTouchActionList.readActionList : strEsyTouchKey => {0}",
                                  strEsyTouchKey);
                returnActionList = null;
                return returnActionList;
            }
            // Attributes IsLongPress
            System.Xml.XmlNode xActionNodeAttrib_IsLongPress = xActionNodeListAttrib.GetNamedItem(XEsyTouchActionList.xmlActionList_IsLongPress);
            // A missing IsLongPress attribute leaves null, which bool.Parse rejects, so this
            // attribute is required too; parsing ignores case. The flag is set on the key assigned
            // just above, so this step must follow the EsyTouchKey parse.
            string strIsLongPress = xActionNodeAttrib_IsLongPress == null ? null : xActionNodeAttrib_IsLongPress.Value;
            try
            {
                returnActionList.esyTouchKey.IsLongPress = bool.Parse(strIsLongPress);
            }
            catch (Exception )
            {
                Console.WriteLine("Error XEsyTouchActionList.readActionList : strIsLongPress => {0}",
                                  strIsLongPress);
                returnActionList = null;
                return returnActionList;
            }


            // The walk starts at the Name element itself rather than its next sibling, so
            // readAction also sees it; every node for which readAction returns null is skipped
            // instead of failing the list.
            for (XmlNode xActionNode = xActionNodeList_Name; xActionNode != null; xActionNode = xActionNode.NextSibling)
            {
                EsyTouchAction esyTouchAction = m_xEsyTouchAction.readAction(xActionNode);
                if (esyTouchAction != null)
                {
                    returnActionList.Add(esyTouchAction);
                }


            }

            return returnActionList;
        }

        /// <summary>
        /// Refuses a list whose key and long-press flag already exist in the profile. With
        /// SaveAfterAction false the change stays in memory only, so a caller can batch several
        /// edits before one Save.
        /// </summary>
        public bool Add(
            EsyTouchProfile esyTouchProfile,
            EsyTouchActionList esyTouchActionList,
            bool SaveAfterAction = true)
        {

            if (IsActionListExist(esyTouchProfile, esyTouchActionList))
            {

                Console.WriteLine("Error XEsyTouchActionList.Add : ActionList ever exist (ProcessName => {0}, KeyPress => {1}, IsLongPress => {2}"
                          , esyTouchProfile.ProcessName
                          , esyTouchActionList.esyTouchKey
                          , esyTouchActionList.esyTouchKey.IsLongPress
                          );

                return false;
            }
            // make the xmlNode
            XmlElement xmlAction = this.makeActionListElement(esyTouchActionList);


            // Add node to the selected profile
            XmlNode xmlParentProf = XEsyTouchProfile.GetXmlNode(m_XAccess, esyTouchProfile);
            xmlParentProf.AppendChild(xmlAction);
            //if we save after this action
            if (SaveAfterAction)
            {
                this.m_XAccess.Save();
            }
            return true;
        }
        /// <summary>
        /// Writes the layout readActionList expects: EsyTouchKey and IsLongPress attributes, then
        /// Name as the first child, then one child per action in list order. bool.ToString writes
        /// the flag as True or False, the exact text that GetXmlNode and Remove compare against.
        /// </summary>
        internal XmlElement makeActionListElement(EsyTouchActionList esyTouchActionList)
        {
            XmlElement returnValue = m_XAccess.CreateElement("EsyTouchActionList");
            // attrib
            returnValue.SetAttribute("EsyTouchKey", esyTouchActionList.esyTouchKey.EsyTouchkey.ToString());
            returnValue.SetAttribute("IsLongPress", esyTouchActionList.esyTouchKey.IsLongPress.ToString());
            //Name
            XmlElement xmlName = m_XAccess.CreateElement("Name");
            XmlText xText = m_XAccess.CreateTextNode(esyTouchActionList.Name);
            xmlName.AppendChild(xText);

            returnValue.AppendChild(xmlName);

            // Each action is matched against four type codes, and the matching writer builds its
            // element in this same document.
            XmlElement xmlAction = null;
            foreach (EsyTouchAction esyTouchAction in esyTouchActionList)
            {
                xmlAction = null;
                if (esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchKeyBoardAction)
                {
                    EsyTouchKeyBoardAction action = esyTouchAction as EsyTouchKeyBoardAction;
                    XEsyTouchKeyBoardAction xEsyTouchKeyBoardAction = new XEsyTouchKeyBoardAction(m_XAccess);
                    xmlAction = xEsyTouchKeyBoardAction.makeKeyBoardAction(action);

                }
                if (esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchMouseAction)
                {
                    EsyTouchMouseAction action = esyTouchAction as EsyTouchMouseAction;
                    XEsyTouchMouseAction xEsyTouchMouseAction = new XEsyTouchMouseAction(m_XAccess);
                    xmlAction = xEsyTouchMouseAction.makeMouseAction(action);

                }
                if (esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchLoadFileAction)
                {
                    EsyTouchLoadFileAction action = esyTouchAction as EsyTouchLoadFileAction;
                    XEsyTouchLoadFileAction xEsyTouchLoadFileAction = new XEsyTouchLoadFileAction(m_XAccess);
                    xmlAction = xEsyTouchLoadFileAction.makeLoadFileAction(action);

                }
                if (esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchPauseAction)
                {
                    EsyTouchPauseAction action = esyTouchAction as EsyTouchPauseAction;
                    XEsyTouchPauseAction xEsyTouchPauseAction = new XEsyTouchPauseAction(m_XAccess);
                    xmlAction = xEsyTouchPauseAction.makePauseAction(action);
                }





                // An action of any other type leaves xmlAction null, and the whole list element is
                // abandoned, so no partial list is returned.
                if (xmlAction == null)
                {
                    return null;
                }
                returnValue.AppendChild(xmlAction);
            }

            return returnValue;
        }

        protected bool IsActionListExist(EsyTouchProfile esyTouchProfile, EsyTouchActionList esyTouchAction)
        {

            // A list counts as existing when an element under the profile has the same key code
            // and long-press flag; names and actions are not compared.
            XmlNode xmlActionList = this.GetXmlNode(esyTouchProfile, esyTouchAction);
            return (xmlActionList != null);
        }

        protected XmlNode GetXmlNode(EsyTouchProfile esyTouchProfile, EsyTouchActionList esyTouchAction)
        {

            XmlElement xRoot = m_XAccess.DocumentElement;

            // The process name goes through ToXPathLiteral, so quotes in it cannot end the literal
            // early.
            string queryParentProfile = "/Profiles/Profile[@ProcessName = " + ToXPathLiteral(esyTouchProfile.ProcessName) + "]";

            // For process notepad, key 65 and no long press this gives
            // /Profiles/Profile[@ProcessName = 'notepad']/EsyTouchActionList[@EsyTouchKey=65 and
            // @IsLongPress='False']. The key is unquoted, so XPath compares it as a number; the
            // flag is quoted and compared as text, so its casing must match what
            // makeActionListElement wrote.
            string queryActionToDelete = queryParentProfile + "/" + XEsyTouchActionList.xmlActionListBaliseName
                + "[@" + XEsyTouchActionList.xmlActionList_EsyTouchKey + "=" + esyTouchAction.esyTouchKey.EsyTouchkey.ToString() + " and " +
                "@" + XEsyTouchActionList.xmlActionList_IsLongPress + "='" + esyTouchAction.esyTouchKey.IsLongPress.ToString() + "']";
            Console.WriteLine("Info XEsyTouchActionList.GetXmlNode : queryActionToDelelte => {0}", queryActionToDelete);
            // The path is absolute, so it is evaluated from the document root; only the first
            // match in document order is returned.
            return xRoot.SelectSingleNode(queryActionToDelete);
        }

        public bool Remove(
            EsyTouchProfile esyTouchProfile,
            EsyTouchActionList esyTouchActionList,
            bool SaveAfterAction = true)
        {

            // get the node of the parent profile
            XmlElement xRoot = m_XAccess.DocumentElement;

            string queryParentProfile = "/Profiles/Profile[@ProcessName = " + ToXPathLiteral(esyTouchProfile.ProcessName) + "]";
            Console.WriteLine("Info XEsyTouchActionList.Remove : queryParentProfile => {0}", queryParentProfile);
            // A missing profile ends the removal with false before any action query runs.
            XmlNode xmlParentProf = xRoot.SelectSingleNode(queryParentProfile);
            if (xmlParentProf == null)
            {
                Console.WriteLine("XEsyTouchActionList.Remove : Profile Not find => (Name : {0}, ProcessName : {1})"
                        , esyTouchProfile.Name
                        , esyTouchProfile.ProcessName
                        );
                return false;
            }

            // get the node of the Action
            string queryActionToDelete = queryParentProfile + "/" + XEsyTouchActionList.xmlActionListBaliseName
                + "[@" + XEsyTouchActionList.xmlActionList_EsyTouchKey + "=" + esyTouchActionList.esyTouchKey.EsyTouchkey.ToString() + " and " +
                "@" + XEsyTouchActionList.xmlActionList_IsLongPress + "='" + esyTouchActionList.esyTouchKey.IsLongPress.ToString() + "']";
            Console.WriteLine("Info XEsyTouchAction.Remove : queryActionToDelelte => {0}", queryActionToDelete);
            XmlNode xmlActionList = xRoot.SelectSingleNode(queryActionToDelete);
            // The fallback looks for a single EsyTouchAction element with the same key attributes,
            // the form that readActionList also accepts.
            if (xmlActionList == null)
            {
                Console.WriteLine("Error XEsyTouchActionList.Remove : Action Not find => (Name : {0}, EsyTouchKeyPress : {1})"
                       , esyTouchActionList.Name
                       , esyTouchActionList.esyTouchKey
                       );
                // retry with a single action node

                queryActionToDelete = queryParentProfile + "/EsyTouchAction"
                + "[@" + XEsyTouchActionList.xmlActionList_EsyTouchKey + "=" + esyTouchActionList.esyTouchKey.EsyTouchkey.ToString() + " and " +
                "@" + XEsyTouchActionList.xmlActionList_IsLongPress + "='" + esyTouchActionList.esyTouchKey.IsLongPress.ToString() + "']";
                Console.WriteLine("Info XEsyTouchAction.Remove : queryActionToDelelte => {0}", queryActionToDelete);
                xmlActionList = xRoot.SelectSingleNode(queryActionToDelete);
                if (xmlActionList == null)
                {
                    Console.WriteLine("Error XEsyTouchActionList.Remove : Action Not find => (Name : {0}, EsyTouchKeyPress : {1})"
                       , esyTouchActionList.Name
                       , esyTouchActionList.esyTouchKey
                       );
                    return false;
                }
            }
            //delete Action
            xmlParentProf.RemoveChild(xmlActionList);
            // Removal changes only the in-memory document; it reaches storage only through this
            // Save, so a caller passing false must save later.
            if (SaveAfterAction)
            {
                this.m_XAccess.Save();
            }
            return true;
        }

        /// <summary>
        /// Builds an XPath string literal holding the given value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The XPath literal.</returns>
        private static string ToXPathLiteral(string value)
        {
            // A null value is queried as the empty string.
            if (value == null)
            {
                return "''";
            }
            // XPath 1.0 literals have no escape character, so the value is wrapped in whichever
            // quote it does not contain.
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            // A value holding both quote kinds is split at each apostrophe and rejoined with
            // concat: It's "x" becomes concat('It',"'",'s "x"').
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
    }
}
