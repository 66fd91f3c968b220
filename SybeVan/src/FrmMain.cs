/*
 * Runs a window that maps key presses from a USB handset to per-application action lists and lets
 * the user edit those lists. FrmMain_Load reads the profiles from the user store into the profiles
 * dictionary and then wires the device manager and the sequence detector. FrmMain_Shown starts the
 * handset search. When the handset is found, raw key changes flow from EsyTouchDevice_OnKeyChanged
 * into m_haveCompleteSequence, which calls back either callAction, to run the bound action, or
 * callQuickAssignment, to bind a new one. The editing buttons change the shared profiles
 * dictionary and write each change through XEsyTouchActionList or XEsyTouchProfile. Device
 * callbacks are marshalled onto the UI thread before they touch controls or shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using EsyGlobalization;
using SybeVan.XMLSaver;
using SybeVan.ProcessTool;

namespace SybeVan
{
    /// <summary>
    /// Main control for the software
    /// </summary>
    public class FrmMain : EsyTouchWin.UsbAwareForm
    {
        #region private Var
        /// <summary>
        /// Profiles keyed by process name. The default profile is stored under
        /// EsyTouchProfile.NoProcessName, because loadProfile renames it to that key and both
        /// callAction and SelectProfileFromContext fall back to it. The same dictionary object is
        /// handed to FrmManageProfile, so that dialog edits it in place.
        /// </summary>
        private Dictionary<string, EsyTouchProfile> profiles = new Dictionary<string, EsyTouchProfile>();
        /// <summary>
        /// Assigned in FrmMain_Load from EsyTouchHandsetDeviceManager.Instance and null before
        /// then, which is why FormClosed and Dispose test it for null.
        /// </summary>
        private EsyTouchWin.EsyTouchHandsetDeviceManager m_oEsyTouchDevice;
        /// <summary>
        /// Collects raw key changes into complete sequences and raises
        /// OnCompleteEsyTouchKeySequence or OnQuickAssignment. callQuickAssignment sets its
        /// keyToskip to the handled key on each of its three exits once dialogs are involved.
        /// </summary>
        private EsyTouchWin.CompleteSequence.HaveCompleteSequence m_haveCompleteSequence = new EsyTouchWin.CompleteSequence.HaveCompleteSequence();
        private System.Resources.ResourceManager RM;

        private CurrentProcess m_CurrentProcess = CurrentProcess.Instance;


        /// <summary>
        /// Fallback profile, used when neither the current application's profile nor any profile
        /// has an action for a key. loadProfile sets it before any device event handler is
        /// attached.
        /// </summary>
        public EsyTouchProfile defaultProfile;
        /// <summary>
        /// Profile that callAction used last. callAction swaps it whenever the process reported by
        /// CurrentProcess no longer matches its ProcessName.
        /// </summary>
        public EsyTouchProfile currentProfile;

        #region proccess info & socket work
        /// <summary>
        /// Raises OnProcessInfoChangeEvent. The handler below stores the result in
        /// currentUserProcessInfo, selects the matching profile in the combo box and shows the
        /// process in lblProcess.
        /// </summary>
        private LastProcessInfo lastProcessInfo;
        private ProcessInfo currentUserProcessInfo;
        #endregion
        /// <summary>
        /// Passed to NotifyIcon.ShowBalloonTip, which takes milliseconds, so device status balloons
        /// ask for 7 seconds.
        /// </summary>
        private static int ShowBalloonTip_timeout = 7000;

        #endregion

        #region Operation Rotor Goes Here
        /// <summary>
        /// Direction of the current run of rotor clicks, or NO_KEY when no run is in progress.
        /// applyRotorSensibility changes it, and device removal or a profile switch resets it.
        /// </summary>
        EsyTouchWin.EsyTouchKeyPress rotorDirection = EsyTouchWin.EsyTouchKey.NO_KEY;
        /// <summary>
        /// Number of rotor clicks counted in the current run. It drops back to 0 on a direction
        /// change, on reaching the profile threshold, on any non-rotor press, on a profile switch
        /// and on device removal.
        /// </summary>
        int nbRotorEvent = 0;
        /// <summary>
        /// 250 ms after each rotor click during which a non-rotor press is swallowed by
        /// applyRotorSensibility.
        /// </summary>
        TimeSpan rotorInterval = new TimeSpan(0, 0, 0, 0, 250);
        /// <summary>
        /// Deadline rather than a timestamp: it holds the time of the last rotor click plus
        /// rotorInterval. It starts at DateTime.MinValue, so no press is swallowed before the first
        /// rotor click.
        /// </summary>
        DateTime lastRotorUse;
        #endregion Operation Rotor Goes Here

        /// <summary>
        /// When true, the window is hidden after it is first shown and device status changes also
        /// appear as tray balloons. The constructor and a user close set it, and the Restore menu
        /// and test mode clear it.
        /// </summary>
        private bool IsHidden = false;

        #region Constructor
        /// <summary>
        /// Passing true starts the application in the tray: FrmMain_Shown hides the window as soon
        /// as it has been shown.
        /// </summary>
        public FrmMain(bool Hidden = false)
        {
            IsHidden = Hidden;
            build();
        }

        #region Other init Function
        /// <summary>
        /// Sets the UI culture of the thread to the installed UI culture. build calls this before
        /// InitializeComponent so that the localized designer resources load in that language.
        /// </summary>
        private void InitializeValue()
        {
            this.RM = new System.Resources.ResourceManager("SybeVan.FrmMain", Assembly.GetExecutingAssembly());
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InstalledUICulture;
        }
        #endregion
        /// <summary>
        /// Order matters here: the culture is set first, the controls are created next, and only
        /// then can Translate, TranslateMenu and the accessibility pass find the controls and the
        /// tray menu they work on.
        /// </summary>
        private void build()
        {
            InitializeValue();
            InitializeComponent();
            BaseForm.Translate(this);
            WinFormGlobalizator.TranslateMenu(Application.ProductName, Application.CurrentCulture, this, contextMenuStripSysTray, null);
            BaseForm.AccessibilityComponent(this);
            this.Icon = Properties.Resources.IconSybevan;

            string format = BaseForm.TranslateString(this, "Title");
            // The translated Title format receives the product name as {0} and the product version
            // as {1}. The appended " - {2}" adds the caption set by the designer, so a format "{0}
            // {1}" gives "Name Version - Caption".
            String title = String.Format(format + " - {2}", Application.ProductName, Application.ProductVersion, this.Text);
            this.Text = title;

            //This property is made to allow the ResizeEvent
            this.AutoSize = true;
            // GrowOnly lets AutoSize enlarge the window to fit its controls but never shrink it
            // below its designed size.
            this.AutoSizeMode = AutoSizeMode.GrowOnly;

            this.lastProcessInfo = new LastProcessInfo();
            // From here on, every process change reported by lastProcessInfo updates the profile
            // shown in the window.
            this.lastProcessInfo.OnProcessInfoChangeEvent += new LastProcessInfo.delegateOnProcessInfoChange(lastProcessInfo_OnProcessInfoChangeEvent);
            // The same icon is used for the form and the tray icon, so both look alike in the
            // taskbar and the notification area.
            this.notifyIconEsyTouch.Icon = this.Icon = SybeVan.Properties.Resources.IconSybevan;
           
        }

        /// <summary>
        /// Called from outside the UI thread when lastProcessInfo raises its event. The first
        /// branch re-runs the same method through Invoke so that the else branch always runs on the
        /// UI thread. That branch records the process, shows a short balloon in test mode, selects
        /// the process's profile (or the default one) in the combo box and writes the process name
        /// to lblProcess.
        /// </summary>
        void lastProcessInfo_OnProcessInfoChangeEvent(OnProcessInfoChangeArgs args)
        {
            if (InvokeRequired)
            {
                LastProcessInfo.delegateOnProcessInfoChange d = new LastProcessInfo.delegateOnProcessInfoChange(lastProcessInfo_OnProcessInfoChangeEvent);
                this.Invoke(d, new object[] { args });
            }
            else
            {
                currentUserProcessInfo = args.ProcessInfo;

                if (Program.Testing)
                {
                    this.notifyIconEsyTouch.BalloonTipText = "curentUserProcessInfo : " + (string)currentUserProcessInfo;
                    this.notifyIconEsyTouch.BalloonTipIcon = ToolTipIcon.Info;
                    this.notifyIconEsyTouch.ShowBalloonTip(250);
                }

                // Changing the combo selection fires comboProfile_SelectedIndexChanged, which
                // refills the action list for the newly selected profile.
                SelectProfileFromContext(currentUserProcessInfo);
                lblProcess.Text = (string)args.ProcessInfo;
            }
        }

        #endregion Constructor

        #region Handset action Function
        /// <summary>
        /// Asks the device manager to look for the handset. The result arrives later through
        /// EsyTouchDevice_OnEsyTouchFound, which FrmMain_Load subscribes. Called from FrmMain_Shown
        /// and again after every removal, so the scan restarts whenever the handset is unplugged.
        /// </summary>
        private void CheckIfEsyTouchIsPresent()
        {
            m_oEsyTouchDevice.FindEsyTouchHandset();
            string label = BaseForm.TranslateString(this, "DeviceScanning");
            this.lblEsyTouchKeyPress.Text = label;

            // A hidden window has no visible label, so the scanning status is repeated as a
            // warning balloon.
            if (IsHidden)
            {
                notifyIconEsyTouch.BalloonTipText = lblEsyTouchKeyPress.Text;
                notifyIconEsyTouch.BalloonTipIcon = ToolTipIcon.Warning;
                notifyIconEsyTouch.ShowBalloonTip(FrmMain.ShowBalloonTip_timeout);
            }
        }
        /// <summary>
        /// Undoes the two subscriptions made in EsyTouchDevice_OnEsyTouchFound. It runs on removal,
        /// in FormClosed and in Dispose.
        /// </summary>
        private void unSetconnectionToEsyTouchDeviceEvent()
        {
            this.m_oEsyTouchDevice.unSetConnectionToOnDeviceRemoved(new EventHandler(EsyTouchDevice_OnDeviceRemoved));
            this.m_oEsyTouchDevice.unSetCollectiveConnectionToOnKeyChangeEvent(new EsyTouchWin.EsyTouchKeyChangedEventHandler(this.EsyTouchDevice_OnKeyChanged));
        }    
        /// <summary>
        /// Runs once the scan finds a handset. It marshals to the UI thread, hooks removal and key
        /// change handlers, updates the status, and only then calls StartReceiveData, so the
        /// handlers are already in place when key data begins to arrive.
        /// </summary>
        private void EsyTouchDevice_OnEsyTouchFound(object sender, EsyTouchWin.EsyTouchFoundEventArgs e)
        {
            if (this.InvokeRequired)
            {
                EsyTouchWin.EsyTouchFoundEventHandler del = new EsyTouchWin.EsyTouchFoundEventHandler(this.EsyTouchDevice_OnEsyTouchFound);
                this.Invoke(del, new object[] { sender, e });
            }
            else
            {
                m_oEsyTouchDevice.setConnectionToOnDeviceRemoved(new EventHandler(this.EsyTouchDevice_OnDeviceRemoved));
                m_oEsyTouchDevice.setCollectiveConnectionToOnKeyChangeEvent(new EsyTouchWin.EsyTouchKeyChangedEventHandler(this.EsyTouchDevice_OnKeyChanged));

                string label = BaseForm.TranslateString(this, "DeviceConnected");
                this.lblEsyTouchKeyPress.Text = label;

                if (IsHidden)
                {
                    notifyIconEsyTouch.BalloonTipText = lblEsyTouchKeyPress.Text;
                    notifyIconEsyTouch.BalloonTipIcon = ToolTipIcon.Info;
                    notifyIconEsyTouch.ShowBalloonTip(FrmMain.ShowBalloonTip_timeout);
                }
                m_oEsyTouchDevice.StartReceiveData();
            }

        }
        /// <summary>
        /// Marshals to the UI thread, reports the disconnection, drops the key and removal
        /// handlers, clears the rotor run so half-counted clicks do not carry over to the next
        /// connection, and restarts the scan.
        /// </summary>
        private void EsyTouchDevice_OnDeviceRemoved(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler del = new EventHandler(this.EsyTouchDevice_OnDeviceRemoved);
                this.Invoke(del, new object[] { sender, e });
            }
            else
            {
                string label = BaseForm.TranslateString(this, "DeviceDisonnected");
                this.lblEsyTouchKeyPress.Text = label;
                if (IsHidden)
                {
                    notifyIconEsyTouch.BalloonTipText = lblEsyTouchKeyPress.Text;

                    notifyIconEsyTouch.BalloonTipIcon = ToolTipIcon.Warning;
                    notifyIconEsyTouch.ShowBalloonTip(FrmMain.ShowBalloonTip_timeout);
                }
                this.unSetconnectionToEsyTouchDeviceEvent();
                nbRotorEvent = 0;
                rotorDirection = EsyTouchWin.EsyTouchKey.NO_KEY;
                this.CheckIfEsyTouchIsPresent();
            }
        }
        #endregion Handset action Function
        #region callAction Function
        /// <summary>
        /// Runs the action bound to a completed key sequence. First it makes currentProfile match
        /// the process reported by CurrentProcess, using that process's profile or defaultProfile
        /// when there is none. Then it lets applyRotorSensibility swallow or pass rotor clicks.
        /// Next it looks the key up in currentProfile, then in defaultProfile, and returns quietly
        /// if neither has it. Exceptions thrown by the action are written to the console and not
        /// rethrown.
        /// </summary>
        private void callAction(EsyTouchWin.EsyTouchKeyPress allEsyTouchKeyPress)
        {
            lblEsyTouchKeyPress.Text = allEsyTouchKeyPress.ToString() + Environment.NewLine +
                                       allEsyTouchKeyPress.SuccessivePress;


            string oldProcessName;

            ProcessInfo processInfo = CurrentProcess.GetCurrentProcessInfo;

            CurrentProcess _currentProcess = CurrentProcess.Instance;
            Console.WriteLine("Last process : " + (string)_currentProcess.getLastProcessName);
            // haveChange only decides whether the two process names are logged. The profile switch
            // below does not depend on it.
            if (_currentProcess.haveChange == true)
            {
                Console.WriteLine("currentProfile.ProcessName = {0} processInfo.ProcessName {1}", currentProfile.ProcessName, processInfo.ProcessName);
            }
            // Kept so that a profile switch can be detected after the lookup below.
            oldProcessName = currentProfile.ProcessName;
            // When the process has no profile, currentProfile becomes defaultProfile, whose
            // ProcessName is NoProcessName. The names then still differ, so the lookup repeats on
            // every press in that application.
            if (currentProfile.ProcessName != processInfo.ProcessName)
            {
                _currentProcess.SetCurrentProcess();
                 
                try
                {
                    currentProfile = profiles[processInfo.ProcessName];
                }
                catch (KeyNotFoundException)
                {
                    Console.WriteLine("No profile for Application " + processInfo.ProcessName);
                    currentProfile = defaultProfile;
                }
            }

            // For example, two clockwise clicks counted in application A must not count toward the
            // threshold once application B's profile is active, so the run is cleared on any
            // profile change.
            if (oldProcessName != currentProfile.ProcessName) //Reinit of rotor Sensibilitys
            {
                Console.WriteLine("FrmMain.callAction : Reint Rotor sensibility system");
                nbRotorEvent = 0;
                rotorDirection = EsyTouchWin.EsyTouchKey.NO_KEY;
            }

            // This may replace the key with NO_KEY. The lookups below then search for whatever the
            // profiles bind to NO_KEY, and if nothing is bound they stop at the default-profile
            // miss.
            applyRotorSensibility(currentProfile, ref allEsyTouchKeyPress);

            IEsyTouchAction currentAct;
            try
            {
                // The profile indexer throws KeyNotFoundException for an unbound key, which is why
                // lookups here use try/catch rather than ContainsKey.
                currentAct = currentProfile[allEsyTouchKeyPress];
            }
            catch (KeyNotFoundException)
            {
                Console.WriteLine("No action in currentProfile for " + (string)allEsyTouchKeyPress + " for process " + processInfo.ProcessName);
                try
                {
                    currentAct = defaultProfile[allEsyTouchKeyPress];
                }
                catch (KeyNotFoundException)
                {
                    Console.WriteLine("No action in defaulfProfile for " + (string)allEsyTouchKeyPress + " for process " + processInfo.ProcessName);
                    return;
                }
            }

            try
            {
                currentAct.execut();
                Console.WriteLine("Execut " + currentAct);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while the excution of an action");
                Console.WriteLine("Source : " + e.Source);
                Console.WriteLine("Message : " + e.Message);
            }
        }

        /// <summary>
        /// Slows the rotor down. Rotor clicks are swallowed until RotorSensibility * 2 clicks have
        /// come in one direction, and only then is one key press let through. With RotorSensibility
        /// 2, the first three clockwise clicks become NO_KEY and the fourth passes R_CLOCK on.
        /// </summary>
        private void applyRotorSensibility(EsyTouchProfile currentProfile, ref EsyTouchWin.EsyTouchKeyPress allEsyTouchKeyPress)
        {
            // A copy of the incoming key, so the original rotor key can be put back when the
            // threshold is reached after the key has been set to NO_KEY.
            EsyTouchWin.EsyTouchKeyPress oldKeypress = new EsyTouchWin.EsyTouchKeyPress(allEsyTouchKeyPress);
            EsyTouchWin.EsyTouchKeyPress rotorKeyPress = new EsyTouchWin.EsyTouchKeyPress();
            // If both rotor bits were ever present, the anticlockwise check runs second and wins.
            if (allEsyTouchKeyPress.Contains(EsyTouchWin.EsyTouchKey.R_CLOCK))
                rotorKeyPress = EsyTouchWin.EsyTouchKey.R_CLOCK;

            if (allEsyTouchKeyPress.Contains(EsyTouchWin.EsyTouchKey.R_ACLOCK))
                rotorKeyPress = EsyTouchWin.EsyTouchKey.R_ACLOCK;

            // A press without rotor bits ends any run. Such a press arriving within 250 ms of the
            // last rotor click becomes NO_KEY, so a button touched while the wheel is still
            // turning does nothing.
            if (EsyTouchWin.EsyTouchKey.NO_KEY == rotorKeyPress.EsyTouchkey)
            {
                nbRotorEvent = 0;
                if (DateTime.Now < lastRotorUse)
                {
                    allEsyTouchKeyPress = EsyTouchWin.EsyTouchKey.NO_KEY;
                }
                rotorDirection = EsyTouchWin.EsyTouchKey.NO_KEY;
                return;
            }

            // First click of a new run: the run takes this click's direction.
            if (EsyTouchWin.EsyTouchKey.NO_KEY == rotorDirection)
            {
                rotorDirection.EsyTouchkey = rotorKeyPress.EsyTouchkey;
            }
            else if ((rotorDirection.EsyTouchkey & allEsyTouchKeyPress.EsyTouchkey) == 0)
            {
                if (allEsyTouchKeyPress.Contains(EsyTouchWin.EsyTouchKey.R_CLOCK))
                    rotorDirection = EsyTouchWin.EsyTouchKey.R_CLOCK;

                if (allEsyTouchKeyPress.Contains(EsyTouchWin.EsyTouchKey.R_ACLOCK))
                    rotorDirection = EsyTouchWin.EsyTouchKey.R_ACLOCK;

                nbRotorEvent = 0;
            }

            nbRotorEvent++;
            // Every counted click is swallowed by default. Only the threshold branch below
            // restores the original key.
            allEsyTouchKeyPress.EsyTouchkey = EsyTouchWin.EsyTouchKey.NO_KEY;

            // A RotorSensibility of 0 gives a threshold of 0, so the first click (count 1) passes
            // and every click goes through.
            if (nbRotorEvent >= currentProfile.RotorSensibility * 2)
            {
                nbRotorEvent = 0;
                rotorDirection = EsyTouchWin.EsyTouchKey.NO_KEY;
                allEsyTouchKeyPress.EsyTouchkey = oldKeypress.EsyTouchkey;
            }

            Console.WriteLine("FrmMain.applyRotorSensibility : allEsyTouchKeyPress = {0}", allEsyTouchKeyPress.ToString());
            // The deadline moves forward on every rotor click, including swallowed ones, so a
            // steady turn keeps swallowing other presses until the wheel has been still for 250
            // ms.
            lastRotorUse = DateTime.Now.Add(rotorInterval);
            oldKeypress = null;
            rotorKeyPress = null;
        }

        /// <summary>
        /// Binds a new keyboard action to a key for the process reported by CurrentProcess. It uses
        /// that process's profile or a new profile named after the process. It asks before
        /// replacing an existing binding, edits the action in FrmEsyTouchAction, then updates the
        /// profile, the store and both lists. Each way out after the first dialog sets keyToskip
        /// and tells the user the result.
        /// </summary>
        private void callQuickAssignment(EsyTouchWin.EsyTouchKeyPress allEsyTouchKeyPress)
        {
            // Cleared so that the binding is stored under a plain press, whatever kind of press
            // triggered the assignment.
            allEsyTouchKeyPress.IsLongPress = false;
            string processName = CurrentProcess.GetCurrentProcessName;

            EsyTouchProfile profile;
            if (profiles.ContainsKey(processName))
            {
                profile = profiles[processName];
            }
            else
            {
                // A new profile is only registered in profiles and in the store later, after the
                // user has confirmed the action, so cancelling leaves nothing behind.
                profile = new EsyTouchProfile(processName, processName);
            }

            if (profile.ContainsKey(allEsyTouchKeyPress))
            {
                // An empty top-most form is used as the owner so that the question appears above
                // the application that has the focus.
                Form messageFront = new Form();
                messageFront.TopMost = true;

                EsyTouchActionList alreadyHave = profile[allEsyTouchKeyPress];
                String messageQuickAssignment = String.Format(BaseForm.TranslateString(this, "replaceActionQuickAssignment"),
                                                                allEsyTouchKeyPress.ToString(), alreadyHave.Name);
                if (DialogResult.No == MessageBox.Show(messageFront, messageQuickAssignment
                                                        , Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    messageFront.Dispose();
                    String messageCancelQuickAssignment = BaseForm.TranslateString(this, "cancelQuickAssignment");
                    MessageBox.Show(messageCancelQuickAssignment, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_haveCompleteSequence.keyToskip = allEsyTouchKeyPress;

                    return;
                }

                messageFront.Dispose();
                messageFront = null;

            }

            // The editor starts with one keyboard action that contains one empty KeysSequence,
            // ready for the user to record keys.
            EsyTouchKeyBoardAction newAction = new EsyTouchKeyBoardAction(String.Empty);
            newAction.lstEvent.Add(new KeysSequence());

            FrmEsyTouchAction quickAssignment = new FrmEsyTouchAction(newAction);
            quickAssignment.WindowState = FormWindowState.Normal;
            quickAssignment.TopMost = true;
            if (quickAssignment.ShowDialog() == DialogResult.Cancel)
            {
                quickAssignment.Dispose();
                String messageCancelQuickAssignment = BaseForm.TranslateString(this, "cancelQuickAssignment");
                MessageBox.Show(messageCancelQuickAssignment, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                m_haveCompleteSequence.keyToskip = allEsyTouchKeyPress;
                return;
            }

            EsyTouchAction esyTouchAction = quickAssignment.esyTouchAction;
            quickAssignment.Dispose();
            EsyTouchActionList esyTouchActionList = new EsyTouchActionList(esyTouchAction);
            esyTouchActionList.esyTouchKey = allEsyTouchKeyPress;


            EsyTouchActionList oldEsyTouchActionList;
            DisplayActionList oldDisplayActionList;

            // Removes the old binding from the list box, the profile and the store. The store is
            // touched only for a profile already in profiles, because a new profile has nothing
            // saved yet.
            XEsyTouchActionList xEsyTouchActionList = new XEsyTouchActionList(XAccessManager.GetUserProfilesXAccess());
            if (profile.ContainsKey(allEsyTouchKeyPress))
            {
                oldEsyTouchActionList = profile[allEsyTouchKeyPress];
                oldDisplayActionList = oldEsyTouchActionList.ToDisplayActionList();

                lstBoxAction.Items.Remove(oldDisplayActionList);
                oldDisplayActionList = null;

                profile.Remove(oldEsyTouchActionList.esyTouchKey);

                if (profiles.ContainsKey(profile.ProcessName))
                {
                    xEsyTouchActionList.Remove(profile, oldEsyTouchActionList, true);
                }

                oldEsyTouchActionList = null;

            }

            XEsyTouchProfile xEsyTouchProfile = new XEsyTouchProfile(XAccessManager.GetUserProfilesXAccess());
            // A new profile is written to the store before its action list, so the action has a
            // saved profile to be attached to.
            if (!profiles.ContainsKey(processName))
            {
                profiles.Add(profile.ProcessName, profile);
                xEsyTouchProfile.Add(profile, true);
                comboProfile.Items.Add(profile);
            }

            profile.Add(allEsyTouchKeyPress, esyTouchActionList);
            xEsyTouchActionList.Add(profile, esyTouchActionList, true);


            // The selection is read before the reload because reloadLstBoxProfileAndLstBoxAction
            // clears both lists. Setting the combo index again then refills the action list
            // through comboProfile_SelectedIndexChanged.
            int oldCBProfileIndex = comboProfile.SelectedIndex;
            int oldLBActionIndex = lstBoxAction.SelectedIndex;

            this.reloadLstBoxProfileAndLstBoxAction();

            comboProfile.SelectedIndex = oldCBProfileIndex;
            lstBoxAction.SelectedIndex = oldLBActionIndex;

            // When the changed profile is the one on display, the action list is refilled again so
            // that it shows the new binding.
            if ((comboProfile.SelectedItem as EsyTouchProfile) == profile)
            {
                comboProfile_SelectedIndexChanged(comboProfile, new EventArgs());
            }

            String messagevalideQuickAssignment = String.Format(BaseForm.TranslateString(this, "valideQuickAssignment"),
                                                                esyTouchActionList.ToString(), profile.ToString());
            MessageBox.Show(messagevalideQuickAssignment, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            m_haveCompleteSequence.keyToskip = allEsyTouchKeyPress;
        }

        #endregion callAction Function
        #region Indirect Call Function
        /// <summary>
        /// Raised by the sequence detector, possibly from another thread. Control.Invoke is
        /// synchronous, so the raising thread waits until callAction has finished on the UI thread.
        /// </summary>
        private void OnCompleteEsyTouchKeySequence(object sender, EsyTouchWin.CompleteEsyTouchKeySequenceEventArgs args)
        {
            if (InvokeRequired)
            {
                EsyTouchWin.DelegateCompleteEsyTouchKeySequence del = this.OnCompleteEsyTouchKeySequence;
                this.Invoke(del, new object[] { sender, args });
            }
            else
            {
                callAction(args.EsyTouchKeyPress);
            }
        }
        /// <summary>
        /// Same marshalling as above, but for a quick assignment. The raising thread stays blocked
        /// while the quick assignment dialogs are open.
        /// </summary>
        private void OnQuickAssignment(object sender, EsyTouchWin.CompleteEsyTouchKeySequenceEventArgs args)
        {
            if (InvokeRequired)
            {
                EsyTouchWin.DelegateCompleteEsyTouchKeySequence del = this.OnQuickAssignment;
                this.Invoke(del, new object[] { sender, args });
            }
            else
            {
                callQuickAssignment(args.EsyTouchKeyPress);
            }
        }
        /// <summary>
        /// Every raw key change from the handset is handed to the sequence detector on the UI
        /// thread. Completed sequences come back through the two handlers above.
        /// </summary>
        private void EsyTouchDevice_OnKeyChanged(object sender, EsyTouchWin.EsyTouchKeyChangedEventArgs args)
        {
            if (this.InvokeRequired)
            {
                EsyTouchWin.EsyTouchKeyChangedEventHandler del = new EsyTouchWin.EsyTouchKeyChangedEventHandler(this.EsyTouchDevice_OnKeyChanged);
                this.Invoke(del, new object[] { sender, args });
            }
            else
            {
                m_haveCompleteSequence.giveNewPressedKeys(args.esyTouchKeyPress);
            }
        }
        #endregion Indirect Call Function
        #region Handling component
        /// <summary>
        /// The list item is a DisplayActionList whose ValueMember is the key it is bound to.
        /// Returns null when the profile no longer binds that key.
        /// </summary>
        private EsyTouchActionList getActionListFromBoxItem(object Item, EsyTouchProfile parentProfile)
        {
            DisplayActionList disp = Item as DisplayActionList;

            if (!parentProfile.ContainsKey(disp.ValueMember))
            {
                return null;
            }
            return parentProfile[disp.ValueMember];
        }

        /// <summary>
        /// Refills only the combo box. The action list stays empty until a combo selection is set,
        /// which fires comboProfile_SelectedIndexChanged.
        /// </summary>
        private void reloadLstBoxProfileAndLstBoxAction()
        {
            comboProfile.Items.Clear();
            lstBoxAction.Items.Clear();

            comboProfile.BeginUpdate();
            foreach (KeyValuePair<string, EsyTouchProfile> i in profiles)
            {
                comboProfile.Items.Add(i.Value.ToDisplayProfile());
            }
            comboProfile.EndUpdate();
        }

        #endregion

        /// <summary>
        /// Both lists show and bind through DisplayMember and ValueMember properties of their
        /// items. After filling the combo box, a context with NoProcessName selects the default
        /// profile at startup.
        /// </summary>
        private void loadLstBoxProfileAndLstBoxAction()
        {
            //Install listBoxAction
            comboProfile.DisplayMember = "DisplayMember";
            comboProfile.ValueMember = "ValueMember";

            lstBoxAction.DisplayMember = "DisplayMember";
            lstBoxAction.ValueMember = "ValueMember";


            this.reloadLstBoxProfileAndLstBoxAction();
            //Do on start
            SelectProfileFromContext(new ProcessInfo(EsyTouchProfile.NoProcessName, EsyTouchProfile.NoProcessName));
        }

        /// <summary>
        /// Returns false when the user profile file cannot be read, and FrmMain_Load then exits. If
        /// no default is recorded, the user picks one in FrmChoiceDefaultProfile. That profile is
        /// renamed to NoProcessName, the key where every fallback looks, and any stored profile
        /// that IsProfileExist reports for it is removed first. On success defaultProfile and
        /// currentProfile both point at the default.
        /// </summary>
        private bool loadProfile()
        {
            XAccess XUserProfileAccess = XAccessManager.GetUserProfilesXAccess();
            XEsyTouchProfile xUserProfile = new XEsyTouchProfile(XUserProfileAccess);

            string defaultProfileName = xUserProfile.GetDefaultProfile();
            if (defaultProfileName == String.Empty)
            {
                FrmChoiceDefaultProfile frmChoiceDef = new FrmChoiceDefaultProfile();
                frmChoiceDef.ShowDialog();
                EsyTouchProfile defaultP = frmChoiceDef.Chosen;

                defaultP.ProcessName = EsyTouchProfile.NoProcessName;
                defaultP.Name = EsyTouchProfile.NoProcessName;
                if (xUserProfile.IsProfileExist(defaultP))
                {
                    xUserProfile.Remove(defaultP, true);
                }

                // The profile is added without the final flag set, and then SetDefaultProfile is
                // called with true. The two changes go out as one step.
                xUserProfile.Add(defaultP, false);
                xUserProfile.SetDefaultProfile(defaultP, true);
                defaultProfileName = defaultP.ProcessName;
            }

            // Cleared first so that a second load does not merge with profiles already held.
            profiles.Clear();
            if (!xUserProfile.readProfiles(profiles))
            {
                string informationText = String.Format(BaseForm.TranslateString(this, "messageUserProfileFile"), xUserProfile.XAccess.CompletePath);
                MessageBox.Show(informationText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The indexer throws if the default name is not among the profiles just read.
            defaultProfile = profiles[defaultProfileName];
            currentProfile = defaultProfile;
            return true;
        }




        /// <summary>
        /// Adds a binding to the selected profile through FrmEsyTouchActionList. If the user
        /// declines to replace an existing binding, the loop shows the same dialog instance again
        /// with its entries kept. Cancel leaves without any change. After saving, the previous
        /// selection index is clamped: an old index of 5 with 3 items becomes 2, and -1 becomes 0.
        /// </summary>
        private void btnAddNewAction_Click(object sender, System.EventArgs e)
        {
            bool OkClick = false;
            int oldSelectedIndex = lstBoxAction.SelectedIndex;

            EsyTouchProfile selectedProfile = Commun.getProfileFromListBoxItem(comboProfile.SelectedItem, profiles);

            if (selectedProfile == null)
                return;

            FrmEsyTouchActionList frmActionList = new FrmEsyTouchActionList();

            while (!OkClick)
            {
                frmActionList.ShowDialog();

                if (frmActionList.DialogResult == DialogResult.Cancel)
                    return;

                XEsyTouchActionList xEsyTouchActionList = new XEsyTouchActionList(XAccessManager.GetUserProfilesXAccess());

                if (selectedProfile.ContainsKey(frmActionList.esyTouchActionList.esyTouchKey))
                {
                    EsyTouchActionList mustReplace = selectedProfile[frmActionList.esyTouchActionList.esyTouchKey];
                    String messageReplaceAction = String.Format(BaseForm.TranslateString(this, "replaceAction"),
                                                                frmActionList.esyTouchActionList.esyTouchKey.ToString(), mustReplace.Name,
                                                                frmActionList.esyTouchActionList.Name);
                    DialogResult rslt = MessageBox.Show(messageReplaceAction, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (rslt == DialogResult.No)
                    {
                        continue;
                    }

                    DisplayActionList disp = mustReplace.ToDisplayActionList();

                    lstBoxAction.Items.Remove(disp);
                    disp = null;

                    selectedProfile.Remove(mustReplace.esyTouchKey);
                    xEsyTouchActionList.Remove(selectedProfile, mustReplace, true);

                    mustReplace = null;

                }

                // The profile holds a copy of the dialog's list, while the dialog's own list is
                // the one written to the store.
                selectedProfile.Add(frmActionList.esyTouchActionList.esyTouchKey, new EsyTouchActionList(frmActionList.esyTouchActionList));

                xEsyTouchActionList.Add(selectedProfile, frmActionList.esyTouchActionList, true);


                comboProfile_SelectedIndexChanged(sender, e);

                if (oldSelectedIndex >= lstBoxAction.Items.Count)
                    oldSelectedIndex = lstBoxAction.Items.Count - 1;

                if (oldSelectedIndex < 0)
                    oldSelectedIndex = 0;

                lstBoxAction.SelectedIndex = oldSelectedIndex;

                OkClick = true;
            }
        }

        private void lstBoxAction_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the action list from the profile matching the combo selection. When nothing
        /// matches, the list stays empty.
        /// </summary>
        private void comboProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            lstBoxAction.Items.Clear();

            EsyTouchProfile selectedProfile = Commun.getProfileFromListBoxItem(comboProfile.SelectedItem, profiles);

            if (selectedProfile == null)
                return;

            lstBoxAction.BeginUpdate();
            foreach (KeyValuePair<EsyTouchWin.EsyTouchKeyPress, EsyTouchActionList> entry in selectedProfile)
            {
                lstBoxAction.Items.Add(entry.Value.ToDisplayActionList());
            }
            lstBoxAction.EndUpdate();
        }

        #region Event
        /// <summary>
        /// Profiles are loaded before the device manager and the sequence detector are wired, so
        /// callAction never runs with a null currentProfile. The quit button and the extra option
        /// group are shown only in test mode, and test mode also forces the window to stay visible.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            if (!loadProfile())
            {
                Application.Exit();
                return;
            }
            loadLstBoxProfileAndLstBoxAction();
            m_oEsyTouchDevice = EsyTouchWin.EsyTouchHandsetDeviceManager.Instance;
            m_oEsyTouchDevice.OnEsyTouchFound += new EsyTouchWin.EsyTouchFoundEventHandler(this.EsyTouchDevice_OnEsyTouchFound);
            this.m_haveCompleteSequence.OnCompleteEsyTouchKeySequence += new EsyTouchWin.DelegateCompleteEsyTouchKeySequence(this.OnCompleteEsyTouchKeySequence);
            this.m_haveCompleteSequence.OnQuickAssignment += new EsyTouchWin.DelegateCompleteEsyTouchKeySequence(this.OnQuickAssignment);

            btnQuitt.Visible = Program.Testing;
            grpBoxOtherOption.Visible = Program.Testing;

            //Show the visual application if on testing
            if (Program.Testing) IsHidden = false;

            notifyIconEsyTouch.BalloonTipTitle = Application.ProductName;
        }

        private void ConnectToEsytouchPipe()
        {
            return;
        }

        private void FrmMain_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Selects the profile for the process name, or the NoProcessName default when there is
        /// none. For example, a process with no profile of its own shows the default. The combo box
        /// matches the new DisplayProfile against its items by Equals.
        /// </summary>
        private void SelectProfileFromContext(ProcessInfo context)
        {
            EsyTouchProfile profile;
            try
            {
                profile = profiles[context.ProcessName];
            }
            catch (KeyNotFoundException)
            {
                profile = profiles[EsyTouchProfile.NoProcessName];
            }
            DisplayProfile dp = new DisplayProfile(profile);
            comboProfile.SelectedItem = dp;
            dp = null;
        }

        /// <summary>
        /// Logs the process name and class name reported by CurrentProcess, then shows the window
        /// in normal state.
        /// </summary>
        private void notifyIconEsyTouch_DoubleClick(object sender, EventArgs e)
        {
            //The window app
            ProcessInfo psInfo = CurrentProcess.GetCurrentProcessInfo;

            Console.WriteLine("frmMain.notifyIconEsyTouch_DoubleClick psInfo.ProcessName : {0}, psInfo.ClassName : {1}",
                                                psInfo.ProcessName, psInfo.ClassName);
            Show();
            WindowState = FormWindowState.Normal;
        }
        /// <summary>
        /// Clearing IsHidden stops device status balloons while the window is visible.
        /// </summary>
        private void toolStripMenuItemRestore_Click(object sender, EventArgs e)
        {
            IsHidden = false;
            WindowState = FormWindowState.Normal;
            Show();
        }
        private void toolStripMenuItemQuit_Click(object sender, EventArgs e)
        {
            // A tray icon still shown at exit is finalized on the finalizer thread, which can
            // hang the exit under Mono.
            notifyIconEsyTouch.Visible = false;
            Application.Exit();
        }


        /// <summary>
        /// Edits a copy made by makeNewFromModel, so the stored binding is untouched until the
        /// dialog is confirmed. If the key changed and the new key is already bound, the user
        /// confirms and that binding is removed. The original binding under oldKey is then removed
        /// and the edited one added. Store calls pass false, and a single Save after the loop
        /// writes all changes at once. Declining goes back to the dialog before anything is
        /// removed, so a later Cancel leaves both the profile and the store as they were.
        /// </summary>
        private void btnModifyAction_Click(object sender, EventArgs e)
        {
            bool OkClick = false;
            int oldSelectedIndex = lstBoxAction.SelectedIndex;
            if (oldSelectedIndex < 0)
            {
                string messageNoActionSelected = BaseForm.TranslateString(this, "noActoinSelected");
                MessageBox.Show(messageNoActionSelected, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lstBoxAction.Focus();
                return;
            }
            EsyTouchProfile selectedProfile = Commun.getProfileFromListBoxItem(comboProfile.SelectedItem, profiles);
            EsyTouchActionList toEdit = getActionListFromBoxItem(lstBoxAction.SelectedItem, selectedProfile);
            FrmEsyTouchActionList frmActionList = new FrmEsyTouchActionList(
                EsyTouchActionList.makeNewFromModel(toEdit), selectedProfile);
            EsyTouchWin.EsyTouchKeyPress oldKey = new EsyTouchWin.EsyTouchKeyPress(toEdit.esyTouchKey);

            EsyTouchActionList esyTouchActionList;
            EsyTouchActionList esyTouchActionListOld;

            XEsyTouchActionList xEsyTouchActionList = new XEsyTouchActionList(XAccessManager.GetUserProfilesXAccess());
            while (!OkClick)
            {
                frmActionList.ShowDialog();

                esyTouchActionList = frmActionList.esyTouchActionList;

                if (frmActionList.DialogResult == DialogResult.Cancel)
                    return;

                // The keys are compared by hash code. For example, moving an action from key A to
                // key B, where B already has an action, removes B's action, then A's, and adds the
                // edited one under B.
                if (oldKey.GetHashCode() != esyTouchActionList.esyTouchKey.GetHashCode())
                {
                    if (selectedProfile.ContainsKey(esyTouchActionList.esyTouchKey))
                    {
                        EsyTouchActionList mustReplace = selectedProfile[esyTouchActionList.esyTouchKey];
                        String messageReplaceAction = String.Format(BaseForm.TranslateString(this, "replaceAction"),
                                                                    frmActionList.esyTouchActionList.esyTouchKey.ToString(),
                                                                    mustReplace,
                                                                    esyTouchActionList);
                        DialogResult rslt = MessageBox.Show(messageReplaceAction, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (rslt == DialogResult.No)
                        {
                            continue;
                        }
                    }
                    if (selectedProfile.ContainsKey(esyTouchActionList.esyTouchKey))
                    {
                        esyTouchActionListOld = selectedProfile[esyTouchActionList.esyTouchKey];

                        selectedProfile.Remove(esyTouchActionListOld.esyTouchKey);
                        xEsyTouchActionList.Remove(selectedProfile, esyTouchActionListOld, false);
                        esyTouchActionListOld = null;
                    }
                }

                esyTouchActionListOld = selectedProfile[oldKey];
                selectedProfile.Remove(esyTouchActionListOld.esyTouchKey);
                xEsyTouchActionList.Remove(selectedProfile, esyTouchActionListOld, false);
                esyTouchActionListOld = null;


                selectedProfile.Add(esyTouchActionList.esyTouchKey, new EsyTouchActionList(esyTouchActionList));
                xEsyTouchActionList.Add(selectedProfile, esyTouchActionList, false);

                OkClick = true;
            }
            xEsyTouchActionList.XAccess.Save();

            comboProfile_SelectedIndexChanged(sender, e);

            if (oldSelectedIndex >= lstBoxAction.Items.Count)
                oldSelectedIndex = lstBoxAction.Items.Count - 1;

            if (oldSelectedIndex < 0)
                oldSelectedIndex = 0;

            lstBoxAction.SelectedIndex = oldSelectedIndex;
        }

        /// <summary>
        /// Detaches the device handlers only while the handset is connected, because they were
        /// attached only once it was found.
        /// </summary>
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_oEsyTouchDevice != null && m_oEsyTouchDevice.isConnected)
            {
                this.m_oEsyTouchDevice.unSetCollectiveConnectionToOnKeyChangeEvent(new EsyTouchWin.EsyTouchKeyChangedEventHandler(this.EsyTouchDevice_OnKeyChanged));
                this.m_oEsyTouchDevice.unSetConnectionToOnDeviceRemoved(new EventHandler(this.EsyTouchDevice_OnDeviceRemoved));
            }
        }
        /// <summary>
        /// Double-clicking an action opens it for editing.
        /// </summary>
        private void lstBoxAction_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnModifyAction_Click(sender, e);
        }

        /// <summary>
        /// Asks for confirmation, removes the selected binding from the profile and the store,
        /// refreshes the list and keeps the selection at the same position, or on the last
        /// remaining item when the list got shorter.
        /// </summary>
        private void btnDeleteAction_Click(object sender, EventArgs e)
        {
            int oldSelectedIndex = lstBoxAction.SelectedIndex;
            if (oldSelectedIndex < 0)
            {
                string messageNoActionSelected = BaseForm.TranslateString(this, "noActoinSelected");
                MessageBox.Show(messageNoActionSelected, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lstBoxAction.Focus();
                return;
            }
            EsyTouchProfile selectedProfile = Commun.getProfileFromListBoxItem(comboProfile.SelectedItem, profiles);
            EsyTouchActionList toDel = getActionListFromBoxItem(lstBoxAction.SelectedItem, selectedProfile);

            String messageReplaceAction = String.Format(BaseForm.TranslateString(this, "deleteAction"),
                                                        toDel.Name);
            DialogResult rslt = MessageBox.Show(messageReplaceAction, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (rslt == DialogResult.No)
            {
                return;
            }

            selectedProfile.Remove(toDel.esyTouchKey);

            XEsyTouchActionList xEsyTouchActionList = new XEsyTouchActionList(XAccessManager.GetUserProfilesXAccess());
            xEsyTouchActionList.Remove(selectedProfile, toDel, true);
            toDel = null;

            comboProfile_SelectedIndexChanged(sender, e);

            if (oldSelectedIndex >= lstBoxAction.Items.Count)
                oldSelectedIndex = lstBoxAction.Items.Count - 1;

            lstBoxAction.SelectedIndex = oldSelectedIndex;
        }

        /// <summary>
        /// A user close hides the window to the tray instead of closing it, unless the window is
        /// minimized. Closes for other reasons, such as Application.Exit, go ahead normally.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    e.Cancel = false; return;
                }
                e.Cancel = true;
                IsHidden = true;
                Hide();
            }
        }

        /// <summary>
        /// Uses the selected action as a template for a new binding. Unlike btnModifyAction_Click,
        /// the original binding stays in place unless the user picks its key and confirms the
        /// replacement.
        /// </summary>
        private void btnCreatActionFromModel_Click(object sender, EventArgs e)
        {
            bool OkClick = false;
            int oldSelectedIndex = lstBoxAction.SelectedIndex;
            if (oldSelectedIndex < 0)
            {
                string messageNoActionSelected = BaseForm.TranslateString(this, "noActoinSelected");
                MessageBox.Show(messageNoActionSelected, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lstBoxAction.Focus();
                return;
            }
            EsyTouchProfile selectedProfile = Commun.getProfileFromListBoxItem(comboProfile.SelectedItem, profiles);
            if (selectedProfile == null)
                return;
            EsyTouchActionList toEdit = getActionListFromBoxItem(lstBoxAction.SelectedItem, selectedProfile);
            FrmEsyTouchActionList frmActionList = new FrmEsyTouchActionList(
                EsyTouchActionList.makeNewFromModel(toEdit), selectedProfile);
            while (!OkClick)
            {
                frmActionList.ShowDialog();

                if (frmActionList.DialogResult == DialogResult.Cancel)
                    return;

                XEsyTouchActionList xEsyTouchActionList = new XEsyTouchActionList(XAccessManager.GetUserProfilesXAccess());

                if (selectedProfile.ContainsKey(frmActionList.esyTouchActionList.esyTouchKey))
                {
                    EsyTouchActionList mustReplace = selectedProfile[frmActionList.esyTouchActionList.esyTouchKey];
                    String messageReplaceAction = String.Format(BaseForm.TranslateString(this, "replaceAction"),
                                                                frmActionList.esyTouchActionList.esyTouchKey.ToString(),
                                                                mustReplace.ToString(),
                                                                frmActionList.esyTouchActionList.ToString());
                    DialogResult rslt = MessageBox.Show(messageReplaceAction, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (rslt == DialogResult.No)
                    {
                        continue;
                    }

                    EsyTouchActionList replaced = mustReplace;
                    DisplayActionList disp = replaced.ToDisplayActionList();

                    lstBoxAction.Items.Remove(disp);
                    disp = null;

                    selectedProfile.Remove(replaced.esyTouchKey);
                    xEsyTouchActionList.Remove(selectedProfile, replaced, true);
                    replaced = null;
                }


                selectedProfile.Add(frmActionList.esyTouchActionList.esyTouchKey, new EsyTouchActionList(frmActionList.esyTouchActionList));

                xEsyTouchActionList.Add(selectedProfile, frmActionList.esyTouchActionList, true);

                comboProfile_SelectedIndexChanged(sender, e);

                if (oldSelectedIndex >= lstBoxAction.Items.Count)
                    oldSelectedIndex = lstBoxAction.Items.Count - 1;

                if (oldSelectedIndex < 0)
                    oldSelectedIndex = 0;

                lstBoxAction.SelectedIndex = oldSelectedIndex;
                lstBoxAction.Focus();
                OkClick = true;
            }
        }

        #endregion

        /// <summary>
        /// Test-mode quit. It hides the tray icon before exiting, as the tray menu Quit does.
        /// </summary>
        private void btnQuitt_Click(object sender, EventArgs e)
        {
            notifyIconEsyTouch.Visible = false;
            Application.Exit();
        }

        /// <summary>
        /// FrmManageProfile edits the shared profiles dictionary, so both lists are rebuilt
        /// afterwards. The old indices are clamped: combo index 3 with 2 profiles left becomes 1,
        /// and no profiles at all clears both selections. An empty action list gets -1.
        /// </summary>
        private void btnManageProfile_Click(object sender, EventArgs e)
        {
            FrmManageProfile newFrm = new FrmManageProfile(profiles, this);
            newFrm.ShowDialog();
            int oldCombIndex = comboProfile.SelectedIndex;
            int oldLSIndex = lstBoxAction.SelectedIndex;

            reloadLstBoxProfileAndLstBoxAction();

            if (oldCombIndex >= comboProfile.Items.Count)
                oldCombIndex = comboProfile.Items.Count - 1;

            if (oldCombIndex < 0)
            {
                oldCombIndex = -1;
                oldLSIndex = -1;
            }

            comboProfile.SelectedIndex = oldCombIndex;

            if (oldLSIndex >= lstBoxAction.Items.Count)
                oldLSIndex = lstBoxAction.Items.Count - 1;

            if (oldLSIndex < 0)
                oldLSIndex = 0;

            if (lstBoxAction.Items.Count == 0)
                oldLSIndex = -1;

            lstBoxAction.SelectedIndex = oldLSIndex;

        }

        private void btnAddNewProfile_Click(object sender, EventArgs e)
        {
        }

        private void grpBoxAction_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs once the window is first shown. A hidden start hides the window only here, after
        /// Load and the first scan have run.
        /// </summary>
        private void FrmMain_Shown(object sender, EventArgs e)
        {
            // The handset is looked for once the window is shown: under Mono, InvokeRequired
            // answers false to other threads while the window loads.
            CheckIfEsyTouchIsPresent();
            ConnectToEsytouchPipe();
            comboProfile.Focus();
            if (IsHidden)
                Hide();
        }

        /// <summary>
        /// Closes a drop-down opened by the arrow keys when focus moves away.
        /// </summary>
        private void comboProfile_Leave(object sender, EventArgs e)
        {
            comboProfile.DroppedDown = false;
        }

        /// <summary>
        /// Up or Down opens the profile drop-down instead of changing the selection silently.
        /// </summary>
        private void comboProfile_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                comboProfile.DroppedDown = true;
            }
        }

        /// <summary>
        /// Creates a new binding that starts with one empty keyboard action. The replacement loop
        /// and the save work as in btnAddNewAction_Click.
        /// </summary>
        private void btnNewKeyBoardAction_Click(object sender, EventArgs e)
        {
            bool OkClick = false;
            int oldSelectedIndex = lstBoxAction.SelectedIndex;
            EsyTouchProfile selectedProfile = Commun.getProfileFromListBoxItem(comboProfile.SelectedItem, profiles);
            if (selectedProfile == null)
                return;

            EsyTouchActionList action = new EsyTouchActionList();
            action.Add(new EsyTouchKeyBoardAction(String.Empty));

            FrmEsyTouchActionList frmActionList = new FrmEsyTouchActionList(action, selectedProfile);

            while (!OkClick)
            {
                frmActionList.ShowDialog();

                if (frmActionList.DialogResult == DialogResult.Cancel)
                    return;

                XEsyTouchActionList xEsyTouchActionList = new XEsyTouchActionList(XAccessManager.GetUserProfilesXAccess());

                if (selectedProfile.ContainsKey(frmActionList.esyTouchActionList.esyTouchKey))
                {
                    EsyTouchActionList mustReplace = selectedProfile[frmActionList.esyTouchActionList.esyTouchKey];
                    String messageReplaceAction = String.Format(BaseForm.TranslateString(this, "replaceAction"),
                                                                frmActionList.esyTouchActionList.esyTouchKey.ToString(),
                                                                mustReplace.Name,
                                                                frmActionList.esyTouchActionList.Name);
                    DialogResult rslt = MessageBox.Show(messageReplaceAction, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (rslt == DialogResult.No)
                    {
                        continue;
                    }

                    EsyTouchActionList replaced = mustReplace;
                    DisplayActionList disp = replaced.ToDisplayActionList();

                    lstBoxAction.Items.Remove(disp);
                    disp = null;

                    selectedProfile.Remove(replaced.esyTouchKey);
                    xEsyTouchActionList.Remove(selectedProfile, replaced, true);
                    replaced = null;

                }

                selectedProfile.Add(frmActionList.esyTouchActionList.esyTouchKey, new EsyTouchActionList(frmActionList.esyTouchActionList));

                xEsyTouchActionList.Add(selectedProfile, frmActionList.esyTouchActionList, true);

                comboProfile_SelectedIndexChanged(sender, e);

                if (oldSelectedIndex >= lstBoxAction.Items.Count)
                    oldSelectedIndex = lstBoxAction.Items.Count - 1;

                if (oldSelectedIndex < 0)
                    oldSelectedIndex = 0;

                lstBoxAction.SelectedIndex = oldSelectedIndex;

                OkClick = true;
            }
        }

        /// <summary>
        /// Keyboard shortcuts for the action list: Delete removes the selected action and Space
        /// edits it.
        /// </summary>
        private void lstBoxAction_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                btnDeleteAction_Click(sender, e);
            }
            if (e.KeyCode == Keys.Space)
            {
                btnModifyAction_Click(sender, e);
            }
        }

        #region Windows Design Function
        /// <summary>
        /// Detaches the device handlers while the handset is connected, then disposes the manager
        /// obtained from EsyTouchHandsetDeviceManager.Instance together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_oEsyTouchDevice != null)
            {
                if (m_oEsyTouchDevice.isConnected)
                    this.unSetconnectionToEsyTouchDeviceEvent();
                m_oEsyTouchDevice.Dispose();
            }


            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.lstBoxAction = new System.Windows.Forms.ListBox();
            this.lblAction = new System.Windows.Forms.Label();
            this.btnAddNewAction = new System.Windows.Forms.Button();
            this.btnModifyAction = new System.Windows.Forms.Button();
            this.btnDeleteAction = new System.Windows.Forms.Button();
            this.notifyIconEsyTouch = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStripSysTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemQuit = new System.Windows.Forms.ToolStripMenuItem();
            this.lblEsyTouchKeyPress = new System.Windows.Forms.Label();
            this.grpBoxAction = new System.Windows.Forms.GroupBox();
            this.btnNewKeyBoardAction = new System.Windows.Forms.Button();
            this.lblProfile = new System.Windows.Forms.Label();
            this.btnManageProfile = new System.Windows.Forms.Button();
            this.comboProfile = new System.Windows.Forms.ComboBox();
            this.btnCreatActionFromModel = new System.Windows.Forms.Button();
            this.grpBoxOtherOption = new System.Windows.Forms.GroupBox();
            this.btnQuitt = new System.Windows.Forms.Button();
            this.lblProcess = new System.Windows.Forms.Label();
            this.contextMenuStripSysTray.SuspendLayout();
            this.grpBoxAction.SuspendLayout();
            this.grpBoxOtherOption.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstBoxAction
            // 
            resources.ApplyResources(this.lstBoxAction, "lstBoxAction");
            this.lstBoxAction.FormattingEnabled = true;
            this.lstBoxAction.Name = "lstBoxAction";
            this.lstBoxAction.SelectedIndexChanged += new System.EventHandler(this.lstBoxAction_SelectedIndexChanged);
            this.lstBoxAction.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstBoxAction_KeyUp);
            this.lstBoxAction.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstBoxAction_MouseDoubleClick);
            // 
            // lblAction
            // 
            resources.ApplyResources(this.lblAction, "lblAction");
            this.lblAction.Name = "lblAction";
            // 
            // btnAddNewAction
            // 
            resources.ApplyResources(this.btnAddNewAction, "btnAddNewAction");
            this.btnAddNewAction.Name = "btnAddNewAction";
            this.btnAddNewAction.UseVisualStyleBackColor = true;
            this.btnAddNewAction.Click += new System.EventHandler(this.btnAddNewAction_Click);
            // 
            // btnModifyAction
            // 
            resources.ApplyResources(this.btnModifyAction, "btnModifyAction");
            this.btnModifyAction.Name = "btnModifyAction";
            this.btnModifyAction.UseVisualStyleBackColor = true;
            this.btnModifyAction.Click += new System.EventHandler(this.btnModifyAction_Click);
            // 
            // btnDeleteAction
            // 
            resources.ApplyResources(this.btnDeleteAction, "btnDeleteAction");
            this.btnDeleteAction.Name = "btnDeleteAction";
            this.btnDeleteAction.UseVisualStyleBackColor = true;
            this.btnDeleteAction.Click += new System.EventHandler(this.btnDeleteAction_Click);
            // 
            // notifyIconEsyTouch
            // 
            this.notifyIconEsyTouch.ContextMenuStrip = this.contextMenuStripSysTray;
            resources.ApplyResources(this.notifyIconEsyTouch, "notifyIconEsyTouch");
            this.notifyIconEsyTouch.DoubleClick += new System.EventHandler(this.notifyIconEsyTouch_DoubleClick);
            // 
            // contextMenuStripSysTray
            // 
            this.contextMenuStripSysTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemRestore,
            this.toolStripMenuItemQuit});
            this.contextMenuStripSysTray.Name = "contextMenuStripSysTray";
            resources.ApplyResources(this.contextMenuStripSysTray, "contextMenuStripSysTray");
            // 
            // toolStripMenuItemRestore
            // 
            resources.ApplyResources(this.toolStripMenuItemRestore, "toolStripMenuItemRestore");
            this.toolStripMenuItemRestore.Name = "toolStripMenuItemRestore";
            this.toolStripMenuItemRestore.Click += new System.EventHandler(this.toolStripMenuItemRestore_Click);
            // 
            // toolStripMenuItemQuit
            // 
            resources.ApplyResources(this.toolStripMenuItemQuit, "toolStripMenuItemQuit");
            this.toolStripMenuItemQuit.Name = "toolStripMenuItemQuit";
            this.toolStripMenuItemQuit.Click += new System.EventHandler(this.toolStripMenuItemQuit_Click);
            // 
            // lblEsyTouchKeyPress
            // 
            resources.ApplyResources(this.lblEsyTouchKeyPress, "lblEsyTouchKeyPress");
            this.lblEsyTouchKeyPress.Name = "lblEsyTouchKeyPress";
            // 
            // grpBoxAction
            // 
            resources.ApplyResources(this.grpBoxAction, "grpBoxAction");
            this.grpBoxAction.Controls.Add(this.btnNewKeyBoardAction);
            this.grpBoxAction.Controls.Add(this.lblProfile);
            this.grpBoxAction.Controls.Add(this.btnManageProfile);
            this.grpBoxAction.Controls.Add(this.comboProfile);
            this.grpBoxAction.Controls.Add(this.lstBoxAction);
            this.grpBoxAction.Controls.Add(this.btnCreatActionFromModel);
            this.grpBoxAction.Controls.Add(this.lblAction);
            this.grpBoxAction.Controls.Add(this.btnAddNewAction);
            this.grpBoxAction.Controls.Add(this.btnDeleteAction);
            this.grpBoxAction.Controls.Add(this.btnModifyAction);
            this.grpBoxAction.Name = "grpBoxAction";
            this.grpBoxAction.TabStop = false;
            this.grpBoxAction.Enter += new System.EventHandler(this.grpBoxAction_Enter);
            // 
            // btnNewKeyBoardAction
            // 
            resources.ApplyResources(this.btnNewKeyBoardAction, "btnNewKeyBoardAction");
            this.btnNewKeyBoardAction.Name = "btnNewKeyBoardAction";
            this.btnNewKeyBoardAction.UseVisualStyleBackColor = true;
            this.btnNewKeyBoardAction.Click += new System.EventHandler(this.btnNewKeyBoardAction_Click);
            // 
            // lblProfile
            // 
            resources.ApplyResources(this.lblProfile, "lblProfile");
            this.lblProfile.Name = "lblProfile";
            // 
            // btnManageProfile
            // 
            resources.ApplyResources(this.btnManageProfile, "btnManageProfile");
            this.btnManageProfile.Name = "btnManageProfile";
            this.btnManageProfile.UseVisualStyleBackColor = true;
            this.btnManageProfile.Click += new System.EventHandler(this.btnManageProfile_Click);
            // 
            // comboProfile
            // 
            this.comboProfile.AccessibleRole = System.Windows.Forms.AccessibleRole.DropList;
            this.comboProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboProfile.FormattingEnabled = true;
            resources.ApplyResources(this.comboProfile, "comboProfile");
            this.comboProfile.Name = "comboProfile";
            this.comboProfile.SelectedIndexChanged += new System.EventHandler(this.comboProfile_SelectedIndexChanged);
            this.comboProfile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboProfile_KeyDown);
            this.comboProfile.Leave += new System.EventHandler(this.comboProfile_Leave);
            // 
            // btnCreatActionFromModel
            // 
            resources.ApplyResources(this.btnCreatActionFromModel, "btnCreatActionFromModel");
            this.btnCreatActionFromModel.Name = "btnCreatActionFromModel";
            this.btnCreatActionFromModel.UseVisualStyleBackColor = true;
            this.btnCreatActionFromModel.Click += new System.EventHandler(this.btnCreatActionFromModel_Click);
            // 
            // grpBoxOtherOption
            // 
            resources.ApplyResources(this.grpBoxOtherOption, "grpBoxOtherOption");
            this.grpBoxOtherOption.Controls.Add(this.btnQuitt);
            this.grpBoxOtherOption.Name = "grpBoxOtherOption";
            this.grpBoxOtherOption.TabStop = false;
            // 
            // btnQuitt
            // 
            resources.ApplyResources(this.btnQuitt, "btnQuitt");
            this.btnQuitt.Name = "btnQuitt";
            this.btnQuitt.UseVisualStyleBackColor = true;
            this.btnQuitt.Click += new System.EventHandler(this.btnQuitt_Click);
            // 
            // lblProcess
            // 
            resources.ApplyResources(this.lblProcess, "lblProcess");
            this.lblProcess.Name = "lblProcess";
            // 
            // FrmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblProcess);
            this.Controls.Add(this.lblEsyTouchKeyPress);
            this.Controls.Add(this.grpBoxOtherOption);
            this.Controls.Add(this.grpBoxAction);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.Resize += new System.EventHandler(this.FrmMain_Resize);
            this.contextMenuStripSysTray.ResumeLayout(false);
            this.grpBoxAction.ResumeLayout(false);
            this.grpBoxAction.PerformLayout();
            this.grpBoxOtherOption.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Owns the tray icon and its context menu, which are created with this container, so
        /// components.Dispose in Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox lstBoxAction;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.Button btnAddNewAction;
        private System.Windows.Forms.Button btnModifyAction;
        private System.Windows.Forms.Button btnDeleteAction;
        private System.Windows.Forms.NotifyIcon notifyIconEsyTouch;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSysTray;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRestore;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemQuit;
        private System.Windows.Forms.Label lblEsyTouchKeyPress;
        private System.Windows.Forms.GroupBox grpBoxAction;
        private System.Windows.Forms.GroupBox grpBoxOtherOption;
        private System.Windows.Forms.Button btnCreatActionFromModel;
        private System.Windows.Forms.Button btnQuitt;
        private System.Windows.Forms.ComboBox comboProfile;
        private System.Windows.Forms.Button btnManageProfile;
        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.Label lblProcess;
        private System.Windows.Forms.Button btnNewKeyBoardAction;

        #endregion Windows Design Function



    }
}
