// Stand-in for Microsoft Outlook: the Office core interop assembly (command bars, Office Assistant), with what the add-in uses.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>
	/// Imitates Office command bars and the Assistant, keeping controls in lists.
	/// </summary>
	public enum MsoControlType
	{
		msoControlButton = 1,
	}

	public enum MsoButtonStyle
	{
		msoButtonIconAndCaption = 3,
	}

	public enum MsoAlertButtonType
	{
		msoAlertButtonOK = 0,
	}

	public enum MsoAlertIconType
	{
		msoAlertIconInfo = 4,
	}

	public enum MsoAlertDefaultType
	{
		msoAlertDefaultFirst = 0,
	}

	public enum MsoAlertCancelType
	{
		msoAlertCancelFirst = 0,
	}

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBars
	{
		internal List<CommandBar> Bars = new List<CommandBar> { new CommandBar("Standard") };

		/// <summary>
		/// Accepts only a name, and only "Standard" exists; Office also takes a numeric index.
		/// </summary>
		public CommandBar this[object Index]
		{
			get
			{
				CommandBar bar = Bars.Find(b => b.Name == (string)Index);
				if (bar == null)
					throw new ArgumentException("No command bar named " + Index);
				return bar;
			}
		}
	}

	public class CommandBar
	{
		internal CommandBar(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public CommandBarControls Controls { get; } = new CommandBarControls();
	}

	public class CommandBarControls
	{
		internal List<CommandBarControl> Items = new List<CommandBarControl>();

		/// <summary>
		/// Ignores all arguments and always adds a button; Office adds a control of the given Type.
		/// </summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarButton button = new CommandBarButton { Owner = this };
			Items.Add(button);
			return button;
		}
	}

	public class CommandBarControl
	{
		internal CommandBarControls Owner;

		public string Caption { get; set; } = "";
		public string TooltipText { get; set; } = "";
		public bool Visible { get; set; } = true;

		public void Delete(object Temporary = null)
		{
			Owner.Items.Remove(this);
		}
	}

	public class CommandBarButton : CommandBarControl
	{
		public int FaceId { get; set; }
		public MsoButtonStyle Style { get; set; }

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public void Execute()
		{
			bool cancel = false;
			if (Click != null)
				Click(this, ref cancel);
		}
	}

	public class Assistant
	{
		public bool Visible { get; set; }
		public bool On { get; set; }
		public bool AssistWithAlerts { get; set; }
		public bool AssistWithHelp { get; set; }

		public int DoAlert(string bstrAlertTitle, string bstrAlertText, MsoAlertButtonType alb, MsoAlertIconType alc, MsoAlertDefaultType ald, MsoAlertCancelType alq, bool varfSysAlert)
		{
			Console.WriteLine("Assistant: " + bstrAlertTitle + ": " + bstrAlertText);
			return 1;
		}
	}
}
