/*
 * Read-only text window reused as a single instance. Instance builds a new form when none exists
 * or the previous one was disposed by closing, and Show(string) puts the text in it and displays
 * it.
 */
using System;
using System.Windows.Forms;

namespace SybeVan
{
    public partial class FrmExportEsyTouchAssignmentDisplay : BaseForm
    {
        /// <summary>
        /// Created lazily by Instance and replaced after disposal.
        /// </summary>
        static private FrmExportEsyTouchAssignmentDisplay instance;

        public string TextToDisplay
        {
            set { txtDisplay.Text = value; }
        }
     
        static public FrmExportEsyTouchAssignmentDisplay Instance
        {
            get 
            {
                // A closed window is disposed, so a new one takes its place.
                if (instance == null || instance.IsDisposed)
                    instance = new FrmExportEsyTouchAssignmentDisplay();
                return instance;
            }
        }

        public FrmExportEsyTouchAssignmentDisplay()
        {
            InitializeComponent();
            Translate();
            AccessibilityComponent();
        }

        /// <summary>
        /// Builds the form with the given text already in the text box, outside the shared
        /// instance.
        /// </summary>
        public FrmExportEsyTouchAssignmentDisplay(string messageToDisplay)
        {
            InitializeComponent();
            Translate();
            AccessibilityComponent();

            txtDisplay.Text = messageToDisplay;
        }
   
        /// <summary>
        /// Sets the text on this object but shows the static instance, so call it as
        /// Instance.Show(text). Those are then the same form, and instance has already been
        /// created.
        /// </summary>
        public void Show(string textToDisplay)
        {
            TextToDisplay = textToDisplay;
            instance.Show();
        }




        private void FrmExportEsyTouchAssignmentDisplay_Load(object sender, EventArgs e)
        {
            BaseOnLoad();
        }


    }
}
