using System.Diagnostics;

using SybeVan.XMLSaver;

namespace SybeVan
{
    /// <summary>
    /// Base action. Its type code (1 to 4) selects the subclass when copying and the XML helper
    /// when saving or reading.
    /// </summary>
    public class EsyTouchAction : IEsyTouchAction
    {
        private DisplayAction displayAction;

        /// <summary>
        /// These codes are written to the EsyTouchActionType element, and readers reject values
        /// outside 1 to 4. Changing them breaks existing profile files.
        /// </summary>
        public static int esyTouchKeyBoardAction = 1;
        public static int esyTouchMouseAction = 2;
        public static int esyTouchLoadFileAction = 3;
        public static int esyTouchPauseAction = 4;

        protected int esyTouchActionType;

        private string m_name = string.Empty;
        private EsyTouchWin.EsyTouchKeyPress p_esyTouchKey = EsyTouchWin.EsyTouchKey.NO_KEY;

        public string Name 
        { 
            get 
            { 
                return m_name; 
            } 
            set 
            { 
                m_name = value;
                // Keeps an attached DisplayAction's text in step with the name.
                if(displayAction != null)
                {
                    displayAction.DisplayMember = this.DisplayMember;
                }
            } 
        }

        public EsyTouchWin.EsyTouchKeyPress esyTouchKey 
        { 
            get 
            { 
                return p_esyTouchKey; 
            } 
            set 
            { 
                p_esyTouchKey= value;
                if(displayAction != null)
                {
                    displayAction.ValueMember = this.ValueMember;
                }
            } 
        }

        //For IEsyTouchAction
        public string DisplayMember 
        {
            get
            {
                // Example: key text "F1" and name "Copy" give "F1 - Copy".
                return(string)esyTouchKey + " - " + this.m_name;
            }
        }
        
        public EsyTouchWin.EsyTouchKeyPress ValueMember
        {
            get
            {
                return this.p_esyTouchKey;
            }
        }


        public EsyTouchAction()
        {
        }

        /**
         * Fonction statique qui retourne la nouvelle instance de l'action.
         * une nouvelle model initialisée par l'action de parametre.
         */
        public static EsyTouchAction makeNewFromModel(EsyTouchAction model)
        {
            // Si c'est un action de type KeyBoard.
            if (model.esyTouchActionType == EsyTouchAction.esyTouchKeyBoardAction)
            {
                // Creer une instance de l'action en caste le parametre en keyboardaction
                return new EsyTouchKeyBoardAction(model as EsyTouchKeyBoardAction);
            }
            // Sinon si c'est une action de type MouseAction
            else if (model.esyTouchActionType == EsyTouchAction.esyTouchMouseAction)
            {
                // Creer une instance de l'action en caste le parametre en mouseaction
                return new EsyTouchMouseAction(model as EsyTouchMouseAction);
            }
            // Sinon si c'est une action de type Pause
            else if (model.esyTouchActionType == EsyTouchAction.esyTouchPauseAction)
            {
                // Creer une instance de l'action en caste le parametre en pauseaction
                return new EsyTouchPauseAction(model as EsyTouchPauseAction);
            }
            //Sinon si c'est une action de type LoadFile
            else if (model.esyTouchActionType == EsyTouchAction.esyTouchLoadFileAction)
            {
                // Creer une instance de l'action en caste le parametre en loadfileaction
                return new EsyTouchLoadFileAction(model as EsyTouchLoadFileAction);
            }
            return new EsyTouchAction(model);
        }

        public EsyTouchAction(EsyTouchAction model)
        {
            m_name = model.m_name;
            // A new key press object, so editing the copy does not change the model's key.
            esyTouchKey = new EsyTouchWin.EsyTouchKeyPress(model.esyTouchKey);
            esyTouchActionType = model.getEsyTouchActionType();
        }

        /// <summary>
        /// Copies the name and key but assigns the given type code. Readers use this to turn a base
        /// action into a subclass.
        /// </summary>
        public EsyTouchAction(EsyTouchAction model, int esyTouchActionType)
        {
            m_name = model.m_name;
            esyTouchKey = new EsyTouchWin.EsyTouchKeyPress(model.esyTouchKey);
            this.esyTouchActionType = esyTouchActionType;
        }

        public EsyTouchAction(string m_name)
        {
            this.m_name = m_name;
        }

        public EsyTouchAction(int esyTouchActionType)
        {
            this.esyTouchActionType = esyTouchActionType;
        }

        protected EsyTouchAction(string m_name, int esyTouchActionType)
        {
            this.m_name = m_name;
            this.esyTouchActionType = esyTouchActionType;
        }

        protected EsyTouchAction(string m_name, int esyTouchActionType, EsyTouchWin.EsyTouchKeyPress esyTouchKey)
        {
            this.m_name = m_name;
            this.esyTouchActionType = esyTouchActionType;
            this.esyTouchKey = new EsyTouchWin.EsyTouchKeyPress(esyTouchKey);
        }

        /**
         * fonction statique qui retourne une nouvelle model en fontion 
         * du type de celle passé en parametre.
         */
        public static EsyTouchAction createFromModel(EsyTouchAction model)
        {
            // Si c'est un action de type KeyBoard.
            if (model.getEsyTouchActionType() == EsyTouchAction.esyTouchKeyBoardAction)
            {
                // Creer une instance de l'action en caste le parametre en keyboardaction
                return new EsyTouchKeyBoardAction(model as EsyTouchKeyBoardAction);
            }
            // Sinon si c'est une action de type MouseAction
            else if (model.getEsyTouchActionType() == EsyTouchAction.esyTouchMouseAction)
            {
                // Creer une instance de l'action en castant le parametre en mouse action
                return new EsyTouchMouseAction(model as EsyTouchMouseAction);
            }
                // Sinon si c'est une action de type LoadFileAction
            else if (model.getEsyTouchActionType() == EsyTouchAction.esyTouchLoadFileAction)
            {
                // Creer une instance d el'action en castant le parametre en loadfileaction
                return new EsyTouchLoadFileAction(model as EsyTouchLoadFileAction);
            }
            // Sinon si c'est une action de type Pause
            else if (model.getEsyTouchActionType() == EsyTouchAction.esyTouchPauseAction)
            {
                return new EsyTouchPauseAction(model as EsyTouchPauseAction);
            }
            return new EsyTouchAction(model);
        }

        public int getEsyTouchActionType()
        {
            return esyTouchActionType;
        }

        /**
         * Fonction du process.
         * fonction virtuelle pour les classes filles
         * Process les actions.
         */
        public virtual void execut()
        {

        }

        public virtual string AssignmentToString()
        {
            // The key's string conversion alone, with no action name.
            return (string)esyTouchKey;
        }

        public virtual string AssignmentWithActionToString()
        {
            return (string)esyTouchKey + " : " + this.m_name;
        }

        public override string ToString()
        {
            return this.m_name;
        }

        public DisplayAction ToDisplayAction()
        {
            // The first call makes the DisplayAction that the setters keep in step.
            if(this.displayAction == null)
            {
                this.displayAction = new DisplayAction(this);
            }
            return displayAction;
        }
    }
}
