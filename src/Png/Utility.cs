/*
 * Static helpers for file logging, warning popups, and checking or formatting phone numbers, email
 * addresses and IP addresses, plus the carrier and state enums. SetupLogFileName must run before
 * any logging. Until then LogFileName is null, the StreamWriter constructor throws, and
 * LogWriting's catch silently drops the entry. Each public log method checks one bit of
 * nLogOption, and all writes share one lock. The exception and assertion popups also write a log
 * entry.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace Png
{
	public class Utility
	{
		/// <summary>
		/// This is a bit mask: 1 logs exceptions, 2 operations, 4 traces and 8 debug. 65535 sets
		/// all low 16 bits, so all four kinds are on. A value of 5 would log only exceptions and
		/// traces.
		/// </summary>
		public static int nLogOption = 65535;


		public static string		AppDataDirectory;
		static string				LogFileName;

		public static void SetupLogFileName()
		{
			AppDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)+@"\Konnech\DalnoviaReminder\";

			try
			{
				Directory.CreateDirectory( AppDataDirectory );
			}
			catch
			{
				// If the subfolder cannot be created, logging falls back to the AppData root.
				AppDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			} // catch...

			DateTime now = DateTime.Now;

			// The name uses only month and day, so March 5 gives Log_0305.txt. It is computed
			// once, so a process that runs past midnight keeps writing to its starting day's file.
			// The same date in a later year appends to the same file.
			LogFileName = AppDataDirectory + string.Format("Log_{0}{1}.txt", now.Month.ToString("d2"), now.Day.ToString("d2"));
		} // SetupLogFileName()

		static void DalnoviaMessageBox(string message, string caption)
		{
			MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		} // DalnoviaMessageBox


		/// <summary>
		/// The popup appears whatever nLogOption holds. Only the log entry depends on bit 1.
		/// </summary>
		public static void MessageBoxException(string message)
		{
			DalnoviaMessageBox(message, "K'Alert Exception");

			LogWritingException("Message Popup : "+message);
		} // MessageBoxException

		public static void MessageBoxAssertion(string message)
		{
			DalnoviaMessageBox(message, "K'Alert Assertion Failure");

			LogWritingException("Assertion Failure : "+message);
		} // MessageBoxAssertion

		public static void MessageBoxSimple(string message)
		{
			DalnoviaMessageBox(message, "K'Alert Add-in");
		} // MessageBoxPopup

		/// <summary>
		/// This lock is shared by every log write, so threads in this process take turns opening
		/// and appending to the file.
		/// </summary>
		static object log_lock_obj = new object();

		/// <summary>
		/// Opens the file in append mode, writes one line as "HH:mm:ss[.fff] Prefix: message" and
		/// closes it. Any exception is swallowed, so logging never throws to its caller.
		/// </summary>
		static void LogWriting(string message, bool bMillisecond, string prefix)
		{
			lock (log_lock_obj)
			{
				try
				{
					StreamWriter sw = new StreamWriter(LogFileName, true);

					string time_stamp = DateTime.Now.ToString("HH:mm:ss");
					// Only traces pass true here, which gives stamps such as 14:03:07.045.
					if (bMillisecond)
						time_stamp = time_stamp + "." + DateTime.Now.Millisecond.ToString("d3");

					message = time_stamp + " " + prefix + ": " + message;

					sw.WriteLine(message);

					sw.Close();
				} // try...
				catch
				{
				} // catch...
			} // lock
		} // LogWriting()

		public static void LogWritingException(string message)
		{
			if ((nLogOption & 1) != 0)
				LogWriting(message, false, "Exception");
		} // LogWritingException()

		public static void LogWritingOperation(string message)
		{
			if ((nLogOption & 2) != 0)
				LogWriting(message, false, "Operation");
		} // LogWritingOperation()

		public static void LogWritingTrace(string message)
		{
			if ((nLogOption & 4) != 0)
				LogWriting(message, true, "Trace");
		} // LogWritingTrace()

		public static void LogWritingDebug(string message)
		{
			if ((nLogOption & 8) != 0)
				LogWriting(message, false, "Debug");
		} // LogWritingDebug()

		// Record Carrier, output Email-2-Phone translated address by this function ...
		public static string GetTextMessageEmail(string mobile_carrier, string mobile_number)
		{
			string		sEnding;
			// Matching is case-sensitive on the exact spellings below, which are the
			// MobileCarrierEnum names. Any other carrier gives a null ending and therefore a null
			// result.
			switch (mobile_carrier)
			{
				case "ATT":
					sEnding = "mmode.com";
					break;
				case "AllTel":
					sEnding = "alltelmessage.com";
					break;
				case "Arch":
					sEnding = "archwireless.com";
					break;
				case "Cingular":
					sEnding = "mobile.mycingular.com";
					break;
				case "MetroCall":
					sEnding = "My2Way.com";
					break;
				case "NexTel":
					sEnding = "messaging.nextel.com";
					break;
				case "Quest":
					sEnding = "qwestmp.com";
					break;
				case "SBC":
					sEnding = "paging.acswireless.com";
					break;
				case "Sprint":
					sEnding = "messaging.sprintpcs.com";
					break;
				case "TMobile":
					sEnding = "tmomail.net";
					break;
				case "Verizon":
					sEnding = "vtext.com";
					break;
				case "VoiceStream":
					sEnding = "voicestream.net";
					break;
				case "WebLinK":
					sEnding = "airmessage.net";
					break;
				default:
					sEnding = null;
					break;
			} // switch (carrier)

			// For ATT only, a 10-character number gets a leading 1 before the @, giving 11 digits.
			// Other lengths and carriers are used unchanged.
			if (sEnding == null || mobile_number == null)
				return null;
			else if (mobile_carrier == "ATT" && mobile_number.Length == 10)
				return "1" + mobile_number + "@" + sEnding;
			else
				return mobile_number + "@" + sEnding;
		} // GetTextMessageEmail()...

		public static bool IsAllDigit( string number )
		{
			// Char.IsDigit accepts any Unicode decimal digit, not just ASCII 0-9.
			if (number == null || number == "")
				return false;

			for (int ii = 0; ii < number.Length; ++ii)
			{
				if (!Char.IsDigit(number[ii]))
					return false;
			} // for ii...

			return true;
		} // IsAllDigits()...

		// from 999-abc-1234 will get "9991234" ....
		public static string ExtractAllDigits( string input )
		{
			// The input must not be null, because reading its Length would throw.
			string		output = "";

			for (int ii = 0; ii < input.Length; ++ii)
			{
				if (Char.IsDigit(input[ii]))
					output += input[ii];
			} // for ii...

			return output;
		} // ExtractAllDigit()...


		// Used to test the IP Address meets four octect standard and range from 0-255...
		public static bool IsValidIPAddress(string input)
		{
			if (input == null)
				return false;

			// an IP address in the format: octet.octet.octet.octet...
			// where octet is in the range 0 to 255, inclusive...
			string[] octets = input.Split(new Char[] { '.' });

			if (octets.Length != 4)
				return false;

			for (int ii = 0; ii < 4; ++ii)
			{
				// The length check rejects empty octets, as in "1..2.3", and rejects anything over
				// three characters.
				if (octets[ii].Length > 3 || octets[ii].Length < 1)	// octets must be 1, 2 or 3 digits long...
					return false;

				if (!IsAllDigit(octets[ii]))
					return false;

				int temp = Convert.ToInt32(octets[ii]);

				if (temp < 0 || temp > 255)
					return false;
			} // for ii

			return true;
		} // IsValidIPAddress()...

		public static bool IsValidEmailAddress(string input)
		{
			if (input == null)
				return false;

			// Only the shape is checked: exactly one '@' with non-blank text on each side. "a@b@c"
			// fails, while "a b@c" passes.
			string[] components = input.Split(new Char[] { '@' });

			if (components.Length != 2 || components[0].Trim() == "" || components[1].Trim() == "")
				return false;

			return true;
		} // IsValidEmailAddress()

		public static bool HasLetter(string input)
		{
			if (input == null || input == "")
				return false;

			for (int ii = 0; ii < input.Length; ++ii)
			{
				if (Char.IsLetter(input[ii]))
					return true;
			} // for ii...

			return false;
		} // HasLetter()...

		public static string FormattedPhoneNumber(string input)
		{
			// The input must not be null. Exactly 10 characters, such as "5551234567", become
			// "(555) 123-4567". The characters are not checked to be digits, and other lengths
			// come back unchanged.
			if (input.Length == 10)
				return "(" + input.Substring(0, 3) + ") " + input.Substring(3, 3) + "-" + input.Substring(6, 4);
			else
				return input;
		} // FormattedPhoneNumber
	} // class Utility

	/// <summary>
	/// Each name matches a case string in GetTextMessageEmail, so a member's ToString() can be
	/// passed as the carrier.
	/// </summary>
	public enum MobileCarrierEnum
	{
		ATT		= 0,
		AllTel	= 1,
		Arch		= 2,
		Cingular	= 3,
		MetroCall	= 4,
		NexTel	= 5,
		Quest	= 6,
		SBC		= 7,
		Sprint	= 8,
		TMobile	= 9,
		Verizon	= 10,
		VoiceStream	= 11,
		WebLinK	= 12,
	} // MobileCarrierEunm

	/// <summary>
	/// There are 50 entries numbered 0 to 49 with no gaps.
	/// </summary>
	public enum USAStatesAbbrevEnum
	{
		AL = 0,
		AK = 1,
		AZ = 2,
		AR = 3,
		CA = 4,
		CO = 5,
		CT = 6,
		DE = 7,
		FL = 8,
		GA = 9,
		HI = 10,
		ID = 11,
		IL = 12,
		IN = 13,
		IA = 14,
		KS = 15,
		KY = 16,
		LA = 17,
		ME = 18,
		MD = 19,
		MA = 20,
		MI = 21,
		MN = 22,
		MS = 23,
		MO = 24,
		MT = 25,
		NE = 26,
		NV = 27,
		NH = 28,
		NJ = 29,
		NM = 30,
		NY = 31,
		NC = 32,
		ND = 33,
		OH = 34,
		OK = 35,
		OR = 36,
		PA = 37,
		RI = 38,
		SC = 39,
		SD = 40,
		TN = 41,
		TX = 42,
		UT = 43,
		VT = 44,
		VA = 45,
		WA = 46,
		WV = 47,
		WI = 48,
		WY = 49,
	} // USAStatesAbbrevEnum
} // namespace Png
