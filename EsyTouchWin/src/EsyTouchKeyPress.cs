/*
 * Models one handset reading as a bit mask of pressed keys plus a count of successive presses,
 * from which the long-press and quick-assignment states are derived. The frame constructor decodes
 * a report into the mask, and implicit casts move between this type, uint and string. Equality and
 * hashing look at the mask and the long-press state only, while getKeyPress and ToString split the
 * mask into key constants.
 */
using System;
using System.Collections.Generic;

namespace EsyTouchWin
{
    /// <summary>
    /// représente ce qui est appuyé sur le boitier + nombre d'appuie successif + état du bouton longPress
    /// </summary>
	public class EsyTouchKeyPress
	{
        #region var

        /// <summary>
        /// Tested by AND against the EsyTouchKey constants, so several keys can be held at once.
        /// </summary>
        private uint esyTouchkey;
        /// <summary>
        /// Has no setter, so it stays 0 unless it is given to the two-argument or copy constructor
        /// or written through IsLongPress.
        /// </summary>
        private uint successivePress;

        /// <summary>
        /// Read only by GetHashCode, which ORs it into the hash of a long press; because it is
        /// static and writable, changing it changes every later hash.
        /// </summary>
        public static uint LONG_PRESS = 0x20000000;
        public static Random random = new Random();

        #region const

        public const uint BeginLongPressAt = 10;
        /// <summary>
        /// Above the long-press threshold of 10, so every quick-assignment press is also a long
        /// press.
        /// </summary>
        public const uint BeginQuickAssignmentPressAt = 20;
        #endregion

        #endregion

        #region property
        public uint EsyTouchkey
        {
            get { return esyTouchkey; }
            set { esyTouchkey = value; }
        }
        public uint SuccessivePress
        {
            get { return successivePress; }
        }
        /// <summary>
        /// détermine le pointage sur Long Press
        /// </summary>
        public bool IsLongPress
        {
            get { return successivePress >= BeginLongPressAt; }
            // Writing true sets the count to exactly 10 and false to 9, so a count of 25 set to
            // true loses its quick-assignment state.
            set { successivePress = value ? BeginLongPressAt : BeginLongPressAt - 1; }
        }
        public bool IsQuickAssignmentPress
        {
            get { return successivePress >= BeginQuickAssignmentPressAt; }
        }
        public static EsyTouchKeyPressEqualityComparer IEqualityComparer
        {
            get { return new EsyTouchKeyPressEqualityComparer(); }
        }
        #endregion

        /// <summary>
        /// ORs nbValue random numbers into NO_KEY; % binds tighter than |, so each number is below
        /// 0x10000000 and never sets bit 28 or above, LONG_PRESS included. A zero or negative
        /// nbValue returns NO_KEY, and the count is always 0.
        /// </summary>
        public static EsyTouchKeyPress getRandomValue(int nbValue)
        {
            EsyTouchKeyPress toReturn = EsyTouchKey.NO_KEY;
            for (int i = 0; i < nbValue; i++)
            {
                toReturn = (uint)toReturn | (uint)random.Next() % 0x10000000u;
            }
            return toReturn;
        }
        #region Constructor
        public EsyTouchKeyPress()
		{
            esyTouchkey = EsyTouchKey.NO_KEY;
		}
        public EsyTouchKeyPress(uint p_esyTouchkey)
        {
            esyTouchkey = p_esyTouchkey;
        }

        /// <summary>
        /// Sets the count directly: (mask, 12) is a long press but not a quick-assignment press.
        /// </summary>
        public EsyTouchKeyPress(uint p_value, uint countPress)
        {
            esyTouchkey = p_value;
            successivePress = countPress;
        }

        public EsyTouchKeyPress(EsyTouchKeyPress model)
        {
            esyTouchkey = model.EsyTouchkey;
            successivePress = model.SuccessivePress;
        }
        /// <summary>
        /// The count stays 0, so a press decoded from a frame is not a long press until IsLongPress
        /// is set.
        /// </summary>
        public EsyTouchKeyPress(ref EsyTouchTrame trame)
        {
            this.SetValueFromEsyTouchTrame(ref trame);
        }
        #endregion

        /// <summary>
		/// compare les bits du nouvel EsyTouchKeyPress present dans esyTouchkey
		/// </summary>
		/// <returns> true if they correspond </returns>
		public bool Contains(uint toFind)
		{
			// True when any bit of toFind is in the mask, not all of them: mask 0b0110 with toFind
			// 0b0011 gives true, and toFind 0 gives false.
			return (toFind&esyTouchkey) != 0;
		}
		#region cast
        public static implicit operator uint(EsyTouchKeyPress et)
		{
			return et.esyTouchkey;
		}

		/// <summary>
		/// Builds a press with count 0, so a long-press state is lost in a round trip through uint.
		/// </summary>
		public static implicit operator EsyTouchKeyPress(uint v)
		{
			return new EsyTouchKeyPress(v);
		}

        /// <summary>
        /// converti l'EsyTouchKeyPress courant en chaine de caractères
        /// (les touches séparées par " . "), ou NO_KEY si aucune touche.
        /// </summary>
        /// <returns>chaine de caractères</returns>
        public static implicit operator string(EsyTouchKeyPress et)
        {
            return et.ToString();
        }
        #endregion

        #region equality
        /// <summary>
        /// equal if same type, same key and same long press state
        /// </summary>
        /// <param name="toCompare"></param>
        /// <returns></returns>
        public override bool Equals(object toCompare)
        {
            // A null argument is not equal. Counts are compared only through the long-press
            // threshold: 3 and 9 are equal, while 9 and 10 are not.
            return (toCompare != null && toCompare.GetType() == GetType() && this == (toCompare as EsyTouchKeyPress));
        }
        /// <summary>
        /// The LONG_PRESS bit is added for counts of 10 or more, so presses that == treats as equal
        /// hash alike; the unchecked cast makes masks with the top bit set negative.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)(esyTouchkey | (IsLongPress?LONG_PRESS:0));
        }
        /// <summary>
        /// A null is equal only to another null.
        /// </summary>
        public static bool operator ==(EsyTouchKeyPress toCompare1, EsyTouchKeyPress toCompare2)
        {
            if (ReferenceEquals(toCompare1, null) || ReferenceEquals(toCompare2, null)) return ReferenceEquals(toCompare1, toCompare2);
            // Quick assignment is not compared: counts 10 and 20 with one mask are equal.
            return (toCompare1.EsyTouchkey == toCompare2.EsyTouchkey && (toCompare1.IsLongPress == toCompare2.IsLongPress));
        }
        public static bool operator !=(EsyTouchKeyPress toCompare1, EsyTouchKeyPress toCompare2)
        {
            if (ReferenceEquals(toCompare1, null) || ReferenceEquals(toCompare2, null)) return !ReferenceEquals(toCompare1, toCompare2);
            // The exact negation of ==, so exactly one of the two operators is true.
            return (!(toCompare1.EsyTouchkey == toCompare2.EsyTouchkey) || (!(toCompare1.IsLongPress == toCompare2.IsLongPress)));
        }
        #endregion

        /// <summary>
        /// extrait chaque valeur de l'EsyTouchKeyPress pour les représenter dans une liste de uint
        /// </summary>
        /// <returns></returns>
        public List<uint> getKeyPress()
        {
            List<uint> toReturned = new List<uint>();
            if (esyTouchkey == EsyTouchKey.NO_KEY)
            {
                return toReturned;
            }
            // One entry per listed key whose bit is set, in this fixed order; other bits and the
            // count are not reported.
            if ((esyTouchkey & EsyTouchKey.A1) != 0) toReturned.Add(EsyTouchKey.A1);
            if ((esyTouchkey & EsyTouchKey.A2) != 0) toReturned.Add(EsyTouchKey.A2);
            if ((esyTouchkey & EsyTouchKey.A3) != 0) toReturned.Add(EsyTouchKey.A3);
            if ((esyTouchkey & EsyTouchKey.B1) != 0) toReturned.Add(EsyTouchKey.B1);
            if ((esyTouchkey & EsyTouchKey.B2) != 0) toReturned.Add(EsyTouchKey.B2);
            if ((esyTouchkey & EsyTouchKey.B3) != 0) toReturned.Add(EsyTouchKey.B3);
            if ((esyTouchkey & EsyTouchKey.C1) != 0) toReturned.Add(EsyTouchKey.C1);
            if ((esyTouchkey & EsyTouchKey.C2) != 0) toReturned.Add(EsyTouchKey.C2);
            if ((esyTouchkey & EsyTouchKey.C3) != 0) toReturned.Add(EsyTouchKey.C3);
            if ((esyTouchkey & EsyTouchKey.R_CENTER1) != 0) toReturned.Add(EsyTouchKey.R_CENTER1);
            if ((esyTouchkey & EsyTouchKey.R_CENTER2) != 0) toReturned.Add(EsyTouchKey.R_CENTER2);
            if ((esyTouchkey & EsyTouchKey.R_RIGHT) != 0) toReturned.Add(EsyTouchKey.R_RIGHT);
            if ((esyTouchkey & EsyTouchKey.R_LEFT) != 0) toReturned.Add(EsyTouchKey.R_LEFT);
            if ((esyTouchkey & EsyTouchKey.R_UP) != 0) toReturned.Add(EsyTouchKey.R_UP);
            if ((esyTouchkey & EsyTouchKey.R_DOWN) != 0) toReturned.Add(EsyTouchKey.R_DOWN);
            if ((esyTouchkey & EsyTouchKey.L_RIGHT) != 0) toReturned.Add(EsyTouchKey.L_RIGHT);
            if ((esyTouchkey & EsyTouchKey.L_LEFT) != 0) toReturned.Add(EsyTouchKey.L_LEFT);
            if ((esyTouchkey & EsyTouchKey.M_RIGHT) != 0) toReturned.Add(EsyTouchKey.M_RIGHT);
            if ((esyTouchkey & EsyTouchKey.M_LEFT) != 0) toReturned.Add(EsyTouchKey.M_LEFT);
            if ((esyTouchkey & EsyTouchKey.R_CLOCK) != 0) toReturned.Add(EsyTouchKey.R_CLOCK);
            if ((esyTouchkey & EsyTouchKey.R_ACLOCK) != 0) toReturned.Add(EsyTouchKey.R_ACLOCK);
            return toReturned;
        }
        #region SetValueFromEsyTouchTrame

        private void SetValueFromEsyTouchTrame(ref EsyTouchTrame trame)
        {
            // On a Key other than 0x4B the mask becomes NO_KEY after a console message.
            if (trame.Key != 0x4B)
            {
                esyTouchkey = EsyTouchKey.NO_KEY;
                Console.WriteLine("EsyTouchKeyPress.SetValueFromEsyTouchTrame : Bad trame key (" + trame.Key + ") key 'K' expected)");
                return;
            }
            this.esyTouchkey = Convert.ToUInt32(0);
            uint countNbByte = 0;
            uint multiplicateurPosition = 1;
            // Reads Message big-endian, the last byte with weight 1 and each earlier one 256 times
            // more: {0x01, 0x02} gives 258. Length is ignored, and the uint weight wraps to 0
            // after four bytes, so only the last four bytes count.
            for (int iByte = trame.Message.Length - 1; iByte >= 0; iByte--)
            {
                this.esyTouchkey += trame.Message[iByte] * multiplicateurPosition;
                multiplicateurPosition *= 256;
                countNbByte++;
            }
        }
        #endregion

        #region cast

        public virtual string ToString()
        {
            string key2return = "";
            string separator = " . ";
            if (esyTouchkey == EsyTouchKey.NO_KEY)
            {
                key2return += "NO_KEY";
                return key2return;
            }
            // Each name gets a trailing separator and the last one is cut below: a long press on
            // A1 and B2 gives "Long . A1 . B2".
            if (IsLongPress) key2return += "Long" + separator;
            if ((esyTouchkey & EsyTouchKey.A1) != 0) key2return += "A1" + separator;
            if ((esyTouchkey & EsyTouchKey.A2) != 0) key2return += "A2" + separator;
            if ((esyTouchkey & EsyTouchKey.A3) != 0) key2return += "A3" + separator;
            if ((esyTouchkey & EsyTouchKey.B1) != 0) key2return += "B1" + separator;
            if ((esyTouchkey & EsyTouchKey.B2) != 0) key2return += "B2" + separator;
            if ((esyTouchkey & EsyTouchKey.B3) != 0) key2return += "B3" + separator;
            if ((esyTouchkey & EsyTouchKey.C1) != 0) key2return += "C1" + separator;
            if ((esyTouchkey & EsyTouchKey.C2) != 0) key2return += "C2" + separator;
            if ((esyTouchkey & EsyTouchKey.C3) != 0) key2return += "C3" + separator;
            if ((esyTouchkey & EsyTouchKey.R_CENTER1) != 0) key2return += "R_CENTER1" + separator;
            if ((esyTouchkey & EsyTouchKey.R_CENTER2) != 0) key2return += "R_CENTER2" + separator;
            if ((esyTouchkey & EsyTouchKey.R_RIGHT) != 0) key2return += "R_RIGHT" + separator;
            if ((esyTouchkey & EsyTouchKey.R_LEFT) != 0) key2return += "R_LEFT" + separator;
            if ((esyTouchkey & EsyTouchKey.R_UP) != 0) key2return += "R_UP" + separator;
            if ((esyTouchkey & EsyTouchKey.R_DOWN) != 0) key2return += "R_DOWN" + separator;
            if ((esyTouchkey & EsyTouchKey.L_RIGHT) != 0) key2return += "L_RIGHT" + separator;
            if ((esyTouchkey & EsyTouchKey.L_LEFT) != 0) key2return += "L_LEFT" + separator;
            if ((esyTouchkey & EsyTouchKey.M_RIGHT) != 0) key2return += "M_RIGHT" + separator;
            if ((esyTouchkey & EsyTouchKey.M_LEFT) != 0) key2return += "M_LEFT" + separator;
            if ((esyTouchkey & EsyTouchKey.R_CLOCK) != 0) key2return += "R_CLOCK" + separator;
            if ((esyTouchkey & EsyTouchKey.R_ACLOCK) != 0) key2return += "R_ACLOCK" + separator;
            return key2return.Substring(0, key2return.Length - separator.Length);
        }
        #endregion
    }
}
