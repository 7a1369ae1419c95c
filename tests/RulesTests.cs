using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace Dalnovia.Tests
{
	public class RulesTests
	{
		[Fact]
		public void UtilityGatewaysFormatsAndChecks()
		{
			// The first carrier adds a leading 1 to a ten-digit number and keeps an eleven-digit
			// one as given.
			Assert.Equal("15551234567@mmode.com", Png.Utility.GetTextMessageEmail("ATT", "5551234567"));
			Assert.Equal("15551234567@mmode.com", Png.Utility.GetTextMessageEmail("ATT", "15551234567"));
			Assert.Equal("5551234567@vtext.com", Png.Utility.GetTextMessageEmail("Verizon", "5551234567"));
			// An unknown carrier or a null number gives null rather than an address.
			Assert.Null(Png.Utility.GetTextMessageEmail("Unknown", "5551234567"));
			Assert.Null(Png.Utility.GetTextMessageEmail("Sprint", null));

			// A ten-digit number is formatted; a string that is not ten digits, as in the next
			// assertion, comes back unchanged.
			Assert.Equal("(555) 123-4567", Png.Utility.FormattedPhoneNumber("5551234567"));
			Assert.Equal("555-1234", Png.Utility.FormattedPhoneNumber("555-1234"));
			Assert.Equal("5551234", Png.Utility.ExtractAllDigits("555-abc-1234"));

			Assert.True(Png.Utility.IsAllDigit("0123"));
			Assert.False(Png.Utility.IsAllDigit("12a"));
			// An empty string does not count as all digits.
			Assert.False(Png.Utility.IsAllDigit(""));
			Assert.True(Png.Utility.IsValidEmailAddress("me@example.com"));
			Assert.False(Png.Utility.IsValidEmailAddress("me@"));
			Assert.False(Png.Utility.IsValidEmailAddress("a@b@c"));
			Assert.True(Png.Utility.IsValidIPAddress("127.0.0.1"));
			Assert.False(Png.Utility.IsValidIPAddress("127.0.0.256"));
			Assert.False(Png.Utility.IsValidIPAddress("127.0.1"));
			Assert.False(Png.Utility.IsValidIPAddress("127.0.0.x"));
			Assert.True(Png.Utility.HasLetter("12a"));
			Assert.False(Png.Utility.HasLetter("123"));
		}

		[Fact]
		public void ReminderTextsForEachKindOfItem()
		{
			// Invariant culture fixes the month/day format and the English day and month names
			// that the assertions expect.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Connect connect = new Connect();
			TaskItem task = new TaskItem { Subject = "Call Bob", Status = OlTaskStatus.olTaskInProgress, StartDate = new DateTime(2020, 1, 2), DueDate = new DateTime(2020, 1, 5) };
			AppointmentItem days = new AppointmentItem { Subject = "Fair", Location = "Hall", AllDayEvent = true, Start = new DateTime(2026, 3, 2), End = new DateTime(2026, 3, 5), Importance = OlImportance.olImportanceHigh };
			MailItem mail = new MailItem { Subject = "Report", SenderName = "Ann", ReceivedTime = new DateTime(2026, 3, 1, 9, 30, 0), FlagRequest = "Follow up" };
			ContactItem contact = new ContactItem { FullName = "Ann Lee", CompanyName = "Ixlarex" };

			Assert.Equal("Task: Call Bob (In Progress), started on 01/02, dued on 01/05.\n", connect.EmailReminderText(task));
			// The all-day event whose End is 03/05 is shown as ending on 03/04, the day before.
			Assert.Equal("Appointment: Fair(Hall), 03/02 - 03/04 (High Importance).\n", connect.EmailReminderText(days));
			Assert.Equal("Mail: Report from Ann received at 03/01 09:30.\nFlagged for Follow up.\n", connect.EmailReminderText(mail));
			Assert.Equal("Contact: Ann Lee - Ixlarex.\n", connect.EmailReminderText(contact));

			Assert.Equal("You have a Task reminderCall Bob In Progress, started on 01/02, dued on 01/05.", connect.SpeechReminderText(task));
			Assert.Equal("You have an Appointment\nFair\nat Hall\nfrom Monday March 02 \nto Wednesday March 04 High Importance.", connect.SpeechReminderText(days));
			Assert.Equal("You have a Mail reminder Report from Ann.", connect.SpeechReminderText(mail));
			Assert.Equal("You have a Contact reminder Ann Lee - Ixlarex.", connect.SpeechReminderText(contact));

			// Console output is captured around the call and restored before asserting, so a
			// failed assertion does not leave the console redirected.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			connect.OutlookApp = new Application();
			connect.DisplayAssisstantMessage("K'Alert", "Sent");
			Console.SetOut(console);
			Assert.Equal("Assistant: K'Alert: Sent" + Environment.NewLine, output.ToString());
			Assert.True(connect.OutlookApp.Assistant.Visible && connect.OutlookApp.Assistant.On);
		}
	}
}
