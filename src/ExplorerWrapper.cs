/*
 * Adds a button to the explorer's "Standard" command bar that shows, and lets the user change, the
 * K'Alert settings held on the shared Connect instance. The constructor creates the button and
 * draws its first state. A click opens ReminderOptionsForm filled from Connect's fields; on OK the
 * values are copied back, Connect is notified and the profile is saved. The button is then redrawn
 * from Connect, so it always shows what Connect currently holds.
 */
using System;
using System.Windows.Forms;
using Extensibility;
using System.Resources;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;


namespace Dalnovia
{
	public class ExplorerWrapper
	{
        /// <summary>
        /// Shared settings holder: this wrapper both reads its K'Alert fields and writes to them.
        /// </summary>
        private Connect _connect_instance;
        private Outlook.Explorer Explorer;

        private CommandBarButton buttonReminderForwarding;

        public ExplorerWrapper(Connect connect_instance, Outlook.Explorer explorer)
        {
            _connect_instance = connect_instance;
            Explorer = explorer;

            // The final true is the Temporary argument of CommandBarControls.Add, so Office does
            // not keep the button after the session ends.
            buttonReminderForwarding = (CommandBarButton)Explorer.CommandBars["Standard"].Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            buttonReminderForwarding.Style = MsoButtonStyle.msoButtonIconAndCaption;
            // The button is kept in a field for its whole lifetime, so this handler stays
            // attached.
            buttonReminderForwarding.Click += new _CommandBarButtonEvents_ClickEventHandler(buttonReminderForwarding_Click);
            // Draws the caption, tooltip and icon from the current settings before the user ever
            // clicks.
            UpdateReminderForwardingStatus();
        }




        #region Events for standalone environment

        //***************************** Explorer events start

        public void UpdateReminderForwardingStatus()
        {
            if (_connect_instance.bKAlertActivated)
            {
                // The icon is set before the switch. For an option with no case here, such as
                // BBPin, only the icon changes and the caption and tooltip keep whatever they held
                // before.
                buttonReminderForwarding.FaceId = (int)FACE_ID.Lightning;

                switch (_connect_instance.KAlertActionOption)
                {
                    //****************** Text Message

                    case KAlertActionEnum.TextMessage:
                        buttonReminderForwarding.Caption = "K'Alert Message";
                        buttonReminderForwarding.TooltipText = "Send K'Alert Text Message to " +
                            _connect_instance.strKAlertMobileServiceCarrier + " - " +
                            Png.Utility.FormattedPhoneNumber(_connect_instance.strKAlertMobilePhoneNumber);
                        break;

                    //****************** E-mail

                    case KAlertActionEnum.EMail:
                        buttonReminderForwarding.Caption = "K'Alert Email";
                        buttonReminderForwarding.TooltipText = "Send K'Alert Email to " + _connect_instance.strKAlertEmailAddress;
                        break;

                    //****************** Call

                    case KAlertActionEnum.PhoneCall:
                        buttonReminderForwarding.Caption = "K'Alert Call";
                        // The call target comes from strReminderPhoneNumber, not from the mobile
                        // number used for text messages.
                        buttonReminderForwarding.TooltipText = "Make K'Alert Call to " +
                            Png.Utility.FormattedPhoneNumber(_connect_instance.strReminderPhoneNumber);
                        break;
                }

            }
            else
            {
                buttonReminderForwarding.Caption = "No K'Alert";
                buttonReminderForwarding.TooltipText = "Setting K'Alert Options";
                buttonReminderForwarding.FaceId = (int)FACE_ID.Stop;
            }
        }

        /// <summary>
        /// Copies Connect's settings into the dialog, shows it modally and writes back only on OK.
        /// The button is redrawn after either outcome.
        /// </summary>
        private void buttonReminderForwarding_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            ReminderOptionsForm o = new ReminderOptionsForm();

            o.bKAlertActivated = _connect_instance.bKAlertActivated;
            o.TriggerDelaySeconds = _connect_instance.nReminderTriggerDelaySeconds.ToString();
            o.ForwardingActionOption = _connect_instance.KAlertActionOption;
            o.MobileServiceCarrier = _connect_instance.strKAlertMobileServiceCarrier;
            o.MobilePhoneNumber = _connect_instance.strKAlertMobilePhoneNumber;
            o.EmailAddress = _connect_instance.strKAlertEmailAddress;
            o.IsReminderDismissedAfterwards = _connect_instance.bReminderDismissedAfterKAlert;
            o.MoreInfo_LinkURL = _connect_instance.strApplicationDirectory + "MoreInfo.htm";

            
            // On Cancel or close, Connect is left unchanged.
            if (o.ShowDialog() == DialogResult.OK)
            {
                _connect_instance.bKAlertActivated = o.bKAlertActivated;
                // Convert.ToInt32 returns 0 for null and throws FormatException for text that is
                // not an integer, for example "5s".
                _connect_instance.nReminderTriggerDelaySeconds = Convert.ToInt32(o.TriggerDelaySeconds);
                _connect_instance.KAlertActionOption = o.ForwardingActionOption;

                // Only the contact fields of the chosen option are copied. The others keep their
                // earlier values, so switching back restores them. PhoneCall and BBPin copy no
                // contact field here.
                switch (o.ForwardingActionOption)
            {
                case KAlertActionEnum.TextMessage:
                    _connect_instance.strKAlertMobileServiceCarrier = o.MobileServiceCarrier;
                    _connect_instance.strKAlertMobilePhoneNumber = o.MobilePhoneNumber;
                    break;
                case KAlertActionEnum.EMail:
                    _connect_instance.strKAlertEmailAddress = o.EmailAddress;
                    break;
            }
                _connect_instance.bReminderDismissedAfterKAlert = o.IsReminderDismissedAfterwards;
                
                // Connect is notified first so the new settings take effect, then they are saved.
                _connect_instance.NotifyReminderOptions(); // apply setting
                _connect_instance.SaveDalnoviaReminderProfile();
            }


            // The dialog's values were already read above, so it is safe to dispose it here.
            o.Dispose();
            
            UpdateReminderForwardingStatus();
        }


        //***************************** Explorer events end

        #endregion
	}
}
