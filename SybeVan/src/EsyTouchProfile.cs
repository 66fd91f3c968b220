/*
 * Models a profile as a dictionary from each key press to the action list bound to it, plus a
 * name, a process name and a rotor sensibility. The dictionary uses
 * EsyTouchKeyPress.IEqualityComparer for keys, so lookups use that comparer. The copy constructor
 * rebuilds each entry from a copied action list and keys it by that list's own key. The remaining
 * members render the profile as text, compare profiles by entry count and names, and convert it
 * for display.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using SybeVan.ProcessTool;
using EsyGlobalization;
using EsyTouchWin;

namespace SybeVan
{
    public class EsyTouchProfile : Dictionary<EsyTouchKeyPress, EsyTouchActionList>
    {
        private string m_name = string.Empty;
        private string m_processName = string.Empty;
        /// <summary>
        /// Carried over by the copy constructor; the other constructors leave it at 1.
        /// </summary>
        private int m_rotorSensibility = 1;

        #region "Accessor"

        public string Name { get { return m_name; } set { m_name = value; } }

        public string ProcessName { get { return m_processName; } set { m_processName = value; } }

        public int RotorSensibility { get { return m_rotorSensibility; } set { m_rotorSensibility = value; } }

        #endregion
        #region "EsyTouchElement"

        /// The name to be shown in the list box
        public string DisplayMember
        {
            get
            {
                return m_name;
            }
        }

        /// The value corresponding to displayed name
        public string ValueMember
        {
            get
            {
                return m_processName;
            }
        }

        #endregion

        /// <summary>
        /// GetDefault uses this value for both the name and the process name.
        /// </summary>
        public static string NoProcessName = "DEFAULT";

        #region "Constructor"

        /// <summary>
        /// Every constructor passes EsyTouchKeyPress.IEqualityComparer, so both lookups and
        /// duplicate checks go through that comparer.
        /// </summary>
        public EsyTouchProfile(): base(EsyTouchKeyPress.IEqualityComparer)
        {
        }

        public EsyTouchProfile(string name, string processName) : base(EsyTouchKeyPress.IEqualityComparer)
        {
            m_name = name;
            m_processName = processName;
        }

        public EsyTouchProfile(EsyTouchProfile model): base(EsyTouchKeyPress.IEqualityComparer)
        {
            m_name = model.Name;
            m_processName = model.ProcessName;
            m_rotorSensibility = model.RotorSensibility;

            foreach (KeyValuePair<EsyTouchKeyPress, EsyTouchActionList> kv in model)
            {
                EsyTouchActionList esyTouchActionList = EsyTouchActionList.makeNewFromModel(kv.Value);

                 // Each copy is keyed by its own esyTouchKey, not by kv.Key. Dictionary.Add throws
                 // ArgumentException if two copies carry keys that the comparer treats as equal.
                 this.Add(esyTouchActionList.esyTouchKey,esyTouchActionList);
            }
        }

        #endregion
        #region "Helpfull Function"

        public static EsyTouchProfile GetDefault()
        {
            return new EsyTouchProfile(EsyTouchProfile.NoProcessName, EsyTouchProfile.NoProcessName);
        }

        /* A function to get the name of the profile in string */
        public virtual string ToString()
        {
            return m_name;
        }

        /* A function to get the string of all action on all key*/
        public string AssignmentToString()
        {
            string toReturn = "";

            toReturn += "Profile : " + m_name + Environment.NewLine;

            foreach (KeyValuePair<EsyTouchKeyPress, EsyTouchActionList> kv in this)
            {
                // One line per key, for example "K : A, B", with the list's comma-joined
                // assignments.
                toReturn += (string)kv.Key + " : " + kv.Value.AssignmentToString() + Environment.NewLine;
            }

            return toReturn;
        }

        /* A function to get all action on all key with name */
        public string AssignmentWithActionToString()
        {
            string toReturn = "";

            toReturn += "Profile : " + m_name + Environment.NewLine;

            foreach (KeyValuePair<EsyTouchKeyPress, EsyTouchActionList> kv in this)
            {
                // Each list's block already ends with a newline, so this adds a blank line between
                // lists.
                toReturn += kv.Value.AssignmentWithActionToString() + Environment.NewLine;
            }

            return toReturn;
        }

        /// <summary>
        /// Checks for equality among <see cref="EsyTouchProfile"/> objects
        /// </summary>
        /// <param name="toCompare">The <see cref="EsyTouchProfile"/> to compare</param>
        /// <returns>True if all <see cref="EsyTouchProfile"/> properties are the same</returns>
        public bool Equals(EsyTouchProfile toCompare)
        {
            // Compares only the entry count and the two names, not keys or actions. Profiles with
            // equal names and the same number of keys compare equal even when their bindings
            // differ.
            return (
                this.Count == toCompare.Keys.Count
                &&
                this.m_processName == toCompare.ProcessName
                &&
                    this.m_name == toCompare.Name
                );
        }

        #endregion

        #region "ProfileConvertor"

        public static implicit operator string(EsyTouchProfile toString)
        {
            return toString.ToString();
        }

        /// <summary>
        /// Builds a new DisplayProfile on every call; unlike EsyTouchActionList, nothing is cached.
        /// </summary>
        public DisplayProfile ToDisplayProfile()
        {
            return new DisplayProfile(this);
        }

        #endregion
    }
}
