using System;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public partial class AvansNumberEnterForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm
    {
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvansNumberEnterForm));
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.sRecNum = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.sessId = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.systemId = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.sareaId = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.flatButton5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.barcodeInfoLabel = new System.Windows.Forms.Label();
			this.barcodeLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
			// 
			// formIcon
			// 
			resources.ApplyResources(this.formIcon, "formIcon");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.okButton);
			this.infoPanel.Controls.Add(this.escButton);
			// 
			// okButton
			// 
			this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.TabStop = false;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// escButton
			// 
			this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.escButton, "escButton");
			this.escButton.Name = "escButton";
			this.escButton.TabStop = false;
			this.escButton.Click += new System.EventHandler(this.escButton_Click);
			// 
			// sRecNum
			// 
			this.sRecNum.BackColor = System.Drawing.Color.White;
			this.sRecNum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.sRecNum, "sRecNum");
			this.sRecNum.IsNumeric = true;
			this.sRecNum.Name = "sRecNum";
			// 
			// sessId
			// 
			this.sessId.BackColor = System.Drawing.Color.White;
			this.sessId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.sessId, "sessId");
			this.sessId.IsNumeric = true;
			this.sessId.Name = "sessId";
			// 
			// systemId
			// 
			this.systemId.BackColor = System.Drawing.Color.White;
			this.systemId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.systemId, "systemId");
			this.systemId.IsNumeric = true;
			this.systemId.Name = "systemId";
			// 
			// sareaId
			// 
			this.sareaId.BackColor = System.Drawing.Color.White;
			this.sareaId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.sareaId, "sareaId");
			this.sareaId.IsNumeric = true;
			this.sareaId.Name = "sareaId";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.sRecNum);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.sessId);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.systemId);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.sareaId);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// flatButton5
			// 
			resources.ApplyResources(this.flatButton5, "flatButton5");
			this.flatButton5.Cursor = System.Windows.Forms.Cursors.Hand;
			this.flatButton5.Name = "flatButton5";
			this.flatButton5.TabStop = false;
			this.flatButton5.UseVisualStyleBackColor = true;
			this.flatButton5.Click += new System.EventHandler(this.flatButton5_Click);
			// 
			// barcodeInfoLabel
			// 
			resources.ApplyResources(this.barcodeInfoLabel, "barcodeInfoLabel");
			this.barcodeInfoLabel.Name = "barcodeInfoLabel";
			// 
			// barcodeLabel
			// 
			resources.ApplyResources(this.barcodeLabel, "barcodeLabel");
			this.barcodeLabel.BackColor = System.Drawing.Color.White;
			this.barcodeLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.barcodeLabel.Name = "barcodeLabel";
			// 
			// AvansNumberEnterForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.flatButton5);
			this.Controls.Add(this.barcodeInfoLabel);
			this.Controls.Add(this.barcodeLabel);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label4);
			this.Name = "AvansNumberEnterForm";
			this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.AvansNumberEnterForm_FormDeactivated);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.AvansNumberEnterForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.AvansNumberEnterForm_ChildShowed);
			this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.AvansNumberEnterForm_FormActivated);
			this.Controls.SetChildIndex(this.label4, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.barcodeLabel, 0);
			this.Controls.SetChildIndex(this.barcodeInfoLabel, 0);
			this.Controls.SetChildIndex(this.flatButton5, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Collections.Generic.List<StringLabel> selectControls = new System.Collections.Generic.List<StringLabel>();

		private FlatButton okButton;
		private StringLabel sRecNum;
		private StringLabel sessId;
		private StringLabel systemId;
		private StringLabel sareaId;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private FlatButton escButton;
		private System.Windows.Forms.Label label4;
		private FlatButton flatButton5;
		private System.Windows.Forms.Label barcodeInfoLabel;
		private StringLabel barcodeLabel;
	}
}
