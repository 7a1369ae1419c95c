using System;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using Xunit;

namespace Dalnovia.Tests
{
	public class AddInTests
	{
		/// <summary>
		/// Deletes and recreates the options key empty, so a test that saves nothing does not
		/// inherit an earlier test's options.
		/// </summary>
		public AddInTests()
		{
			OutlookSession.SaveOptions().Close();
		}

		/// <summary>
		/// Option 1 is the e-mail action, as the K'Alert Email button in the first test shows;
		/// dismiss is stored as the string True or False.
		/// </summary>
		static void SaveEmailOptions(string dismiss)
		{
			OutlookSession.SaveOptions("bKAlertActivated", "True", "nReminderTriggerDelaySeconds", 10, "nKAlertActionOption", 1,
				"strKAlertEmailAddress", "me@example.com", "bReminderDismissedAfterKAlert", dismiss).Close();
		}

		[Fact]
		public void LoadingWrapsEveryMainWindowWithTheSavedOptionsAndUnloadingStopsIt()
		{
			SaveEmailOptions("False");
			using (OutlookSession s = new OutlookSession())
			{
				// An Explorer opened after loading must get the button too.
				Explorer second = new Explorer();
				s.Outlook.App.Explorers.Open(second);
				string button = "\"K'Alert Email\" tooltip \"Send K'Alert Email to me@example.com\" face 346 visible True";
				Assert.Equal("1 Explorer\n   " + button + "\n2 Explorer\n   " + button + "\n", s.Run("windows"));

				// After quit the add-in is disconnected, so an Explorer opened later is listed
				// with no button line under it.
				s.Run("quit");
				Assert.False(s.Outlook.Running);
				Assert.EndsWith("Operation: Dalnovia Reminder is unloaded", s.Log.TrimEnd());
				s.Outlook.App.Explorers.Open(new Explorer());
				Assert.Equal(3, s.Outlook.App.Explorers.Count);
				Assert.DoesNotContain("\n3 Explorer\n   ", s.Run("windows"));
			}
		}

		[Fact]
		public void DueRemindersAreForwardedInOneMailThenDismissed()
		{
			SaveEmailOptions("True");
			using (OutlookSession s = new OutlookSession())
			{
				s.AddIn.nReminderTriggerDelaySeconds = 1;
				s.Run("new appointment Subject=Review Location=Room 4 Start=2026-12-11 10:00 End=2026-12-11 11:30");
				s.Run("new task Subject=Call Bob Status=olTaskInProgress");
				// Both reminders fire within one delay, so a single mail carries them, headed with
				// the count 2.
				s.Run("fire 1");
				s.Run("fire 2");
				string mail = s.WaitForMail();
				Assert.StartsWith("Mail sent\nTo: me@example.com\nSubject: Forwarded Reminder\n2 K'Alert\n", mail);
				Assert.Contains("\nAppointment: Review(Room 4), 12/11 10:00 - 11:30.\n", mail);
				Assert.Contains("\nTask: Call Bob (In Progress).\n", mail);
				Assert.Contains("has no reminder", s.Run("fire 2"));

				// With the text message action the mail goes to the carrier's gateway address for
				// the number, and a single item gives a heading with no count.
				s.AddIn.KAlertActionOption = KAlertActionEnum.TextMessage;
				s.AddIn.strKAlertMobileServiceCarrier = "Verizon";
				s.AddIn.strKAlertMobilePhoneNumber = "5551234567";
				s.Run("new contact FullName=Ann Lee");
				s.Run("fire 3");
				Assert.StartsWith("Mail sent\nTo: 5551234567@vtext.com\nSubject: Forwarded Reminder\nK'Alert\nContact: Ann Lee.\n", s.WaitForMail());
			}
		}

		[Fact]
		public void RemindersFiringWhileTheTimerChecksThemAreForwarded()
		{
			SaveEmailOptions("False");
			using (OutlookSession s = new OutlookSession())
			{
				// An hour's delay holds back the 10000 reminders while they pile up.
				s.AddIn.nReminderTriggerDelaySeconds = 3600;
				for (int i = 1; i <= 10000; i++)
				{
					s.Outlook.Execute("new task");
					s.Outlook.Execute("fire " + i);
				}
				System.Threading.Thread.Sleep(1500);
				s.AddIn.nReminderTriggerDelaySeconds = 1;
				// WaitForMail keeps firing item 1 about every millisecond until the mail appears,
				// so reminders fire while the add-in handles the batch.
				Assert.StartsWith("Mail sent\nTo: me@example.com\nSubject: Forwarded Reminder\n9999 K'Alert\n", s.WaitForMail("fire 1"));
			}
		}

		[Fact]
		public void RemindersSnoozedDismissedChangedOrFiredWhileInactiveAreNotForwarded()
		{
			SaveEmailOptions("False");
			using (OutlookSession s = new OutlookSession())
			{
				s.AddIn.nReminderTriggerDelaySeconds = 3;
				foreach (string subject in new[] { "A", "B", "C", "D", "E" })
					s.Run("new task Subject=" + subject);
				s.Run("new mail Subject=F SenderName=Ann");
				// Item 5 fires while the add-in is off and must stay unsent after it is turned
				// back on.
				s.AddIn.bKAlertActivated = false;
				s.Run("fire 5");
				s.AddIn.bKAlertActivated = true;
				for (int i = 1; i <= 6; i++)
					if (i != 5)
						s.Run("fire " + i);
				// Snoozing, dismissing, turning off the reminder and changing the subject must
				// drop items 1 to 4, leaving only the mail of item 6.
				s.Run("snooze 1");
				s.Run("dismiss 2");
				s.Run("set 3 ReminderSet=False");
				s.Run("set 4 Subject=D2");
				string mail = s.WaitForMail();
				Assert.Contains("\nK'Alert\nMail: F from Ann received at ", mail);
				Assert.DoesNotContain("Task:", mail);
			}
		}

		[Fact]
		public void AcceptedOptionsAreSavedAndShownOnEveryWindowAndCancelKeepsThem()
		{
			// Nothing is saved, so the add-in starts inactive and the Explorer's button reads No
			// K'Alert. Click searches from the last window, but the Inspector carries only the
			// preview button, so the Explorer's button is the one clicked.
			using (OutlookSession s = new OutlookSession())
			{
				s.Run("new task Subject=Call Bob");
				s.Run("open 1");
				s.RunWithDialog("click No K'Alert", f =>
				{
					f.bKAlertActivated = true;
					f.TriggerDelaySeconds = "15";
					f.ForwardingActionOption = KAlertActionEnum.TextMessage;
					f.MobileServiceCarrier = "Verizon";
					f.MobilePhoneNumber = "555-123-4567";
					f.IsReminderDismissedAfterwards = true;
					return f.AcceptButton;
				});
				string shown = "1 Explorer\n   \"K'Alert Message\" tooltip \"Send K'Alert Text Message to Verizon - (555) 123-4567\" face 346 visible True\n"
					+ "2 Inspector: item 1\n   \"K'Alert Preview\" tooltip \"Preview the K'Alert message\" face 346 visible True\n";
				Assert.Equal(shown, s.Run("windows"));
				// Text message is saved as action 0 and the phone number as bare digits, while the
				// tooltip shows it formatted.
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OutlookSession.RegistryName))
				{
					Assert.Equal("True", key.GetValue("bKAlertActivated"));
					Assert.Equal(15, key.GetValue("nReminderTriggerDelaySeconds"));
					Assert.Equal(0, key.GetValue("nKAlertActionOption"));
					Assert.Equal("Verizon", key.GetValue("strKAlertMobileServiceCarrier"));
					Assert.Equal("5551234567", key.GetValue("strKAlertMobilePhoneNumber"));
					Assert.Equal("True", key.GetValue("bReminderDismissedAfterKAlert"));
				}

				// Cancel must leave the options and buttons as they were, even though the dialog
				// was switched off.
				s.RunWithDialog("click K'Alert Message", f =>
				{
					f.bKAlertActivated = false;
					return f.CancelButton;
				});
				Assert.Equal(shown, s.Run("windows"));
			}
			// A new session reloads the options from the registry.
			using (OutlookSession s = new OutlookSession())
				Assert.Contains("\"K'Alert Message\" tooltip \"Send K'Alert Text Message to Verizon - (555) 123-4567\"", s.Run("windows"));
		}

		[Fact]
		public void TheDialogKeepsWrongOptionsOpenWithAMessage()
		{
			using (OutlookSession s = new OutlookSession())
			{
				// Steps one to four each press OK on one wrong value: a short address, a delay
				// under ten, a delay typed with the letter O, and a seven-digit phone number. The
				// dialog stays open with one message for each. The fifth step, back to e-mail with
				// every value valid, is accepted.
				s.RunWithDialog("click No K'Alert",
					f =>
					{
						f.bKAlertActivated = true;
						f.ForwardingActionOption = KAlertActionEnum.EMail;
						f.EmailAddress = "me@";
						return f.AcceptButton;
					},
					f =>
					{
						f.EmailAddress = "me@example.com";
						f.TriggerDelaySeconds = "5";
						return f.AcceptButton;
					},
					f =>
					{
						f.TriggerDelaySeconds = "1O";
						return f.AcceptButton;
					},
					f =>
					{
						f.TriggerDelaySeconds = "10";
						f.ForwardingActionOption = KAlertActionEnum.TextMessage;
						f.MobilePhoneNumber = "555-1234";
						return f.AcceptButton;
					},
					f =>
					{
						f.ForwardingActionOption = KAlertActionEnum.EMail;
						return f.AcceptButton;
					});
				Assert.Equal(new[] { "Please Enter a valid Email Address!", "Trigger delay time must be no less than 10 seconds!",
					"Invalid Trigger Condition (delay time in seconds)!", "Please Enter a valid 10-digit Mobile Phone Number!" }, s.Messages);
				Assert.Contains("\"K'Alert Email\" tooltip \"Send K'Alert Email to me@example.com\" face 346", s.Run("windows"));
				// The valid delay from the fourth step was kept when the fifth changed only the
				// action.
				Assert.Equal(10, s.AddIn.nReminderTriggerDelaySeconds);
			}
		}

		[Fact]
		public void ThePreviewButtonFollowsTheReminderAndTheOptionsAndShowsTheText()
		{
			SaveEmailOptions("False");
			using (OutlookSession s = new OutlookSession())
			{
				s.Run("new task Subject=Call Bob Status=olTaskWaiting Importance=olImportanceHigh");
				s.Run("open 1");
				string preview = "\"K'Alert Preview\" tooltip \"Preview the K'Alert message\" face 346 visible ";
				Assert.Contains(preview + "True", s.Run("windows"));
				// The preview opens only a message box, which RunWithDialog records in Messages
				// and closes.
				s.RunWithDialog("click K'Alert Preview");
				Assert.Equal(new[] { "Following is the message that will be sent out when the K'Alert is triggered:\n\nTask: Call Bob (Waiting) (High Importance).\n" }, s.Messages);

				// The preview button's visibility follows the item's ReminderSet, then the
				// activation option.
				s.Run("set 1 ReminderSet=False");
				Assert.Contains(preview + "False", s.Run("windows"));
				s.Run("set 1 ReminderSet=True");
				Assert.Contains(preview + "True", s.Run("windows"));
				s.RunWithDialog("click K'Alert Email", f =>
				{
					f.bKAlertActivated = false;
					return f.AcceptButton;
				});
				Assert.Contains(preview + "False", s.Run("windows"));

				// Closing the Inspector leaves the Explorer with the inactive button, face 330.
				s.Run("close 2");
				Assert.Equal("1 Explorer\n   \"No K'Alert\" tooltip \"Setting K'Alert Options\" face 330 visible True\n", s.Run("windows"));
				s.Run("open 1");
				// The Explorer closes while an Inspector is open, so Outlook runs on; closing the
				// Inspector, now window 1, leaves no window and quits.
				s.Run("close 1");
				Assert.True(s.Outlook.Running);
				s.Run("close 1");
				Assert.False(s.Outlook.Running);
				Assert.Contains("Debug: No more active Inspector or Explorer.  Outlook should shutdown now", s.Log);
			}
		}
	}
}
