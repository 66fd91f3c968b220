using System;
using EsyTouchWin;
using EsyTouchWin.CompleteSequence;

namespace EsyTouchWin.Hook
{
	/// <summary>
	/// Description résumée de WinEsyTouchHook.
	/// </summary>
	public class WinEsyTouchHook
	{
        #region var
        HaveCompleteSequence completeSequence;
        EsyTouchHandsetDeviceManager esyTouchAccess;
        #endregion

        #region event
        public event DelegateCompleteEsyTouchKeySequence OnEsyTouchKeyChange;
        public event DelegateCompleteEsyTouchKeySequence OnCompleteEsyTouchKeyChange;
        #endregion

		public WinEsyTouchHook()
		{
            completeSequence = new HaveCompleteSequence();
            esyTouchAccess = EsyTouchHandsetDeviceManager.Instance;
            // Completed sequences from the tracker are relayed through
            // OnCompleteEsyTouchKeyChange. The subscription is made once, for the life of this
            // hook.
            completeSequence.OnCompleteEsyTouchKeySequence += new DelegateCompleteEsyTouchKeySequence(OnCompleteEsyTouchKeySequence);
		}
        ~WinEsyTouchHook()
        {
            this.unInstall();
        }
        /// <summary>
        /// lance l'"écoute d'événement" sur le Boitier EsyTouch.
        /// </summary>
        public void install()
        {
            // Both calls report failure by returning false, and the results are not checked. With
            // no handset connected, or with another single listener already registered, nothing
            // gets attached.
            esyTouchAccess.setConnectionToOnDeviceRemoved(new EventHandler(OnDeviceRemoved));
            esyTouchAccess.setSingleConnectionToOnKeyChangeEvent(new EsyTouchKeyChangedEventHandler(OnKeyChange));
        }

        /// <summary>
        /// Cesse l'"écoute d'événement" sur le Boitier EsyTouch.
        /// </summary>
        public void unInstall()
        {
                // A new delegate over the same method and instance compares equal to the stored
                // ones, so it matches the registered listeners.
                esyTouchAccess.unSetSingleConnectionToOnKeyChangeEvent(new EsyTouchKeyChangedEventHandler(OnKeyChange));
                esyTouchAccess.unSetConnectionToOnDeviceRemoved(new EventHandler(OnDeviceRemoved));
        }

        #region catch Event
        /// <summary>
        /// catch key-event de la "Couche HID"
        /// </summary>
        /// <param name="sender">EsyTouchHandsetDevice.cs</param>
        /// <param name="args"> données de l'evénement ("touche pressée")</param>
        private void OnKeyChange(object sender, EsyTouchKeyChangedEventArgs args)
        {
            // The sequence tracker sees each key before the single-key listeners are notified.
            completeSequence.giveNewPressedKeys(args.esyTouchKeyPress);
            this.emitEsyTouchKeyChange(ref args);
        }
        #endregion

        #region emitEvent
        /// <summary>
        /// emet un evenement EsyTouchKeyChange
        /// </summary>
        /// <param name="args"></param>
        private void emitEsyTouchKeyChange(ref EsyTouchKeyChangedEventArgs args)
        {
            if (OnEsyTouchKeyChange == null) return;//nobody is listening
            // The key is rewrapped in CompleteEsyTouchKeySequenceEventArgs so that both public
            // events share one delegate type.
            OnEsyTouchKeyChange(this, new CompleteEsyTouchKeySequenceEventArgs(args.esyTouchKeyPress));
        }
        #endregion

        #region catch Event

        /// <summary>
        /// catch device-removed event de la "Couche HID" :
        /// KeyChange est relaché, afin de pouvoir le supprimer.
        /// </summary>
        /// <param name="sender">EsyTouchHandsetDevice.cs</param>
        /// <param name="args"> données de l'evénement </param>
        private void OnDeviceRemoved(object sender, EventArgs args)
        {
            // The manager raises this only after it has dropped the handset and cleared its
            // single-access slot.
            unInstall();
        }

        /// <summary>
        /// catch sequence event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCompleteEsyTouchKeySequence(object sender, CompleteEsyTouchKeySequenceEventArgs args)
        {
            this.emitCompleteEsyTouchKeyChange(ref args);
        }
        #endregion

        #region emitEvent

        /// <summary>
        /// emet un evenement OnCompleteEsyTouchKeyChange
        /// </summary>
        /// <param name="args"></param>
        private void emitCompleteEsyTouchKeyChange(ref CompleteEsyTouchKeySequenceEventArgs args)
        {
            if (OnCompleteEsyTouchKeyChange == null) return;//nobody is listening
            OnCompleteEsyTouchKeyChange(this, new CompleteEsyTouchKeySequenceEventArgs(args));
        }
        #endregion
    }
}
