/*
 * A modal dialog for editing the K'Alert settings of a reminder: whether it is active, the delay
 * before it fires, how it is forwarded (text message or email, with the matching contact field),
 * and whether the reminder is then dismissed. The caller sets the public properties before showing
 * the form and reads them back after OK. Load enables the groups according to the activate
 * checkbox and defaults the action to text message. The radio handler keeps the contact fields in
 * step with the chosen action and turns any other choice into a visit to the more-info link. The
 * OK handler closes the dialog only when the input passes its checks.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace Dalnovia
{
	public class ReminderOptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxTriggerCondition;
		private System.Windows.Forms.Label labelForwardingCondition;
		private System.Windows.Forms.TextBox textBoxForwardingTriggerDelaySeconds;
		private System.Windows.Forms.Label labelDelaySecond;
		private System.Windows.Forms.GroupBox groupBoxForwardingAction;
		private System.Windows.Forms.RadioButton radioButtonTextMessage;
		private System.Windows.Forms.ComboBox comboBoxMobileService;
		private System.Windows.Forms.TextBox textBoxMobileNumber;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.RadioButton radioButtonPhoneCall;
		private System.Windows.Forms.RadioButton radioButtonEmail;
		private System.Windows.Forms.TextBox textBoxEmailAddress;
		private System.Windows.Forms.CheckBox checkBoxActivateKAlert;

		/// <summary>
		/// Mirrors the activate checkbox; setting it raises CheckedChanged, which enables or
		/// disables the three option groups.
		/// </summary>
		public bool	bKAlertActivated
		{
			get
			{
				return checkBoxActivateKAlert.Checked;
			}
			set
			{
				checkBoxActivateKAlert.Checked = value;
			}
		}
		public string TriggerDelaySeconds
		{
			get
			{
				return textBoxForwardingTriggerDelaySeconds.Text.Trim();
			}
			set
			{
				textBoxForwardingTriggerDelaySeconds.Text = value;
			}
		}
		/// <summary>
		/// Only the text-message and email radios map to a value; the Text2Voice, Text2Voice +, IVR
		/// and Sensors radios all read as InValid. Checking a radio in the setter raises
		/// radioButtonForwardingAction_CheckedChanged before lastActionOption is stored.
		/// </summary>
		public KAlertActionEnum ForwardingActionOption
		{
			get
			{
				if(radioButtonTextMessage.Checked) return KAlertActionEnum.TextMessage;
				else if(radioButtonEmail.Checked) return KAlertActionEnum.EMail;
				return KAlertActionEnum.InValid;
			}
			set
			{
				switch(value)
				{
					case KAlertActionEnum.TextMessage  :
						radioButtonTextMessage.Checked = true;
						break;
					case KAlertActionEnum.EMail     :
						radioButtonEmail.Checked      = true;
						break;
					default:
						Png.Utility.MessageBoxAssertion("Unrecognized option for K'Alert Action : " + value);
						break;
				}
				lastActionOption = value;
			}
		}
		/// <summary>
		/// Reads by SelectedIndex, which the constructor sets to 0 whenever the carrier list is not
		/// empty.
		/// </summary>
		public string MobileServiceCarrier
		{
			get
			{
				return comboBoxMobileService.Items[comboBoxMobileService.SelectedIndex].ToString();
			}
			set
			{
				comboBoxMobileService.SelectedItem = value;
			}
		}
		/// <summary>
		/// The getter keeps only the digits of the box text, so a formatted number still passes
		/// OK's ten-digit check.
		/// </summary>
		public string MobilePhoneNumber
		{
			get
			{
				return Png.Utility.ExtractAllDigits(textBoxMobileNumber.Text);
			}
			set
			{
				textBoxMobileNumber.Text = Png.Utility.FormattedPhoneNumber(value);
			}
		}
		public string EmailAddress
		{
			get
			{
				return textBoxEmailAddress.Text.Trim();
			}
			set
			{
				textBoxEmailAddress.Text = value;
			}
		}
		private System.Windows.Forms.CheckBox checkBoxDismissReminder;
		private System.Windows.Forms.GroupBox groupBoxAfterActionOptions;
		public bool	IsReminderDismissedAfterwards
		{
			get
			{
				return checkBoxDismissReminder.Checked;
			}
			set
			{
				checkBoxDismissReminder.Checked = value;
			}
		}

		/// <summary>
		/// Fields are reset before InitializeComponent so the link and the restore logic have
		/// defined values. The combo holds one string per MobileCarrierEnum name, which is what
		/// MobileServiceCarrier returns and expects.
		/// </summary>
		public ReminderOptionsForm()
		{
			moreinfo_url = "";
			lastActionOption = KAlertActionEnum.InValid;

			InitializeComponent();

			//
			// Populate MobileCarrier ComboBox 
			//
			foreach(Png.MobileCarrierEnum mce in Enum.GetValues(typeof(Png.MobileCarrierEnum)))
				comboBoxMobileService.Items.Add(mce.ToString());
			
			//
			// select the first one in the list
			if(comboBoxMobileService.Items.Count > 0) comboBoxMobileService.SelectedIndex = 0;
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxTriggerCondition = new System.Windows.Forms.GroupBox();
			this.labelDelaySecond = new System.Windows.Forms.Label();
			this.textBoxForwardingTriggerDelaySeconds = new System.Windows.Forms.TextBox();
			this.labelForwardingCondition = new System.Windows.Forms.Label();
			this.groupBoxForwardingAction = new System.Windows.Forms.GroupBox();
			this.radioButtonIVR = new System.Windows.Forms.RadioButton();
			this.radioButtonText2VoicePlus = new System.Windows.Forms.RadioButton();
			this.linkLabelMoreInfo = new System.Windows.Forms.LinkLabel();
			this.textBoxEmailAddress = new System.Windows.Forms.TextBox();
			this.radioButtonEmail = new System.Windows.Forms.RadioButton();
			this.radioButtonPhoneCall = new System.Windows.Forms.RadioButton();
			this.textBoxMobileNumber = new System.Windows.Forms.TextBox();
			this.comboBoxMobileService = new System.Windows.Forms.ComboBox();
			this.radioButtonTextMessage = new System.Windows.Forms.RadioButton();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.checkBoxActivateKAlert = new System.Windows.Forms.CheckBox();
			this.groupBoxAfterActionOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxDismissReminder = new System.Windows.Forms.CheckBox();
			this.toolTipOptions = new System.Windows.Forms.ToolTip(this.components);
			this.radioButtonSensors = new System.Windows.Forms.RadioButton();
			this.groupBoxTriggerCondition.SuspendLayout();
			this.groupBoxForwardingAction.SuspendLayout();
			this.groupBoxAfterActionOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxTriggerCondition
			// 
			this.groupBoxTriggerCondition.Controls.Add(this.labelDelaySecond);
			this.groupBoxTriggerCondition.Controls.Add(this.textBoxForwardingTriggerDelaySeconds);
			this.groupBoxTriggerCondition.Controls.Add(this.labelForwardingCondition);
			this.groupBoxTriggerCondition.Location = new System.Drawing.Point(8, 40);
			this.groupBoxTriggerCondition.Name = "groupBoxTriggerCondition";
			this.groupBoxTriggerCondition.Size = new System.Drawing.Size(392, 56);
			this.groupBoxTriggerCondition.TabIndex = 1;
			this.groupBoxTriggerCondition.TabStop = false;
			this.groupBoxTriggerCondition.Text = "Trigger Condition";
			// 
			// labelDelaySecond
			// 
			this.labelDelaySecond.Location = new System.Drawing.Point(328, 24);
			this.labelDelaySecond.Name = "labelDelaySecond";
			this.labelDelaySecond.Size = new System.Drawing.Size(48, 16);
			this.labelDelaySecond.TabIndex = 2;
			this.labelDelaySecond.Text = "Seconds";
			// 
			// textBoxForwardingTriggerDelaySeconds
			// 
			this.textBoxForwardingTriggerDelaySeconds.Location = new System.Drawing.Point(256, 24);
			this.textBoxForwardingTriggerDelaySeconds.Name = "textBoxForwardingTriggerDelaySeconds";
			this.textBoxForwardingTriggerDelaySeconds.Size = new System.Drawing.Size(56, 20);
			this.textBoxForwardingTriggerDelaySeconds.TabIndex = 1;
			this.textBoxForwardingTriggerDelaySeconds.Text = "";
			this.textBoxForwardingTriggerDelaySeconds.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelForwardingCondition
			// 
			this.labelForwardingCondition.Location = new System.Drawing.Point(8, 24);
			this.labelForwardingCondition.Name = "labelForwardingCondition";
			this.labelForwardingCondition.Size = new System.Drawing.Size(248, 24);
			this.labelForwardingCondition.TabIndex = 0;
			this.labelForwardingCondition.Text = "K\'Alert issued for Reminder(s) not dissmissed in ";
			// 
			// groupBoxForwardingAction
			// 
			this.groupBoxForwardingAction.Controls.Add(this.radioButtonSensors);
			this.groupBoxForwardingAction.Controls.Add(this.radioButtonIVR);
			this.groupBoxForwardingAction.Controls.Add(this.radioButtonText2VoicePlus);
			this.groupBoxForwardingAction.Controls.Add(this.linkLabelMoreInfo);
			this.groupBoxForwardingAction.Controls.Add(this.textBoxEmailAddress);
			this.groupBoxForwardingAction.Controls.Add(this.radioButtonEmail);
			this.groupBoxForwardingAction.Controls.Add(this.radioButtonPhoneCall);
			this.groupBoxForwardingAction.Controls.Add(this.textBoxMobileNumber);
			this.groupBoxForwardingAction.Controls.Add(this.comboBoxMobileService);
			this.groupBoxForwardingAction.Controls.Add(this.radioButtonTextMessage);
			this.groupBoxForwardingAction.Location = new System.Drawing.Point(8, 104);
			this.groupBoxForwardingAction.Name = "groupBoxForwardingAction";
			this.groupBoxForwardingAction.Size = new System.Drawing.Size(392, 176);
			this.groupBoxForwardingAction.TabIndex = 2;
			this.groupBoxForwardingAction.TabStop = false;
			this.groupBoxForwardingAction.Text = "Forwarding Action";
			// 
			// radioButtonIVR
			// 
			this.radioButtonIVR.Location = new System.Drawing.Point(16, 120);
			this.radioButtonIVR.Name = "radioButtonIVR";
			this.radioButtonIVR.Size = new System.Drawing.Size(200, 24);
			this.radioButtonIVR.TabIndex = 12;
			this.radioButtonIVR.Text = "Interactive Voice Response (IVR)";
			this.radioButtonIVR.CheckedChanged += new System.EventHandler(this.radioButtonForwardingAction_CheckedChanged);
			// 
			// radioButtonText2VoicePlus
			// 
			this.radioButtonText2VoicePlus.Location = new System.Drawing.Point(16, 96);
			this.radioButtonText2VoicePlus.Name = "radioButtonText2VoicePlus";
			this.radioButtonText2VoicePlus.Size = new System.Drawing.Size(144, 24);
			this.radioButtonText2VoicePlus.TabIndex = 7;
			this.radioButtonText2VoicePlus.Text = "Text2Voice +";
			this.radioButtonText2VoicePlus.CheckedChanged += new System.EventHandler(this.radioButtonForwardingAction_CheckedChanged);
			// 
			// linkLabelMoreInfo
			// 
			this.linkLabelMoreInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabelMoreInfo.Location = new System.Drawing.Point(240, 144);
			this.linkLabelMoreInfo.Name = "linkLabelMoreInfo";
			this.linkLabelMoreInfo.Size = new System.Drawing.Size(136, 24);
			this.linkLabelMoreInfo.TabIndex = 10;
			this.linkLabelMoreInfo.TabStop = true;
			this.linkLabelMoreInfo.Text = "More Information";
			this.linkLabelMoreInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMoreInfo_LinkClicked);
			// 
			// textBoxEmailAddress
			// 
			this.textBoxEmailAddress.Location = new System.Drawing.Point(160, 48);
			this.textBoxEmailAddress.Name = "textBoxEmailAddress";
			this.textBoxEmailAddress.Size = new System.Drawing.Size(144, 20);
			this.textBoxEmailAddress.TabIndex = 4;
			this.textBoxEmailAddress.Text = "";
			// 
			// radioButtonEmail
			// 
			this.radioButtonEmail.Location = new System.Drawing.Point(16, 48);
			this.radioButtonEmail.Name = "radioButtonEmail";
			this.radioButtonEmail.Size = new System.Drawing.Size(144, 24);
			this.radioButtonEmail.TabIndex = 3;
			this.radioButtonEmail.Text = "Send Email";
			this.radioButtonEmail.CheckedChanged += new System.EventHandler(this.radioButtonForwardingAction_CheckedChanged);
			// 
			// radioButtonPhoneCall
			// 
			this.radioButtonPhoneCall.Location = new System.Drawing.Point(16, 72);
			this.radioButtonPhoneCall.Name = "radioButtonPhoneCall";
			this.radioButtonPhoneCall.Size = new System.Drawing.Size(144, 24);
			this.radioButtonPhoneCall.TabIndex = 5;
			this.radioButtonPhoneCall.Text = "Text2Voice";
			this.radioButtonPhoneCall.CheckedChanged += new System.EventHandler(this.radioButtonForwardingAction_CheckedChanged);
			// 
			// textBoxMobileNumber
			// 
			this.textBoxMobileNumber.Location = new System.Drawing.Point(264, 25);
			this.textBoxMobileNumber.Name = "textBoxMobileNumber";
			this.textBoxMobileNumber.Size = new System.Drawing.Size(112, 20);
			this.textBoxMobileNumber.TabIndex = 2;
			this.textBoxMobileNumber.Text = "";
			this.textBoxMobileNumber.TextChanged += new System.EventHandler(this.textBoxMobileNumber_TextChanged);
			// 
			// comboBoxMobileService
			// 
			this.comboBoxMobileService.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMobileService.Location = new System.Drawing.Point(160, 24);
			this.comboBoxMobileService.Name = "comboBoxMobileService";
			this.comboBoxMobileService.Size = new System.Drawing.Size(96, 21);
			this.comboBoxMobileService.TabIndex = 1;
			// 
			// radioButtonTextMessage
			// 
			this.radioButtonTextMessage.Location = new System.Drawing.Point(16, 24);
			this.radioButtonTextMessage.Name = "radioButtonTextMessage";
			this.radioButtonTextMessage.Size = new System.Drawing.Size(144, 24);
			this.radioButtonTextMessage.TabIndex = 0;
			this.radioButtonTextMessage.Text = "Send Text Message";
			this.radioButtonTextMessage.CheckedChanged += new System.EventHandler(this.radioButtonForwardingAction_CheckedChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(328, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "&Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonOK.Location = new System.Drawing.Point(248, 8);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// checkBoxActivateKAlert
			// 
			this.checkBoxActivateKAlert.Location = new System.Drawing.Point(8, 8);
			this.checkBoxActivateKAlert.Name = "checkBoxActivateKAlert";
			this.checkBoxActivateKAlert.Size = new System.Drawing.Size(232, 24);
			this.checkBoxActivateKAlert.TabIndex = 0;
			this.checkBoxActivateKAlert.Text = "Activate K\'Alert";
			this.checkBoxActivateKAlert.CheckedChanged += new System.EventHandler(this.checkBoxActivateKAlert_CheckedChanged);
			// 
			// groupBoxAfterActionOptions
			// 
			this.groupBoxAfterActionOptions.Controls.Add(this.checkBoxDismissReminder);
			this.groupBoxAfterActionOptions.Location = new System.Drawing.Point(8, 288);
			this.groupBoxAfterActionOptions.Name = "groupBoxAfterActionOptions";
			this.groupBoxAfterActionOptions.Size = new System.Drawing.Size(392, 56);
			this.groupBoxAfterActionOptions.TabIndex = 3;
			this.groupBoxAfterActionOptions.TabStop = false;
			this.groupBoxAfterActionOptions.Text = "After K\'Alert Triggered";
			// 
			// checkBoxDismissReminder
			// 
			this.checkBoxDismissReminder.Location = new System.Drawing.Point(16, 24);
			this.checkBoxDismissReminder.Name = "checkBoxDismissReminder";
			this.checkBoxDismissReminder.Size = new System.Drawing.Size(144, 24);
			this.checkBoxDismissReminder.TabIndex = 0;
			this.checkBoxDismissReminder.Text = "Dismiss the Reminder";
			// 
			// radioButtonSensors
			// 
			this.radioButtonSensors.Location = new System.Drawing.Point(16, 144);
			this.radioButtonSensors.Name = "radioButtonSensors";
			this.radioButtonSensors.Size = new System.Drawing.Size(200, 24);
			this.radioButtonSensors.TabIndex = 13;
			this.radioButtonSensors.Text = "Sensors";
			this.radioButtonSensors.CheckedChanged += new System.EventHandler(this.radioButtonForwardingAction_CheckedChanged);
			// 
			// ReminderOptionsForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(410, 351);
			this.Controls.Add(this.groupBoxAfterActionOptions);
			this.Controls.Add(this.checkBoxActivateKAlert);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxForwardingAction);
			this.Controls.Add(this.groupBoxTriggerCondition);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReminderOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Setting K\'Alert Options";
			this.Load += new System.EventHandler(this.ReminderOptionsForm_Load);
			this.groupBoxTriggerCondition.ResumeLayout(false);
			this.groupBoxForwardingAction.ResumeLayout(false);
			this.groupBoxAfterActionOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Write-only; remains an empty string until the caller sets MoreInfo_LinkURL, and is
		/// opened by the link and by unsupported action choices.
		/// </summary>
		string moreinfo_url;
		public string MoreInfo_LinkURL
		{
			set
			{
				moreinfo_url = value;
			}
		}
		/// <summary>
		/// Last supported forwarding action, used to restore the selection after an unsupported
		/// radio is picked.
		/// </summary>
		private KAlertActionEnum lastActionOption;
		private System.Windows.Forms.ToolTip toolTipOptions;
		private System.Windows.Forms.LinkLabel linkLabelMoreInfo;
		private System.Windows.Forms.RadioButton radioButtonIVR;
		private System.Windows.Forms.RadioButton radioButtonText2VoicePlus;
		private System.Windows.Forms.RadioButton radioButtonSensors;
		private System.ComponentModel.IContainer components;

		private void ReminderOptionsForm_Load(object sender, System.EventArgs e)
		{
			// Adjust the Components
			groupBoxForwardingAction.Enabled      = bKAlertActivated;
			groupBoxTriggerCondition.Enabled      = bKAlertActivated;
			groupBoxAfterActionOptions.Enabled    = bKAlertActivated;

			// When no supported radio is checked, text message is chosen; the setter's radio
			// change also runs the handler, which enables the mobile fields.
			if(ForwardingActionOption == KAlertActionEnum.InValid) ForwardingActionOption = KAlertActionEnum.TextMessage;
			
			// Assign ToolTips for the Controls
			toolTipOptions.SetToolTip(checkBoxActivateKAlert, 
				"The functionality of K\'Alert is activated \nonce this checkbox is checked.");
			toolTipOptions.SetToolTip(groupBoxTriggerCondition,
				"This part describes in what condition the K\'Alert will be triggered.");
			toolTipOptions.SetToolTip(labelForwardingCondition,
				"When the reminder hasn\'t been dismissed in a certainin period of time.\nK\'Alert is triggered to forward the message.");
			toolTipOptions.SetToolTip(groupBoxForwardingAction, 
				"This part describes how K\'Alert is sent.\nOnly Text Message and EMail are currently available.\nTo learn more about this option, Click \"More Info\"");
			toolTipOptions.SetToolTip(radioButtonTextMessage,
				"K\'Alert is provided as a Text Message to your Cell Phone.\nIf your mobile service carrier is not in the list, you can use the \nE-Mail option with your Mobile Phone\'s text-messaging Email address.");
			toolTipOptions.SetToolTip(radioButtonEmail,
				"K\'Alert is provided as an Email sent to your email address.");
			toolTipOptions.SetToolTip(radioButtonPhoneCall,
				@"K'Alert is provided as a phone call.");
			toolTipOptions.SetToolTip(radioButtonText2VoicePlus,
				@"K'Alert is provided as a phone call with rich options.");
			toolTipOptions.SetToolTip(radioButtonIVR,
				@"K'Alert is provided as a phone call with interactive features.");
			toolTipOptions.SetToolTip(radioButtonSensors,
				@"K'Alert is associated with Ixlarex Sensor components.");
			toolTipOptions.SetToolTip(groupBoxAfterActionOptions,
				"This part describes what to do after K\'Alert has been triggered.");
			toolTipOptions.SetToolTip(checkBoxDismissReminder,
				"Dismiss the reminder after K\'Alert has been sent, \nif this checkbox is checked.");
		}

		private void radioButtonForwardingAction_CheckedChanged(object sender, System.EventArgs e)
		{
			// The carrier and number fields are enabled only for text message, and the email box
			// only for email.
			KAlertActionEnum ka_action = ForwardingActionOption;
			comboBoxMobileService.Enabled = (ka_action == KAlertActionEnum.TextMessage);
			textBoxMobileNumber.Enabled   = (ka_action == KAlertActionEnum.TextMessage);
			textBoxEmailAddress.Enabled   = (ka_action == KAlertActionEnum.EMail);
			// An unsupported choice opens the info link and switches back to the last supported
			// action, so the dialog never ends with such a choice selected.
			if(ka_action == KAlertActionEnum.InValid)
			{
				Process.Start(moreinfo_url);
				ForwardingActionOption = lastActionOption;
				return;
			}
			lastActionOption = ka_action;
		}

		/// <summary>
		/// buttonOK has no DialogResult of its own, so each early return leaves the dialog open
		/// with a message. When K'Alert is off, nothing is checked and the dialog closes with OK.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(bKAlertActivated)
			{
				// Delay must be non-empty, all digits and at least 10: "9" is rejected, "10" is
				// accepted.
				if(TriggerDelaySeconds == "" || Png.Utility.IsAllDigit(TriggerDelaySeconds) == false)
				{	Png.Utility.MessageBoxSimple("Invalid Trigger Condition (delay time in seconds)!"); return; }
				else if(Convert.ToInt32(TriggerDelaySeconds) < 10)
				{	Png.Utility.MessageBoxSimple("Trigger delay time must be no less than 10 seconds!"); return; }

				KAlertActionEnum ka_action = ForwardingActionOption;
				// Text message needs exactly ten digits after extraction; email needs a non-empty
				// address that Png.Utility.IsValidEmailAddress accepts.
				if(ka_action == KAlertActionEnum.TextMessage && MobilePhoneNumber.Length != 10)
				{	Png.Utility.MessageBoxSimple("Please Enter a valid 10-digit Mobile Phone Number!");  return; }
				else if(ka_action == KAlertActionEnum.EMail)
				{
					if(EmailAddress == "" || Png.Utility.IsValidEmailAddress(EmailAddress) == false)
					{
						Png.Utility.MessageBoxSimple("Please Enter a valid Email Address!");
						return;
					}
				}
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Same enabling as in Load, kept in step whenever the user toggles activation.
		/// </summary>
		private void checkBoxActivateKAlert_CheckedChanged(object sender, System.EventArgs e)
		{
			groupBoxForwardingAction.Enabled      = bKAlertActivated;
			groupBoxTriggerCondition.Enabled      = bKAlertActivated;
			groupBoxAfterActionOptions.Enabled    = bKAlertActivated;
		}

		/// <summary>
		/// Once the box holds exactly ten plain digits, it is rewritten through the
		/// MobilePhoneNumber setter. The new text raises TextChanged again, and it is only
		/// rewritten again if it is still ten plain digits.
		/// </summary>
		private void textBoxMobileNumber_TextChanged(object sender, System.EventArgs e)
		{
			if(textBoxMobileNumber.Text.Length == 10 && Png.Utility.IsAllDigit(textBoxMobileNumber.Text))
				MobilePhoneNumber = textBoxMobileNumber.Text;
		}

		private void linkLabelMoreInfo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(moreinfo_url);
		}
	}
}
