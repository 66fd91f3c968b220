using SybeVan.ProcessTool;

namespace SybeVan
{
    public class EsyTouchLoadFileAction : EsyTouchAction
    {
        public string ComplitePathFile
        {
            set { this.m_complitePathFile = value; }
            get { return this.m_complitePathFile; }
        }
        private string m_complitePathFile = string.Empty;

        public EsyTouchLoadFileAction(string name)
            : base(name, EsyTouchAction.esyTouchLoadFileAction)
        { }

        public EsyTouchLoadFileAction(string name, string m_complitePathFile)
            : base(name, EsyTouchAction.esyTouchLoadFileAction)
        {
            this.m_complitePathFile = m_complitePathFile;
        }

        public EsyTouchLoadFileAction(string name, string m_complitePathFile, EsyTouchWin.EsyTouchKeyPress esyTouchKey)
            : base(name, EsyTouchAction.esyTouchLoadFileAction, esyTouchKey)
        {
            this.m_complitePathFile = m_complitePathFile;
        }

        public EsyTouchLoadFileAction(EsyTouchLoadFileAction model)
            : base(model)
        {
            this.m_complitePathFile = model.m_complitePathFile;
        }

        /// <summary>
        /// Converts another action into a load-file action; the path is not taken from the model
        /// and stays empty.
        /// </summary>
        public EsyTouchLoadFileAction(EsyTouchAction model)
            : base(model, EsyTouchAction.esyTouchLoadFileAction)
        { }

        /// <summary>
        /// The assignment text of this action is the file path itself, empty when no path was
        /// given.
        /// </summary>
        public override string AssignmentToString()
        {
            return this.m_complitePathFile;
        }

        public override string AssignementWithActionToString()
        {
            return this.AssignmentToString();
        }

        /// <summary>
        /// Launches whatever path is stored, with no check here that the path is set or exists.
        /// </summary>
        public override void execut()
        {
            ProcessTool.LaunchProcess.launch(this.m_complitePathFile);
        }
    }
}
