using System;
using System.Threading;
using HID_Testing;

namespace EsyTouchWin
{
	/// <summary>
	/// A single manager owning the one static handset device. Key listeners are either shared
	/// (collective) or a single exclusive one. While the exclusive listener is set, the shared ones
	/// are detached from the device but kept, so they can be reattached.
	/// </summary>
	public class EsyTouchHandsetDeviceManager
	{
        #region var
        /// <summary>
        /// Null means no handset is held. The search thread reads and writes this without taking
        /// the lock.
        /// </summary>
        private static EsyTouchHandsetDevice esyTouchHandsetDevice;

        /// <summary>
        /// collectiveAccess assure que l'on réfère monoAcces si celui ci est definit
        /// comme monoAccess il permet d'empêcher tout ajout d'evenements par un acces collectif
        /// toutefois il est nécessaire de le "zapper" avant de definir un nouvel evenement
        /// </summary>
        private EsyTouchKeyChangedEventHandler collectiveAccess;
        /// <summary>
        /// At most one exclusive listener can be held; setSingleConnectionToOnKeyChangeEvent
        /// refuses while this is set.
        /// </summary>
        private EsyTouchKeyChangedEventHandler singleAccess;
        private EventHandler collectiveAccessOnDeviceRemoved;

        public event EsyTouchFoundEventHandler OnEsyTouchFound;
        private static EsyTouchHandsetDeviceManager instance;
        private static object lockEsyTouchHandsetDevice = new object();
        private Thread thrFindEsyTouch;
        private bool receivingData;

        private EsyTouchDeviceInfo m_esyTouchDeviceInfo;
        #endregion

        #region Property
        public EsyTouchDeviceInfo EsyTouchDeviceInfo
        {
            // Each read returns a new EsyTouchDeviceInfo.
            get { return new EsyTouchDeviceInfo(m_esyTouchDeviceInfo); }
        }
        /// <summary>
        /// The constructor is private, so this property is the only way to obtain the manager.
        /// </summary>
        public static EsyTouchHandsetDeviceManager Instance
        {
            get 
            {
                if (instance == null)
                {
                    instance = new EsyTouchHandsetDeviceManager();
                }
                return instance; 
            }
        }
        #endregion

        #region constructor
        private EsyTouchHandsetDeviceManager(){}

        #endregion

        #region public Method
        #region general
        /// <summary>
		///   <para>Displays whether or not an EsyTouch handset is connected.</para>
		/// </summary>
        public bool isConnected
		{
            get
            {
                lock (lockEsyTouchHandsetDevice)
                {
                    return !(esyTouchHandsetDevice == null);
                }
            }
		}

        #region update Mechanism

        public void StartReceiveData()
        {
            // Once reading has started, further calls do nothing. Any search thread is stopped
            // first. Reading starts only if a handset is already held; otherwise receivingData
            // stays false and a later call can try again.
            if (receivingData) return;
            if (thrFindEsyTouch != null)
            {
                endThrFindEsyTouch();
            }
            lock (lockEsyTouchHandsetDevice)
            {
                if (esyTouchHandsetDevice != null)
                {
                    Console.WriteLine("EsyTouchHandsetDeviceManager.startReceiveData " + Thread.CurrentThread.Name);
                    esyTouchHandsetDevice.StartReceivedData();
                    receivingData = true;
                }
            }
        }

        public void skipNext(EsyTouchKeyPress toskip)
        {

        }

        private EsyTouchDeviceInfo getEsyTouchDeviceInfo()
        {
            return new EsyTouchDeviceInfo();
        }
        private void thrFindEsyTouchHandset()
        {
            // The loop ends once a handset is found and retries every 5000 ms until then. A
            // HIDDeviceException clears the device and the search goes on.
            while (esyTouchHandsetDevice == null)
            {
                try
                {
                    if (esyTouchHandsetDevice == null)
                    {
                        esyTouchHandsetDevice = EsyTouchHandsetDevice.FindEsyTouchHandset();
                    }
                }
                catch (HIDDeviceException ex)
                {
                    if (esyTouchHandsetDevice != null)
                    {
                        esyTouchHandsetDevice.Dispose();
                    }
                    esyTouchHandsetDevice = null;
                    Console.WriteLine("EsyTouchHandsetDeviceManager.thrFindEsyTouchHandset : " + ex.Message);
                }
                if (esyTouchHandsetDevice != null)// EsyTouch is find
                {
                    m_esyTouchDeviceInfo = getEsyTouchDeviceInfo();
                    EsyTouchFoundEventArgs args = new EsyTouchFoundEventArgs(m_esyTouchDeviceInfo);
                    // The removal handler is attached before OnEsyTouchFound is raised. That event
                    // runs on the search thread after the device is stored, so its handlers can
                    // register listeners straight away.
                    esyTouchHandsetDevice.OnDeviceRemoved += new EventHandler(EsyTouchHandsetDeviceManager_OnDeviceRemoved);
                    if (this.OnEsyTouchFound != null)
                    {
                        OnEsyTouchFound(this, args);
                    }
                }
                // EsyTouch is not find, we wait 5 seconds before retry to find an EsyTouch device
                else
                {
                    Thread.Sleep(5000);
                }
            }
            // EsyTouch is find
        }
        private void endThrFindEsyTouch()
        {
            if (thrFindEsyTouch == null)
            {
                return;
            }
            // A found-handler may start reading on the search thread itself, which then ends
            // on its own once the handset is stored.
            if (thrFindEsyTouch.IsAlive && thrFindEsyTouch != Thread.CurrentThread) thrFindEsyTouch.Abort();
            thrFindEsyTouch = null;
        }
        
        /// <summary>
		///   <para>Locates an EsyTouch by it's find.</para>
		/// </summary>
        public void FindEsyTouchHandset()
		{
            // A new search starts only when no handset is held and thrFindEsyTouch is null.
            // StartReceiveData and Dispose are what reset that field.
            if (esyTouchHandsetDevice == null && thrFindEsyTouch == null)
            {
                Console.WriteLine("EsyTouchHandsetDeviceManager.FindEsyTouchHandset : thrFindEsyTouch.Start();");
                Console.WriteLine("EsyTouchHandsetDeviceManager.FindEsyTouchHandset : Thread.CurrentThread.Name = " + Thread.CurrentThread.Name);
                try
                {
                    thrFindEsyTouch = new Thread(new ThreadStart(this.thrFindEsyTouchHandset));
                    thrFindEsyTouch.Name = "thrFindEsyTouch";
                    thrFindEsyTouch.Start();
                }
                catch (ThreadStateException e)
                {
                    Console.WriteLine("EsyTouchHandsetDeviceManager.FindEsyTouchHandset : Thread thrFindEsyTouch is ever running! ({0})"+e.ToString());
                }
                catch (Exception e)
                {
                    // Other failures abort the attempt and retry after 250 ms by calling this
                    // method again.
                    Console.WriteLine("EsyTouchHandsetDeviceManager.FindEsyTouchHandset : e.Message {0}", e.Message);
                    thrFindEsyTouch.Abort();
                    thrFindEsyTouch = null;
                    Thread.Sleep(250);
                    this.FindEsyTouchHandset();
                }
            }
		}

        /// <summary>
        /// Creates a new input report.  
        /// </summary>
        /// <returns>An InputReport.</returns>
        /// <seealso cref="EsyTouchHandsetDevice"/>
        public InputReport CreateInputReport()
		{
            lock (lockEsyTouchHandsetDevice)
            {
                if (esyTouchHandsetDevice != null)
                {
                    return esyTouchHandsetDevice.CreateInputReport();
                }
            }
            // Null is returned when no handset is held.
            return null;
		}
        #endregion

        #region eventManagement

        /// <summary>
        /// All key listeners are detached under the lock. Removal listeners are then notified
        /// outside it and cleared, so each registration fires once and must be made again for the
        /// next handset.
        /// </summary>
        private void EsyTouchHandsetDeviceManager_OnDeviceRemoved(object sender, EventArgs e)
        {
            lock (lockEsyTouchHandsetDevice)
            {
                esyTouchHandsetDevice.OnDeviceRemoved -= new EventHandler(this.EsyTouchHandsetDeviceManager_OnDeviceRemoved);
                // Shared handlers are dropped here, not kept for the next handset.
                esyTouchHandsetDevice.OnKeyChanged -= collectiveAccess;
                collectiveAccess = null;
                if (singleAccess != null)
                {
                    esyTouchHandsetDevice.OnKeyChanged -= singleAccess;
                }
                singleAccess = null;
                esyTouchHandsetDevice = null;
            }
            if (collectiveAccessOnDeviceRemoved != null)
            {
                collectiveAccessOnDeviceRemoved(sender, e);
            }
            collectiveAccessOnDeviceRemoved = null;
            receivingData = false;
        }
        public bool setConnectionToOnDeviceRemoved(EventHandler funcToAdd)
		{
            // Removal listeners are accepted only while a handset is connected; otherwise this
            // returns false.
            if (isConnected)
            {
                collectiveAccessOnDeviceRemoved += funcToAdd;
                return true;
            }
            return false;
		}
        
        public bool unSetConnectionToOnDeviceRemoved(EventHandler funcToAdd)
        {
            if (isConnected)
            {
                collectiveAccessOnDeviceRemoved -= funcToAdd;
                return true;
            }
            return false;
        }

        public bool setCollectiveConnectionToOnKeyChangeEvent(
                                            EsyTouchKeyChangedEventHandler funcToAdd)
		{
            lock (lockEsyTouchHandsetDevice)
            {
                if (esyTouchHandsetDevice != null)
                {
                    collectiveAccess += funcToAdd;
                    // While an exclusive listener is set, the shared one waits in collectiveAccess
                    // until the unset method attaches them all.
                    if (singleAccess == null) esyTouchHandsetDevice.OnKeyChanged += funcToAdd;
                    return true;
                }
            }
            return false;
		}

        public bool unSetCollectiveConnectionToOnKeyChangeEvent(
                                            EsyTouchKeyChangedEventHandler funcToAdd)
        {
            lock (lockEsyTouchHandsetDevice)
            {
                if (esyTouchHandsetDevice != null)
                {
                    collectiveAccess -= funcToAdd;
                    esyTouchHandsetDevice.OnKeyChanged -= funcToAdd;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Associe une fonction avec l'evenement if(EsyTouchHandsetDevice.HandleDataReceve) for exclusive Event
        /// </summary>
        /// <param name="funcToAdd">dement la fonction à associer</param>
        /// <returns>true if success</returns>
        public bool setSingleConnectionToOnKeyChangeEvent(
                                            EsyTouchKeyChangedEventHandler funcToAdd)
        {
            lock (lockEsyTouchHandsetDevice)
            {
                // This is refused when no handset is held or another exclusive listener is already
                // set.
                if (esyTouchHandsetDevice != null && singleAccess == null)
                {
                    // The order is: store the listener, detach the shared handlers, then attach
                    // the listener. The shared handlers stay in collectiveAccess so the unset
                    // method can reattach them.
                    singleAccess = funcToAdd;
                    unConnectionCollectiveAccess();
                    esyTouchHandsetDevice.OnKeyChanged += funcToAdd;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// désassigne une fonction avec l'evenement if(EsyTouchHandsetDevice.HandleDataReceve) for exclusive Event
        /// </summary>
        /// <param name="funcToAdd">la fonction à associer en exclusivité</param>
        /// <returns>true if success</returns>
        public bool unSetSingleConnectionToOnKeyChangeEvent(
                                            EsyTouchKeyChangedEventHandler funcToAdd)
        {
            lock (lockEsyTouchHandsetDevice)
            {
                // The match uses delegate equality, so a new delegate over the same method and
                // target also matches.
                if (funcToAdd == singleAccess)
                {
                    if (esyTouchHandsetDevice != null) esyTouchHandsetDevice.OnKeyChanged -= funcToAdd;
                    singleAccess = null;
                    // The shared handlers are restored once the exclusive listener is gone, on
                    // the handset still held.
                    if (esyTouchHandsetDevice != null) connectionCollectiveAccess();
                    return true;
                }
            }
            return false;
        }
        #endregion

        public void Dispose()
		{
            // This stops the search and disposes the device, so a handset found later is read
            // again. The listener slots are left as they are.
            if (thrFindEsyTouch != null)
            {
                if (thrFindEsyTouch.IsAlive) thrFindEsyTouch.Abort();
                thrFindEsyTouch = null;
            }
            lock (lockEsyTouchHandsetDevice)
            {
                if (esyTouchHandsetDevice != null)
                {
                    esyTouchHandsetDevice.Dispose();
                    esyTouchHandsetDevice = null;
                }
            }
            receivingData = false;
		}

        #endregion
        #endregion

        #region private Method
        /// <summary>
        /// déconnecte les fonction associées à l'evenement OnKeyChanged
        /// mais qui soient partagées par les différents acces
        /// </summary>
        private void unConnectionCollectiveAccess()
        {
            lock(lockEsyTouchHandsetDevice)
            {
                // Removing the combined delegate matches only when the shared handlers sit on the
                // device event as one unbroken run, in the order they were added.
                esyTouchHandsetDevice.OnKeyChanged -= collectiveAccess;
            }
        }
        /// <summary>
        /// connecte les fonction associées à l'evenement OnKeyChanged
        /// mais qui soient partagées par les différents acces
        /// </summary>
        private void connectionCollectiveAccess()
        {
            lock (lockEsyTouchHandsetDevice)
            {
                esyTouchHandsetDevice.OnKeyChanged += collectiveAccess;
            }
        }
        #endregion
    }
    /// <summary>
    /// Holds no data; the copy constructor copies nothing.
    /// </summary>
    public class EsyTouchDeviceInfo
    {
        public EsyTouchDeviceInfo() { }
        public EsyTouchDeviceInfo(EsyTouchDeviceInfo model) { }
    }

	   ///////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Represents an EsyTouch handset. 
	/// </summary>
	internal class EsyTouchHandsetDevice : HIDDevice
	{
		#region HID class override methods

        /// <summary>
        /// Reads therefore produce EsyTouchInputReport, the type that HandleDataReceived casts to.
        /// </summary>
        public override InputReport CreateInputReport()
        {
            return new EsyTouchInputReport(this);
        }

		#endregion

		#region Public Methods

        public void StartReceivedData()
        {
            this.StartRead();
        }

        public void Flush()
        {
            base.Flush();
        }

		/// <summary>
		///   <para>Locates your handset by its EsyTouchAdress.</para>
		/// </summary>
		/// <remarks>
		///  Construct the FilterSpec structure describing the 
		///  devices that you wish to locate.	
		/// </remarks>
        public static EsyTouchHandsetDevice FindEsyTouchHandset()
		{
			//  Find the device
            EsyTouchHandsetDevice returnDevice = (EsyTouchHandsetDevice)
                HIDDevice.FindDevice(0xc251, 0x1127, typeof(EsyTouchHandsetDevice));
            // Two product ids are tried in order under the same vendor id; the first match is
            // returned.
            if(returnDevice == null)
                returnDevice = (EsyTouchHandsetDevice)
                HIDDevice.FindDevice(0xc251, 0x1129, typeof(EsyTouchHandsetDevice));
            return returnDevice;
        }
		#endregion

		#region Protected Methods

		/// <summary>
		/// Handles new data being received from the keyboard device.
		/// </summary>
		/// <param name="oInRep"></param>
        protected override void HandleDataReceived(InputReport oInRep)
        {
            // Reports that arrive while no listener is attached are discarded, not queued.
            if (OnKeyChanged != null)
            {
                //get the new EsyTouchKeyPress
                EsyTouchInputReport report = (EsyTouchInputReport)oInRep;
                // The successive-press count stays 0, so every key raised here has IsLongPress
                // false.
                EsyTouchKeyPress newEsyTouchKeyPress = new EsyTouchKeyPress(ref report.trame);
                // create event
                EsyTouchKeyChangedEventArgs args =
                    new EsyTouchKeyChangedEventArgs(newEsyTouchKeyPress);
                // send event
                OnKeyChanged(this, args);
            }
        }

		/// <summary>
		/// Disposes of the HIDDevice instance.		
		/// </summary>
		///<param name="bDisposing"></param>
		protected override void Dispose(bool bDisposing)
		{
			base.Dispose (bDisposing);
		}

		#endregion

		#region EsyTouch specific event

        public event EsyTouchKeyChangedEventHandler OnKeyChanged;

		#endregion
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////

}
