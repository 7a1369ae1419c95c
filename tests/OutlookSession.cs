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
		public const string RegistryName = @"Software\Ixlarex\Dalnovia\ReminderForwarding";
		public readonly Connect AddIn = new Connect();
		public readonly Microsoft.Office.Interop.Outlook.OutlookProgram Outlook;
		public readonly List<string> Messages = new List<string>();
		readonly StringWriter output = new StringWriter();
		readonly TextWriter console = Console.Out;

		static OutlookSession()
		{
			// Mono keeps HKLM in this folder: the tests leave the user's options alone.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "dalnovia-tests-registry"));
		}

		/// <summary>Replaces the saved options with these name/value pairs.</summary>
		public static RegistryKey SaveOptions(params object[] values)
		{
			Registry.LocalMachine.DeleteSubKeyTree(RegistryName, false);
			RegistryKey key = Registry.LocalMachine.CreateSubKey(RegistryName);
			for (int i = 0; i < values.Length; i += 2)
				key.SetValue((string)values[i], values[i + 1]);
			return key;
		}

		public OutlookSession()
		{
			Console.SetOut(TextWriter.Synchronized(output));
			Outlook = new Microsoft.Office.Interop.Outlook.OutlookProgram(AddIn);
		}

		public string Log
		{
			get { return File.ReadAllText(Png.Utility.AppDataDirectory + "Log_" + DateTime.Now.ToString("MMdd") + ".txt"); }
		}

		public string Run(string command)
		{
			int start = output.ToString().Length;
			Outlook.Execute(command);
			return output.ToString().Substring(start).Replace("\r", "");
		}

		/// <summary>Runs a command that opens the options dialog or a message box. Each step fills the dialog and
		/// names the button to press; message boxes are noted in Messages and closed; a dialog left open is cancelled.</summary>
		public string RunWithDialog(string command, params Func<ReminderOptionsForm, IButtonControl>[] steps)
		{
			Queue<Func<ReminderOptionsForm, IButtonControl>> queue = new Queue<Func<ReminderOptionsForm, IButtonControl>>(steps);
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form top = null;
				foreach (Form form in Application.OpenForms)
					top = form;
				FieldInfo text = top == null ? null : top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					Messages.Add((string)text.GetValue(top));
					top.Close();
				}
				else if (top is ReminderOptionsForm)
				{
					IButtonControl button = queue.Count > 0 ? queue.Dequeue()((ReminderOptionsForm)top) : ((Form)top).CancelButton;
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

		/// <summary>Waits for the next mail that the add-in sends, and returns it.</summary>
		public string WaitForMail()
		{
			int start = output.ToString().Length;
			Stopwatch watch = Stopwatch.StartNew();
			while (!output.ToString().Substring(start).Contains("Mail sent") && watch.Elapsed.TotalSeconds < 20)
				System.Threading.Thread.Sleep(100);
			System.Threading.Thread.Sleep(300);
			return output.ToString().Substring(start).Replace("\r", "");
		}

		public void Dispose()
		{
			if (Outlook.Running)
				Outlook.Execute("quit");
			Console.SetOut(console);
		}
	}
}
