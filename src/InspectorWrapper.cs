/*
 * Wraps one Outlook inspector window and the item it shows, and adds a "K'Alert Preview" button to
 * its Standard command bar. The button is shown only while Connect has K'Alert activated and the
 * item has a reminder set. A PropertyChange on "ReminderSet" recomputes this. Clicking the button
 * shows the text Connect would send, but only for the EMail and BBPin options. Closing the item
 * deletes the button. Closing the inspector drops both references, removes this wrapper from
 * Connect's OutlookItemSink and asks Connect to check whether Outlook is closing.
 */
using Extensibility;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook; 


namespace Dalnovia
{
	public class InspectorWrapper
	{
        private Connect _connect_instance;
		private Outlook.Inspector Inspector;
		/// <summary>
		/// Held as object because the item can be a task, an appointment or a mail item. The item
		/// events are reached through a cast to ItemEvents_10_Event.
		/// </summary>
		private object CurrentItem;
		private Office.CommandBarButton buttonReminderPreview;

		public InspectorWrapper(Connect connect_instance, Outlook.Inspector inspector)
		{
			_connect_instance = connect_instance;
			Inspector = inspector;
			CurrentItem = Inspector.CurrentItem;

			((Outlook.InspectorEvents_10_Event)Inspector).Activate += new Outlook.InspectorEvents_10_ActivateEventHandler(InspectorEvents_Activate);
			((Outlook.InspectorEvents_10_Event)Inspector).Close += new Outlook.InspectorEvents_10_CloseEventHandler(InspectorEvents_Close);
			((Outlook.ItemEvents_10_Event)CurrentItem).Close += new Outlook.ItemEvents_10_CloseEventHandler(CurrentItemEvents_Close);
			((Outlook.ItemEvents_10_Event)CurrentItem).PropertyChange += new Outlook.ItemEvents_10_PropertyChangeEventHandler(CurrentItemEvents_PropertyChange);

			// Temporary control, as the final true shows. It is still deleted by hand when the
			// item closes.
			buttonReminderPreview = (Office.CommandBarButton)Inspector.CommandBars["Standard"].Controls.Add(Office.MsoControlType.msoControlButton, System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
			buttonReminderPreview.Style = Office.MsoButtonStyle.msoButtonIconAndCaption;
			buttonReminderPreview.Caption = "K'Alert Preview";
			buttonReminderPreview.TooltipText = "Preview the K'Alert message";
			buttonReminderPreview.FaceId = (int)FACE_ID.Lightning;
			buttonReminderPreview.Click += new Office._CommandBarButtonEvents_ClickEventHandler(buttonReminderPreview_Click);
			// Sets the starting visibility from the current reminder state.
			UpdateReminderPreviewStatus();
		}


		#region Outlook events interface

		//*****************************
		// Inspector events.
		//*****************************

		private void InspectorEvents_Activate()
		{
		}


		private void InspectorEvents_Close()
		{
			// Dropping these references, and removing the wrapper from the sink, leaves nothing in
			// Connect that points to this wrapper.
			CurrentItem = null;
			Inspector = null;


			// Remove this wrapper from the list of wrappers.
			_connect_instance.OutlookItemSink.Remove(this);

			// Ensure Outlook is closed.
			_connect_instance.CheckOutlookClosing();
		}



		//*****************************
		// CurrentItem events.
		//*****************************
		private void CurrentItemEvents_Close(ref bool Cancel)
		{
            // The null check makes a second Close harmless. Setting the field to null afterwards
            // makes UpdateReminderPreviewStatus do nothing.
            if (buttonReminderPreview != null)
			{
				// Menus must be manually deleted.
				buttonReminderPreview.Delete();
				buttonReminderPreview = null;
			}

		}


        private void buttonReminderPreview_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // For TextMessage or PhoneCall the click has no effect.
            if (_connect_instance.KAlertActionOption == KAlertActionEnum.EMail ||
                _connect_instance.KAlertActionOption == KAlertActionEnum.BBPin)
            {
                string strPreview = "Following is the message that will be sent out when the K'Alert is triggered:\n\n";

                strPreview += _connect_instance.EmailReminderText(CurrentItem);

                Png.Utility.MessageBoxSimple(strPreview);
            }
        }




		private void CurrentItemEvents_PropertyChange(string property_name)
		{
			// Any other property change is ignored.
			if (property_name == "ReminderSet")
				UpdateReminderPreviewStatus();
		}

        public void UpdateReminderPreviewStatus()
        {
            if (buttonReminderPreview != null)
            {
                bool bReminderSet = false;
                // Any item type other than these three counts as having no reminder, so the button
                // is hidden.
                if (CurrentItem is Outlook.TaskItem)
                    bReminderSet = ((Outlook.TaskItem)CurrentItem).ReminderSet;
                else if (CurrentItem is Outlook.AppointmentItem)
                    bReminderSet = ((Outlook.AppointmentItem)CurrentItem).ReminderSet;
                else if (CurrentItem is Outlook.MailItem)
                    bReminderSet = ((Outlook.MailItem)CurrentItem).ReminderSet;
                // Example: K'Alert is activated and a task has ReminderSet false, so the button is
                // hidden. When the task's ReminderSet becomes true, it is shown.
                buttonReminderPreview.Visible = _connect_instance.bKAlertActivated && bReminderSet;
            }
        }

		#endregion

	}
}
