/*
 * Stores and loads EsyTouchProfile objects as elements of the XML document held by an XAccess,
 * whose root element has to be named Profiles. Each profile becomes a Profile element with a
 * ProcessName attribute, then a Name child, a RotorSensibility child and one child per action
 * list, built and parsed by XEsyTouchActionList; readProfile expects exactly that order. Profiles
 * are found by an XPath query on ProcessName, so that attribute acts as the key for Add, Remove
 * and the duplicate check. A DefaultProfile element, prepended as the first child of Profiles,
 * holds the ProcessName of the default profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using System.Xml.XPath;


namespace SybeVan.XMLSaver
{
    /// <summary>
    /// Reads and writes profiles in the XML document held by XAccess. Every Save call writes the
    /// whole document, so a false SaveAfterAction lets several edits share one save.
    /// </summary>
    class XEsyTouchProfile
    {
        /// <summary>
        /// Element and attribute names shared by the writers and readers here; renaming one makes
        /// readProfile reject files saved under the old name.
        /// </summary>
        public static string xmlProfileBaliseName       = "Profile";
        public static string xmlProfileBalisesName      = "Profiles";
        public static string xmlProfile_Name            = "Name";
        public static string xmlProfile_RotorSensibility= "RotorSensibility";
        public static string xmlProfile_ProcessName     = "ProcessName";
        public static string xmlProfiles_DefaultProfile = "DefaultProfile";

        private XPathNavigator m_Navigator;

        private XAccess m_XAccess = null;
        public XAccess XAccess
        {
            // Replacing the document also rebuilds the navigator so it follows the new document.
            set { this.m_XAccess = value; this.m_Navigator = this.m_XAccess.CreateNavigator(); }
            get { return this.m_XAccess; }
        }

        public XEsyTouchProfile(XAccess p_XmlDocument)
        {
            this.m_XAccess = p_XmlDocument;
            this.m_Navigator = this.m_XAccess.CreateNavigator();
        }

        /// <summary>
        /// The result is false when any Add call fails. An empty dictionary returns true.
        /// </summary>
        public bool AddProfiles(Dictionary<string, EsyTouchProfile> profiles, bool SaveAfterAction = true)
        {
            bool returnValue = true;
            this.GetProfilesXmlNode();

            foreach (KeyValuePair<string, EsyTouchProfile> profileElement in profiles)
            {
                // Add is evaluated before returnValue, so every profile is still tried after a
                // failure. Each Add runs with its default SaveAfterAction, so the document is
                // saved once per added profile, and once more below when SaveAfterAction is true.
                returnValue = this.Add(profileElement.Value) && returnValue;
            }

            if (SaveAfterAction) this.m_XAccess.Save();
            return returnValue;
        }

        public bool removeProfiles(bool SaveAfterAction = true)
        {
            this.GetProfilesXmlNode();
            XmlNode profilesNode = this.m_XAccess.DocumentElement;
            // XmlNode.RemoveAll drops every child node and every attribute of the document's root
            // element, including the DefaultProfile entry, and the method reports true in every
            // case.
            profilesNode.RemoveAll();
            if (SaveAfterAction) this.m_XAccess.Save();
            return true;
        }

        public bool readProfiles( Dictionary<string, EsyTouchProfile> Profiles )
        {
            XmlNode xProfiles = this.GetProfilesXmlNode();  //on récupere la balise Profiles
            // Fails early when the Profiles node is not an element or has no children, for example
            // a document holding only an empty Profiles element.
            if (xProfiles.NodeType != XmlNodeType.Element || !xProfiles.HasChildNodes)
            {
                Console.WriteLine("Error XEsyTouchProfile.readProfiles : xProfiles.NodeType => {0}, xProfiles.HasChildNodes => {1}", xProfiles.NodeType.ToString(), xProfiles.HasChildNodes.ToString());
                return false;
            }

            bool returnValue = true;
            XmlNode child = xProfiles.FirstChild;

            // Skips leading nodes such as DefaultProfile, which is placed as the first child. If
            // no Profile element exists, there is nothing to read.
            while (child != null && child.Name != XEsyTouchProfile.xmlProfileBaliseName)
            {
                child = child.NextSibling;
            }
            if (child == null) return false;

            EsyTouchProfile profile;
            // From the first Profile on, every later sibling goes to readProfile, so any
            // non-Profile node there (a comment, for instance) reads as null and makes the result
            // false, while the valid profiles are still added.
            while (child != null)
            {
                profile = this.readProfile(child);
                returnValue = returnValue && (profile != null);

                // Profiles are keyed by ProcessName; Dictionary.Add throws ArgumentException when
                // the key is already present, whether from the caller's dictionary or from two
                // elements with the same ProcessName.
                if (profile != null)
                    Profiles.Add(profile.ProcessName, profile);

                child = child.NextSibling;
            }

            // debug affiche la liste des profiles
            foreach (KeyValuePair<string, EsyTouchProfile> ProfilesElement in Profiles)
            {
                Console.WriteLine("Info readProfiles : ProfilesElement.Value.AssignmentToString() => {0} <=", ProfilesElement.Value.AssignmentToString());
            }

            return returnValue;
        }

        /// <summary>
        /// load a profile from xml node for the current processe if exist
        /// </summary>
        /// <param name="Profile"></param>
        /// <returns>true if xml profile node exist and correctly loaded</returns>
        public bool readProfile(ref EsyTouchProfile Profile)
        {
            XmlNode xProfiles = this.GetProfilesXmlNode();  //on récupere la balise Profiles
            if (xProfiles.NodeType != XmlNodeType.Element || !xProfiles.HasChildNodes)
            {
                Console.WriteLine("Error XEsyTouchProfile.readProfiles : xProfiles.NodeType => {0}, xProfiles.HasChildNodes => {1}", xProfiles.NodeType.ToString(), xProfiles.HasChildNodes.ToString());
                return false;
            }

            XmlNode child = xProfiles.FirstChild;

            // Only the first Profile element after any leading nodes is read; the ProcessName of
            // the profile passed in plays no part in choosing it.
            while (child != null && child.Name != XEsyTouchProfile.xmlProfileBaliseName)
            {
                child = child.NextSibling;
            }
            if (child == null) return false;

            // The ref argument is overwritten even when parsing fails, leaving it null.
            Profile = this.readProfile(child);
            return Profile != null;
        }

        public XmlNode GetProfilesXmlNode()
        {
            return XEsyTouchProfile.GetProfilesXmlNode(this.m_XAccess);
        }

        static public XmlNode GetProfilesXmlNode(XAccess m_XAccess)
        {
            XmlElement racine = m_XAccess.DocumentElement;
            // The absolute path searches from the document root, so it yields the root element
            // only when that element is named Profiles, and null otherwise.
            return racine.SelectSingleNode("/" + XEsyTouchProfile.xmlProfileBalisesName);
        }

        public bool Add(EsyTouchProfile esyTouchProfile, bool SaveAfterAction = true)
        {
            this.GetXmlNode(esyTouchProfile);
            // A ProcessName already present makes Add return false before anything is built, so an
            // existing profile has to be removed before it can be replaced.
            if (this.IsProfileExist(esyTouchProfile))
                return false;

            // The element is built detached and attached only at the end, once all action lists
            // are appended.
            XmlElement newProfile = this.makeProfileElement(esyTouchProfile);
            bool returnValue = true;

            XEsyTouchActionList rootAction = new XEsyTouchActionList(this.XAccess);

            // The profile is enumerated as key-press to action-list pairs, and each pair becomes
            // one child element.
            foreach (KeyValuePair<EsyTouchWin.EsyTouchKeyPress, EsyTouchActionList> profileElement in esyTouchProfile)
            {
                // A null result drops only that list from the saved profile; the profile element
                // is still stored.
                XmlElement tmpActionList = rootAction.makeActionListElement( profileElement.Value );
                // One list that fails makes the result false.
                returnValue = returnValue && (tmpActionList != null);

                if (tmpActionList == null)
                {
                    Console.WriteLine("Error XEsyTouchProfile.Add : newAction => null, profileElement.Value.AssignmentToString() = {0}", profileElement.Value.AssignmentToString());
                    continue;
                }

                newProfile.AppendChild(tmpActionList);
            }
            
            XmlNode ProfilesXmlNode = this.GetProfilesXmlNode() ;  //on récupere la balise Profiles

            // New profiles go after existing children, so a DefaultProfile prepended earlier stays
            // first.
            ProfilesXmlNode.AppendChild( newProfile );
            if (SaveAfterAction) this.m_XAccess.Save();
            return returnValue;
        }

        private XmlElement makeActionElement(EsyTouchAction esyTouchAction)
        {
            // Picks the XML writer by the action's type tag; a tag matching none of the three
            // gives null.
            if (esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchKeyBoardAction)
            {
                XEsyTouchKeyBoardAction rootKeyBoard = new XEsyTouchKeyBoardAction(this.m_XAccess);

                return rootKeyBoard.makeKeyBoardAction(esyTouchAction as EsyTouchKeyBoardAction);
            }
            else if (esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchMouseAction)
            {
                XEsyTouchMouseAction rootMouse = new XEsyTouchMouseAction(this.m_XAccess);

                return rootMouse.makeMouseAction(esyTouchAction as EsyTouchMouseAction);
            }
            else if (esyTouchAction.getEsyTouchActionType() == EsyTouchAction.esyTouchLoadFileAction)
            {
                XEsyTouchLoadFileAction rootLoadFile = new XEsyTouchLoadFileAction(this.m_XAccess);

                return rootLoadFile.makeLoadFileAction(esyTouchAction as EsyTouchLoadFileAction);
            }
            return null;
        }

        /// <param name="esyTouchProfile">EsyTouchProfile: esyTouchProfile who must be remove</param>
        /// <param name="SaveAfterAction">bool</param>
        public bool Remove(EsyTouchProfile esyTouchProfile, bool SaveAfterAction = true)
        {
            XmlNode ParentProfile = this.GetProfilesXmlNode();  //on récupere la balise Profiles
            // SelectSingleNode finds only the first Profile with a matching ProcessName; with no
            // match nothing changes and the result is false.
            XmlNode xProfileToDelete = this.GetXmlNode(esyTouchProfile);  //on récupere le profile

            if (ParentProfile == null || xProfileToDelete == null)
            {
                Console.WriteLine("Error XEsyTouchProfile.Remove : xProfiles.NodeType => ParentProfile or xProfileToDelete == null");
                return false;
            }

            ParentProfile.RemoveChild(xProfileToDelete);
            if (SaveAfterAction) this.m_XAccess.Save();
            return true;
        }


        /// <summary>
        /// Retourne un EsyTouchProfile en fonction du node passé en paramettre
        /// </summary>
        /// <param name="xProfile">le noeud du type Profile passé en paramètre</param>
        /// <returns>EsyTouchProfile correspondant au node en paramettre</returns>
        protected EsyTouchProfile readProfile(XmlNode xProfile)
        {
            EsyTouchProfile returnValue = null;

            // la balise n'est pas une balise Profile, on retourne un profile null
            if(    xProfile.Name != XEsyTouchProfile.xmlProfileBaliseName)
            {
                Console.WriteLine("Error XEsyTouchProfile.readProfile : xProfile.Name => {0}", xProfile.Name);
                return null;
            }

            returnValue = new EsyTouchProfile();
            XmlNamedNodeMap attributes = xProfile.Attributes;

            if (attributes.Count < 0 && attributes.Item(0).Name != XEsyTouchProfile.xmlProfile_ProcessName)
            {
                Console.WriteLine("Error XEsyTouchProfile.readProfile : attributes.Count => {0}, attributes.Item(0).Name => {1}", attributes.Count, attributes.Item(0).Name);
                returnValue = null;
                return null;
            }
            // The first attribute is taken as the ProcessName, which holds for elements written by
            // makeProfileElement, where it is the only attribute.
            returnValue.ProcessName = attributes.Item(0).Value;


            // Name must be the first child and RotorSensibility the next; any other order, or an
            // extra node between them, makes the whole profile null.
            XmlNode xProfileName = xProfile.FirstChild;

            if (xProfileName.Name != XEsyTouchProfile.xmlProfile_Name)
            {
                Console.WriteLine("Error XEsyTouchProfile.readProfile : xProfileName.Name => {0}", xProfileName.Name);
                returnValue = null;
                return null;
            }
            returnValue.Name = xProfileName.InnerText;

            XmlNode xRotorSensitivity = xProfileName.NextSibling;

            if (xRotorSensitivity.Name != XEsyTouchProfile.xmlProfile_RotorSensibility)
            {
                Console.WriteLine("Error XEsyTouchProfile.readProfile : xRotorSensibitlity.Name => {0}", xRotorSensitivity.Name);
                returnValue = null;
                return null;
            }
            
            string contentRotorSensibility = xRotorSensitivity.InnerText;
            int intRotorSensibility = 0;
            try
            {
                // Int32.Parse throws on text that is not an integer in Int32 range, and negatives
                // go to the same catch: "12" is accepted, while "abc" logs 0 and "-3" logs -3, and
                // both make the profile null.
                intRotorSensibility = Int32.Parse(contentRotorSensibility);
                if (intRotorSensibility < 0 ) throw new Exception();
            }
            catch (Exception)
            {
                Console.WriteLine("Error XEsyTouchAction.readAction : intRotorSensiblity => {0}", intRotorSensibility);
                returnValue = null;
                return null;
                
            }
            returnValue.RotorSensibility = intRotorSensibility;

            // ActionList
            XmlNode child = xRotorSensitivity.NextSibling;
            // Every node after RotorSensibility is read as an action list; one that readActionList
            // returns as null is skipped without changing the result, and the others are keyed by
            // their esyTouchKey.
            XEsyTouchActionList rootActionList = new XEsyTouchActionList(this.m_XAccess);
            while (child  != null)
            {
                EsyTouchActionList tmpActionList = rootActionList.readActionList(child);
                if (tmpActionList != null)
                {
                    returnValue.Add(
                                            tmpActionList.esyTouchKey
                                            , tmpActionList);
                }

                child = child.NextSibling;
            }

            Console.WriteLine("Info XEsyTouchProfile.readProfile : newEsyTouchProfile.AssignmentToString() => " + System.Environment.NewLine + "{0}" + System.Environment.NewLine + "<=", returnValue.AssignmentToString());
            
            return returnValue;
        }

        /// <summary>
        /// retourne l'xml node de l'Esytouch passé en paramêtre
        /// </summary>
        public XmlNode GetXmlNode(EsyTouchProfile esyTouchProfile)
        {
            XmlNode ProfilesXmlNode = this.GetProfilesXmlNode();  //on récupere la balise Profiles
            // on recuper les attribut du node profiles
            string queryProfile = "//" + XEsyTouchProfile.xmlProfileBalisesName + "/Profile[@ProcessName = " + XEsyTouchProfile.ToXPathLiteral(esyTouchProfile.ProcessName) + "]";
            // ProcessName is embedded through ToXPathLiteral so that quotes in it cannot break the
            // query.
            Console.WriteLine("Info XEsyTouchProfile.GetXmlNode : queryProfile => {0}", queryProfile);
            // Returns the first Profile under Profiles whose ProcessName equals the profile's, or
            // null.
            return ProfilesXmlNode.SelectSingleNode(queryProfile);
        }

        /// <summary>
        /// Same lookup as the instance overload, for callers that hold only an XAccess.
        /// </summary>
        static public XmlNode GetXmlNode(XAccess m_XAccess, EsyTouchProfile esyTouchProfile)
        {
            XmlNode ProfilesXmlNode = XEsyTouchProfile.GetProfilesXmlNode(m_XAccess);  //on récupere la balise Profiles
            // on recuper les attribut du node profiles
            string queryProfile = "//" + XEsyTouchProfile.xmlProfileBalisesName + "/Profile[@ProcessName = " + XEsyTouchProfile.ToXPathLiteral(esyTouchProfile.ProcessName) + "]";
            Console.WriteLine("Info XEsyTouchProfile.GetXmlNode : queryProfile => {0}", queryProfile);
            return ProfilesXmlNode.SelectSingleNode(queryProfile);
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape character, so the value is wrapped in the quote
        /// it lacks: abc gives 'abc', it's gives "it's". A value holding both kinds is split at
        /// each apostrophe and joined with concat: a'b"c gives concat('a',"'",'b"c'). A null value
        /// becomes the empty literal.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null) return "''";
            if (!value.Contains("'")) return "'" + value + "'";
            if (!value.Contains("\"")) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        public bool IsProfileExist(EsyTouchProfile esyTouchProfile)
        {
            return this.GetXmlNode(esyTouchProfile) != null;
        }

        static public bool IsProfileExist(XAccess m_XAccess, EsyTouchProfile esyTouchProfile)
        {
            return XEsyTouchProfile.GetXmlNode(m_XAccess, esyTouchProfile) != null;
        }


        private XmlElement makeProfileElement(EsyTouchProfile esyTouchProfile)
        {
            return XEsyTouchProfile.makeProfileElement(this.m_XAccess, esyTouchProfile);
        }
        /// <summary>
        /// Builds a detached Profile element whose only attribute is ProcessName, followed by Name
        /// and RotorSensibility children in the order readProfile checks; Add appends the action
        /// lists.
        /// </summary>
        static public XmlElement makeProfileElement(XAccess xAccess, EsyTouchProfile esyTouchProfile)
        {
            XmlElement returnValue = xAccess.CreateElement(XEsyTouchProfile.xmlProfileBaliseName);
            returnValue.SetAttribute(XEsyTouchProfile.xmlProfile_ProcessName, esyTouchProfile.ProcessName);

            XmlElement profileName = xAccess.CreateElement(XEsyTouchProfile.xmlProfile_Name);
            XmlText profileNameText = xAccess.CreateTextNode(esyTouchProfile.Name);

            profileName.AppendChild(profileNameText);
            returnValue.AppendChild(profileName);

            XmlElement rotorSensibility = xAccess.CreateElement(XEsyTouchProfile.xmlProfile_RotorSensibility);
            XmlText rotorSensibilityText = xAccess.CreateTextNode(esyTouchProfile.RotorSensibility.ToString());

            rotorSensibility.AppendChild(rotorSensibilityText);
            returnValue.AppendChild(rotorSensibility);

            return returnValue;
        }


        #region Default Profile

        /// <summary>
        /// Creer et ajoute un noeud default dans l'element Profiles
        /// </summary>
        internal bool AddDefaultProfile(EsyTouchProfile profile, bool SaveAfterAction = true)
        {
            // Refuses when a default is already present; changeDefaultProfile or SetDefaultProfile
            // replace an existing one.
            if (this.GetDefaultProfile() != string.Empty)
            {
                Console.WriteLine("Error XEsyTouchProfile.AddDefalultProfile : GetDefalutProfile() => {0}", this.GetDefaultProfile());
                return false;
            }

            // Stores the profile's ProcessName rather than its Name, matching the key that
            // GetXmlNode searches on.
            XmlNode newDefaultNode = this.m_XAccess.CreateElement (XEsyTouchProfile.xmlProfiles_DefaultProfile);
            XmlText defaultName = this.m_XAccess.CreateTextNode(profile.ProcessName) ;

            // on ajoute le profile par defaut à l'action                          
            newDefaultNode.AppendChild(defaultName);

            XmlNode xProfiles = this.GetProfilesXmlNode() ; 
            // Prepending keeps DefaultProfile first, where readProfiles and readProfile skip past
            // it to reach the first Profile.
            xProfiles.PrependChild(newDefaultNode);

            if (SaveAfterAction) this.m_XAccess.Save();
            return true;
        }

        /// <summary>
        /// retourne le nom dui profile par defaut string.Empty si il n'existe pas
        /// </summary>
        public string GetDefaultProfile()
        {
            // An empty DefaultProfile element also gives string.Empty, so an empty result means
            // either no node or no name.
            XmlNode defaultNode = this.GetDefaultProfileXmlNode();
            if (defaultNode == null)
            {
                return string.Empty;
            }
            else
            {
                return defaultNode.InnerText;
            }
        }

        /// <summary>
        /// Retourne le xmlNode correspondant au profile par défaut des actions
        /// </summary>
        public XmlNode GetDefaultProfileXmlNode()
        {
            XmlElement racine = this.m_XAccess.DocumentElement;
            // Only the first DefaultProfile child of the Profiles root is used.
            XmlNode returnValue = racine.SelectSingleNode("/" + XEsyTouchProfile.xmlProfileBalisesName + "/"
                                                             + XEsyTouchProfile.xmlProfiles_DefaultProfile);
            return returnValue;
        }

        /// <summary>
        /// defini le nom du profile par défaut
        /// </summary>
        /// <param name="newDefaultProfile">le nouveau profile par défaut</param>
        public bool changeDefaultProfile(EsyTouchProfile newDefaultProfile, bool SaveAfterAction = true)
        {
            // Unlike SetDefaultProfile, this refuses a profile that has no Profile element in the
            // document.
            if (!this.IsProfileExist(newDefaultProfile))
            {
                Console.WriteLine("Error XEsyTouchProfile.changeDefaultProfile : Profile does not exist => {0}", newDefaultProfile.ProcessName);
                return false;
            }

            XmlNode defaultNode = this.GetDefaultProfileXmlNode();
            // Throws when no DefaultProfile node exists yet; SetDefaultProfile creates the node in
            // that case.
            defaultNode.InnerText = newDefaultProfile.ProcessName;
            if (SaveAfterAction) this.m_XAccess.Save();
            return true;
        }

        /// <summary>
        /// defini le profile par defaut comme profile passé en paramêtre
        /// </summary>
        /// <param name="newDefaultProfile"></param>
        /// <param name="SaveAfterAction"></param>
        public void SetDefaultProfile(EsyTouchProfile newDefaultProfile, bool SaveAfterAction = true)
        {
            XmlElement racine = this.m_XAccess.DocumentElement;
            XmlNode defaultNode = this.GetDefaultProfileXmlNode();
            if (defaultNode == null)
            {
                // Creates the node on first use and prepends it so it stays ahead of the Profile
                // elements; whether the profile exists is not checked here.
                XmlNode profilesNode = racine.SelectSingleNode("/" + XEsyTouchProfile.xmlProfileBalisesName);

                defaultNode = this.m_XAccess.CreateElement(XEsyTouchProfile.xmlProfiles_DefaultProfile);
                profilesNode.PrependChild(defaultNode);
            }
            defaultNode.InnerText = newDefaultProfile.ProcessName;
            if (SaveAfterAction) this.m_XAccess.Save();
        }
        #endregion // Default Profile

        public void CloseXAccess(bool saveBefore = true)
        {
            // Closes through the shared XAccessManager instance, saving first by default; this
            // object keeps its reference to the same XAccess afterwards.
            XAccessManager.Instance.CloseXAccess(this.m_XAccess, saveBefore);
        }
    }
}
