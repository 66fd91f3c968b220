using System;
using System.Diagnostics;
using System.Windows.Forms;
using WinHook;
using System.Collections.Generic;

namespace SybeVan
{
	/// <summary>
	/// Description résumée de FrmKeyBoardSequence.
	/// </summary>
	public class FrmKeyBoardSequence : BaseForm
	{
        public static string AccessibilityInformation = string.Empty;
        public static string ExitHookInformation = string.Empty;

        /// <summary>
        /// Shared by every instance of the dialog. It counts Space presses across hook callbacks,
        /// and is reset on closing and after each displayed sequence.
        /// </summary>
        protected static int    nbPressedSpace = 0;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblSequence;
		private System.Windows.Forms.TextBox txtSequence;
		private System.Windows.Forms.Label lblSequenceTime;
		private System.Windows.Forms.TextBox txtSequenceTime;
		private System.Windows.Forms.TextBox txtExitHookInformation;
		private System.Windows.Forms.Button btnEntryHelp;
		private System.Windows.Forms.TextBox txtEntryHelp;
		private KeysSequence sequence;

		protected LocalWinKeyboardHook winHook;
		protected KeysSequence currentSequence;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmKeyBoardSequence));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtSequenceTime = new System.Windows.Forms.TextBox();
			this.lblSequenceTime = new System.Windows.Forms.Label();
			this.txtSequence = new System.Windows.Forms.TextBox();
			this.lblSequence = new System.Windows.Forms.Label();
			this.txtExitHookInformation = new System.Windows.Forms.TextBox();
			this.btnEntryHelp = new System.Windows.Forms.Button();
			this.txtEntryHelp = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// txtSequenceTime
			// 
			resources.ApplyResources(this.txtSequenceTime, "txtSequenceTime");
			this.txtSequenceTime.Name = "txtSequenceTime";
			// 
			// lblSequenceTime
			// 
			resources.ApplyResources(this.lblSequenceTime, "lblSequenceTime");
			this.lblSequenceTime.Name = "lblSequenceTime";
			// 
			// txtSequence
			// 
			resources.ApplyResources(this.txtSequence, "txtSequence");
			this.txtSequence.Name = "txtSequence";
			this.txtSequence.Enter += new System.EventHandler(this.txtSequence_Enter);
			this.txtSequence.Leave += new System.EventHandler(this.txtSequence_Leave);
			// 
			// lblSequence
			// 
			resources.ApplyResources(this.lblSequence, "lblSequence");
			this.lblSequence.Name = "lblSequence";
			// 
			// txtExitHookInformation
			// 
			resources.ApplyResources(this.txtExitHookInformation, "txtExitHookInformation");
			this.txtExitHookInformation.Name = "txtExitHookInformation";
			this.txtExitHookInformation.ReadOnly = true;
			// 
			// btnEntryHelp
			// 
			resources.ApplyResources(this.btnEntryHelp, "btnEntryHelp");
			this.btnEntryHelp.Name = "btnEntryHelp";
			this.btnEntryHelp.UseVisualStyleBackColor = true;
			this.btnEntryHelp.Click += new System.EventHandler(this.btnEntryHelp_Click);
			// 
			// txtEntryHelp
			// 
			resources.ApplyResources(this.txtEntryHelp, "txtEntryHelp");
			this.txtEntryHelp.Name = "txtEntryHelp";
			this.txtEntryHelp.ReadOnly = true;
			// 
			// FrmKeyBoardSequence
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.txtEntryHelp);
			this.Controls.Add(this.btnEntryHelp);
			this.Controls.Add(this.txtExitHookInformation);
			this.Controls.Add(this.txtSequenceTime);
			this.Controls.Add(this.lblSequenceTime);
			this.Controls.Add(this.txtSequence);
			this.Controls.Add(this.lblSequence);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmKeyBoardSequence";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FrmKeyBoardSequence_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Si on veux créer une nouvelle séquence de lentré.
		/// </summary>
        public FrmKeyBoardSequence()
        {
			// Separate objects, so that Cancel leaves the sequence returned by getSequence at its
			// default value.
			sequence		= new KeysSequence();
			currentSequence	= new KeysSequence();
			InitializeComponent();

            this.Translate();
            AccessibilityInformation = this.TranslateString("AccessiblityInformation");
            ExitHookInformation     = this.TranslateString("ExitHookInformation");
            txtExitHookInformation.Text = ExitHookInformation;
            this.AccessibilityComponent();

			txtSequence.AccessibleName =  lblSequence.Text;
			txtSequence.AccessibleName += AccessibilityInformation;
			txtSequence.Text			= (string)(sequence);
			txtSequenceTime.Text		= sequence.PressKeysDuring.ToString();

			// The hook is a singleton. The subscription must be removed in OnFormClosing, or the
			// handler stays attached after the dialog is gone.
			winHook = LocalWinKeyboardHook.Instance;
			winHook.HookKeyboardSequenceComplete += new LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler(OnHookKeyboardSequenceComplete);

			Deactivate	+=	new EventHandler(FrmKeyBoardSequence_Deactivate);
			Activated	+=	new EventHandler(FrmKeyBoardSequence_Activated);

			// The fixed size hides the help box area; btnEntryHelp_Click widens the form to show
			// it.
			this.AutoSize = false;
			this.Size = new System.Drawing.Size(305, 217);
			
            txtEntryHelp.Visible = false;
        }

		/// <summary>
		/// Constructeur utilisé pour modifier une séquence du clavier 
		/// </summary>
		/// <param name="sequence"></param>
		public FrmKeyBoardSequence(KeysSequence sequence)
		{
			// Both fields refer to the caller's object. If no new keys are recorded, OK writes the
			// duration straight into that object.
			this.sequence = sequence;
			currentSequence = sequence;
			
			InitializeComponent();

            this.Translate();
            AccessibilityInformation     = this.TranslateString("AccessiblityInformation");
            ExitHookInformation         = this.TranslateString("ExitHookInformation");
            txtExitHookInformation.Text = ExitHookInformation;

            this.AccessibilityComponent();

			txtSequence.AccessibleName	=  lblSequence.Text;
			txtSequence.AccessibleName  += AccessibilityInformation;
			txtSequence.Text			= (string)(sequence);
			txtSequenceTime.Text		= sequence.PressKeysDuring.ToString();

			winHook = LocalWinKeyboardHook.Instance;
			winHook.HookKeyboardSequenceComplete += new LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler(OnHookKeyboardSequenceComplete);

            Deactivate += new EventHandler(FrmKeyBoardSequence_Deactivate);
			Activated	+=	new EventHandler(FrmKeyBoardSequence_Activated);

			this.AutoSize = false;
			this.Size = new System.Drawing.Size(305, 217);

            txtEntryHelp.Visible = false;
        }


        /// <summary>
        /// Event fermeture du formulaire
        /// La boucle de recupretion des Keys est arrete 
        /// le keyboard hook est deassocier.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Force le reset.
            nbPressedSpace                  = 0;

            // Removing with a new delegate works because delegates compare by target and method.
            winHook.HookKeyboardSequenceComplete -= new LocalWinKeyboardHook.HookKeyboardSequenceCompleteEventHandler(OnHookKeyboardSequenceComplete);
            // Stops the capture so the hook is not left running after the dialog closes.
            winHook.Uninstall();
            base.OnFormClosing(e);
        }


		public KeysSequence getSequence()
		{
			return sequence;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
            int pressKeysDuring;
            try
            {
                // int.Parse throws on empty, non-numeric or out-of-range text. The dialog then
                // stays open with focus back on the duration box, and Cancel still returns the
                // sequence as it was.
                pressKeysDuring = int.Parse(txtSequenceTime.Text);
            }
            catch (Exception)
            {
                string txt = string.Format(this.TranslateString("message"), lblSequenceTime.Text);
				MessageBox.Show(txt, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtSequenceTime.Focus();
                return;
            }
            // currentSequence holds the last displayed recording, or the initial sequence if
            // nothing was captured.
            sequence = currentSequence;
            sequence.PressKeysDuring = pressKeysDuring;
            Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            Close();
		}

		private void txtSequence_Enter(object sender, System.EventArgs e)
		{
			// Capture runs only while the sequence box has focus. Leave and Deactivate uninstall
			// the hook, and Activated reinstalls it only if the box is still focused.
			winHook.SetHookKeyboardSequence();
		}

		/// <summary>
		/// Event renvoye par la boucle de recupretion de Keys.
		/// </summary>
		private void OnHookKeyboardSequenceComplete(object sender, HookKeyboardEventArgs e)
		{
            // bTab and bSpace mark a lone Tab or a lone first Space, which are handled without
            // being recorded.
            bool bTab   = false;
            bool bSpace = false;

			// Si il n'y a pas de keys.
			if(e.keyboardSequence.Count == 0)
			{
				// An empty sequence records nothing. The hook is reset and capture restarts.
				winHook.Uninstall();
				winHook.SetHookKeyboardSequence();
				return;
			}

			List<Keys>	keysList = new List<Keys>(e.keyboardSequence);

			// Si il n'ya q'une Keys appuyé, entrée ou escape ferme le fromulaire.
			if(e.keyboardSequence.Count == 1)
			{
				// Process Return Key
				if(e.keyboardSequence.Contains(Keys.Return))
				{
					// A lone Return acts as OK and a lone Escape as Cancel, so neither can be
					// recorded alone.
					btnOk_Click(sender, new EventArgs());
                    return;
				}
				// Process Escape Key
				else if (e.keyboardSequence.Contains(Keys.Escape))
				{
					btnCancel_Click(sender, new EventArgs());
                    return;
				}
                else if (e.keyboardSequence.Contains(Keys.Tab))
                {
                    bTab = true;
                }
                else if (e.keyboardSequence.Contains(Keys.Space) && nbPressedSpace == 0)
				{
					// The first lone Space only sets the counter to 1. It is not shown, because
					// the Space that activated the box arrives this way.
					nbPressedSpace = 1;
					bSpace = true;
				}
			}

			// Pour eviter que des keys soient enregistrés dans le textbox sur un evenement de force close du formulaire
			// on utilise un compteur qui incremente a chaque keys pressé
			// cependany quant il y a un espace on le premier appel est faussé. 
			// des qu'il y a plus d'un keys donc on redemare le compteur a 2.
			if(e.keyboardSequence.Contains(Keys.Space) && !bSpace)
			{
				// Every later sequence containing Space raises the counter, so the Space removal
				// below applies only while it is under 2.
				nbPressedSpace++;
			}

            // A lone Tab moves focus out of the box instead of being recorded.
            if (bTab)
            {
                if(txtEntryHelp.Visible)
                {
                    txtEntryHelp.Focus();
                }
                else
                {
                    btnEntryHelp.Focus();
                }
                return;
            }

			// Dans le cas oû il ya 2 keys pressées.
			// Il y A une espace suivit d'une autre keys
			// cette sequence n'as pas de sens .
			if(e.keyboardSequence.Count == 2 && e.keyboardSequence.Contains(Keys.Space))
			{
				// For two keys, Space plus Return, Escape or Tab: the Space is dropped while the
				// counter is under 2. For example, {Space, Return} is shown as just Return.
				if( e.keyboardSequence.Contains(Keys.Return) || e.keyboardSequence.Contains(Keys.Escape) || e.keyboardSequence.Contains(Keys.Tab))
				{
					if(nbPressedSpace < 2)
					{
						keysList.Remove(Keys.Space);
					}
				}
			}

			// S'il n'y a pas d'espace inutil on affiches à l'utilisateur la sequence des Keys
			if(!bSpace)
			{
				// Shown only when this call was not the first lone Space. The counter then
				// restarts from 0.
				currentSequence = new KeysSequence(keysList);
				txtSequence.Text = (string)currentSequence;
				// reset.
				nbPressedSpace = 0;
			}
			
		}

		private void FrmKeyBoardSequence_Load(object sender, System.EventArgs e)
		{
            BaseOnLoad();
            SetAccessibleNameToTextBox(txtSequenceTime, lblSequenceTime);
		}

		private void txtSequence_Leave(object sender, EventArgs e)
		{
			winHook.Uninstall();
		}

		private void FrmKeyBoardSequence_Deactivate(object sender, EventArgs e)
		{
			winHook.Uninstall();
		}

		private void FrmKeyBoardSequence_Activated(object sender, EventArgs e)
		{
			// The hook is reinstalled only if the sequence box still holds focus, which matches
			// the Enter handler.
			if(txtSequence.Focused)
			{
				winHook.Install();
			}
		}

        private void btnEntryHelp_Click(object sender, EventArgs e)
        {
			this.txtEntryHelp.Visible = true;
			// The width grows from 305 to 554 to make room for the help text. The height stays at
			// 217.
			this.Size = new System.Drawing.Size(554,217);
            txtEntryHelp.Focus();
        }
	}
}
