/*
 * Groups the actions bound to one key press into a list that is itself an action. It has a name
 * and a key, builds summary text from its members, and runs every member in order on a background
 * thread. ToDisplayActionList creates a display wrapper on its first call and caches it. The Name
 * and esyTouchKey setters push new values into that cached wrapper, so changes made after
 * conversion stay visible. The copy constructor shares the member actions with its model, while
 * makeNewFromModel passes each member through EsyTouchAction.makeNewFromModel.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Threading;
using EsyGlobalization;
using EsyTouchWin;

namespace SybeVan
{
    /* A class to store action binded to the same key */
    public class EsyTouchActionList : List<EsyTouchAction>, IEsyTouchAction
    {
        private string m_name = string.Empty;
        private EsyTouchKeyPress p_esyTouchKey = EsyTouchKey.NO_KEY;

        private DisplayActionList displayActionList;

        #region "Constructor"

        /// <summary>
        /// The list is empty here, so AssignmentToString returns string.Empty and the name starts
        /// empty; the key stays NO_KEY.
        /// </summary>
        public EsyTouchActionList()
        {
            this.Name = this.AssignmentToString();
        }

        /// <summary>
        /// The parameter m_name shadows the field, hence this.m_name; the key is stored as a new
        /// EsyTouchKeyPress built from the argument.
        /// </summary>
        public EsyTouchActionList(string m_name, EsyTouchKeyPress esyTouchKey)
        {
            this.m_name = m_name;
            this.esyTouchKey = new EsyTouchKeyPress(esyTouchKey);
        }

        /// <summary>
        /// Takes the name and a copy of the key from the first action and adds that action, so the
        /// list starts with one member.
        /// </summary>
        public EsyTouchActionList(EsyTouchAction firstEsyTouchAction)
        {
            this.m_name = firstEsyTouchAction.Name;
            this.esyTouchKey = new EsyTouchKeyPress(firstEsyTouchAction.esyTouchKey);
            this.Add(firstEsyTouchAction);
        }

        /// <summary>
        /// base(model) copies the model's member references, so both lists hold the same action
        /// objects.
        /// </summary>
        public EsyTouchActionList(EsyTouchActionList model)
            : base(model)
        {
            this.Name = model.Name;
            this.esyTouchKey = model.esyTouchKey;
        }

        ~EsyTouchActionList()
        {
        }

        #endregion
        #region "Accessor"

        /// <summary>
        /// Also pushes the new DisplayMember into the cached display wrapper, if
        /// ToDisplayActionList has made one.
        /// </summary>
        public string Name { get { return m_name; } set { m_name = value; if (displayActionList != null) { displayActionList.DisplayMember = DisplayMember; } } }

        public EsyTouchKeyPress esyTouchKey
        {
            get { return p_esyTouchKey; }
            set
            {
                p_esyTouchKey = value;
                // Keeps the cached wrapper's value in step with the new key.
                if (displayActionList != null) { displayActionList.ValueMember = ValueMember; }
            }
        }

        #endregion
        #region "EsyTouchElement"

        public string DisplayMember
        {
            get
            {
                // Example: a key whose string form is K and the name "Copy" give "K - Copy"; an
                // empty name gives "K - (No element)".
                string strToReturn = (string)esyTouchKey + " - ";

                if (m_name!=string.Empty) strToReturn += m_name;
                else strToReturn += "(No element)";

                return strToReturn;
            }
        }

        public EsyTouchKeyPress ValueMember
        {
            get
            {
                return p_esyTouchKey;
            }
        }

        public override string ToString()
        {
            return m_name;
        }

        #endregion
        #region "Helpful"

        public string AssignmentToString()
        {
            // An empty list returns here because the trim below would call Substring with a length
            // of -2.
            if (this.Count <= 0) return string.Empty;

            string toReturn = string.Empty;

            foreach (IEsyTouchAction model in this)
            {
                toReturn += model.AssignmentToString() + ", ";
            }

            // Drops the last ", ": members A and B build "A, B, " and return "A, B".
            return toReturn.Substring(0, toReturn.Length - 2);
        }

        public string AssignmentWithActionToString()
        {
            // A header line, then one " - " line per member; the result always ends with a
            // newline.
            string toReturn = ((string)esyTouchKey) + " - " + m_name + " : " + Environment.NewLine;

            foreach (IEsyTouchAction model in this)
            {
                toReturn += " - " + model.AssignmentWithActionToString() + Environment.NewLine;
            }

            return toReturn;
        }

        #endregion
        #region "Execut"

        delegate void DelegateExecut();
        /// <summary>
        /// Returns as soon as the thread starts. The members run one after another on that thread,
        /// so an exception from one of them is not raised to this caller.
        /// </summary>
        public void execut()
        {
            DelegateExecut d = new DelegateExecut(this.startThreadExecut);
            Thread thrExecut = new Thread(d.Invoke);
            thrExecut.Name = "thrExecut";

            try
            {
                thrExecut.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error : EsyTouchActionList.execut  thrExecut.Star throw Exception {0}", e.Message);
                throw e;
            }
        }

        private void startThreadExecut()
        {
            foreach (IEsyTouchAction model in this)
            {
                model.execut();
            }
        }

        #endregion

        /// <summary>
        /// Builds the list through the two-argument constructor, which copies the key. It then adds
        /// what EsyTouchAction.makeNewFromModel returns for each member, keeping their order.
        /// </summary>
        public static EsyTouchActionList makeNewFromModel(EsyTouchActionList toCopy)
        {
            EsyTouchActionList newList = new EsyTouchActionList(toCopy.Name, toCopy.esyTouchKey);

            foreach (EsyTouchAction model in toCopy)
            {
                newList.Add(EsyTouchAction.makeNewFromModel(model));
            }

            return newList;
        }

        #region "ActionListConvertor"

        /// <summary>
        /// Created on the first call and returned again afterwards; the Name and esyTouchKey
        /// setters keep this cached instance up to date.
        /// </summary>
        public DisplayActionList ToDisplayActionList()
        {
            if (this.displayActionList == null)
            {
                this.displayActionList = new DisplayActionList(this);
            }

            return this.displayActionList;
        }

        #endregion

    }
}
