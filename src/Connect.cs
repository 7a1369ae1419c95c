/*
 * Outlook add-in that watches reminders and, while forwarding is switched on, forwards reminders
 * still pending a set number of seconds after they fired, by email or by a mail to a text-message
 * address, and may then dismiss them. The host's connection calls lead to OnStartupComplete, which
 * loads settings from the current user's registry, wraps every inspector and explorer window,
 * hooks the reminder events and starts a one-second timer. The reminder events add and remove
 * entries in a table of fire times that is shared with the timer thread under a lock. Each timer
 * tick takes the overdue entries out of the table, builds a text from their items and sends it.
 * ShutDownAddIn undoes the hooks and the timer, and its null checks let it run more than once.
 */
using System;
using System.Collections;
using System.Resources;
using Microsoft.Win32;
using Extensibility;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using System.Threading;
using System.Windows.Forms;
using System.Timers;

namespace Dalnovia
{
	/// <summary>
	///   The object for implementing an Add-in.
	/// </summary>
	[GuidAttribute("043040E1-FFE3-43DF-B80B-79A81E09CCC2"), ProgId("DalnoviaReminder.Connect")]
	public partial class Connect : IDTExtensibility2
	{
		private object applicationObject;
		private object addInInstance;
        /// <summary>
        /// Typed view of the host object passed to OnConnection; every Outlook call in this class
        /// goes through it.
        /// </summary>
        public Outlook.Application OutlookApp;
        /// <summary>
        /// Holds every InspectorWrapper and ExplorerWrapper created here, keeping them alive for
        /// the window's lifetime; NotifyReminderOptions walks it to push option changes.
        /// </summary>
        public ArrayList OutlookItemSink;

        /// <summary>
        /// The collection objects are kept in fields so their event subscriptions stay attached for
        /// as long as the add-in runs.
        /// </summary>
        private Outlook.Inspectors MyInspectorCollection;
        private Outlook.Explorers MyExplorerCollection;

        /// <summary>
        /// Maps each fired Outlook.Reminder to the local time it fired; written by the reminder
        /// event handlers and read by the timer thread, so every access locks its SyncRoot.
        /// </summary>
        private Hashtable ReminderFiredTime_table;
        private Outlook.Reminders MyRemindersCollection;

        private Office.CommandBarButton buttonReminderForwarding;
        private System.Timers.Timer update_timer;
        /// <summary>
        /// Gate for the timer: ticks within 5 seconds of this time return at once, and it is pushed
        /// a day ahead while a check is running.
        /// </summary>
        private DateTime lastTimeCheckKAlert;

        public string strApplicationDirectory = "";

        /// <summary>
        /// Settings loaded from and saved to the registry; the UI side may change them and then
        /// call SaveDalnoviaReminderProfile and NotifyReminderOptions.
        /// </summary>
        public bool bKAlertActivated;
        /// <summary>
        /// Seconds a fired reminder must wait in the table before it is forwarded; the registry
        /// default is 60.
        /// </summary>
        public int nReminderTriggerDelaySeconds;
        public KAlertActionEnum KAlertActionOption;
        public string strKAlertMobileServiceCarrier;
        public string strKAlertMobilePhoneNumber;
        public string strKAlertEmailAddress;
        public string strReminderPhoneNumber;
        /// <summary>
        /// When true, reminders that have been forwarded and are still visible are dismissed
        /// afterwards.
        /// </summary>
        public bool bReminderDismissedAfterKAlert;

		/// <summary>
		///		Implements the constructor for the Add-in object.
		///		Place your initialization code within this method.
		/// </summary>
		public Connect()
		{
		}

		/// <summary>
		///      Implements the OnConnection method of the IDTExtensibility2 interface.
		///      Receives notification that the Add-in is being loaded.
		/// </summary>
		/// <param term='application'>
		///      Root object of the host application.
		/// </param>
		/// <param term='connectMode'>
		///      Describes how the Add-in is being loaded.
		/// </param>
		/// <param term='addInInst'>
		///      Object representing this Add-in.
		/// </param>
		/// <seealso class='IDTExtensibility2' />
		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
			applicationObject = application;
			addInInstance = addInInst;
            // The cast assumes the host is Outlook; a different host would throw here.
            OutlookApp = (Outlook.Application)application;
            // The host calls OnStartupComplete only when the add-in loads with Outlook at startup,
            // so a later load (for example from the add-in dialog) has to run the startup work
            // itself.
            if (connectMode != Extensibility.ext_ConnectMode.ext_cm_Startup)
                OnStartupComplete(ref custom);
		}

		/// <summary>
		///     Implements the OnDisconnection method of the IDTExtensibility2 interface.
		///     Receives notification that the Add-in is being unloaded.
		/// </summary>
		/// <param term='disconnectMode'>
		///      Describes how the Add-in is being unloaded.
		/// </param>
		/// <param term='custom'>
		///      Array of parameters that are host application specific.
		/// </param>
		/// <seealso class='IDTExtensibility2' />
		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref Array custom)
		{
            // On host shutdown the host calls OnBeginShutdown itself; for any other unload the
            // teardown is run here so it still happens.
            if (disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown)
                OnBeginShutdown(ref custom);
			applicationObject = null;
		}

        /// <summary>
        ///      Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        ///      Receives notification that the collection of Add-ins has changed.
        /// </summary>
        /// <param term='custom'>
        ///      Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
		public void OnAddInsUpdate(ref System.Array custom)
		{
		}

        /// <summary>
        ///      Implements the OnStartupComplete method of the IDTExtensibility2 interface.
        ///      Receives notification that the host application has completed loading.
        /// </summary>
        /// <param term='custom'>
        ///      Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
		public void OnStartupComplete(ref System.Array custom)
		{
            // The log file name is set first, so later failures while loading the profile can be
            // logged.
            Png.Utility.SetupLogFileName();
            // Settings are loaded before any event is hooked, because every reminder handler
            // checks bKAlertActivated.
            LoadDalnoviaReminderProfile();
            // Both containers must exist before the window and reminder handlers below can run,
            // since those handlers write to them.
            OutlookItemSink = new ArrayList();
            ReminderFiredTime_table = new Hashtable();

            MyInspectorCollection = OutlookApp.Inspectors;
            // Subscribing first and then wrapping the windows that are already open covers windows
            // opened before the add-in loaded as well as later ones.
            MyInspectorCollection.NewInspector += new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
            foreach (Outlook.Inspector inspector in MyInspectorCollection)
                Inspectors_NewInspector(inspector);
            MyExplorerCollection = OutlookApp.Explorers;
            MyExplorerCollection.NewExplorer += new Outlook.ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);
            foreach (Outlook.Explorer explorer in MyExplorerCollection)
                Explorers_NewExplorer(explorer);

            MyRemindersCollection = OutlookApp.Reminders;
            // Fire starts tracking a reminder; Remove, Snooze and Change stop tracking it, so only
            // reminders left untouched are forwarded.
            MyRemindersCollection.ReminderFire += new Outlook.ReminderCollectionEvents_ReminderFireEventHandler(MyRemindersCollection_ReminderFire);
            MyRemindersCollection.ReminderRemove += new Outlook.ReminderCollectionEvents_ReminderRemoveEventHandler(MyRemindersCollection_ReminderRemove);
            MyRemindersCollection.Snooze += new Outlook.ReminderCollectionEvents_SnoozeEventHandler(MyRemindersCollection_Snooze);
            MyRemindersCollection.ReminderChange += new Outlook.ReminderCollectionEvents_ReminderChangeEventHandler(MyRemindersCollection_ReminderChange);

            // One-second interval; System.Timers.Timer raises Elapsed on a thread-pool thread, not
            // on Outlook's UI thread.
            update_timer = new System.Timers.Timer(1000);
            update_timer.Elapsed += new ElapsedEventHandler(OnTimerEvent);
            update_timer.Start();
            Png.Utility.LogWritingOperation("Dalnovia Reminder is loaded");
		}
        
        /// <summary>
        ///      Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
        ///      Receives notification that the host application is exiting.
        /// </summary>
        /// <param term='custom'>
        ///      Array of parameters that are host application specific.
        /// </param>
        /// <seealso class='IDTExtensibility2' />
		public void OnBeginShutdown(ref Array custom)
		{
            // ShutDownAddIn may already have run from CheckOutlookClosing; its null checks make
            // this second call harmless.
            ShutDownAddIn();
            Png.Utility.LogWritingOperation("Dalnovia Reminder is unloaded");
		}
        /// <summary>
        /// Releases the timer and every event subscription and clears the wrapper list; each field
        /// is nulled after release, so calling it again skips the parts already done.
        /// </summary>
        private void ShutDownAddIn()
        {
            if (update_timer != null)
            {
                update_timer.Stop();
                // A new delegate instance still unsubscribes, because delegates compare equal when
                // they have the same target and method.
                update_timer.Elapsed -= new ElapsedEventHandler(OnTimerEvent);
                update_timer.Dispose();
                update_timer = null;
            }
            if (MyInspectorCollection != null)
            {
                MyInspectorCollection.NewInspector -= new Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
                MyInspectorCollection = null;
            }
            if (MyExplorerCollection != null)
            {
                MyExplorerCollection.NewExplorer -= new Outlook.ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);
                MyExplorerCollection = null;
            }
            if (MyRemindersCollection != null)
            {
                MyRemindersCollection.ReminderFire -= new Outlook.ReminderCollectionEvents_ReminderFireEventHandler(MyRemindersCollection_ReminderFire);
                MyRemindersCollection.ReminderRemove -= new Outlook.ReminderCollectionEvents_ReminderRemoveEventHandler(MyRemindersCollection_ReminderRemove);
                MyRemindersCollection.Snooze -= new Outlook.ReminderCollectionEvents_SnoozeEventHandler(MyRemindersCollection_Snooze);
                MyRemindersCollection.ReminderChange -= new Outlook.ReminderCollectionEvents_ReminderChangeEventHandler(MyRemindersCollection_ReminderChange);
                MyRemindersCollection = null;
            }
            // Clearing the list drops the add-in's references to the window wrappers.
            if (OutlookItemSink != null)
                OutlookItemSink.Clear();
        }
        /// <summary>
        /// Runs every second on a pool thread. It finds reminders whose fire time plus
        /// nReminderTriggerDelaySeconds has passed and forwards them as one batch. Example: a
        /// reminder fired at 10:00:00 with a 60-second delay becomes due on the first tick after
        /// 10:01:00.
        /// </summary>
        private void OnTimerEvent(object source, ElapsedEventArgs e)
        {
            //check ready for KAlert
            if (bKAlertActivated == false || ReminderFiredTime_table.Count == 0 || System.DateTime.Now <= lastTimeCheckKAlert.AddSeconds(5))
                return;
            // Moving the gate a day ahead makes ticks that overlap this one return at once, so one
            // batch is never sent twice.
            lastTimeCheckKAlert = System.DateTime.Now.AddDays(1);
            //check the time to trigger KAlert
            ArrayList fired_reminder_list = new ArrayList();
            // Due reminders are first copied to a separate list, because a Hashtable cannot be
            // changed while its keys are being enumerated.
            lock (ReminderFiredTime_table.SyncRoot)
                foreach (Outlook.Reminder reminder in ReminderFiredTime_table.Keys)
                    if (((DateTime)ReminderFiredTime_table[reminder]).AddSeconds(nReminderTriggerDelaySeconds) < System.DateTime.Now)
                        fired_reminder_list.Add(reminder);
            try
            {
                if (fired_reminder_list.Count > 0)
                {
                    // Entries are removed before forwarding, so a failed send is not retried on
                    // the next tick.
                    lock (ReminderFiredTime_table.SyncRoot)
                        foreach (Outlook.Reminder reminder in fired_reminder_list)
                            ReminderFiredTime_table.Remove(reminder);
                    //Trigger Reminder Forwarding Method                    
                    TriggerReminderForwarding(fired_reminder_list);
                }
            }
            catch (Exception ex)
            {
                // A failure is shown in a message box; the gate below is still reset, so checking
                // resumes 5 seconds later.
                Png.Utility.MessageBoxException("Exception in Timer Event() : " + ex.Message);
            }
            // Resetting the gate to the finish time restores the normal 5-second spacing between
            // checks.
            lastTimeCheckKAlert = System.DateTime.Now;          
        }

        #region Load/Save Dalnovia Reminder Registry        
        /// <summary>
        /// Reads every setting from a subkey of HKEY_CURRENT_USER; CreateSubKey opens the key or
        /// creates it if missing, so a first run gets the defaults: forwarding off, a 60-second
        /// delay and action option 0.
        /// </summary>
        private void LoadDalnoviaReminderProfile()
        {
            string RegistryName = @"Software\Ixlarex\Dalnovia\ReminderForwarding";
            try
            {
                RegistryKey SubRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryName);
                try
                {
                    // Booleans are written by SetValue as the strings "True" or "False", so they
                    // are read back by comparing strings.
                    bKAlertActivated = SubRegKey.GetValue("bKAlertActivated", "False").ToString() == "True";
                    // Convert.ToInt32 throws on text that is not a number; the catch below then
                    // logs it, and the fields read so far keep their new values.
                    nReminderTriggerDelaySeconds = Convert.ToInt32(SubRegKey.GetValue("nReminderTriggerDelaySeconds", "60"));
                    KAlertActionOption = (KAlertActionEnum)Convert.ToInt32(SubRegKey.GetValue("nKAlertActionOption", "0"));
                    strKAlertMobileServiceCarrier = SubRegKey.GetValue("strKAlertMobileServiceCarrier", "").ToString();
                    strKAlertMobilePhoneNumber = SubRegKey.GetValue("strKAlertMobilePhoneNumber", "").ToString();
                    strKAlertEmailAddress = SubRegKey.GetValue("strKAlertEmailAddress", "").ToString();
                    strReminderPhoneNumber = SubRegKey.GetValue("strReminderPhoneNumber", "").ToString();
                    bReminderDismissedAfterKAlert = SubRegKey.GetValue("bReminderDismissedAfterKAlert", "False").ToString() == "True";
                    // TargetDir is only read here; SaveDalnoviaReminderProfile does not write it.
                    strApplicationDirectory = SubRegKey.GetValue("TargetDir", "").ToString();
                }
                finally
                {
                    // The finally block closes the key even when a value fails to convert.
                    SubRegKey.Close();
                }
            }
            catch (Exception ex)
            {
                Png.Utility.LogWritingException("Exception: Error in opening registry " + RegistryName + " to read : " + ex.Message);
            }
        }
        /// <summary>
        /// Writes the current settings back to the same subkey; strings, ints and the enum stored
        /// as an int are read back by LoadDalnoviaReminderProfile, and a failure is only logged.
        /// </summary>
        public void SaveDalnoviaReminderProfile()
        {
            string RegistryName = @"Software\Ixlarex\Dalnovia\ReminderForwarding";
            try
            {
                RegistryKey SubRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryName);
                try
                {
                    // A bool passed to SetValue is stored as its string form, which matches the
                    // "True" comparison used when loading.
                    SubRegKey.SetValue("bKAlertActivated", this.bKAlertActivated);
                    SubRegKey.SetValue("nReminderTriggerDelaySeconds", this.nReminderTriggerDelaySeconds);
                    SubRegKey.SetValue("nKAlertActionOption", (int)this.KAlertActionOption);
                    // SetValue throws on a null value, so these string settings must be non-null
                    // here; the catch below logs such a failure.
                    SubRegKey.SetValue("strKAlertMobileServiceCarrier", this.strKAlertMobileServiceCarrier);
                    SubRegKey.SetValue("strKAlertMobilePhoneNumber", this.strKAlertMobilePhoneNumber);
                    SubRegKey.SetValue("strKAlertEmailAddress", this.strKAlertEmailAddress);
                    SubRegKey.SetValue("strReminderPhoneNumber", this.strReminderPhoneNumber);
                    SubRegKey.SetValue("bReminderDismissedAfterKAlert", this.bReminderDismissedAfterKAlert);
                }
                finally
                {
                    SubRegKey.Close();
                }
            }
            catch (Exception ex)
            {
                Png.Utility.LogWritingException("Exception: Error in opening registry " + RegistryName + " to write : " + ex.Message);
            }

        }
        #endregion

        #region Reminder Event Handlers
        /// <summary>
        /// Records or refreshes the fire time; a reminder that fires again restarts its delay from
        /// now.
        /// </summary>
        private void MyRemindersCollection_ReminderFire(Outlook.Reminder reminder)
        {
            if (bKAlertActivated == false)
                return;
            lock (ReminderFiredTime_table.SyncRoot)
                ReminderFiredTime_table[reminder] = System.DateTime.Now;
        }
        /// <summary>
        /// The event gives no reminder, so every tracked reminder is checked and dropped when its
        /// item no longer has ReminderSet. Items that are not tasks, appointments or mail keep
        /// isset false and are dropped on any remove event.
        /// </summary>
        private void MyRemindersCollection_ReminderRemove()
        {
            if (bKAlertActivated == false)
                return;
            ArrayList reminder_list = new ArrayList();
            bool isset;
            lock (ReminderFiredTime_table.SyncRoot)
            {
                foreach (Outlook.Reminder reminder in ReminderFiredTime_table.Keys)
                {
                    isset = false;
                    if (reminder.Item is Outlook.TaskItem)
                        isset = ((Outlook.TaskItem)reminder.Item).ReminderSet;
                    else if (reminder.Item is Outlook.AppointmentItem)
                        isset = ((Outlook.AppointmentItem)reminder.Item).ReminderSet;
                    else if (reminder.Item is Outlook.MailItem)
                        isset = ((Outlook.MailItem)reminder.Item).ReminderSet;
                    if (!isset)
                        reminder_list.Add(reminder);

                }
                // Removal happens after the scan, because the key collection cannot change while
                // it is being enumerated.
                foreach (Outlook.Reminder reminder in reminder_list)
                    ReminderFiredTime_table.Remove(reminder);
            }
        }
        /// <summary>
        /// A snoozed reminder stops being tracked; if it fires again after the snooze, ReminderFire
        /// adds it back with a new time.
        /// </summary>
        private void MyRemindersCollection_Snooze(Outlook.Reminder reminder)
        {
            if (bKAlertActivated == false)
                return;
            lock (ReminderFiredTime_table.SyncRoot)
                ReminderFiredTime_table.Remove(reminder);
        }
        /// <summary>
        /// Any change to a tracked reminder drops it, so it is only forwarded if it fires again.
        /// </summary>
        private void MyRemindersCollection_ReminderChange(Outlook.Reminder reminder)
        {
            if (bKAlertActivated == false)
                return;
            lock (ReminderFiredTime_table.SyncRoot)
                ReminderFiredTime_table.Remove(reminder);
        }
        /// <summary>
        /// Acts on one batch of due reminders from OnTimerEvent: for EMail or TextMessage it sends
        /// one mail listing them all, then may dismiss them.
        /// </summary>
        private void TriggerReminderForwarding(ArrayList reminder_list)
        {
            if (bKAlertActivated == false)
                return;
            if (KAlertActionOption == KAlertActionEnum.EMail || KAlertActionOption == KAlertActionEnum.TextMessage)
            {
                // The recipient is the configured address for EMail; for TextMessage,
                // Png.Utility.GetTextMessageEmail builds it from the carrier and phone number.
                string to = "";
                switch (KAlertActionOption)
                {
                    case KAlertActionEnum.EMail:
                        to = strKAlertEmailAddress;
                        break;
                    case KAlertActionEnum.TextMessage:
                        to = Png.Utility.GetTextMessageEmail(strKAlertMobileServiceCarrier, strKAlertMobilePhoneNumber);
                        break;
                }
                //Send email
                try
                {
                    Outlook.NameSpace mapi = OutlookApp.GetNamespace("MAPI");
                    Outlook.MailItem forwardMail = (Outlook.MailItem)OutlookApp.CreateItem(Outlook.OlItemType.olMailItem);
                    forwardMail.Subject = "Forwarded Reminder";
                    forwardMail.To = to;
                    // EmailReminderText joins its lines with a bare line feed; this turns each one
                    // into a CR LF pair for the mail body.
                    forwardMail.Body = EmailReminderText(reminder_list).Replace("\n", "\r\n");
                    // A failure while creating or sending the mail is caught below and shown with
                    // the recipient, and the dismiss step still runs.
                    forwardMail.Send();

                    forwardMail = null;

                    mapi = null;
                }
                catch (Exception ex)
                {
                    Png.Utility.MessageBoxException("Exception in Sending Reminder email to " + to + " : " + ex.Message);
                }
            }
            else if (KAlertActionOption == KAlertActionEnum.PhoneCall)
            {
            }
            //Dismiss after K'Alert
            if (bReminderDismissedAfterKAlert == true)
            {
                foreach (Outlook.Reminder reminder in reminder_list)
                {
                    if (reminder.IsVisible == true)
                        reminder.Dismiss();
                }
            }
        }
        /// <summary>
        /// Builds the whole mail body: a header line, then one line per reminder from the item
        /// overload. Example: three reminders give a first line of "3 K'Alert"; one reminder gives
        /// just "K'Alert".
        /// </summary>
        private string EmailReminderText(ArrayList reminder_list)
        {
            string mailbody = "";
            mailbody = mailbody + (reminder_list.Count > 1 ? reminder_list.Count.ToString() + " " : "") + "K'Alert\n";
            foreach (Outlook.Reminder reminder in reminder_list)
                mailbody += EmailReminderText(reminder.Item);

            return mailbody;
        }
        /// <summary>
        /// Describes one reminder's item in a line for the mail. Tasks, appointments, mail and
        /// contacts each have their own layout, any other item adds only the closing ".\n", and on
        /// an exception the text built so far is returned after a message box.
        /// </summary>
        public string EmailReminderText(object CurrentItem)
        {
            string msg = "";
            try
            {
                if (CurrentItem is Outlook.TaskItem)
                {
                    Outlook.TaskItem myTaskItem = (Outlook.TaskItem)CurrentItem;
                    msg = msg + "Task:";
                    if (myTaskItem.Subject != null && myTaskItem.Subject.Trim() != "")
                        msg = msg + " " + myTaskItem.Subject.Trim();
                    // Statuses not matched below leave status empty, which shows as " ()".
                    string status = "";
                    switch (myTaskItem.Status)
                    {
                        case Outlook.OlTaskStatus.olTaskComplete:
                            status = "Completed";
                            break;
                        case Outlook.OlTaskStatus.olTaskDeferred:
                            status = "Deferred";
                            break;
                        case Outlook.OlTaskStatus.olTaskInProgress:
                            status = "In Progress";
                            break;
                        case Outlook.OlTaskStatus.olTaskNotStarted:
                            status = "Not Started";
                            break;
                        case Outlook.OlTaskStatus.olTaskWaiting:
                            status = "Waiting";
                            break;
                    }
                    msg = msg + " (" + status + ")";
                    // Dates 50 or more years ahead are skipped; this leaves out Outlook's
                    // far-future placeholder for a task with no start or due date.
                    if (myTaskItem.StartDate < System.DateTime.Now.AddYears(50))
                        msg = msg + ", " + (System.DateTime.Now > myTaskItem.StartDate ? "started" : "will start") + " on " + myTaskItem.StartDate.ToString("MM/dd");
                    if (myTaskItem.DueDate < System.DateTime.Now.AddYears(50))
                        msg = msg + ", due" + (System.DateTime.Now > myTaskItem.DueDate ? "d" : "") + " on " + myTaskItem.DueDate.ToString("MM/dd");
                    if (myTaskItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " (High Importance)";
                }
                else if (CurrentItem is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem myAppointmentItem = (Outlook.AppointmentItem)CurrentItem;
                    msg += "Appointment:";
                    if (myAppointmentItem.Subject != null && myAppointmentItem.Subject.Trim() != "")
                        msg = msg + " " + myAppointmentItem.Subject.Trim();
                    if (myAppointmentItem.Location != null && myAppointmentItem.Location.Trim() != "")
                        msg = msg + "(" + myAppointmentItem.Location.Trim() + ")";
                    // A timed appointment shows its start date and time and its end time, plus the
                    // end date only when it ends on another day; a meeting from 09:00 to 10:30 on
                    // one day becomes ", <start month/day> 09:00 - 10:30".
                    if (myAppointmentItem.AllDayEvent == false)
                    {
                        msg = msg + ", " + myAppointmentItem.Start.ToString("MM/dd HH:mm") + " - ";
                        if (myAppointmentItem.End.Date != myAppointmentItem.Start.Date)
                            msg = msg + myAppointmentItem.End.ToString("MM/dd") + " ";
                        msg += myAppointmentItem.End.ToString("HH:mm");
                    }
                    else
                    {
                        // An all-day event's End is midnight after its last day, so a one-day
                        // event has End equal to Start plus one day and shows only the start date.
                        // A three-day event shows its start date through End minus one day.
                        msg = msg + ", " + myAppointmentItem.Start.ToString("MM/dd");
                        if (myAppointmentItem.End.Date != myAppointmentItem.Start.Date.AddDays(1))
                            msg = msg + " - " + myAppointmentItem.End.AddDays(-1).ToString("MM/dd");
                    }
                    if (myAppointmentItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " (High Importance)";
                }
                else if (CurrentItem is Outlook.MailItem)
                {
                    Outlook.MailItem myMailItem = (Outlook.MailItem)CurrentItem;
                    msg += "Mail:";
                    if (myMailItem.Subject != null && myMailItem.Subject.Trim() != "")
                        msg = msg + " " + myMailItem.Subject.Trim();
                    if (myMailItem.SenderName != null && myMailItem.SenderName.Trim() != "")
                        msg = msg + " from " + myMailItem.SenderName.Trim();
                    msg = msg + " received at " + myMailItem.ReceivedTime.ToString("MM/dd HH:mm");
                    if (myMailItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " (High Importance)";
                    // FlagRequest holds the text of the follow-up flag; it is added on its own
                    // line.
                    if (myMailItem.FlagRequest != null)
                        msg = msg + ".\nFlagged for " + myMailItem.FlagRequest;
                }
                else if (CurrentItem is Outlook.ContactItem)
                {
                    Outlook.ContactItem myContactItem = (Outlook.ContactItem)CurrentItem;
                    msg += "Contact:";
                    if (myContactItem.FullName != null && myContactItem.FullName.Trim() != "")
                        msg = msg + " " + myContactItem.FullName.Trim();
                    if (myContactItem.CompanyName != null && myContactItem.CompanyName.Trim() != "")
                        msg = msg + " - " + myContactItem.CompanyName.Trim();
                    if (myContactItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " (High Importance)";
                }
                msg += ".\n";
            }
            catch (Exception ex)
            {
                Png.Utility.MessageBoxException("Exception in retrieving K'Alert Email Text : " + ex.Message);
            }
            return msg;
        }
        /// <summary>
        /// Builds a spoken form of a batch: a fixed greeting, a count line when there is more than
        /// one reminder, then one sentence per item from the overload below.
        /// </summary>
        private string SpeechReminderText(ArrayList reminder_list)
        {
            string speech_text = "";
            speech_text += "This is K-Alert\n";
            if (reminder_list.Count > 1)
                speech_text += "You have " + reminder_list.Count + " reminders\n";
            foreach (Outlook.Reminder reminder in reminder_list)
                speech_text += SpeechReminderText(reminder.Item);
            return speech_text;

        }
        /// <summary>
        /// Spoken version of EmailReminderText. Dates use the long "dddd MMMM dd" form and parts
        /// are split by line breaks, so the text reads as sentences. Like the mail version, it
        /// returns the text built so far after an exception.
        /// </summary>
        public string SpeechReminderText(object CurrentItem)
        {
            string msg = "";
            try
            {
                if (CurrentItem is Outlook.TaskItem)
                {
                    Outlook.TaskItem myTaskItem = (Outlook.TaskItem)CurrentItem;
                    msg += "You have a Task reminder";
                    if (myTaskItem.Subject != null && myTaskItem.Subject.Trim() != "")
                        msg += myTaskItem.Subject.Trim();
                    string status = "";
                    switch (myTaskItem.Status)
                    {
                        case Outlook.OlTaskStatus.olTaskComplete:
                            status = "Completed";
                            break;
                        case Outlook.OlTaskStatus.olTaskDeferred:
                            status = "Deferred";
                            break;
                        case Outlook.OlTaskStatus.olTaskInProgress:
                            status = "In Progress";
                            break;
                        case Outlook.OlTaskStatus.olTaskNotStarted:
                            status = "Not Started";
                            break;
                        case Outlook.OlTaskStatus.olTaskWaiting:
                            status = "Waiting";
                            break;
                    }
                    msg = msg + " " + status;
                    // The same 50-year cutoff as the mail text drops Outlook's placeholder for a
                    // date that is not set.
                    if (myTaskItem.StartDate < System.DateTime.Now.AddYears(50))
                        msg = msg + ", " + (System.DateTime.Now > myTaskItem.StartDate ? "started" : "will start") + " on " + myTaskItem.StartDate.ToString("MM/dd");
                    if (myTaskItem.DueDate < System.DateTime.Now.AddYears(50))
                        msg = msg + ", due" + (System.DateTime.Now > myTaskItem.DueDate ? "d" : "") + " on " + myTaskItem.DueDate.ToString("MM/dd");
                    if (myTaskItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " (High Importance)";
                }
                else if (CurrentItem is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem myAppointmentItem = (Outlook.AppointmentItem)CurrentItem;
                    msg += "You have an Appointment";
                    if (myAppointmentItem.Subject != null && myAppointmentItem.Subject.Trim() != "")
                        msg = msg + "\n" + myAppointmentItem.Subject.Trim();
                    if (myAppointmentItem.Location != null && myAppointmentItem.Location.Trim() != "")
                        msg = msg + "\nat " + myAppointmentItem.Location.Trim();
                    if (myAppointmentItem.AllDayEvent == false)
                    {
                        msg = msg + "\nfrom " + myAppointmentItem.Start.ToString("dddd MMMM dd HH:mm") + " \nto ";
                        if (myAppointmentItem.End.Date != myAppointmentItem.Start.Date)
                            msg = msg + myAppointmentItem.End.ToString("dddd MMMM dd") + " ";
                        msg += myAppointmentItem.End.ToString("HH:mm");

                    }
                    else
                    {
                        // As in the mail text, End is midnight after an all-day event's last day;
                        // a single day reads "on <day>", and a longer span reads "from <first> to
                        // <last>", the last being End minus one day.
                        if (myAppointmentItem.End.Date == myAppointmentItem.Start.Date.AddDays(1))
                            msg = msg + "\non " + myAppointmentItem.Start.ToString("dddd MMMM dd");
                        else
                            msg = msg + "\nfrom " + myAppointmentItem.Start.ToString("dddd MMMM dd") + " \nto " + myAppointmentItem.End.AddDays(-1).ToString("dddd MMMM dd");
                    }
                    if (myAppointmentItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " High Importance";
                }
                else if (CurrentItem is Outlook.MailItem)
                {
                    Outlook.MailItem myMailItem = (Outlook.MailItem)CurrentItem;
                    msg += "You have a Mail reminder";
                    if (myMailItem.Subject != null && myMailItem.Subject.Trim() != "")
                        msg = msg + " " + myMailItem.Subject.Trim();
                    if (myMailItem.SenderName != null && myMailItem.SenderName.Trim() != "")
                        msg = msg + " from " + myMailItem.SenderName.Trim();
                    if (myMailItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " High Importance";
                }
                else if (CurrentItem is Outlook.ContactItem)
                {
                    Outlook.ContactItem myContactItem = (Outlook.ContactItem)CurrentItem;
                    msg += "You have a Contact reminder";
                    if (myContactItem.FullName != null && myContactItem.FullName.Trim() != "")
                        msg = msg + " " + myContactItem.FullName.Trim();
                    if (myContactItem.CompanyName != null && myContactItem.CompanyName.Trim() != "")
                        msg = msg + " - " + myContactItem.CompanyName.Trim();
                    if (myContactItem.Importance == Outlook.OlImportance.olImportanceHigh)
                        msg += " High Importance";
                }
                msg += ".";
            }
            catch (Exception ex)
            {
                Png.Utility.MessageBoxException("Exception in retrieving K'Alert Speech Text : " + ex.Message);
            }
            return (msg);
        }

        #endregion

        #region Outlook Inspector/Explorer Events
        /// <summary>
        /// Wraps each new inspector window; the wrapper receives this add-in object and is kept in
        /// OutlookItemSink so it is not collected while the window is open.
        /// </summary>
        private void Inspectors_NewInspector(Outlook.Inspector Inspector)
        {
            try
            {
                InspectorWrapper OutlookItemWrap = new InspectorWrapper(this, Inspector);
                OutlookItemSink.Add(OutlookItemWrap);
            }
            catch (Exception ex)
            {
                Png.Utility.MessageBoxException("New Inspector Exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Pushes changed options to every open window. The casts tell wrapper types apart: a
        /// failed InspectorWrapper cast falls through to the ExplorerWrapper attempt.
        /// </summary>
        public void NotifyReminderOptions()
        {
            InspectorWrapper currentInspectorWrapper;
            ExplorerWrapper currentExplorerWrapper;
            foreach (object w in OutlookItemSink)
            {
                try
                {
                    currentInspectorWrapper = (InspectorWrapper)w;
                    currentInspectorWrapper.UpdateReminderPreviewStatus();
                }
                catch
                {
                    // Exceptions from either the cast or the update are swallowed, so one failing
                    // window does not stop the loop.
                    try
                    {
                        currentExplorerWrapper = (ExplorerWrapper)w;
                        currentExplorerWrapper.UpdateReminderForwardingStatus();
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Same as Inspectors_NewInspector, but for explorer windows; the wrapper goes into the
        /// same list.
        /// </summary>
        private void Explorers_NewExplorer(Outlook.Explorer Explorer)
        {
            try
            {
                ExplorerWrapper OutlookItemWrap = new ExplorerWrapper(this, Explorer);
                OutlookItemSink.Add(OutlookItemWrap);
            }
            catch (Exception ex)
            {
                Png.Utility.MessageBoxException("New Explorer Exception : " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// When no inspector or explorer window is left, the add-in tears down its timer and hooks
        /// without waiting for the host's shutdown call; ShutDownAddIn's null checks make a later
        /// OnBeginShutdown harmless.
        /// </summary>
        public void CheckOutlookClosing()
        {
            if (OutlookApp.Inspectors.Count == 0 && OutlookApp.Explorers.Count == 0)
            {
                Png.Utility.LogWritingDebug("No more active Inspector or Explorer.  Outlook should shutdown now");
                ShutDownAddIn();
                Png.Utility.LogWritingDebug("End of ShutDownAddin()");
            }
        }
        /// <summary>
        /// Shows an information alert through the Office Assistant with a single OK button, turning
        /// the Assistant on and visible first; nothing happens when OutlookApp is not set.
        /// </summary>
        public void DisplayAssisstantMessage(string caption, string message)
        {
            if (OutlookApp != null)
            {
                OutlookApp.Assistant.Visible = true;
                OutlookApp.Assistant.On = true;
                OutlookApp.Assistant.AssistWithAlerts = true;
                OutlookApp.Assistant.AssistWithHelp = true;
                // The last argument false asks for an alert that is not system-modal.
                OutlookApp.Assistant.DoAlert(caption, message, Office.MsoAlertButtonType.msoAlertButtonOK, Office.MsoAlertIconType.msoAlertIconInfo, Office.MsoAlertDefaultType.msoAlertDefaultFirst, Office.MsoAlertCancelType.msoAlertCancelFirst, false);
            }

        }
    }
}
