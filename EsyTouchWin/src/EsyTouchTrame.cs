/*
 * Holds one device report frame, a Key and SubKey header plus Message bytes, which
 * EsyTouchKeyPress checks and decodes; ToString lists the header and bytes for logging.
 */
using System;

namespace EsyTouchWin
{
	public class EsyTouchTrame
    {
        #region var
        public char Key;
        public char SubKey;
        public int Length;
        public byte[] Message;
        #endregion

        #region constructor
        /// <summary>
        /// Leaves Key and SubKey as '\0', Length 0 and Message null.
        /// </summary>
        public EsyTouchTrame()
        {
        }
        public EsyTouchTrame(Char p_Key, Char p_SubKey)
		{
			Key = p_Key;
			SubKey = p_SubKey;
		}
        #endregion
        #region cast
        public override string ToString()
        {
            string toReturn = "";
            // Starts with the runtime type name from object.ToString; the Length field is not
            // printed.
            toReturn += base.ToString() + Environment.NewLine;
            toReturn += "Key : " + Key + " " + Environment.NewLine;
            toReturn += "SubKey : " + SubKey + " " + Environment.NewLine;
            // Both constructors leave Message null until a report sets it.
            if (Message == null) return toReturn;
            toReturn += "Message.Length : " + Message.Length + Environment.NewLine;
            for (int i = 0; i < Message.Length; i++)
            {
                toReturn += "Message[" + i + "] = " + Message[i].ToString() + Environment.NewLine;
            }
            return toReturn;
        }
        #endregion
    }
}
