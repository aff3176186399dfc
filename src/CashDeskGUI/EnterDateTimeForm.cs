/*
 * A modal cash-desk dialog that collects a date and a time in two panels, one for each value. When
 * the dialog is shown it wires up its fast keys and highlights the time panel. Keyboard text from
 * the device manager goes into whichever panel is current. Tab, Shift+Tab or a mouse click changes
 * the current panel. Enter or OK records acceptance before hiding the dialog, so the caller then
 * reads IsOk and Time.
 */
using System;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class EnterDateTimeForm : DialogBoxBaseForm
	{
		#region Declare
			#region GUI
				#region GUI.Kernel
					private System.Windows.Forms.Panel panel9;
					private FlatButton okButton;
					private System.Windows.Forms.Panel timePanel;
					private FlatButton virtualKeyboardTime;
					private System.Windows.Forms.PictureBox timePicture;
					private System.Windows.Forms.Label labelTime;
					private TimeLabel textBoxTime;
					private System.Windows.Forms.Panel datePanel;
					private FlatButton virtualKeyboardDate;
					private System.Windows.Forms.PictureBox datePicture;
					private System.Windows.Forms.Label labelDate;
					private DateLabel textBoxDate;
					private FlatButton cancelButton;
				#endregion
				#region GUI.Other
					/// <summary>
					/// Tab order of the input panels; Init fills it with the time panel first and
					/// the date panel second, and NextPanel, PreviousPanel and panel_MouseDown all
					/// rely on it.
					/// </summary>
					private System.Collections.ArrayList panels = new System.Collections.ArrayList();
					private System.Windows.Forms.Panel currentPanel;
				#endregion
			#endregion
			#region Models
			#endregion
			#region Forms (GUI, MASTER, MISC)
				
			#endregion
			#region Reports
			#endregion
			#region Other
				/// <summary>
				/// Outcome read through IsOk once the dialog is hidden; Init resets it to false
				/// each time the dialog is shown.
				/// </summary>
				private bool isOk;
				/// <summary>
				/// True right after a panel is selected; the first keyboard message after that
				/// first reassigns the label's DateValue to itself, then clears this flag.
				/// </summary>
				private bool isSelect = true;
			#endregion
		#endregion
		#region Constructors
			public EnterDateTimeForm()
			{
				InitializeComponent();
			}
		#endregion
		#region Windows Form Designer generated code
			private void InitializeComponent()
			{
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterDateTimeForm));
				this.panel9 = new System.Windows.Forms.Panel();
				this.okButton = new FlatButton();
				this.cancelButton = new FlatButton();
				this.timePanel = new System.Windows.Forms.Panel();
				this.virtualKeyboardTime = new FlatButton();
				this.timePicture = new System.Windows.Forms.PictureBox();
				this.labelTime = new System.Windows.Forms.Label();
				this.textBoxTime = new TimeLabel();
				this.datePanel = new System.Windows.Forms.Panel();
				this.virtualKeyboardDate = new FlatButton();
				this.datePicture = new System.Windows.Forms.PictureBox();
				this.labelDate = new System.Windows.Forms.Label();
				this.textBoxDate = new DateLabel();
				((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
				this.captionPanel.SuspendLayout();
				this.timePanel.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.timePicture)).BeginInit();
				this.datePanel.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.datePicture)).BeginInit();
				this.SuspendLayout();
				// 
				// bottomBoxPanel
				// 
				resources.ApplyResources(this.bottomBoxPanel, "bottomBoxPanel");
				// 
				// levelIcon
				// 
				resources.ApplyResources(this.levelIcon, "levelIcon");
				// 
				// captionLabel
				// 
				resources.ApplyResources(this.captionLabel, "captionLabel");
				// 
				// formIcon
				// 
				resources.ApplyResources(this.formIcon, "formIcon");
				// 
				// captionPanel
				// 
				resources.ApplyResources(this.captionPanel, "captionPanel");
				// 
				// bottomPanel
				// 
				resources.ApplyResources(this.bottomPanel, "bottomPanel");
				// 
				// topButtonPanel
				// 
				this.topButtonPanel.BackColor = System.Drawing.Color.Red;
				resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
				// 
				// rightIndentPanel
				// 
				resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
				// 
				// infoPanel
				// 
				resources.ApplyResources(this.infoPanel, "infoPanel");
				// 
				// panel9
				// 
				resources.ApplyResources(this.panel9, "panel9");
				this.panel9.Name = "panel9";
				// 
				// okButton
				// 
				resources.ApplyResources(this.okButton, "okButton");
				this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
				this.okButton.Name = "okButton";
				this.okButton.TabStop = false;
				this.okButton.Click += new System.EventHandler(this.okButton_Click);
				// 
				// cancelButton
				// 
				resources.ApplyResources(this.cancelButton, "cancelButton");
				this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
				this.cancelButton.Name = "cancelButton";
				this.cancelButton.TabStop = false;
				this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
				// 
				// timePanel
				// 
				this.timePanel.Controls.Add(this.virtualKeyboardTime);
				this.timePanel.Controls.Add(this.timePicture);
				this.timePanel.Controls.Add(this.labelTime);
				this.timePanel.Controls.Add(this.textBoxTime);
				resources.ApplyResources(this.timePanel, "timePanel");
				this.timePanel.Name = "timePanel";
				this.timePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// virtualKeyboardTime
				// 
				resources.ApplyResources(this.virtualKeyboardTime, "virtualKeyboardTime");
				this.virtualKeyboardTime.Cursor = System.Windows.Forms.Cursors.Hand;
				this.virtualKeyboardTime.Name = "virtualKeyboardTime";
				this.virtualKeyboardTime.TabStop = false;
				this.virtualKeyboardTime.UseVisualStyleBackColor = true;
				this.virtualKeyboardTime.Click += new System.EventHandler(this.virtualKeyboard_Click);
				this.virtualKeyboardTime.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// timePicture
				// 
				resources.ApplyResources(this.timePicture, "timePicture");
				this.timePicture.Name = "timePicture";
				this.timePicture.TabStop = false;
				this.timePicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// labelTime
				// 
				resources.ApplyResources(this.labelTime, "labelTime");
				this.labelTime.Name = "labelTime";
				this.labelTime.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// textBoxTime
				// 
				resources.ApplyResources(this.textBoxTime, "textBoxTime");
				this.textBoxTime.BackColor = System.Drawing.Color.White;
				this.textBoxTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.textBoxTime.DateValue = new System.DateTime(2006, 5, 22, 14, 33, 32, 921);
				this.textBoxTime.Name = "textBoxTime";
				this.textBoxTime.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// datePanel
				// 
				this.datePanel.Controls.Add(this.virtualKeyboardDate);
				this.datePanel.Controls.Add(this.datePicture);
				this.datePanel.Controls.Add(this.labelDate);
				this.datePanel.Controls.Add(this.textBoxDate);
				resources.ApplyResources(this.datePanel, "datePanel");
				this.datePanel.Name = "datePanel";
				this.datePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// virtualKeyboardDate
				// 
				resources.ApplyResources(this.virtualKeyboardDate, "virtualKeyboardDate");
				this.virtualKeyboardDate.Cursor = System.Windows.Forms.Cursors.Hand;
				this.virtualKeyboardDate.Name = "virtualKeyboardDate";
				this.virtualKeyboardDate.TabStop = false;
				this.virtualKeyboardDate.UseVisualStyleBackColor = true;
				this.virtualKeyboardDate.Click += new System.EventHandler(this.virtualKeyboard_Click);
				this.virtualKeyboardDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// datePicture
				// 
				resources.ApplyResources(this.datePicture, "datePicture");
				this.datePicture.Name = "datePicture";
				this.datePicture.TabStop = false;
				this.datePicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// labelDate
				// 
				resources.ApplyResources(this.labelDate, "labelDate");
				this.labelDate.Name = "labelDate";
				this.labelDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// textBoxDate
				// 
				resources.ApplyResources(this.textBoxDate, "textBoxDate");
				this.textBoxDate.BackColor = System.Drawing.Color.White;
				this.textBoxDate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.textBoxDate.DateValue = new System.DateTime(2006, 5, 22, 14, 33, 32, 921);
				this.textBoxDate.Name = "textBoxDate";
				this.textBoxDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
				// 
				// EnterDateTimeForm
				// 
				resources.ApplyResources(this, "$this");
				this.Controls.Add(this.datePanel);
				this.Controls.Add(this.timePanel);
				this.Controls.Add(this.cancelButton);
				this.Controls.Add(this.okButton);
				this.Name = "EnterDateTimeForm";
				this.FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(this.DateTimeKeyboardForm_FormDeactivated);
				this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.DateTimeKeyboardForm_FastKeyPressed);
				this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.DateTimeKeyboardForm_ChildShowed);
				this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.DateTimeKeyboardForm_FormActivated);
				this.Controls.SetChildIndex(this.okButton, 0);
				this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
				this.Controls.SetChildIndex(this.captionPanel, 0);
				this.Controls.SetChildIndex(this.infoPanel, 0);
				this.Controls.SetChildIndex(this.bottomPanel, 0);
				this.Controls.SetChildIndex(this.cancelButton, 0);
				this.Controls.SetChildIndex(this.timePanel, 0);
				this.Controls.SetChildIndex(this.datePanel, 0);
				((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
				this.captionPanel.ResumeLayout(false);
				this.timePanel.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.timePicture)).EndInit();
				this.datePanel.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.datePicture)).EndInit();
				this.ResumeLayout(false);
			}
		#endregion
		#region Private methods
			#region Init data fields
				/// <summary>
				/// Init Contols, Variables
				/// </summary>
				private void Init()
				{
					// Tab and Shift+Tab are registered without buttons, while Enter and Esc are
					// bound to the OK and Cancel buttons.
					InitFastButton(FastKeys.ShiftTab, false);
					InitFastButton(FastKeys.Tab, false);
					InitFastButton(okButton, FastKeys.Enter, false, false, true, true);
					InitFastButton(cancelButton, FastKeys.Esc, false, false, true, true);
					RegisterFastKeys();

					timePanel.Visible = true;
										panels.Add(timePanel);
					datePanel.Visible = true;
										panels.Add(datePanel);

					if(panels.Count > 0)
					{
						SelectPanel((Panel)panels[0]);
					}
					
					isOk = false;
				}
			#endregion
			#region Managing code
				private void NextPanel()
				{
					// Moves forward without wrapping: with panels [time, date], a current time
					// panel selects date, but a current date panel ends the loop and leaves the
					// selection unchanged. A null current panel selects the first entry.
					bool select = (currentPanel == null);
					foreach(Panel pan in panels)
					{
						if(select)
						{
							SelectPanel(pan);
							return;
						}
						if((object)currentPanel == (object)pan)
						{
							select = true;
						}
					}
				}
				private void PreviousPanel()
				{
					// Mirror of NextPanel walking the list backwards, so Shift+Tab from the time
					// panel changes nothing.
					bool select = (currentPanel == null);
					for(int i = panels.Count - 1; i >= 0; i--)
					{
						Panel pan = (Panel)panels[i];

						if(select)
						{
							SelectPanel(pan);
							return;
						}
						if((object)currentPanel == (object)pan)
						{
							select = true;
						}
					}
				}
				private void SelectPanel(Panel panel)
				{
					currentPanel = panel;

					// Both labels are reset to regular and both pictures hidden, so only the
					// chosen panel ends up bold with its picture shown; any other panel leaves
					// neither highlighted.
					labelDate.Font = new System.Drawing.Font(this.labelDate.Font, System.Drawing.FontStyle.Regular);
					labelTime.Font = new System.Drawing.Font(this.labelDate.Font, System.Drawing.FontStyle.Regular);
					this.timePicture.Visible = false;
					this.datePicture.Visible = false;

					if(panel == datePanel)
					{
						labelDate.Font = new System.Drawing.Font(this.labelDate.Font, System.Drawing.FontStyle.Bold);
						this.datePicture.Visible = true;
					}
					else if(panel == timePanel)
					{
						labelTime.Font = new System.Drawing.Font(this.labelTime.Font, System.Drawing.FontStyle.Bold);
						this.timePicture.Visible = true;

					}
					isSelect = true;
				}
			#endregion
			#region Other code
				public DateTime Time
				{
					get
					{
						// Takes the calendar day from the date label and only the hour and minute
						// from the time label. For example, a time label holding 14:33:32.921
						// gives the chosen day at 14:33:00, because seconds and milliseconds are
						// dropped.
						DateTime time = this.textBoxDate.DateValue;
						time = time.Date;
						time = time.AddHours(this.textBoxTime.DateValue.Hour);
						time = time.AddMinutes(this.textBoxTime.DateValue.Minute);
						return time;
					}
					set
					{
						// Both labels receive the full value; each label shows its own part of it.
						this.textBoxTime.DateValue = value;
						this.textBoxDate.DateValue = value;
					}
				}
				public string LabelTimeName
				{
					get
					{
						return this.labelTime.Text;
					}
					set
					{
						this.labelTime.Text = value;
					}
				}
				public string LabelDateName
				{
					get
					{
						return this.labelDate.Text;
					}
					set
					{
						this.labelDate.Text = value;
					}
				}
				public bool IsOk
				{
					get
					{
						return isOk;
					}
				}
				public string FormCaption
				{
					get
					{
						return captionLabel.Text;
					}
					set
					{
						captionLabel.Text = value;
					}
				}
				private void FormOk()
				{
					// The flag is set before ChildHide so that code reacting to the hide already
					// sees the result.
					isOk = true;
					ChildHide();
				}
				private void FormCancel()
				{
					isOk = false;
					ChildHide();
				}
			#endregion
		#endregion
		#region Handles
			#region Form
				private void DateTimeKeyboardForm_ChildShowed(object sender, EventArgs e)
				{
					Init();
				}
				private void DateTimeKeyboardForm_FormActivated(object sender, EventArgs e)
				{
					// The subscription lasts only while the form is active; FormDeactivated
					// removes it. Removing a new delegate instance works because delegates compare
					// equal by target and method.
					deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
				}
				private void DateTimeKeyboardForm_FormDeactivated(object sender, EventArgs e)
				{
					deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
				}
				private void DateTimeKeyboardForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
				{
					CashProfile profile = CashProfile.GetUniqueInstance();
					// Each incoming key is compared with the keys configured in the cash profile.
					// A handled key sets IsCommit, while an unmatched key returns with IsCommit
					// untouched.
					if(e.Key == profile.CashFastKeys[FastKeys.ShiftTab].Key)
					{
						PreviousPanel();
						e.IsCommit = true;
						return;
					}
					if(e.Key == profile.CashFastKeys[FastKeys.Tab].Key)
					{
						NextPanel();
						e.IsCommit = true;
						return;
					}
					if(e.Key == profile.CashFastKeys[FastKeys.Enter].Key)
					{
						FormOk();
						e.IsCommit = true;
						return;
					}
					if(e.Key == profile.CashFastKeys[FastKeys.Esc].Key)
					{
						FormCancel();
						e.IsCommit = true;
						return;
					}
				}
			#endregion
			#region Buttons
				#region okButton
					private void okButton_Click(object sender, EventArgs e)
					{
						FormOk();
					}
				#endregion
				#region cancelButton
					private void cancelButton_Click(object sender, EventArgs e)
					{
						FormCancel();
					}
				#endregion
			#endregion
			#region KeyboardMessages
				private delegate void KeyBoardMessageDelegate(DeviceManager.StringMessageEventArgs e);
				private void KeyBoardMessage(DeviceManager.StringMessageEventArgs e)
				{
					if(currentPanel == datePanel)
					{
						if(isSelect)
						{
							this.textBoxDate.DateValue = this.textBoxDate.DateValue;
						}
						// The message text is appended through the label's own AddString, which
						// builds the value.
						this.textBoxDate.AddString(e.Message);
					}
					else if(currentPanel == timePanel)
					{
						if(isSelect)
						{
							this.textBoxTime.DateValue = this.textBoxTime.DateValue;
						}
						this.textBoxTime.AddString(e.Message);
					}
					isSelect = false;
				}
				private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
				{
			
					// The device event may arrive on another thread, so the handler is marshalled
					// to the UI thread; Invoke blocks until KeyBoardMessage has run.
					if(this.InvokeRequired)
					{
						KeyBoardMessageDelegate callme = new KeyBoardMessageDelegate(KeyBoardMessage);
						this.Invoke(callme, new object[] {e});
					}
					else
					{
						KeyBoardMessage(e);
					}
				}
			#endregion
			#region Buttons VirtualKeyboard
				#region CashPanels
				#endregion
				#region OtherPanels
					private void virtualKeyboard_Click(object sender, System.EventArgs e)
					{
						// Both keyboard buttons share this handler. It needs no panel logic
						// because the button's MouseDown, which comes before Click, has already
						// selected its panel.
						domainService.VirtualKeyboard(false);
					}
				#endregion
			#endregion
			#region ToolsPanels
				private void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
				{
					if(panels.Contains(sender))
					{
						SelectPanel((Panel)sender);
						return;
					}
			
					// A click on a child such as a label or picture selects that child's parent
					// panel, since each of these controls sits directly inside timePanel or
					// datePanel.
					Control control = (sender as Control);
					if(control == null)
						return;

					Panel panel = (control.Parent as Panel);
					if(panel != null)
					{
						SelectPanel(panel);
					}
				}
			#endregion
		#endregion
	}
}
