// Stand-in for Microsoft Outlook: the program that loads the add-in and takes a person's actions as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Extensibility;
using OfficeCore = Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>
	/// Plays Outlook for the add-in: the constructor opens one Explorer and connects the add-in as
	/// at startup, and Main loads the first type marked with ProgIdAttribute from the assembly
	/// named on the command line, then passes each console line to Execute. Execute turns typed
	/// commands into items, reminder events, windows and button clicks. Items are numbered from 1
	/// in creation order and windows by their place in App.Windows. Errors are printed, and
	/// quitting or closing the last window calls OnBeginShutdown, then OnDisconnection.
	/// </summary>
	public class OutlookProgram
	{
		public readonly Application App = new Application();
		public readonly IDTExtensibility2 AddIn;
		public bool Running = true;
		readonly List<OutlookItem> items = new List<OutlookItem>();

		public OutlookProgram(IDTExtensibility2 addIn)
		{
			AddIn = addIn;
			App.Explorers.Open(new Explorer());
			Array custom = new object[0];
			// AddInInst is null here, unlike Outlook, which passes the add-in's COM add-in object.
			AddIn.OnConnection(App, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			AddIn.OnStartupComplete(ref custom);
		}

		[STAThread]
		public static void Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("usage: Outlook.exe <add-in assembly>");
				return;
			}
			Type addInType = Array.Find(Assembly.LoadFrom(args[0]).GetTypes(), t => t.IsDefined(typeof(ProgIdAttribute), false));
			OutlookProgram outlook = new OutlookProgram((IDTExtensibility2)Activator.CreateInstance(addInType));
			Console.WriteLine("Outlook is running with " + addInType.FullName + "; type commands, one a line");
			string line;
			while (outlook.Running && (line = Console.ReadLine()) != null)
				outlook.Execute(line);
			if (outlook.Running)
				outlook.Execute("quit");
		}

		public void Execute(string line)
		{
			string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			string rest = line.Trim().Substring(words[0].Length).Trim();
			try
			{
				switch (words[0])
				{
					case "new":
						NewItem(words[1], words.Length > 2 ? words[2] : "");
						break;
					case "fire":
						OutlookItem due = Item(rest);
						if (!due.ReminderSet)
							throw new InvalidOperationException("item " + rest + " has no reminder");
						App.Reminders.Fire(due.Reminder);
						break;
					case "snooze":
						App.Reminders.Postpone(Item(rest).Reminder);
						break;
					case "dismiss":
						Item(rest).Reminder.Dismiss();
						break;
					case "set":
						SetItem(Item(words[1]), words.Length > 2 ? words[2] : "");
						break;
					case "open":
						App.Inspectors.Open(new Inspector(Item(rest)));
						break;
					case "close":
						Close(App.Windows[Convert.ToInt32(rest) - 1]);
						break;
					case "windows":
						ListWindows();
						break;
					case "click":
						Click(rest);
						break;
					case "quit":
						Quit();
						break;
					default:
						Console.WriteLine("commands: new task|appointment|mail|contact Prop=value ..., fire N, snooze N, dismiss N, set N Prop=value ..., open N, close N, windows, click CAPTION, quit");
						break;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("error: " + ex.Message);
			}
		}

		OutlookItem Item(string number)
		{
			return items[Convert.ToInt32(number) - 1];
		}

		void NewItem(string kind, string properties)
		{
			OutlookItem item;
			switch (kind)
			{
				case "task": item = new TaskItem(); break;
				case "appointment": item = new AppointmentItem(); break;
				case "mail": item = new MailItem(); break;
				case "contact": item = new ContactItem(); break;
				default: throw new ArgumentException("no item kind " + kind);
			}
			item.ReminderSet = true;
			item.Reminder = new Reminder { Owner = App.Reminders, OwnerItem = item };
			foreach (KeyValuePair<string, string> p in Properties(properties))
				SetProperty(item, p.Key, p.Value);
			items.Add(item);
			Console.WriteLine("item " + items.Count);
		}

		void SetItem(OutlookItem item, string properties)
		{
			foreach (KeyValuePair<string, string> p in Properties(properties))
			{
				SetProperty(item, p.Key, p.Value);
				item.RaisePropertyChange(p.Key);
				if (p.Key == "ReminderSet" && !item.ReminderSet)
					App.Reminders.Remove(item.Reminder);
				else if (item.Reminder.IsVisible)
					App.Reminders.Change(item.Reminder);
			}
		}

		static IEnumerable<KeyValuePair<string, string>> Properties(string text)
		{
			foreach (Match m in Regex.Matches(text, @"(\w+)=(.*?)(?=\s+\w+=|$)"))
				yield return new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value.Trim());
		}

		static void SetProperty(OutlookItem item, string name, string value)
		{
			PropertyInfo property = item.GetType().GetProperty(name);
			if (property == null)
				throw new ArgumentException(item.GetType().Name + " has no property " + name);
			property.SetValue(item, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value, true)
				: Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
		}

		void Close(object window)
		{
			Inspector inspector = window as Inspector;
			if (inspector != null)
				((OutlookItem)inspector.CurrentItem).RaiseClose();
			App.Windows.Remove(window);
			if (inspector != null)
				inspector.RaiseClose();
			if (App.Windows.Count == 0)
				Quit();
		}

		void ListWindows()
		{
			for (int i = 0; i < App.Windows.Count; i++)
			{
				Inspector inspector = App.Windows[i] as Inspector;
				Console.WriteLine((i + 1) + " " + (inspector == null ? "Explorer" : "Inspector: item " + (items.IndexOf((OutlookItem)inspector.CurrentItem) + 1)));
				foreach (OfficeCore.CommandBarButton button in Buttons(App.Windows[i]))
					Console.WriteLine("   \"" + button.Caption + "\" tooltip \"" + button.TooltipText + "\" face " + button.FaceId + " visible " + button.Visible);
			}
		}

		static IEnumerable<OfficeCore.CommandBarButton> Buttons(object window)
		{
			OfficeCore.CommandBars bars = window is Inspector ? ((Inspector)window).CommandBars : ((Explorer)window).CommandBars;
			foreach (OfficeCore.CommandBar bar in bars.Bars)
				foreach (OfficeCore.CommandBarControl control in bar.Controls.Items)
					yield return (OfficeCore.CommandBarButton)control;
		}

		void Click(string caption)
		{
			for (int i = App.Windows.Count - 1; i >= 0; i--)
				foreach (OfficeCore.CommandBarButton button in Buttons(App.Windows[i]))
					if (button.Caption == caption && button.Visible)
					{
						button.Execute();
						return;
					}
			Console.WriteLine("no visible button " + caption);
		}

		void Quit()
		{
			Array custom = new object[0];
			AddIn.OnBeginShutdown(ref custom);
			AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			Running = false;
			Console.WriteLine("Outlook has ended");
		}
	}
}
