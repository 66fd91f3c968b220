/*
 * Saves pause actions as XML and reads them back: makePauseAction extends the base action element
 * with a Timeout child holding the pause as a tick count, and readPauseAction parses that child
 * back into an EsyTouchPauseAction. Add appends such an element under a profile node and refuses
 * duplicates, while readAndConvertPauseAction turns one pause node into a list with that single
 * action.
 */
namespace SybeVan.XMLSaver
{
    using System;
    using System.Xml;

    class XEsyTouchPauseAction : XEsyTouchAction
    {
        #region Xml Balise name

        /// <summary>
        ///Main Attrib for all the PauseAction.
        /// </summary>
        public static string xmlPauseAction_Timeout = "Timeout";
        #endregion
        #region Constructor

        public XEsyTouchPauseAction(XAccess p_XmlDocument)
            : base(p_XmlDocument)
        {
        }

        #endregion

        public bool Add(
            EsyTouchProfile esyTouchProfile,
            EsyTouchPauseAction esyTouchPauseAction,
            bool SaveAfterAction = true)
        {

            // Duplicates are judged by the base IsActionExist from the profile and this action's
            // key; a duplicate is refused with false and the document is not changed.
            if (IsActionExist(esyTouchProfile, esyTouchPauseAction))
            {

                Console.WriteLine("Error esyTouchPauseAction.Add : Action ever exist (ProcessName => {0}, KeyPress => {1}, IsLongPress => {2}"
                          , esyTouchProfile.ProcessName
                          , esyTouchPauseAction.esyTouchKey
                          , esyTouchPauseAction.esyTouchKey.IsLongPress
                          );

                return false;
            }
            // make the xmlNode
            XmlElement xmlAction = this.makePauseAction(esyTouchPauseAction);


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

        internal XmlElement makePauseAction(EsyTouchPauseAction esyTouchPauseAction)
        {
            // The base element carries the shared action fields; AppendChild puts Timeout after
            // them, which is where readPauseAction looks for it.
            XmlElement returnValue = this.makeActionElement(esyTouchPauseAction);

            XmlElement xmlDelay = m_XAccess.CreateElement(XEsyTouchPauseAction.xmlPauseAction_Timeout);
            // The pause is stored as a tick count of 100 nanoseconds each, so a 1.5 second pause
            // is written as 15000000.
            XmlText xmlDelay_Value = m_XAccess.CreateTextNode(esyTouchPauseAction.Timeout.Ticks.ToString());
            xmlDelay.AppendChild(xmlDelay_Value);

            returnValue.AppendChild(xmlDelay);
            return returnValue;


        }
        /// <summary>
        /// xActionNode is the element just before Timeout; the object passed in is filled and
        /// returned, and null is returned on any failure.
        /// </summary>
        internal EsyTouchPauseAction readPauseAction(XmlNode xActionNode, EsyTouchPauseAction newEsyTouchPauseAction)
        {
            //Delay
            XmlNode xPauseActionNode_Timeout = xActionNode.NextSibling;
            if (xPauseActionNode_Timeout.NodeType != XmlNodeType.Element)
            {
                Console.WriteLine("Error XEsyTouchLoadFileAction.readPauseAction : xPauseAcctionNode_Timeout.NodeType => {0}",
                                  xPauseActionNode_Timeout.NodeType);
                newEsyTouchPauseAction = null;
                return newEsyTouchPauseAction;
            }
            if (xPauseActionNode_Timeout.Name != XEsyTouchPauseAction.xmlPauseAction_Timeout)
            {
                Console.WriteLine("Error XEsyTouchLoadFileAction.readPauseAction : xPauseAcctionNode_Timeout.Name => {0}",
                                  xPauseActionNode_Timeout.Name);
                newEsyTouchPauseAction = null;
                return newEsyTouchPauseAction;
            }
            // An empty value only logs a warning here; long.Parse then throws on it and the catch
            // below rejects the action.
            if (xPauseActionNode_Timeout.InnerText == string.Empty)
            {
                Console.WriteLine("Warning XEsyTouchLoadFileAction.readPauseAction : xPauseAcctionNode_Timeout.InnerText => {0}",
                                  xPauseActionNode_Timeout.InnerText);

            }
            string strTimeout = xPauseActionNode_Timeout.InnerText;
            long timeoutTicks = 0;
            try
            {
                timeoutTicks = long.Parse(strTimeout);
                // A negative tick count is sent into the same catch as unparsable text, so both
                // reject the action; the log then shows the negative value, or 0 when parsing
                // failed.
                if (timeoutTicks < 0)
                {
                    throw new Exception();
                }
            }

            catch (Exception)
            {
                Console.WriteLine("Error XEsyTouchPauseAction.readPauseAction : doubleTimeout => {0}",
                                  timeoutTicks);
                newEsyTouchPauseAction = null;
                return newEsyTouchPauseAction;
            }

            newEsyTouchPauseAction.Timeout = TimeSpan.FromTicks(timeoutTicks);
            return newEsyTouchPauseAction;
        }
        internal EsyTouchActionList readAndConvertPauseAction(XmlNode xActionNode, EsyTouchActionList newEsyTouchActionList)
        {

            // new action
            EsyTouchPauseAction newEsyTouchPauseAction = new EsyTouchPauseAction(newEsyTouchActionList.Name);
            // A pause that cannot be read gives up the whole list.
            if (this.readPauseAction(xActionNode, newEsyTouchPauseAction) == null) return null;
            // On success the list gains this one pause and the same list instance is returned.
            newEsyTouchActionList.Add(newEsyTouchPauseAction);
            return newEsyTouchActionList;
        }

    }
}
