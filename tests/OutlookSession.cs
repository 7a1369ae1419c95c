using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnovia.Tests
{
	/// <summary>The stand-in Outlook with the add-in loaded as Outlook.exe loads it, driven by its commands.</summary>
	public sealed class OutlookSession : IDisposable
	{
		/// <summary>
		/// This is the one key shared by all tests, which is why test parallelization is turned
		/// off.
		/// </summary>
		public const string RegistryName = @"Software\Ixlarex\Dalnovia\ReminderForwarding";
		/// <summary>
		/// Tests change this instance's fields directly to alter options while Outlook runs.
		/// </summary>
		public readonly Connect AddIn = new Connect();
		public readonly Microsoft.Office.Interop.Outlook.OutlookProgram Outlook;
		public readonly List<string> Messages = new List<string>();
		readonly StringWriter output = new StringWriter();
		readonly TextWriter writer;
		readonly TextWriter console = Console.Out;

		/// <summary>Replaces the saved options with these name/value pairs.</summary>
		public static RegistryKey SaveOptions(params object[] values)
		{
			// Passing false means a missing key is not an error.
			Registry.CurrentUser.DeleteSubKeyTree(RegistryName, false);
			RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryName);
			// Values alternate name, value. An odd count throws on the missing value. The caller
			// closes the returned key.
			for (int i = 0; i < values.Length; i += 2)
				key.SetValue((string)values[i], values[i + 1]);
			return key;
		}

		public OutlookSession()
		{
			// The timer's thread writes too. Locking the synchronized writer keeps reads from
			// interleaving with its writes.
			writer = TextWriter.Synchronized(output);
			Console.SetOut(writer);
			Outlook = new Microsoft.Office.Interop.Outlook.OutlookProgram(AddIn);
		}

		public string Log
		{
			// Today's month and day name the log file.
			get { return File.ReadAllText(Png.Utility.AppDataDirectory + "Log_" + DateTime.Now.ToString("MMdd") + ".txt"); }
		}

		/// <summary>What Outlook has printed; the timer's thread prints too.</summary>
		string Output
		{
			get { lock (writer) return output.ToString(); }
		}

		public string Run(string command)
		{
			int start = Output.Length;
			Outlook.Execute(command);
			// Only the text printed by this command is returned. "\r" is removed so expected
			// strings use "\n" alone.
			return Output.Substring(start).Replace("\r", "");
		}

		/// <summary>Runs a command that opens the options dialog or a message box. Each step fills the dialog and
		/// names the button to press; message boxes are noted in Messages and closed; a dialog left open is cancelled.</summary>
		public string RunWithDialog(string command, params Func<ReminderOptionsForm, IButtonControl>[] steps)
		{
			Queue<Func<ReminderOptionsForm, IButtonControl>> queue = new Queue<Func<ReminderOptionsForm, IButtonControl>>(steps);
			// A Forms timer ticks through the message loop, so it runs while the command's modal
			// dialog or message box is open.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form top = null;
				// The last open form is the topmost one, such as a message box over the dialog.
				foreach (Form form in Application.OpenForms)
					top = form;
				// A form with a private msgbox_text field is taken as a message box.
				FieldInfo text = top == null ? null : top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					Messages.Add((string)text.GetValue(top));
					top.Close();
				}
				else if (top is ReminderOptionsForm)
				{
					// When the steps run out, the dialog is cancelled so the command can return.
					IButtonControl button = queue.Count > 0 ? queue.Dequeue()((ReminderOptionsForm)top) : ((Form)top).CancelButton;
					// The click is posted so that it, and any message box it opens, runs after
					// this tick returns.
					top.BeginInvoke(new MethodInvoker(button.PerformClick));
				}
			};
			timer.Start();
			try
			{
				return Run(command);
			}
			finally
			{
				timer.Dispose();
			}
		}

		/// <summary>Waits for the next mail that the add-in sends, running the command meanwhile if one is given, and returns it.</summary>
		public string WaitForMail(string command = null)
		{
			int start = Output.Length;
			Stopwatch watch = Stopwatch.StartNew();
			// Waiting gives up after 20 seconds and returns whatever was printed.
			while (!Output.Substring(start).Contains("Mail sent") && watch.Elapsed.TotalSeconds < 20)
			{
				if (command != null)
					Outlook.Execute(command);
				System.Threading.Thread.Sleep(command != null ? 1 : 100);
			}
			// The rest of the mail text is printed after "Mail sent", so wait for it.
			System.Threading.Thread.Sleep(300);
			return Output.Substring(start).Replace("\r", "");
		}

		public void Dispose()
		{
			if (Outlook.Running)
				Outlook.Execute("quit");
			// Console.Out is process-wide, so it must be restored for later tests.
			Console.SetOut(console);
		}
	}
}
