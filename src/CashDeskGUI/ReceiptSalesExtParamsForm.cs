/*
 * Dialog that collects values for a set of extra sales parameters and writes them back into the
 * same parameter objects on OK. Setting SalesExtParameters builds one panel per parameter, a text
 * panel or a list panel, linked up and down in the order given, with the first made current. Fast
 * keys accept, cancel, move between panels and cycle list values. While the form is active, client
 * info messages from the device manager either fill panels by parameter id from "id:value" pairs
 * separated by "|" or are typed into the current panel. OK or Esc sets IsOk and hides the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using QuaneRen.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Devices.BankTerminals;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class ReceiptSalesExtParamsForm : DialogBoxBaseForm
	{
		private Globals.Forms.FlatButton _okButton;
		private System.Windows.Forms.Panel _pnlParameters;
		private Globals.Forms.FlatButton _escButton;

		/// <summary>
		/// Only this panel has IsSelect set; the CurrentPanel setter moves the selection.
		/// </summary>
		private SelectingPanel _currentPanel;
		private bool _isOk;
		/// <summary>
		/// Panels in the order added, which is the order of the parameter array.
		/// </summary>
		private readonly List<SelectingPanel> _paramPanels = new List<SelectingPanel>();
		/// <summary>
		/// The caller's array; SetSalesExtParameters updates its elements in place on OK.
		/// </summary>
		private SalesExtInfoParameter[] _salesExtParameters;

		public ReceiptSalesExtParamsForm()
		{
			InitializeComponent();
		}

		public string Title
		{
			get { return captionLabel.Text; }
			set { captionLabel.Text = value; }
		}

		public SalesExtInfoParameter[] SalesExtParameters
		{
			// Panels are appended to any existing ones, so setting this twice adds a second set.
			// Layout is suspended while the batch is built.
			set
			{
				_salesExtParameters = value;
				_pnlParameters.SuspendLayout();

				foreach (var parameter in value)
					AddParameter(parameter);

				_pnlParameters.ResumeLayout(false);
			}
		}

		public bool IsOk
		{
			get { return _isOk; }
			// Values are written back only on acceptance; the dialog hides in both cases.
			private set
			{
				_isOk = value;
				if (value)
					SetSalesExtParameters();
				ChildHide();
			}
		}

		private SelectingPanel CurrentPanel
		{
			get { return _currentPanel; }
			// The new value is dereferenced, so it must not be null.
			set
			{
				if (_currentPanel != null)
					_currentPanel.IsSelect = false;
				_currentPanel = value;
				_currentPanel.IsSelect = true;
			}
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof (ReceiptSalesExtParamsForm));
			this._okButton = new FlatButton();
			this._escButton = new FlatButton();
			this._pnlParameters = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// bottomBoxPanel
			// 
			resources.ApplyResources(this.bottomBoxPanel, "bottomBoxPanel");
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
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
			resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
			// 
			// rightIndentPanel
			// 
			resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this._okButton);
			this.infoPanel.Controls.Add(this._escButton);
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// _okButton
			// 
			this._okButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.Name = "_okButton";
			this._okButton.TabStop = false;
			this._okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// _escButton
			// 
			this._escButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this._escButton, "_escButton");
			this._escButton.Name = "_escButton";
			this._escButton.TabStop = false;
			this._escButton.Click += new System.EventHandler(this.escButton_Click);
			// 
			// _pnlParameters
			// 
			resources.ApplyResources(this._pnlParameters, "_pnlParameters");
			this._pnlParameters.Name = "_pnlParameters";
			// 
			// BankTerminalExtParamsForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._pnlParameters);
			this.Name = "BankTerminalExtParamsForm";
			this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.BankTerminalExtParamsForm_FormDeactivated);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.BankTerminalExtParamsForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.BankTerminalExtParamsForm_ChildShowed);
			this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.BankTerminalExtParamsForm_FormActivated);
			this.Controls.SetChildIndex(this._pnlParameters, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs on each ChildShowed: OK and Esc get buttons, the four navigation keys are
		/// registered without buttons, then all are registered together.
		/// </summary>
		private void Init()
		{
			InitFastButton(_okButton, FastKeys.Ok, false, false, true, true);
			InitFastButton(_escButton, FastKeys.Esc, false, false, true, true);
			InitFastButton(FastKeys.NextParameter, false);
			InitFastButton(FastKeys.PreviousParameter, false);
			InitFastButton(FastKeys.NextValue, false);
			InitFastButton(FastKeys.PreviousValue, false);

			RegisterFastKeys();
		}

		private void Accept()
		{
			IsOk = true;
		}

		private void Cancel()
		{
			IsOk = false;
		}

		/// <summary>
		/// At the first or last panel the selection stays where it is.
		/// </summary>
		private void PreviousParameter()
		{
			if (CurrentPanel?.UpPanel != null)
				CurrentPanel = CurrentPanel.UpPanel;
		}

		private void NextParameter()
		{
			if (CurrentPanel?.DownPanel != null)
				CurrentPanel = CurrentPanel.DownPanel;
		}

		/// <summary>
		/// Each parameter takes the value of the first panel whose tagged parameter has the same
		/// Id; parameters with no matching panel keep their value.
		/// </summary>
		private void SetSalesExtParameters()
		{
			if (_salesExtParameters == null)
				return;

			foreach (var sales in _salesExtParameters)
				foreach (var parameter in _paramPanels)
					if (((SalesExtInfoParameter) parameter.Tag).Id == sales.Id)
					{
						sales.Value = parameter.Value;
						break;
					}
		}

		/// <summary>
		/// Text parameters get a free-entry panel with virtual keyboard hooks, and any other data
		/// type gets a panel choosing from parameter.Values.
		/// </summary>
		private void AddParameter(SalesExtInfoParameter parameter)
		{
			SelectingPanel panel = null;

			if (parameter.DataType == SalesExtParameterDataType.Text)
			{
				panel = new StringParamPanel
				{
					IsPasswordType = false,
					Value = parameter.Value
				};

				panel.SelectPanelDoubleClick += stringParamPanel_SelectPanelDoubleClick;
				panel.VirtualKeyboardClick += stringParamPanel_VirtualKeyboardClick;
			}
			else
			{
				var selectedParamPanel = new SelectedParamPanel
				{
					DataSource = parameter.Values,
					Value = parameter.Value
				};

				panel = selectedParamPanel;
			}

			// Each new panel is linked below the previous last one, forming the list that
			// NextParameter and PreviousParameter walk.
			if (_paramPanels.Count > 0)
			{
				panel.UpPanel = _paramPanels[_paramPanels.Count - 1];
				_paramPanels[_paramPanels.Count - 1].DownPanel = panel;
			}
			else
				CurrentPanel = panel;

			panel.Dock = DockStyle.Top;
			// The tagged parameter is what SetSalesExtParameters and KeyBoardMessage match Ids
			// against.
			panel.Tag = parameter;
			panel.Description = parameter.Description;
			panel.SelectPanelMouseDown += stringParamPanel_SelectPanelMouseDown;

			_pnlParameters.Controls.Add(panel);
			// Moving the panel to index 0 makes WinForms dock it after the earlier top-docked
			// panels, so it appears below them and screen order matches list order.
			_pnlParameters.Controls.SetChildIndex(panel, 0);
			_paramPanels.Add(panel);
		}

		private void stringParamPanel_VirtualKeyboardClick(object sender, EventArgs e)
		{
			if (!(sender is SelectingPanel))
				return;

			CurrentPanel = (SelectingPanel) sender;

			// The password flag is true only when the tag is a TransactionInfoParameter marked as
			// a password; otherwise false is passed.
			domainService.VirtualKeyboard((CurrentPanel.Tag is TransactionInfoParameter &&
			                               ((TransactionInfoParameter) CurrentPanel.Tag).IsPassword));
		}

		private void stringParamPanel_SelectPanelMouseDown(object sender, EventArgs e)
		{
			if (!(sender is SelectingPanel))
				return;

			CurrentPanel = (SelectingPanel) sender;
		}

		private void stringParamPanel_SelectPanelDoubleClick(object sender, EventArgs e)
		{
			if (!(sender is SelectingPanel))
				return;

			CurrentPanel = (SelectingPanel) sender;

			domainService.VirtualKeyboard(false);
		}

		private void BankTerminalExtParamsForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			Accept();
		}

		private void escButton_Click(object sender, EventArgs e)
		{
			Cancel();
		}

		/// <summary>
		/// Two separate chains: the first handles OK, Esc and panel navigation, and the second
		/// handles value cycling. A value key is marked handled even when the current panel is a
		/// text panel and nothing changes.
		/// </summary>
		private void BankTerminalExtParamsForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			var cashProfile = CashProfile.GetUniqueInstance();

			if (e.Key == cashProfile.CashFastKeys[FastKeys.Ok].Key)
			{
				Accept();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.Esc].Key)
			{
				Cancel();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.NextParameter].Key)
			{
				NextParameter();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.PreviousParameter].Key)
			{
				PreviousParameter();
				e.IsCommit = true;
			}

			if (e.Key == cashProfile.CashFastKeys[FastKeys.NextValue].Key)
			{
				var panel = CurrentPanel as SelectedParamPanel;
				if (panel != null)
					panel.NextValue();

				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.PreviousValue].Key)
			{
				var panel = CurrentPanel as SelectedParamPanel;
				if (panel != null)
					panel.PreviousValue();

				e.IsCommit = true;
			}
		}

		/// <summary>
		/// A whole message "ExpDate" only shows an attention message. Otherwise "3:ABC|5:DEF" sets
		/// the panels for ids 3 and 5; a part that does not split into exactly two pieces, such as
		/// "3:12:30", is skipped. If no id was parsed, the text goes to the current panel, appended
		/// for a piece or replacing it for a whole message.
		/// </summary>
		private void KeyBoardMessage(StringMessageEventArgs e)
		{
			bool isAcquireParam = false;

			if (!e.PieceOfMessage && !string.IsNullOrEmpty(e.Message))
			{
				if (e.Message == "ExpDate")
				{
					CashDeskDomainService.GetUniqueInstance().ShowDomainMessage(MessageType.Attention, "Срок действия паспорта истек!");
					return;
				}

				var parameters = e.Message.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);

				foreach (var parameter in parameters)
				{
					var item = parameter.Split(new[] {":"}, StringSplitOptions.RemoveEmptyEntries);
					if (item.Length == 2)
					{
						try
						{
							// The flag is set as soon as the id parses, even if no panel has that
							// id; a part whose id does not parse is ignored by the catch below.
							var parameterId = (SalesExtKeys) int.Parse(item[0]);
							isAcquireParam = true;

							foreach (var param in _paramPanels)
								if (((SalesExtInfoParameter) param.Tag).Id == parameterId)
								{
									param.Value = item[1];
									break;
								}
						}
						catch (Exception)
						{
							// ignored
						}
					}
				}
			}

			if (CurrentPanel != null && !isAcquireParam)
			{
				if (e.PieceOfMessage)
					CurrentPanel.AddString(e.Message);
				else
					CurrentPanel.Value = e.Message;
			}
		}

		private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);

		/// <summary>
		/// The device event may arrive off the UI thread, so KeyBoardMessage is run through Invoke.
		/// </summary>
		private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				KeyBoardMessageDelegate d = KeyBoardMessage;
				Invoke(d, new object[] { e });
			}
			else
				KeyBoardMessage(e);
		}

		/// <summary>
		/// Device input reaches this dialog only between activation and deactivation.
		/// </summary>
		private void BankTerminalExtParamsForm_FormActivated(object sender, EventArgs e)
		{
			deviceManager.ClientInfoMessage += deviceManager_KeyBoardMessage;
		}

		private void BankTerminalExtParamsForm_FormDeactivated(object sender, EventArgs e)
		{
			deviceManager.ClientInfoMessage -= deviceManager_KeyBoardMessage;
		}
	}
}
