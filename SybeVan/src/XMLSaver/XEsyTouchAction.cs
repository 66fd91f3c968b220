/*
 * Reads, writes and deletes EsyTouchAction elements in an XAccess document, with one element per
 * key binding under /Profiles/Profile. makeActionElement builds the shared part of an element: the
 * EsyTouchKey and IsLongPress attributes, then an EsyTouchActionType child followed by a Name
 * child. The static Add, readAction and readAndConvertAction read the type number and hand the
 * type-specific work to the keyboard, mouse, load-file or pause helper, each built on the same
 * XAccess. Remove and GetXmlNode find an element by the profile's ProcessName plus the key's
 * number and long-press flag, so these three values identify an action.
 */
using System;

using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace SybeVan.XMLSaver
{	
	class XEsyTouchAction
	{
        /// <summary>
        /// The readers compare node names with these fields, while makeActionElement writes the
        /// same names as literal strings, so a rename has to be made in both places.
        /// </summary>
        public static string xmlActionBaliseName                    = "EsyTouchAction";
        public static string xmlAction_EsyTouchActionType           = "EsyTouchActionType";
        public static string xmlAction_Name                          = "Name";
        public static string xmlAction_EsyTouchKey                  = "EsyTouchKey";
        public static string xmlAction_IsLongPress                  = "IsLongPress";

		/// <summary>
		/// Navigator built from m_XAccess; the constructor and the XAccess setter both rebuild it,
		/// so it always matches the current document.
		/// </summary>
		protected XPathNavigator		m_Navigator;
		/// <summary>
		/// Laisse la possibilité a l'utilisateur de changer le validator directement
		/// </summary>
		protected XAccess				m_XAccess;

		public XAccess XAccess
		{
			get
			{
				return m_XAccess;
			}
			set
			{
				// Replacing the document without recreating the navigator would leave m_Navigator
				// reading the old document.
				m_XAccess = value;
				m_Navigator = m_XAccess.CreateNavigator();
			}
		}

		public XEsyTouchAction(XAccess p_XmlDocument)
		{
			m_XAccess	=	p_XmlDocument;	
			m_Navigator	=	m_XAccess.CreateNavigator();
		}


		/**
		 * fonction d'ajout d'un esyTouchProfile dans l'objet xacess courant
		 * et sauvegarde après ajout du noeud dans le fichier xml , 
		 */
		public bool Add(EsyTouchProfile esyTouchProfile , EsyTouchAction esyTouchAction, bool SaveAfterAction=true)
		{
			// Works on this instance's document and passes the save flag through unchanged, so
			// SaveAfterAction=false lets a caller batch several edits and save once.
			return Add(esyTouchProfile,esyTouchAction, m_XAccess, SaveAfterAction);
		}
	
		/**
		 * fonction d"'ajout d'un esyTouchProfile dans l'objet xacess courant
		 * paramettre supplementaire xAccess pour ajouter un esyTouchProfile dans une autre objet xAccess
		 */
		public static bool Add(EsyTouchProfile esyTouchProfile, EsyTouchAction esyTouchAction, XAccess xAccess, bool SaveAfterAction=true)
		{
				// Picks the helper from the stored type number rather than the runtime class, so
				// an action whose type is 2 is cast to EsyTouchMouseAction with as.
				if(esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchKeyBoardAction)
				{
					//cast 
					EsyTouchKeyBoardAction			actionToAdd				=	esyTouchAction as EsyTouchKeyBoardAction;

					//helper
					XEsyTouchKeyBoardAction			helper		= new XEsyTouchKeyBoardAction(xAccess);
					// Each helper is passed SaveAfterAction.
					return helper.Add(esyTouchProfile, actionToAdd, SaveAfterAction);
				}
				// Si l'action est une mouse action
				else if(esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchMouseAction)
				{
					//cast 
					EsyTouchMouseAction				actionToAdd			= esyTouchAction as EsyTouchMouseAction;

					//helper
					XEsyTouchMouseAction			helper		= new XEsyTouchMouseAction(xAccess);
					return helper.Add(esyTouchProfile, actionToAdd, SaveAfterAction);
					
				}
				// Si l'action est une load file action
				else if(esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchLoadFileAction)
				{
					//cast 
					EsyTouchLoadFileAction			actionToAdd			= esyTouchAction as EsyTouchLoadFileAction;

					//helper
					XEsyTouchLoadFileAction			helper		= new XEsyTouchLoadFileAction(xAccess);
                    return helper.Add(esyTouchProfile, actionToAdd, SaveAfterAction);
					
				}
				// Si l'action est une pause action
				else if(esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchPauseAction)
				{
					//cast 
					EsyTouchPauseAction				actionToAdd			= esyTouchAction as EsyTouchPauseAction;

					//helper
					XEsyTouchPauseAction			helper		= new XEsyTouchPauseAction(xAccess);
                    return helper.Add(esyTouchProfile, actionToAdd, SaveAfterAction);
				}
				// Reached when the type number is none of the four known kinds, for example 0 on
				// an action made with the parameterless constructor; nothing is added and nothing
				// is saved.
				return false;
		}

		/**
		 * Construit un litteral XPath sur pour une valeur quelconque.
		 */
		protected static string XPathLiteral(string value)
		{
			// XPath 1.0 string literals have no escape character, so the quote style is chosen
			// from the content; a null value becomes the empty literal.
			if(value == null)
			{
				return "''";
			}
			if(!value.Contains("'"))
			{
				// Example: notepad becomes 'notepad'.
				return "'" + value + "'";
			}
			if(!value.Contains("\""))
			{
				// Example: O'Brien has an apostrophe but no double quote, so it becomes "O'Brien".
				return "\"" + value + "\"";
			}
			// When both quote kinds appear, the value is split at each apostrophe and joined back
			// with concat: a'b"c becomes concat('a', "'", 'b"c').
			return "concat('" + value.Replace("'", "', \"'\", '") + "')";
		}

		public bool Remove(EsyTouchProfile esyTouchProfile, EsyTouchAction esyTouchAction, bool SaveAfterAction=true)
		{
			XmlElement esyTouchApp		=	m_XAccess.DocumentElement;
			// The path is absolute, so it is evaluated from the document root even though it is
			// run from DocumentElement; the root element must be Profiles for anything to match.
			string	queryParentProfile	=	"/Profiles/Profile[@ProcessName = " + XPathLiteral(esyTouchProfile.ProcessName) + "]";
			Console.WriteLine("Info XEsyTouchAction.Remove : queryParentProfile => {0}",queryParentProfile);

			XmlNode	profile				=	esyTouchApp.SelectSingleNode(queryParentProfile);
			if(profile == null)
			{
				Console.WriteLine("XEsyTouchAction.Remove : Profile Not find => (Name : {0}, ProcessName : {1})", esyTouchProfile.Name, esyTouchProfile.ProcessName);
				return false;
			}
			// EsyTouchKey is compared unquoted, as a number, while IsLongPress is compared as the
			// text that bool.ToString gives (True or False). This is the same text
			// makeActionElement writes. Example: key 65 with no long press gives [@EsyTouchKey=65
			// and @IsLongPress='False'].
			string queryActionToDelete =	queryParentProfile + 
											"/EsyTouchAction"+
											"[@EsyTouchKey=" + esyTouchAction.esyTouchKey.EsyTouchkey.ToString() +
											 " and @IsLongPress='" + esyTouchAction.esyTouchKey.IsLongPress.ToString() +"']";
			Console.WriteLine("Info XEsyTouchAction.Remove : queryActionToDelelte => {0}",queryActionToDelete);

			// SelectSingleNode returns only the first match, so if a profile has duplicate
			// elements for one key, each call removes a single one.
			XmlNode	action				=	esyTouchApp.SelectSingleNode(queryActionToDelete);
			if(action == null)
			{
				Console.WriteLine("Error XEsyTouchAction.Remove : Action Not find => (Name : {0}, EsyTouchKeyPress : {1})", esyTouchAction.Name, esyTouchAction.esyTouchKey);
				return false;
			}

			// The action is removed from the profile node that was found; it must be a direct
			// child of it, which the query path guarantees.
			profile.RemoveChild(action);

			// The file is written only after a successful removal; both not-found branches above
			// return false with the document unchanged.
			if(SaveAfterAction)
			{
				m_XAccess.Save();
			}
			return true;
		}

        protected XmlNode GetXmlNode(EsyTouchProfile esyTouchProfile, EsyTouchAction esyTouchAction)
        {
            XmlElement esyTouchApp      = m_XAccess.DocumentElement;

            string queryParentProfile   = "/Profiles/Profile[@ProcessName = " + XPathLiteral(esyTouchProfile.ProcessName) + "]";
            // Builds the same query as Remove, so lookup and deletion agree on which element
            // belongs to a key and long-press pair.
            string queryActionToDelete = queryParentProfile +
                                            "/EsyTouchAction" +
                                            "[@EsyTouchKey=" + esyTouchAction.esyTouchKey.EsyTouchkey.ToString() +
                                             " and @IsLongPress='" + esyTouchAction.esyTouchKey.IsLongPress.ToString() + "']";

            Console.WriteLine("Info XEsyTouchAction.GetXmlNode : queryActionToDelelte => {0}", queryActionToDelete);

            return esyTouchApp.SelectSingleNode(queryActionToDelete);
        }

        protected bool IsActionExist(EsyTouchProfile esyTouchProfile, EsyTouchAction esyTouchAction)
        {
            // True when the profile already has an element for this key and long-press pair.
            XmlNode action = GetXmlNode(esyTouchProfile, esyTouchAction);
            return action != null;
        }

		/**
		 * fonction protected de fabrication d'un element d'un esyTouchAction :
		 * creation de l'entete
		 * creation des attributs
		 * generation de la racine.
		 */
		protected XmlElement makeActionElement(EsyTouchAction esyTouchAction)
		{
			//on creer le node "EsyTouchAction"
			XmlElement actionElement = m_XAccess.CreateElement("EsyTouchAction");
			//on ajoute les attributs a savoir EsyTouchKey et IsLongPress
			actionElement.SetAttribute("EsyTouchKey",esyTouchAction.esyTouchKey.EsyTouchkey.ToString());
            // Written with bool.ToString, which is the same text the Remove and GetXmlNode queries
            // quote and the text Boolean.Parse accepts when reading it back.
            actionElement.SetAttribute("IsLongPress",esyTouchAction.esyTouchKey.IsLongPress.ToString());
			
			//on ajoute  Esytouch action type
			XmlElement actionType = m_XAccess.CreateElement("EsyTouchActionType");
			// The type is stored as its number (1 to 4) so that the readers can range-check it
			// before they dispatch.
			XmlText actionTypeText = m_XAccess.CreateTextNode(esyTouchAction.getEsyTouchActionType().ToString());
			actionType.AppendChild(actionTypeText);

			//on ajoute le nom de l'action
			XmlElement actionName = m_XAccess.CreateElement("Name");
			XmlText actionNameText = m_XAccess.CreateTextNode(esyTouchAction.Name);
			actionName.AppendChild(actionNameText);

			//on ajoute a la racine action element tout les elements precedents
            //toutes les sous données sont maintenant stoker dans le noeud action

			actionElement.AppendChild(actionType);
			// The order matters: the readers take FirstChild as the type node and its NextSibling
			// as the Name node. The element is created but not yet attached to the document, so
			// the caller has to append it.
			actionElement.AppendChild(actionName);
			///on retourne l'element formé
			return actionElement;
		}


        /**
         * Fonction de convertion d'un XmlElement Node au format xml en l'action definie dans le XmlElement 
         */
        public EsyTouchActionList readAndConvertAction(XmlNode xActionNode)
        {
            // Comments, whitespace or text nodes passed in are rejected with null, so a caller can
            // feed every child node of a profile and skip the nulls.
            if (xActionNode.NodeType != XmlNodeType.Element)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : xAtionNode.NodeType => {0}", xActionNode.NodeType);
                return null;
            }

            if (xActionNode.Name != XEsyTouchAction.xmlActionBaliseName)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : xAtionNode.Name => {0}", xActionNode.Name);
                return null;
            }

            XmlNamedNodeMap xActionNodeAttrib           = xActionNode.Attributes;

            // Positional read: the type must be the first child, just as makeActionElement writes
            // it.
            XmlNode xActionNode_EsyTouchActionType = xActionNode.FirstChild;
            if (xActionNode_EsyTouchActionType.Name != XEsyTouchAction.xmlAction_EsyTouchActionType)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : xActionNode_EsyTouchActionType.Name => {0}", xActionNode_EsyTouchActionType.Name);
                return null;
            }

            string strEsyTouchActionType = xActionNode_EsyTouchActionType.InnerText;
            //récuperation de l'action en int
            int esyTouchActionType = 0;
            try
            {
                esyTouchActionType = int.Parse(strEsyTouchActionType);
                // Values outside the range from the keyboard constant to the pause constant (1 to
                // 4) go into the same catch as text that cannot be parsed, so both log the raw
                // text and give null.
                if (esyTouchActionType < EsyTouchAction.esyTouchKeyBoardAction || esyTouchActionType > EsyTouchAction.esyTouchPauseAction)
                {
                    // Exception touchée si le nombre est hors de l'espace définie par le programme
                    throw new Exception(); // on force l'exception
                }
            }
            catch (Exception)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : strEsyTouchActionType => {0}", strEsyTouchActionType);
                return null;
            }

            // The Name element is expected right after the type element.
            XmlNode xActionNode_Name = xActionNode_EsyTouchActionType.NextSibling;
            if (xActionNode_Name.NodeType != XmlNodeType.Element)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : xActionNode_Name.NodeType => {0}", xActionNode_Name.NodeType);
                return null;
            }

            // The name is set before the attributes are checked, but every later failure still
            // returns null rather than a partly filled object.
            EsyTouchActionList action = new EsyTouchActionList();
            action.Name = xActionNode_Name.InnerText;

            // A missing EsyTouchKey attribute returns null; on the next line the key text is
            // parsed as an unsigned 32-bit number, so a negative or non-numeric value also gives
            // null.
            XmlNode xActionNodeAttrib_EsyTouchKey = xActionNodeAttrib.GetNamedItem(XEsyTouchAction.xmlAction_EsyTouchKey);
            if (xActionNodeAttrib_EsyTouchKey == null)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : xAtionNodeAttrib_EsyTouchKey => null");
                action = null;
                return null;
            }
            string strEsyTouchKey = xActionNodeAttrib_EsyTouchKey.Value;
            try
            {
                action.esyTouchKey = UInt32.Parse(strEsyTouchKey);
            }
            catch (Exception)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : strEsyTouchKey => {0}", strEsyTouchKey);
                action = null;
                return null;
            }


            // The IsLongPress attribute is read with no null check, unlike EsyTouchKey above.
            XmlNode xActionNodeAttrib_IsLongPress = xActionNodeAttrib.GetNamedItem(XEsyTouchAction.xmlAction_IsLongPress);
            string strIsLongPress = xActionNodeAttrib_IsLongPress.Value;
            try
            {
                action.esyTouchKey.IsLongPress = Boolean.Parse(strIsLongPress);
            }
            catch (Exception)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : strIsLongPress => {0}", strIsLongPress);
                action = null;
                return null;
            }


            // From here xActionNode points at the Name element, and each helper gets that node as
            // its starting point for the type-specific data.
            xActionNode = xActionNode_Name;

            // Si l'action est une keyboard action
            if (esyTouchActionType == EsyTouchAction.esyTouchKeyBoardAction)
            {
                XEsyTouchKeyBoardAction helper = new XEsyTouchKeyBoardAction(m_XAccess);
                helper.readAndConvertKeyBoardAction(xActionNode, action);
                return action;
            }
            // Si l'action est une mouse action
            if (esyTouchActionType == EsyTouchAction.esyTouchMouseAction)
            {
                XEsyTouchMouseAction helper = new XEsyTouchMouseAction(m_XAccess);
                helper.readAndConvertMouseAction(xActionNode, action);
                return action;
            }
            // Si l'action est une LoadFileAction
            if (esyTouchActionType == EsyTouchAction.esyTouchLoadFileAction)
            {
                XEsyTouchLoadFileAction helper = new XEsyTouchLoadFileAction(m_XAccess);
                helper.readAndConvertLoadFileAction(xActionNode, action);
                return action;
            }
            // Si l'action est une pause action
            if (esyTouchActionType == EsyTouchAction.esyTouchPauseAction)
            {
                XEsyTouchPauseAction helper = new XEsyTouchPauseAction(m_XAccess);
                // For pauses the helper's return value is passed on, while the other kinds return
                // action after the helper has filled it in.
                return helper.readAndConvertPauseAction(xActionNode, action);
            }
            return new EsyTouchActionList(action);
        }
		/**
		 * Fonction de convertion d'un XmlElement Node au format xml en l'action definie dans le XmlElement 
		 */
		public EsyTouchAction readAction(XmlNode xActionNode)
		{
			// Unlike readAndConvertAction, this builds a plain EsyTouchAction first and converts
			// it into the concrete class once the type is known.
			EsyTouchAction		action		= null;

			if(xActionNode.NodeType != XmlNodeType.Element)
			{
				Console.WriteLine("Error XEsyTouchAction.readAction : xAtionNode.NodeType => {0}",xActionNode.NodeType);
				return null;
			}

			if(xActionNode.Name != XEsyTouchAction.xmlActionBaliseName)
			{
				Console.WriteLine("Error XEsyTouchAction.readAction : xAtionNode.Name => {0}",xActionNode.Name);
                action = null;
				return null;
			}

			XmlNamedNodeMap	xActionNodeAttrib			= xActionNode.Attributes;

			XmlNode	xActionNode_EsyTouchActionType	=	xActionNode.FirstChild;
			if(xActionNode_EsyTouchActionType.Name	!= XEsyTouchAction.xmlAction_EsyTouchActionType)
			{
				Console.WriteLine("Error XEsyTouchAction.readAction : xActionNode_EsyTouchActionType.Name => {0}",xActionNode_EsyTouchActionType.Name);
				action = null;
				return null;
			}

			string		strEsyTouchActionType	=	xActionNode_EsyTouchActionType.InnerText;
			//récuperation de l'action en int
			int esyTouchActionType = 0;
			try
			{
				esyTouchActionType =  int.Parse(strEsyTouchActionType);
				if(esyTouchActionType < EsyTouchAction.esyTouchKeyBoardAction || esyTouchActionType > EsyTouchAction.esyTouchPauseAction)
				{
					// Exception touchée si le nombre est hors de l'espace définie par le programme
					throw new Exception(); // on force l'exception
				}
			}
			catch(Exception)
			{
				Console.WriteLine("Error XEsyTouchAction.readAction : strEsyTouchActionType => {0}",strEsyTouchActionType);
				action = null;
				return null;
			}

			// The action is created with its type number so that getEsyTouchActionType drives the
			// dispatch below.
			action = new EsyTouchAction(esyTouchActionType);

			XmlNode	xActionNode_Name		=	xActionNode_EsyTouchActionType.NextSibling;
			if(xActionNode_Name.NodeType	!= XmlNodeType.Element)
			{
				Console.WriteLine("Error XEsyTouchAction.readAction : xActionNode_Name.NodeType => {0}",xActionNode_Name.NodeType);
				action = null;
				return null;
			}

			action.Name = xActionNode_Name.InnerText;

			XmlNode	xActionNodeAttrib_EsyTouchKey	=	xActionNodeAttrib.GetNamedItem(XEsyTouchAction.xmlAction_EsyTouchKey);
			if(xActionNodeAttrib_EsyTouchKey == null)
			{
				Console.WriteLine("Error XEsyTouchAction.readAction : xAtionNodeAttrib_EsyTouchKey => null");
				action = null;
				return null;
			}
			string strEsyTouchKey = xActionNodeAttrib_EsyTouchKey.Value;
			try
			{
				// The parsed number is assigned through the esyTouchKey property; the next step
				// then sets IsLongPress on that same key object.
				action.esyTouchKey =  UInt32.Parse(strEsyTouchKey);
			}
			catch(Exception)
			{
				Console.WriteLine("Error XEsyTouchAction.readAction : strEsyTouchKey => {0}",strEsyTouchKey);
				action = null;
				return null;
			}


            XmlNode xActionNodeAttrib_IsLongPress = xActionNodeAttrib.GetNamedItem(XEsyTouchAction.xmlAction_IsLongPress);
            string strIsLongPress = xActionNodeAttrib_IsLongPress.Value;
            try
            {
                action.esyTouchKey.IsLongPress = Boolean.Parse(strIsLongPress);
            }
            catch (Exception)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : strIsLongPress => {0}", strIsLongPress);
                action = null;
                return null;
            }


            // As in readAndConvertAction, the helpers receive the Name element as their position.
            xActionNode = xActionNode_Name;

            // Si l'action est une keyboard action
            if (action.getEsyTouchActionType() == EsyTouchAction.esyTouchKeyBoardAction)
            {
                // Caster l'action en keyboard action

                EsyTouchKeyBoardAction      _action = new EsyTouchKeyBoardAction(action);
                // The constructor taking an EsyTouchAction copies the name, key and type from the
                // base action, and the helper then reads the keyboard-specific fields into the
                // copy.
                XEsyTouchKeyBoardAction     helper  = new XEsyTouchKeyBoardAction(m_XAccess);


                return helper.readKeyBoardAction(xActionNode, _action);
            }
            // Si l'action est une mouse action
            if (action.getEsyTouchActionType() == EsyTouchAction.esyTouchMouseAction)
            {

                EsyTouchMouseAction      _action = new EsyTouchMouseAction(action);
                XEsyTouchMouseAction     helper  = new XEsyTouchMouseAction(m_XAccess);

                return helper.readMouseAction(xActionNode, _action);
            }
            // Si l'action est une LoadFileAction
            if (action.getEsyTouchActionType() == EsyTouchAction.esyTouchLoadFileAction)
            {
                EsyTouchLoadFileAction _action = new EsyTouchLoadFileAction(action);
                XEsyTouchLoadFileAction helper = new XEsyTouchLoadFileAction(m_XAccess);

                return helper.readLoadFileAction(xActionNode, _action);
            }
            // Si l'action est une pause action
            if (action.getEsyTouchActionType() == EsyTouchAction.esyTouchPauseAction)
            {
                // This constructor uses base(model, pause type); the Timeout is left at its
                // default until readPauseAction reads it.
                EsyTouchPauseAction _action = new EsyTouchPauseAction(action);
                XEsyTouchPauseAction helper = new XEsyTouchPauseAction(m_XAccess);

                return helper.readPauseAction(xActionNode, _action);
            }

            return action;
        }
	}
}
