/*
 * Dialog for manually starting, pausing or stopping tariffication of one receipt item, which the
 * caller assigns through ReceiptItem before the form is shown. Each time the form is shown, Init
 * binds the four buttons to fast keys and enables them from the item's current status. Every
 * action checks its button's Enabled flag first, so fast keys follow the same rules as clicks.
 * After calling the domain service, or on cancel, the form hides itself.
 */
using System;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class TarifficationInfoForm : CashDeskGUI.DialogBoxBaseForm
	{
		private CashDeskSys.Domain.Receipt.ReceiptItem receiptItem;
    private System.ComponentModel.IContainer components;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton btnCancel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton btnStop;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton btnPause;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton btnStart;

		public TarifficationInfoForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs on every ChildShowed rather than in the constructor, so the button states match the
		/// item's status at the moment it is shown.
		/// </summary>
		private void Init()
		{
			// Resulting states: tsNone enables Start only, tsStart enables Stop and Pause, tsPause
			// enables Start and Stop. A null item disables all three, leaving only Cancel.
			InitFastButton(btnStart, FastKeys.TofficationBtn6, false, false, true, true);
			InitFastButton(btnStop, FastKeys.TofficationBtn7, false, false, true, true);
			InitFastButton(btnPause, FastKeys.TofficationBtn8, false, false, true, true);
			InitFastButton(btnCancel, FastKeys.TofficationBtn9, false, false, true, true);
      
			RegisterFastKeys();

			// STOP - enabled
			btnStop.Enabled = ((receiptItem != null) && ((receiptItem.TarifficationStatus == ReceiptItem.ReceiptItemTarifficationStatus.tsStart) ||
				(receiptItem.TarifficationStatus == ReceiptItem.ReceiptItemTarifficationStatus.tsPause)));

			//START - enabled
			btnStart.Enabled = ((receiptItem != null) && ((receiptItem.TarifficationStatus == ReceiptItem.ReceiptItemTarifficationStatus.tsNone) ||
				(receiptItem.TarifficationStatus == ReceiptItem.ReceiptItemTarifficationStatus.tsPause)));

			// Pause - enabled
			btnPause.Enabled =  ((receiptItem != null) && (receiptItem.TarifficationStatus == ReceiptItem.ReceiptItemTarifficationStatus.tsStart));
		}

    public CashDeskSys.Domain.Receipt.ReceiptItem ReceiptItem
		{
			get{return receiptItem;}
			set{receiptItem = value;}
		}

		private void Stop()
		{
			// The Enabled check keeps a fast key from firing an action that the item's status does
			// not allow.
			if(!btnStop.Enabled) return;
			domainService.ManualTarifficationStop(receiptItem);
			Cancel();
		}

		private void Pause()
		{
			if(!btnPause.Enabled) return;
			domainService.ManualTarifficationPause(receiptItem);
			Cancel();
		}

		private void Start()
		{
			if(!btnStart.Enabled) return;
			domainService.ManualTarifficationStart(receiptItem);
			Cancel();
		}

		/// <summary>
		/// Declared with new, so calls inside this class use this version instead of the inherited
		/// Cancel.
		/// </summary>
		private new void Cancel()
		{
			ChildHide();
		}

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			Stop();
		}

		private void btnPause_Click(object sender, System.EventArgs e)
		{
			Pause();
		}

		private void btnStart_Click(object sender, System.EventArgs e)
		{
			Start();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Cancel();
		}

		private void TarifficationInfoForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		#region override CashDeskBase

		private void TarifficationInfoForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();

			// Keys are compared against the profile in order. The first match runs its action,
			// sets IsCommit and returns, and an unmatched key leaves IsCommit untouched.
			if (e.Key == profile.CashFastKeys[FastKeys.TofficationBtn6].Key)
			{
				Start();
				e.IsCommit = true;
				return;
			}

			if (e.Key == profile.CashFastKeys[FastKeys.TofficationBtn7].Key)
			{
				Stop();
				e.IsCommit = true;
				return;
			}

			if (e.Key == profile.CashFastKeys[FastKeys.TofficationBtn8].Key)
			{
				Pause();
				e.IsCommit = true;
				return;
			}

			if (e.Key == profile.CashFastKeys[FastKeys.TofficationBtn9].Key)
			{
				Cancel();
				e.IsCommit = true;
				return;
			}
		}

		#endregion override CashDeskBase

		#region WindowsFormDesigner

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TarifficationInfoForm));
      this.btnCancel = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
      this.btnStop = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
      this.btnPause = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
      this.btnStart = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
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
      // formIcon
      // 
      resources.ApplyResources(this.formIcon, "formIcon");
      // 
      // bottomPanel
      // 
      resources.ApplyResources(this.bottomPanel, "bottomPanel");
      // 
      // infoPanel
      // 
      this.infoPanel.Controls.Add(this.btnCancel);
      resources.ApplyResources(this.infoPanel, "infoPanel");
      // 
      // btnCancel
      // 
      this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.TabStop = false;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnStop
      // 
      this.btnStop.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.btnStop, "btnStop");
      this.btnStop.Name = "btnStop";
      this.btnStop.TabStop = false;
      this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
      // 
      // btnPause
      // 
      this.btnPause.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.btnPause, "btnPause");
      this.btnPause.Name = "btnPause";
      this.btnPause.TabStop = false;
      this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
      // 
      // btnStart
      // 
      this.btnStart.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.btnStart, "btnStart");
      this.btnStart.Name = "btnStart";
      this.btnStart.TabStop = false;
      this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
      // 
      // TarifficationInfoForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnStart);
      this.Controls.Add(this.btnPause);
      this.Controls.Add(this.btnStop);
      this.Name = "TarifficationInfoForm";
      this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.TarifficationInfoForm_FastKeyPressed);
      this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.TarifficationInfoForm_ChildShowed);
      this.Controls.SetChildIndex(this.btnStop, 0);
      this.Controls.SetChildIndex(this.btnPause, 0);
      this.Controls.SetChildIndex(this.btnStart, 0);
      ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
      this.captionPanel.ResumeLayout(false);
      this.infoPanel.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion
	}
}
