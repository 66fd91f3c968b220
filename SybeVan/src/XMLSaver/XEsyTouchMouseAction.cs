/*
 * Writes mouse actions into the profile XML and reads them back. Writing takes the base class's
 * common element, appends X, Y and the button as text children, then hangs it under the profile's
 * node. Reading walks the three siblings after a given node and parses them, returning null on any
 * gap or bad value. readAndConvertMouseAction wraps that read for loading a whole action list.
 */
namespace SybeVan.XMLSaver
{
    using System;
    using System.Xml;

    /// <summary>
    /// Writes and reads mouse actions: the point, as X and Y, then the button, after the common
    /// children of the action.
    /// </summary>
    class XEsyTouchMouseAction : XEsyTouchAction
    {
        #region Xml Balise name

        /// <summary>
        /// readMouseAction expects these three names in this order, so renaming or reordering them
        /// breaks files already saved.
        /// </summary>
        public static string xmlMouseAction_X = "X";
        public static string xmlMouseAction_Y = "Y";
        public static string xmlMouseAction_MouseButton = "MouseButton";
        #endregion
        #region Constructor

        public XEsyTouchMouseAction(XAccess p_XmlDocument)
            : base(p_XmlDocument)
        {
        }

        #endregion

        /// <summary>
        /// Returns false and changes nothing when the profile already has a matching action; with
        /// SaveAfterAction false the caller must call Save later.
        /// </summary>
        public bool Add(
            EsyTouchProfile esyTouchProfile,
            EsyTouchMouseAction esyTouchMouseAction,
            bool SaveAfterAction = true)
        {
            if (IsActionExist(esyTouchProfile, esyTouchMouseAction))
            {
                Console.WriteLine("Error XEsyTouchMouseAction.Add : Action ever exist (ProcessName => {0}, KeyPress => {1}, IsLongPress => {2}"
                          , esyTouchProfile.ProcessName
                          , esyTouchMouseAction.esyTouchKey
                          , esyTouchMouseAction.esyTouchKey.IsLongPress
                          );
                return false;
            }
            XmlElement xmlAction = this.makeMouseAction(esyTouchMouseAction);

            XmlNode xmlParentProf = XEsyTouchProfile.GetXmlNode(m_XAccess, esyTouchProfile);
            xmlParentProf.AppendChild(xmlAction);
            if (SaveAfterAction)
            {
                this.m_XAccess.Save();
            }
            return true;
        }

        internal XmlElement makeMouseAction(EsyTouchMouseAction esyTouchMouseAction)
        {
            XmlElement returnValue = this.makeActionElement(esyTouchMouseAction);
            // ToString writes the coordinates as plain integers, such as -5, and the button as its
            // enum name, such as Left, which are the forms int.Parse and Enum.Parse read back.
            appendValue(returnValue, xmlMouseAction_X, esyTouchMouseAction.X.ToString());
            appendValue(returnValue, xmlMouseAction_Y, esyTouchMouseAction.Y.ToString());
            appendValue(returnValue, xmlMouseAction_MouseButton, esyTouchMouseAction.MouseButton.ToString());
            return returnValue;
        }

        private void appendValue(XmlElement parent, string name, string value)
        {
            XmlElement element = m_XAccess.CreateElement(name);
            element.AppendChild(m_XAccess.CreateTextNode(value));
            parent.AppendChild(element);
        }

        /// <summary>
        /// X, Y and MouseButton must follow the node passed in, in that order; otherwise null.
        /// </summary>
        internal EsyTouchMouseAction readMouseAction(XmlNode xActionNode, EsyTouchMouseAction newEsyTouchMouseAction)
        {
            XmlNode xNode_X = xActionNode.NextSibling;
            // Each step checks the node before it, so a short run of siblings leaves the rest null
            // instead of throwing.
            XmlNode xNode_Y = xNode_X == null ? null : xNode_X.NextSibling;
            XmlNode xNode_MouseButton = xNode_Y == null ? null : xNode_Y.NextSibling;
            if (xNode_X == null || xNode_X.Name != xmlMouseAction_X
                || xNode_Y == null || xNode_Y.Name != xmlMouseAction_Y
                || xNode_MouseButton == null || xNode_MouseButton.Name != xmlMouseAction_MouseButton)
            {
                Console.WriteLine("Error XEsyTouchMouseAction.readMouseAction : X, Y, MouseButton expected after {0}", xActionNode.Name);
                return null;
            }
            // Any parse failure, including an X of 99999999999 that overflows int, ends in null
            // rather than an exception.
            try
            {
                // Fields are set one by one, so when Y fails to parse, X is already stored on the
                // passed object even though null is returned.
                newEsyTouchMouseAction.X = int.Parse(xNode_X.InnerText);
                newEsyTouchMouseAction.Y = int.Parse(xNode_Y.InnerText);
                // Enum.Parse also accepts digits, so text such as 7 passes even if no button is
                // named with that value.
                newEsyTouchMouseAction.MouseButton = (MouseButtons)Enum.Parse(typeof(MouseButtons), xNode_MouseButton.InnerText);
            }
            catch (Exception)
            {
                Console.WriteLine("Error XEsyTouchMouseAction.readMouseAction : X => {0}, Y => {1}, MouseButton => {2}",
                                  xNode_X.InnerText, xNode_Y.InnerText, xNode_MouseButton.InnerText);
                return null;
            }
            return newEsyTouchMouseAction;
        }

        internal EsyTouchActionList readAndConvertMouseAction(XmlNode xActionNode, EsyTouchActionList newEsyTouchActionList)
        {
            // The action is added whether or not the read succeeded; after a failure it keeps the
            // constructor's values plus any fields already parsed.
            EsyTouchMouseAction newEsyTouchMouseAction = new EsyTouchMouseAction(newEsyTouchActionList.Name);
            this.readMouseAction(xActionNode, newEsyTouchMouseAction);
            newEsyTouchActionList.Add(newEsyTouchMouseAction);
            return newEsyTouchActionList;
        }
    }
}
