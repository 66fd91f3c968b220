namespace SybeVan
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// </summary>
    public class EsyTouchMouseAction : EsyTouchAction, IEsyTouchAction
    {
        #region Fields

        /// <summary>
        /// </summary>
        private Point m_point;

        /// <summary>
        /// Only Left, Right, DoubleLeft and DoubleRight are acted on. Any other value, including
        /// the default None, makes execut do nothing and leaves the label in AssignmentToString
        /// empty.
        /// </summary>
        private MouseButtons m_mouseButton;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the point.
        /// </summary>
        /// <value>
        /// The point.
        /// </value>
        public Point Point
        {
            get
            {
                return new Point(this.m_point.X, this.m_point.Y);
            }

            set
            {
                this.m_point.X = value.X;
                this.m_point.Y = value.Y;
            }
        }

        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        /// <value>
        /// The x.
        /// </value>
        public int X
        {
            get
            {
                return this.m_point.X;
            }

            set
            {
                this.m_point.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        /// <value>
        /// The y.
        /// </value>
        public int Y
        {
            get
            {
                return this.m_point.Y;
            }

            set
            {
                this.m_point.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the mouse button.
        /// </summary>
        /// <value>
        /// The m_mouse button.
        /// </value>
        public MouseButtons MouseButton
        {
            get
            {
                return this.m_mouseButton;
            }

            set
            {
                this.m_mouseButton = value;
            }
        }


        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EsyTouchMouseAction"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the esyTouchMouseAction.
        /// </param>
        public EsyTouchMouseAction(string name)
            : base(name, esyTouchMouseAction)
        {
            this.m_point = new Point();
            this.m_mouseButton = MouseButtons.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsyTouchMouseAction"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="X">
        /// The x.
        /// </param>
        /// <param name="Y">
        /// The y.
        /// </param>
        /// <param name="mouseButtonClick">
        /// The mouse button.
        /// </param>
        public EsyTouchMouseAction(string name, int X, int Y, MouseButtons mouseButtonClick)
            : base(name, esyTouchMouseAction)
        {
            this.m_point.X = X;
            this.m_point.Y = Y;
            this.m_mouseButton = mouseButtonClick;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsyTouchMouseAction"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public EsyTouchMouseAction(EsyTouchMouseAction model)
            : base(model)
        {
            // Copies the coordinates and button; the remaining fields are left to the base copy
            // constructor.
            this.m_point = new Point(model.X, model.Y);
            this.m_mouseButton = model.MouseButton;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsyTouchMouseAction"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the EsyTouchMouseAction.
        /// </param>
        /// <param name="m_point">
        /// The m_point.
        /// </param>
        /// <param name="mouseButtons">
        /// The mouse buttons.
        /// </param>
        /// <param name="esyTouchKey"></param>
        /// <returns>
        /// </returns>
        public EsyTouchMouseAction(string name, Point m_point, MouseButtons mouseButtons, EsyTouchWin.EsyTouchKeyPress esyTouchKey)
            : base(name, esyTouchMouseAction, esyTouchKey)
        {
            this.m_point = m_point;
            this.m_mouseButton = mouseButtons;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EsyTouchMouseAction"/> class.
        /// </summary>
        /// <param name="esyTouchAction">
        /// The esy touch action.
        /// </param>
        public EsyTouchMouseAction(EsyTouchAction esyTouchAction) : base(esyTouchAction, esyTouchMouseAction)
        {
            // Only the base part of the given action is kept. The position resets to (0, 0) and
            // the button to None, so the result does nothing until both are set.
            this.m_point = new Point();
            this.m_mouseButton = MouseButtons.None;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this assignment.
		/// Return value :
		/// "X = ..., Y = ..., value"
        /// </summary>
        /// <returns>
        /// a <see cref="System.String"/> that represents this assignment.
        /// </returns>
        public override string AssignmentToString()
        {
            // Left at (120, 45) gives "X = 120, Y = 45, Left". None gives "X = 0, Y = 0, " with an
            // empty label.
            string value = "";
            switch (this.m_mouseButton)
            {
                case MouseButtons.Left:
                    value = "Left";
                    break;
                case MouseButtons.Right:
                    value = "Right";
                    break;
                case MouseButtons.DoubleLeft:
                    value = "Double Left Click";
                    break;
                case MouseButtons.DoubleRight:
                    value = "Double Right Click";
                    break;
            }

            return "X = " + this.m_point.X + ", Y = " + this.m_point.Y + ", " + value;
        }
        /// <summary>
        /// Assignments to string with action to string.
		/// return "X = ..., Y = ..., value"
        /// </summary>
        /// <returns></returns>
        public override string AssignmentWithActionToString()
        {
            return this.AssignmentToString();
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void execut()
        {
            // The click goes through the shared hook instance at the stored point, and the four
            // cases match those in AssignmentToString.
            WinHook.LocalWinMouseHook winMouseHook = WinHook.LocalWinMouseHook.Instance;
            switch (this.m_mouseButton)
            {
                case MouseButtons.Left:
                    winMouseHook.simulateLeftClick(this.m_point);
                    break;
                case MouseButtons.Right:
                    winMouseHook.simulateRightClick(this.m_point);
                    break;
                case MouseButtons.DoubleLeft:
                    winMouseHook.simulateDoubleLeftClick(this.m_point);
                    break;
                case MouseButtons.DoubleRight:
                    winMouseHook.simulateDoubleRightClick(this.m_point);
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// An ordered set of keys sent by the keyboard hook, with a press duration passed to it
    /// unchanged. It converts implicitly to its display text.
    /// </summary>
    public class KeysSequence
    {
        private static KeysConverter kc;
		/// <summary>
		/// The press keys during
		/// </summary>
        private int m_pressKeysDuring;
        public int PressKeysDuring
        {
            get
            {
                return this.m_pressKeysDuring;
            }
            set
            {
                this.m_pressKeysDuring = value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="KeysSequence"/> class.
        /// </summary>
        public KeysSequence()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeysSequence"/> class.
        /// </summary>
        /// <param name="lstKeys">The LST keys.</param>
        public KeysSequence(List<Keys> lstKeys)
        {
            // Keeps the caller's list itself, not a copy, so later changes to that list change
            // this sequence.
            this.keys = lstKeys;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeysSequence"/> class.
        /// </summary>
        /// <param name="lstKeys">The LST keys.</param>
        /// <param name="pressKeysDuring">The press keys during/</param>
        public KeysSequence(List<Keys> lstKeys, int pressKeysDuring)
        {
            this.m_pressKeysDuring = pressKeysDuring;
            this.keys = lstKeys;
        }


        readonly List<Keys> keys = new List<Keys>();
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            get
            {
                return this.keys.Count;
            }
        }
        /// <summary>
        /// Gets the keybord  list.
        /// </summary>
        /// <value>
        /// The LST keys.
        /// </value>
        public List<Keys> lstKeys
        {
            get
            {
                // Returns a copy so callers cannot alter the keys held here.
                return new List<Keys>(this.keys);
            }
        }
        /// <summary>
        /// Binds to the ToString declared below because the static type is KeysSequence.
        /// Description and DisplayMember both rely on this conversion.
        /// </summary>
        public static implicit operator string(KeysSequence keysSequence)
        {
            return keysSequence.ToString();
        }
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Gets the display member.
        /// </summary>
        /// <value>
        /// The display member.
        /// </value>
        public string DisplayMember
        {
            get
            {
                return this;
            }
        }
		/// <summary>
		///  convert the List<Form.Keys> into string
		/// </summary>
		/// <returns>
		/// TMaj1 + TMaj2 + t3 + t4 ...
		/// </returns>
		public string ToString()
		{
			string str = "";
			// One KeysConverter is created lazily and shared by all instances.
			if (kc == null)
			{
				kc = new KeysConverter();
			}
			string s = string.Empty;
			// An empty sequence returns early, because cutting the three-character separator from
			// an empty string would throw.
			if (this.keys.Count < 1)
			{
				return s;
			}

			// Each name is followed by " . " and the last three characters are cut afterwards, so
			// keys A and B give "A . B".
			foreach (Keys k in this.keys)
			{
				s = kc.ConvertToString(null, Application.CurrentCulture, k);
				str = str + s +" . ";
			}
		   // return TMaj1 + TMaj2 + t3 + t4 ...
			return str.Substring(0, str.Length -3);
		}
        public void simulate()
        {
            WinHook.LocalWinKeyboardHook localKeyboardHook = WinHook.LocalWinKeyboardHook.Instance;
            // The press duration stays 0 unless set through the two-argument constructor or
            // PressKeysDuring.
            localKeyboardHook.simulate(this.keys, this.m_pressKeysDuring);
        }


    }

	/// <summary>
	/// 
	/// </summary>
    public class EsyTouchKeyBoardAction : EsyTouchAction
    {
		/// <summary>
		/// Gets or sets the LST event.
		/// </summary>
		/// <value>
		/// The LST event.
		/// </value>
		public List<KeysSequence> lstEvent { get; set; }
		/// <summary>
		/// Gets or sets the sequence time.
		/// </summary>
		/// <value>
		/// The sequence time.
		/// </value>
		public int sequenceTime { get; set; }
		/// <summary>
		/// Initializes a new instance of the <see cref="EsyTouchKeyBoardAction"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public EsyTouchKeyBoardAction(string name)
            : base(name, EsyTouchAction.esyTouchKeyBoardAction)
        {
			lstEvent = new List<KeysSequence>();
        }
		/// <summary>
		/// Initializes a new instance of the <see cref="EsyTouchKeyBoardAction"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="lstEvent">The LST event.</param>
        public EsyTouchKeyBoardAction(string name, List<KeysSequence> lstEvent)
            : base(name, esyTouchKeyBoardAction)
        {
            // Keeps the caller's list, not a copy.
            this.lstEvent = lstEvent;
        }
		/// <summary>
		/// Initializes a new instance of the <see cref="EsyTouchKeyBoardAction"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="lstKeys">The LST keys.</param>
		/// <param name="esyTouchKey">The esy touch key.</param>
        /// <param name="time">The time.</param>
		public EsyTouchKeyBoardAction(string name, List<Keys> lstKeys, EsyTouchWin.EsyTouchKeyPress esyTouchKey
            , int time = 0)
            : base(name, esyTouchKeyBoardAction, esyTouchKey)
        {
			this.lstEvent = new List<KeysSequence>();
			// Wraps the keys into a single sequence, and the time becomes that sequence's press
			// duration.
			KeysSequence ks = new KeysSequence(lstKeys);
            ks.PressKeysDuring = time;
            this.lstEvent.Add(ks);
        }

        public EsyTouchKeyBoardAction(EsyTouchAction esyTouchAction)
            : base(esyTouchAction, esyTouchKeyBoardAction)
        {
            this.lstEvent = new List<KeysSequence>();
            // Only this constructor sets sequenceTime to 1. The others leave it at 0 or copy it
            // from the model.
            this.sequenceTime = 1;
        }
        public EsyTouchKeyBoardAction(EsyTouchKeyBoardAction model)
            : base(model.Name, model.getEsyTouchActionType(), model.esyTouchKey)
        {
            // Copies the sequences too, so editing the copy leaves the model unchanged.
            this.lstEvent = model.lstEvent.ConvertAll(seq => new KeysSequence(seq.lstKeys, seq.PressKeysDuring));
            this.sequenceTime = model.sequenceTime;
        }
		/// <summary>
		/// convert to string
		/// </summary>
		/// <returns>
		/// TMaj1 + TMaj2 + t3 + t4 ...
		/// </returns>
		public override string AssignmentToString()
		{
			// Sequences are joined with the same " . " used between keys, so the text does not
			// show where one sequence ends: [A, B] and [C] give "A . B . C". The early return
			// keeps Substring off an empty string.
			if (this.lstEvent.Count <= 0) return string.Empty;
			string str = "";
			foreach (KeysSequence ks in lstEvent)
			{
				str = str + ks.ToString() + " . ";
			}
			return str.Substring(0, str.Length-3);
		}
        /// <summary>
        /// Assignments to string with action to string.
        /// </summary>
        /// <returns></returns>
        public override string AssignmentWithActionToString()
        {
            return this.AssignmentToString();
        }
        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void execut()
        {
            // Sequences are sent one after another in list order, each with its own press
            // duration.
            foreach (KeysSequence ks in this.lstEvent)
            {
                ks.simulate();
            }
        }

    }
    
}
