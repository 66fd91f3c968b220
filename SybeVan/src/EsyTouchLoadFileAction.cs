/*
 * An action that, when executed, passes a stored file path to ProcessTool.LaunchProcess.launch,
 * and whose base type tag is always the load-file constant. The path is its only state of its own,
 * and both assignment-to-string overrides show it as-is. The constructors differ only in whether a
 * path and a key press are given or taken from another action.
 */
using SybeVan.ProcessTool;

namespace SybeVan
{
    public class EsyTouchLoadFileAction : EsyTouchAction
    {
        public string CompletePathFile
        {
            set { this.m_completePathFile = value; }
            get { return this.m_completePathFile; }
        }
        private string m_completePathFile = string.Empty;

        public EsyTouchLoadFileAction(string name)
            : base(name, EsyTouchAction.esyTouchLoadFileAction)
        { }

        public EsyTouchLoadFileAction(string name, string m_completePathFile)
            : base(name, EsyTouchAction.esyTouchLoadFileAction)
        {
            this.m_completePathFile = m_completePathFile;
        }

        public EsyTouchLoadFileAction(string name, string m_completePathFile, EsyTouchWin.EsyTouchKeyPress esyTouchKey)
            : base(name, EsyTouchAction.esyTouchLoadFileAction, esyTouchKey)
        {
            this.m_completePathFile = m_completePathFile;
        }

        /// <summary>
        /// Copy constructor: unlike the generic-action conversion below, it also carries over the
        /// model's path.
        /// </summary>
        public EsyTouchLoadFileAction(EsyTouchLoadFileAction model)
            : base(model)
        {
            this.m_completePathFile = model.m_completePathFile;
        }

        /// <summary>
        /// Converting a generic action keeps what the base constructor takes from the model but
        /// leaves the path empty, so CompletePathFile has to be set afterwards.
        /// </summary>
        public EsyTouchLoadFileAction(EsyTouchAction model)
            : base(model, EsyTouchAction.esyTouchLoadFileAction)
        { }

        public override string AssignmentToString()
        {
            return this.m_completePathFile;
        }

        public override string AssignmentWithActionToString()
        {
            return this.AssignmentToString();
        }

        public override void execut()
        {
            // Whatever path is stored at call time is launched; nothing here checks it first.
            ProcessTool.LaunchProcess.launch(this.m_completePathFile);
        }
    }
}
