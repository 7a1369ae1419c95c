using Extensibility;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook; 


namespace Dalnovia
{
	public class InspectorWrapper
	{
        private Connect _connect_instance;
		private Outlook.Inspector Inspector;
		private object CurrentItem;
		private Office.CommandBarButton buttonReminderPreview;



		#region Outlook events interface

		//*****************************
		// Inspector events.
		//*****************************

		private void InspectorEvents_Activate()
		{
		}


		private void InspectorEvents_Close()
		{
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
            if (buttonReminderPreview != null)
			{
				// Menus must be manually deleted.
				buttonReminderPreview.Delete();
				buttonReminderPreview = null;
			}

		}


        private void buttonReminderPreview_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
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
			if (property_name == "ReminderSet")
				UpdateReminderPreviewStatus();
		}

        public void UpdateReminderPreviewStatus()
        {
            if (buttonReminderPreview != null)
            {
                bool bReminderSet = false;
                if (CurrentItem is Outlook.TaskItem)
                    bReminderSet = ((Outlook.TaskItem)CurrentItem).ReminderSet;
                else if (CurrentItem is Outlook.AppointmentItem)
                    bReminderSet = ((Outlook.AppointmentItem)CurrentItem).ReminderSet;
                else if (CurrentItem is Outlook.MailItem)
                    bReminderSet = ((Outlook.MailItem)CurrentItem).ReminderSet;
                buttonReminderPreview.Visible = !_connect_instance.bKAlertActivated ? false : bReminderSet;
            }
        }

		#endregion

	}
}
