// Stand-in for Microsoft Outlook: the Outlook interop assembly, with the types, members and events that the add-in uses.
using System;
using System.Collections;
using System.Collections.Generic;
using OfficeCore = Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>
	/// Imitates Outlook's application, windows, reminders and items, with internal methods that
	/// open windows, fire reminders and raise events by hand.
	/// </summary>
	public enum OlItemType
	{
		olMailItem = 0,
	}

	public enum OlTaskStatus
	{
		olTaskNotStarted = 0,
		olTaskInProgress = 1,
		olTaskComplete = 2,
		olTaskWaiting = 3,
		olTaskDeferred = 4,
	}

	public enum OlImportance
	{
		olImportanceLow = 0,
		olImportanceNormal = 1,
		olImportanceHigh = 2,
	}

	public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
	public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
	public delegate void InspectorEvents_10_ActivateEventHandler();
	public delegate void InspectorEvents_10_CloseEventHandler();
	public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);
	public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
	public delegate void ReminderCollectionEvents_ReminderFireEventHandler(Reminder ReminderObject);
	public delegate void ReminderCollectionEvents_ReminderRemoveEventHandler();
	public delegate void ReminderCollectionEvents_SnoozeEventHandler(Reminder ReminderObject);
	public delegate void ReminderCollectionEvents_ReminderChangeEventHandler(Reminder ReminderObject);

	public interface InspectorEvents_10_Event
	{
		event InspectorEvents_10_ActivateEventHandler Activate;
		event InspectorEvents_10_CloseEventHandler Close;
	}

	public interface ItemEvents_10_Event
	{
		event ItemEvents_10_CloseEventHandler Close;
		event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
	}

	public class Application
	{
		internal List<object> Windows = new List<object>();

		public Application()
		{
			Explorers = new Explorers(this);
			Inspectors = new Inspectors(this);
		}

		public Explorers Explorers { get; private set; }
		public Inspectors Inspectors { get; private set; }
		public Reminders Reminders { get; } = new Reminders();
		public OfficeCore.Assistant Assistant { get; } = new OfficeCore.Assistant();

		/// <summary>
		/// Ignores Type, unlike Outlook, which supports only "MAPI", and returns a new, empty
		/// NameSpace on each call.
		/// </summary>
		public NameSpace GetNamespace(string Type)
		{
			return new NameSpace();
		}

		/// <summary>
		/// Always returns a MailItem whatever ItemType asks for, while Outlook creates an item of
		/// the requested type.
		/// </summary>
		public object CreateItem(OlItemType ItemType)
		{
			return new MailItem();
		}
	}

	public class NameSpace
	{
	}

	public class Explorer
	{
		public OfficeCore.CommandBars CommandBars { get; } = new OfficeCore.CommandBars();
	}

	/// <summary>What the stand-in's window collections share; Outlook's collections are separate types.</summary>
	public abstract class WindowCollection<T> : IEnumerable
	{
		readonly Application app;

		internal WindowCollection(Application app)
		{
			this.app = app;
		}

		public int Count
		{
			get { return app.Windows.FindAll(w => w is T).Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return app.Windows.FindAll(w => w is T).GetEnumerator();
		}

		internal void Add(T window)
		{
			app.Windows.Add(window);
		}
	}

	public class Explorers : WindowCollection<Explorer>
	{
		internal Explorers(Application app) : base(app)
		{
		}

		public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

		internal void Open(Explorer explorer)
		{
			Add(explorer);
			if (NewExplorer != null)
				NewExplorer(explorer);
		}
	}

	public class Inspector : InspectorEvents_10_Event
	{
		internal Inspector(object item)
		{
			CurrentItem = item;
		}

		public object CurrentItem { get; private set; }
		public OfficeCore.CommandBars CommandBars { get; } = new OfficeCore.CommandBars();

		/// <summary>
		/// Activate is never raised in this stub; Outlook raises it when the inspector window
		/// becomes active.
		/// </summary>
		public event InspectorEvents_10_ActivateEventHandler Activate;
		public event InspectorEvents_10_CloseEventHandler Close;

		internal void RaiseClose()
		{
			if (Close != null)
				Close();
		}
	}

	public class Inspectors : WindowCollection<Inspector>
	{
		internal Inspectors(Application app) : base(app)
		{
		}

		public event InspectorsEvents_NewInspectorEventHandler NewInspector;

		internal void Open(Inspector inspector)
		{
			Add(inspector);
			if (NewInspector != null)
				NewInspector(inspector);
		}
	}

	public class Reminder
	{
		internal Reminders Owner;
		internal OutlookItem OwnerItem;

		public object Item
		{
			get { return OwnerItem; }
		}

		public bool IsVisible { get; internal set; }

		public void Dismiss()
		{
			OwnerItem.ReminderSet = false;
			Owner.Remove(this);
		}
	}

	public class Reminders
	{
		public event ReminderCollectionEvents_ReminderFireEventHandler ReminderFire;
		public event ReminderCollectionEvents_ReminderRemoveEventHandler ReminderRemove;
		public event ReminderCollectionEvents_SnoozeEventHandler Snooze;
		public event ReminderCollectionEvents_ReminderChangeEventHandler ReminderChange;

		internal void Fire(Reminder reminder)
		{
			reminder.IsVisible = true;
			if (ReminderFire != null)
				ReminderFire(reminder);
		}

		internal void Remove(Reminder reminder)
		{
			reminder.IsVisible = false;
			if (ReminderRemove != null)
				ReminderRemove();
		}

		internal void Postpone(Reminder reminder)
		{
			reminder.IsVisible = false;
			if (Snooze != null)
				Snooze(reminder);
		}

		internal void Change(Reminder reminder)
		{
			if (ReminderChange != null)
				ReminderChange(reminder);
		}
	}

	/// <summary>What the stand-in's items share; Outlook's items are separate types.</summary>
	public abstract class OutlookItem : ItemEvents_10_Event
	{
		internal Reminder Reminder;

		public string Subject { get; set; }
		public OlImportance Importance { get; set; } = OlImportance.olImportanceNormal;
		public bool ReminderSet { get; set; }

		public event ItemEvents_10_CloseEventHandler Close;
		public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;

		internal void RaiseClose()
		{
			// The value handlers leave in cancel is discarded, unlike Outlook, where setting
			// Cancel to true stops the item from closing.
			bool cancel = false;
			if (Close != null)
				Close(ref cancel);
		}

		internal void RaisePropertyChange(string name)
		{
			if (PropertyChange != null)
				PropertyChange(name);
		}
	}

	public class TaskItem : OutlookItem
	{
		public OlTaskStatus Status { get; set; }
		public DateTime StartDate { get; set; } = new DateTime(4501, 1, 1);
		public DateTime DueDate { get; set; } = new DateTime(4501, 1, 1);
	}

	public class AppointmentItem : OutlookItem
	{
		public string Location { get; set; }
		public bool AllDayEvent { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
	}

	public class MailItem : OutlookItem
	{
		public string To { get; set; }
		public string Body { get; set; }
		public string SenderName { get; set; }
		public DateTime ReceivedTime { get; set; } = DateTime.Now;
		public string FlagRequest { get; set; }

		/// <summary>
		/// Writes the message to the console instead of sending it as Outlook does.
		/// </summary>
		public void Send()
		{
			Console.Write("Mail sent\nTo: " + To + "\nSubject: " + Subject + "\n" + Body.Replace("\r\n", "\n") + "\n");
		}
	}

	public class ContactItem : OutlookItem
	{
		public string FullName { get; set; }
		public string CompanyName { get; set; }
	}
}
