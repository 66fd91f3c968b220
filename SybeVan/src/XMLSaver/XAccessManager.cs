using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;

namespace SybeVan.XMLSaver
{
    /// <summary>
    /// Singleton cache with one XAccess per file. An entry lives until CloseXAccess removes it.
    /// </summary>
    public class XAccessManager
    {
        #region For Easy use 

        public const string ProfileFileExtension = "aml2";
        private const string UserProfiles = "UserProfiles."+ProfileFileExtension;
        private const string FileDefaultProfileList = "DefaultProfileList." + ProfileFileExtension;

        #endregion

        #region Singleton

        /// <summary>
        /// Keyed by XAccess.CompleteFileName.
        /// </summary>
        private Dictionary<string, XAccess> XAccessInstances;

        /// <summary>
        /// Must never be null, but I'm struggling with this, in the 
        /// method Instance I had to make sure to never look te values of XAccessManager 
        /// or acedential to call Instance in the constructor.
        /// </summary>
        private static XAccessManager m_XAccessManager;

        private XAccessManager()
        {
            XAccessInstances = new Dictionary<string, XAccess>();
        }

        public static XAccessManager Instance 
        {
            get
            {
                if (m_XAccessManager == null)
                    m_XAccessManager = new XAccessManager();
                return m_XAccessManager;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The entry is stored under CompleteFileName but read back under fileName. The two must be
        /// equal, or the final lookup cannot find the entry just added.
        /// </summary>
        private XAccess ManageXAccess(string fileName)
        {
            if (!XAccessInstances.ContainsKey(fileName))
            {
                XAccess newAccess = new XAccess(fileName);
                XAccessInstances.Add(newAccess.CompleteFileName, newAccess);
            }
                return XAccessInstances[fileName];
        }


        public static XAccess GetXAccess(string fileName)
        {
            return XAccessManager.Instance.ManageXAccess(fileName);
        }

        public static XAccess GetUserProfilesXAccess()
        {
            // Path layout: ApplicationData\CompanyName\ProductName\data\UserProfiles.aml2.
            string path = Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                        , Application.CompanyName, Application.ProductName, "data", XAccessManager.UserProfiles);
            return GetXAccess(path);
        }

        public static XAccess GetDefaultProfileListXAccess()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                       , Application.CompanyName, Application.ProductName, "data", XAccessManager.FileDefaultProfileList);
            return GetXAccess(path);
        }

        /// <summary>
        /// An XAccess that is not cached only gets a console message and returns false. Otherwise
        /// it is saved by default, then dropped, so a later GetXAccess builds a new one.
        /// </summary>
        public bool CloseXAccess(XAccess toClose, bool saveBefore = true)
        {
            if (!XAccessInstances.ContainsKey(toClose.CompleteFileName))
            {
                Console.WriteLine("Error XAccessManager.CloseXAccess : toClose.ComplitePath => {0}", toClose.CompletePath);
                return false;
            }

            if (saveBefore)
                toClose.Save();

            XAccessInstances.Remove(toClose.CompleteFileName);
            toClose = null;
            return true;
        }
        #endregion
    }
}
