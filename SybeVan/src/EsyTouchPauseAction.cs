using System;

using System.Threading;

namespace SybeVan
{
    /// <summary>
    /// Action that blocks for Timeout when executed. Timeout defaults to TimeSpan.Zero when not
    /// given.
    /// </summary>
    class EsyTouchPauseAction : EsyTouchAction
    {
        private TimeSpan m_timeout;

        public TimeSpan Timeout
        {
            get
            {
                return m_timeout;
            }
            set
            {
                m_timeout = value;
            }
        }
        /*
         * Constructeurs de la classe.
         * Paramettre en plus le delais.
         */
        public EsyTouchPauseAction(string name)
            :base(name, EsyTouchAction.esyTouchPauseAction)
        {
        }

        public EsyTouchPauseAction(string name, TimeSpan timeout)
            : base(name, EsyTouchAction.esyTouchPauseAction)
        {
            this.m_timeout = timeout;
        }

        public EsyTouchPauseAction(EsyTouchPauseAction model)
            :base(model)
        {
            this.m_timeout = model.Timeout;
        }

        /// <summary>
        /// Retypes a base action as Pause. Timeout stays zero until the XML reader fills it in.
        /// </summary>
        public EsyTouchPauseAction(EsyTouchAction model)
            : base(model, EsyTouchAction.esyTouchPauseAction)
        {
        }

        ~EsyTouchPauseAction()
        {
        }

        /*
         * Fonction de transtypage.
         * Genere le texte a afficher dans la liste de lancement rapide.
         */
        public override string AssignmentToString()
        {
            string pattern  = EsyTouchActionGlobalisator.TranslateString(this, "AssignmentToString", "pattern");
            // The arguments wrap the literal separators in single quotes, because custom TimeSpan
            // formats only accept literal text inside quotes.
            string         strPattern = string.Format( pattern,"mm'","'ss'","'fff'" , "'" );

            return this.m_timeout.ToString(strPattern);
        }
        /*
         * Fonction de transtypage.
         * Genere le texte a afficher dans la liste des actions.
         */
        public override string AssignmentWithActionToString()
        {
            return this.AssignmentToString();
        }
        /*
         * Fonction du process.
         * Process les actions.
         */
        override public void execut()
        {
            // Blocks the calling thread for the whole timeout. Thread.Sleep throws for negative
            // values other than -1 ms.
            Thread.Sleep(this.m_timeout);
        }
    }
}
