/*
 * Saves the keyboard actions of a profile into the XML held by an XAccess, and reads them back.
 * Add refuses a duplicate, builds the element with makeKeyBoardAction, appends it under the
 * profile node found by XEsyTouchProfile.GetXmlNode, and can save at once. The element holds the
 * base action part, then a lstEvent list of KeysSequence nodes, then a sequenceTime value; each
 * KeysSequence holds a PressKeysDuring value followed by Keys values. readKeyBoardAction rebuilds
 * all sequences into one given action, while readAndConvertKeyBoardAction turns each sequence into
 * its own action inside an action list. Both readers start from the node just before lstEvent, log
 * malformed parts to the console and skip them instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace SybeVan.XMLSaver
{
    /// <summary>
    /// Every node is created through m_XAccess, the document given to the base constructor, so the
    /// elements built here can be appended into that same document.
    /// </summary>
    class XEsyTouchKeyBoardAction : XEsyTouchAction
    {
        #region Attributes

        /// <summary>
        /// Le noeud qui définit le tableau d'évenements
        /// </summary>
        public static String xmlKeyBoardAction_lstEvent = "lstEvent";

        /// <summary>
        /// le noeud d'une sequence de touche et du temps de
        /// pression du clavier
        /// </summary>
        public static String xmlKeyBoardAction_KeysSequence = "KeysSequence";

        /// <summary>
        /// Le noeud touche du clavier
        /// </summary>
        public static String xmlKeyBoardAction_Keys = "Keys";

        /// <summary>
        /// le noeud du temps de pression de la sequence
        /// de touche du clavier
        /// </summary>
        public static String xmlKeyBoardAction_PressKeysDuring = "PressKeysDuring";

        #endregion #Attributes

        #region Constructors

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="p_XmlDocument">
        ///  XDocument de l'XML
        /// </param>
        public XEsyTouchKeyBoardAction(XAccess p_XmlDocument) : base(p_XmlDocument) { }

        #endregion #Constructors

        #region Create

        /// <summary>
        /// Ajout de l'action d'un EsyTouchProfile à l'XAccess
        /// </summary>
        /// <param name="esyTouchProfile">
        ///  Le profil
        /// </param>
        /// <param name="esyTouchKeyBoardAction">
        ///  L'EsyTouchKeyBoardAction à ajouter
        /// </param>
        /// <param name="SaveAfterAction">
        ///  Indique si le nouveau EsyTouchKeyBoardAction doit être sauvegarder
        ///  immédiatement
        /// </param>
        /// <returns>Succès de l'opération</returns>
        public Boolean Add(EsyTouchProfile esyTouchProfile,
                           EsyTouchKeyBoardAction esyTouchKeyBoardAction,
                           Boolean SaveAfterAction = true)
        {
            // A duplicate is refused before anything is built, so on a false return the document
            // is unchanged and nothing is saved.
            if (IsActionExist(esyTouchProfile, esyTouchKeyBoardAction))
            {
                Console.WriteLine(
                    "Error XEsyTouchKeyBoardAction.Add : Action ever exist (ProcessName " +
                    "=> {0}, KeyPress => {1}, IsLongPress => {2}",
                    esyTouchProfile.ProcessName,
                    esyTouchKeyBoardAction.esyTouchKey,
                    esyTouchKeyBoardAction.esyTouchKey.IsLongPress);
                return false;
            }

            // The element is built in full before it is attached, then appended as the last child
            // of the profile's node, so actions stay in the order they were added.
            XmlElement xKeyBoardActionElement;
            xKeyBoardActionElement = makeKeyBoardAction(esyTouchKeyBoardAction);
            XmlNode xActionNode = XEsyTouchProfile.GetXmlNode(m_XAccess, esyTouchProfile);
            xActionNode.AppendChild(xKeyBoardActionElement);

            // With SaveAfterAction false the change lives only in memory until a later
            // m_XAccess.Save call, which lets a caller add several actions and write once.
            if (SaveAfterAction)
            {
                m_XAccess.Save();
            }

            return true;
        }

        /// <summary>
        /// Génération d'un noeud d'action clavier
        /// </summary>
        /// <param name="esyTouchKeyBoardAction">
        ///  EsyTouchKeyBoardAction à implémenter
        /// </param>
        /// <returns>Un noeud d'action clavier</returns>
        internal XmlElement makeKeyBoardAction(EsyTouchKeyBoardAction esyTouchKeyBoardAction)
        {
            // Starts from the common element returned by makeActionElement; lstEvent and then
            // sequenceTime are appended after its existing content, in that order.
            XmlElement xKeyBoardAction = makeActionElement(esyTouchKeyBoardAction);
            // The names lstEvent, KeysSequence and Keys are written here as literals, while the
            // readers compare against the static fields, so the literals and the fields must keep
            // the same values or saved files will not read back.
            XmlElement xKeyBoardActionNode_lstEvent = m_XAccess.CreateElement("lstEvent");
            // One KeysConverter serves all keys; the readers parse with
            // KeysConverter.ConvertFromString, so key text must stay in this converter's format.
            KeysConverter keysConvertor = new KeysConverter();
            foreach (KeysSequence keysSequence in esyTouchKeyBoardAction.lstEvent)
            {
                XmlElement xKeyBoardActionNode_xKeysSequence = m_XAccess.CreateElement("KeysSequence");
                // PressKeysDuring is written as the first child of each KeysSequence, before any
                // Keys; the readers take FirstChild as the duration and its following siblings as
                // keys, so this order must hold.
                XmlElement xKeyBoardActionNode_xPressKeysDuring = m_XAccess.CreateElement(xmlKeyBoardAction_PressKeysDuring);
                XmlText xKeyBoardActionNode_PressKeysDuringValue = m_XAccess.CreateTextNode(keysSequence.PressKeysDuring.ToString());
                xKeyBoardActionNode_xPressKeysDuring.AppendChild(xKeyBoardActionNode_PressKeysDuringValue);
                xKeyBoardActionNode_xKeysSequence.AppendChild(xKeyBoardActionNode_xPressKeysDuring);

                // Each key becomes its own Keys element in list order: a sequence with two keys
                // and duration 200 gives a KeysSequence holding a PressKeysDuring of 200 and then
                // two Keys children. A sequence with no keys is still written, with just its
                // duration.
                foreach (Keys key in keysSequence.lstKeys)
                {
                    XmlElement xKeyBoardActionNode_xKey = m_XAccess.CreateElement("Keys");
                    XmlText xKeyBoardActionNode_xKeyValue = m_XAccess.CreateTextNode(keysConvertor.ConvertToString(key));
                    xKeyBoardActionNode_xKey.AppendChild(xKeyBoardActionNode_xKeyValue);
                    xKeyBoardActionNode_xKeysSequence.AppendChild(xKeyBoardActionNode_xKey);
                }
                xKeyBoardActionNode_lstEvent.AppendChild(xKeyBoardActionNode_xKeysSequence);
            }

            xKeyBoardAction.AppendChild(xKeyBoardActionNode_lstEvent);
            // sequenceTime comes last, written through ToString; neither reader in this class
            // looks at it, both stop at the children of lstEvent.
            XmlElement xKeyBoardActionNode_sequenceTime = m_XAccess.CreateElement("sequenceTime");
            {
                XmlText xKeyBoardActionNode_sequenceTimeValue = m_XAccess.CreateTextNode(esyTouchKeyBoardAction.sequenceTime.ToString());
                xKeyBoardActionNode_sequenceTime.AppendChild(xKeyBoardActionNode_sequenceTimeValue);
                xKeyBoardAction.AppendChild(xKeyBoardActionNode_sequenceTime);
                return xKeyBoardAction;
            }
        }

        /// <summary>
        /// Implémentation d'un EsyTouchKeyBoardAction avec un XmlNode d'action
        /// </summary>
        /// <param name="xActionNode">
        ///  Implémentation à partir d'un noeud d'action de l'XAccess
        /// </param>
        /// <param name="newEsyTouchKeyBoardAction">
        ///  récupération d'un EsyTouchKeyBoardAction dejà instancié
        /// </param>
        /// <returns>L'etata de l'EsyTouchKeyBoardAction après implémentation</returns>
        internal EsyTouchKeyBoardAction readKeyBoardAction(XmlNode xActionNode,EsyTouchKeyBoardAction newEsyTouchKeyBoardAction)
        {
            // xActionNode must be the node directly before lstEvent, since lstEvent is taken as
            // its next sibling rather than searched for by name.
            XmlNode xKeyBoardActionNode_lstEvent = xActionNode.NextSibling;
            if (xKeyBoardActionNode_lstEvent.NodeType != XmlNodeType.Element)
            {
                Console.WriteLine(
                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_lstEvent.NodeType => {0}",
                    xKeyBoardActionNode_lstEvent.NodeType);
                // Setting the parameter to null does not touch the caller's instance; the caller
                // sees the failure only through the null return.
                newEsyTouchKeyBoardAction = null;
                return newEsyTouchKeyBoardAction;
            }
            if (xKeyBoardActionNode_lstEvent.Name != xmlKeyBoardAction_lstEvent)
            {
                Console.WriteLine(
                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_lstEvent.Name => {0}",
                    xKeyBoardActionNode_lstEvent.Name);
                newEsyTouchKeyBoardAction = null;  
                return newEsyTouchKeyBoardAction;
            }
            // An lstEvent with no children is not an error: the action comes back with no sequence
            // added.
            if (xKeyBoardActionNode_lstEvent.HasChildNodes)
            {
                KeysConverter keysConvertor =new KeysConverter();
                // Each child of lstEvent is read as one sequence; a sequence that fails a check is
                // skipped and the loop moves on to the next sibling, so one bad entry does not
                // drop the others.
                for (XmlNode xKeyBoardActionNode_KeysSequence = xKeyBoardActionNode_lstEvent.FirstChild;
                     xKeyBoardActionNode_KeysSequence != null;
                     xKeyBoardActionNode_KeysSequence = xKeyBoardActionNode_KeysSequence.NextSibling)
                {
                    // The first child must be the PressKeysDuring element; a text or comment node
                    // placed before it fails the type check and the whole sequence is skipped.
                    XmlNode xKeyBoardActionNode_xPressKeysDuring = xKeyBoardActionNode_KeysSequence.FirstChild;
                    if (xKeyBoardActionNode_xPressKeysDuring.NodeType != XmlNodeType.Element)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_xPressKeysDuring.NodeType => {0}",
                            xKeyBoardActionNode_xPressKeysDuring.NodeType);
                        continue;
                    }
                    if (xKeyBoardActionNode_xPressKeysDuring.Name != xmlKeyBoardAction_PressKeysDuring)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_xPressKeysDuring.Name => {0}",
                            xKeyBoardActionNode_xPressKeysDuring.Name);
                        continue;
                    }
                    String strPressKeysDuring = xKeyBoardActionNode_xPressKeysDuring.InnerText;
                    int pressKeysDuring;
                    try
                    {
                        // A sequence whose duration is not a valid integer, for example "1.5" or
                        // empty, is skipped whole with its keys.
                        pressKeysDuring = int.Parse(strPressKeysDuring);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error XEsyTouchKeyBoardAction.readKeyBoardAction : strPressKeysDuring => {0}, ex.Message = {1}",
                                          strPressKeysDuring,
                                          ex.Message);
                        continue;
                    }

                    List<Keys> keysKeysSequence = new List<Keys>();
                    // The sequence node itself is checked only after its duration was parsed; if
                    // it is not an element named KeysSequence the list is set to null and no
                    // sequence is added.
                    if (xKeyBoardActionNode_KeysSequence.NodeType != XmlNodeType.Element)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_KeySequence.NodeType => {0}",
                            xKeyBoardActionNode_KeysSequence.NodeType);
                        keysKeysSequence = null;
                    }
                    else if (xKeyBoardActionNode_KeysSequence.Name != xmlKeyBoardAction_KeysSequence)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_KeySequence.Name => {0}",
                            xKeyBoardActionNode_KeysSequence.Name);
                        keysKeysSequence = null;
                    }
                    else if (!xKeyBoardActionNode_KeysSequence.HasChildNodes)
                    {
                        xKeyBoardActionNode_KeysSequence = xKeyBoardActionNode_lstEvent.NextSibling;
                        keysKeysSequence = null;
                    }
                    else
                    {
                        // Keys are read from the siblings after PressKeysDuring; nodes of another
                        // type or name are logged and passed over without ending the loop.
                        for (XmlNode xKeyBoardActionNode_Keys = xKeyBoardActionNode_xPressKeysDuring.NextSibling;
                             xKeyBoardActionNode_Keys != null;
                             xKeyBoardActionNode_Keys = xKeyBoardActionNode_Keys.NextSibling)
                        {
                            if (xKeyBoardActionNode_Keys.NodeType != XmlNodeType.Element)
                            {
                                Console.WriteLine(
                                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_Keys.NodeType => {0}",
                                    xKeyBoardActionNode_Keys.NodeType);
                            }
                            else if (xKeyBoardActionNode_Keys.Name != xmlKeyBoardAction_Keys)
                            {
                                Console.WriteLine(
                                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_Keys.Name => {0}",
                                    xKeyBoardActionNode_Keys.Name);
                            }
                            else
                            {
                                String strKeys = xKeyBoardActionNode_Keys.InnerText;
                                Keys keys;
                                try
                                {
                                    // ConvertFromString returns an object that is cast back to
                                    // Keys; text it cannot convert throws, and only that key is
                                    // dropped while the rest of the sequence is kept.
                                    keys = (Keys)keysConvertor.ConvertFromString(strKeys);
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(
                                        "Error XEsyTouchKeyBoardAction.readKeyBoardAction : strKeys => {0}, ex.Message = {1}",
                                        strKeys,
                                        ex.Message);
                                    continue;
                                }
                                keysKeysSequence.Add(keys);
                            }
                        }
                        {
                            // The sequence is added even if no key could be read, so a
                            // KeysSequence with an empty key list but a valid duration is kept. It
                            // goes into the caller's instance, whose lstEvent must already exist.
                            KeysSequence newKeySequence = new KeysSequence(keysKeysSequence, pressKeysDuring);
                            newEsyTouchKeyBoardAction.lstEvent.Add(newKeySequence);
                        }
                    }
                }
            }
            // Returns the same instance that was passed in, now holding one sequence per
            // KeysSequence element that passed the checks.
            return newEsyTouchKeyBoardAction;
        }


        /// <summary>
        /// Implémentation d'une EsyTouchActionList (en mode 'Action Associé')
        ///  avec un XmlNode d'action
        /// </summary>
        /// <param name="xActionNode">
        ///  Implémentation à partir d'un noeud d'action de l'XAccess
        /// </param>
        /// <returns>La nouvelle origine de l'EsyTouchActionList</returns>
        internal EsyTouchActionList readAndConvertKeyBoardAction(XmlNode xActionNode,
            EsyTouchActionList newEsyTouchActionList)
        {
            // Same walk as readKeyBoardAction, but when the lstEvent checks fail the list is
            // returned unchanged rather than null.
            XmlNode xKeyBoardActionNode_lstEvent = xActionNode.NextSibling;
            if (xKeyBoardActionNode_lstEvent.NodeType != XmlNodeType.Element)
            {
                Console.WriteLine(
                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_lstEvent.NodeType => {0}",
                    xKeyBoardActionNode_lstEvent.NodeType);
                return newEsyTouchActionList;
            }
            if (xKeyBoardActionNode_lstEvent.Name != xmlKeyBoardAction_lstEvent)
            {
                Console.WriteLine(
                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_lstEvent.Name => {0}",
                    xKeyBoardActionNode_lstEvent.Name);
                return newEsyTouchActionList;
            }
            if (xKeyBoardActionNode_lstEvent.HasChildNodes)
            {
                KeysConverter keysConvertor = new KeysConverter();
                // Unlike readKeyBoardAction, every valid sequence becomes a separate action: an
                // lstEvent with three readable sequences appends three actions to the list, each
                // holding one sequence.
                for (XmlNode xKeyBoardActionNode_KeysSequence = xKeyBoardActionNode_lstEvent.FirstChild;
                     xKeyBoardActionNode_KeysSequence != null;
                     xKeyBoardActionNode_KeysSequence = xKeyBoardActionNode_KeysSequence.NextSibling)
                {
                    // The same checks as in readKeyBoardAction apply: the first child must be a
                    // PressKeysDuring element with an integer value, or the sequence is skipped.
                    XmlNode xKeyBoardActionNode_xPressKeysDuring = xKeyBoardActionNode_KeysSequence.FirstChild;
                    if (xKeyBoardActionNode_xPressKeysDuring.NodeType != XmlNodeType.Element)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_xPressKeysDuring.NodeType => {0}",
                            xKeyBoardActionNode_xPressKeysDuring.NodeType);
                        continue;
                    }
                    if (xKeyBoardActionNode_xPressKeysDuring.Name != xmlKeyBoardAction_PressKeysDuring)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_xPressKeysDuring.Name => {0}",
                            xKeyBoardActionNode_xPressKeysDuring.Name);
                        continue;
                    }
                    String strPressKeysDuring = xKeyBoardActionNode_xPressKeysDuring.InnerText;
                    int pressKeysDuring;
                    try
                    {
                        // A bad duration drops the whole sequence.
                        pressKeysDuring = int.Parse(strPressKeysDuring);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error XEsyTouchKeyBoardAction.readKeyBoardAction : strPressKeysDuring => {0}, ex.Message = {1}",
                                          strPressKeysDuring,
                                          ex.Message);
                        continue;
                    }

                    List<Keys> keysKeysSequence = new List<Keys>();
                    if (xKeyBoardActionNode_KeysSequence.NodeType != XmlNodeType.Element)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_KeySequence.NodeType => {0}",
                            xKeyBoardActionNode_KeysSequence.NodeType);
                        keysKeysSequence = null;
                    }
                    else if (xKeyBoardActionNode_KeysSequence.Name != xmlKeyBoardAction_KeysSequence)
                    {
                        Console.WriteLine(
                            "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_KeySequence.Name => {0}",
                            xKeyBoardActionNode_KeysSequence.Name);
                        keysKeysSequence = null;
                    }
                    else if (!xKeyBoardActionNode_KeysSequence.HasChildNodes)
                    {
                        xKeyBoardActionNode_KeysSequence = xKeyBoardActionNode_lstEvent.NextSibling;
                        keysKeysSequence = null;
                    }
                    else
                    {
                        // As in readKeyBoardAction, unreadable keys are dropped one at a time and
                        // the sequence is still built from those that remain, possibly none.
                        for (XmlNode xKeyBoardActionNode_Keys = xKeyBoardActionNode_xPressKeysDuring.NextSibling;
                             xKeyBoardActionNode_Keys != null;
                             xKeyBoardActionNode_Keys = xKeyBoardActionNode_Keys.NextSibling)
                        {
                            if (xKeyBoardActionNode_Keys.NodeType != XmlNodeType.Element)
                            {
                                Console.WriteLine(
                                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_Keys.NodeType => {0}",
                                    xKeyBoardActionNode_Keys.NodeType);
                            }
                            else if (xKeyBoardActionNode_Keys.Name != xmlKeyBoardAction_Keys)
                            {
                                Console.WriteLine(
                                    "Error XEsyTouchKeyBoardAction.readKeyBoardAction : xKeyBoardActionNode_Keys.Name => {0}",
                                    xKeyBoardActionNode_Keys.Name);
                            }
                            else
                            {
                                String strKeys = xKeyBoardActionNode_Keys.InnerText;
                                Keys keys;
                                try
                                {
                                    keys = (Keys)keysConvertor.ConvertFromString(strKeys);
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(
                                        "Error XEsyTouchKeyBoardAction.readKeyBoardAction : strKeys => {0}, ex.Message = {1}",
                                        strKeys,
                                        ex.Message);
                                    continue;
                                }
                                keysKeysSequence.Add(keys);
                            }
                        }
                        {
                            // Each new action starts with an empty name, receives its single
                            // sequence, and only then takes its Name from AssignmentToString,
                            // called once lstEvent holds that sequence.
                            KeysSequence newKeySequence = new KeysSequence(keysKeysSequence, pressKeysDuring);
                            EsyTouchKeyBoardAction newEsyTouchKeyBoardAction =
                                new EsyTouchKeyBoardAction(String.Empty);
                            newEsyTouchKeyBoardAction.lstEvent.Add(newKeySequence);
                            newEsyTouchKeyBoardAction.Name =
                                newEsyTouchKeyBoardAction.AssignmentToString();
                            newEsyTouchActionList.Add(newEsyTouchKeyBoardAction);
                        }
                    }
                }
                // The list's own name is computed once, after all sequences were appended, and
                // only when lstEvent had children; an empty lstEvent leaves the list and its name
                // as they were.
                newEsyTouchActionList.Name =
                    newEsyTouchActionList.AssignmentToString();
            }
            // Returns the list that was passed in, extended in place.
            return newEsyTouchActionList;
        }
    #endregion #Create
    }
}
