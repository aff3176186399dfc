using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    partial class ChoiceItemForm
    {
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources 
                = new System.ComponentModel.ComponentResourceManager(typeof(ChoiceItemForm));
			this.terminalDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.terminalStyle = new System.Windows.Forms.DataGridTableStyle();
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.terminalDataGrid)).BeginInit();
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
			this.infoPanel.Controls.Add(this.okButton);
			this.infoPanel.Controls.Add(this.escButton);
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// terminalDataGrid
			// 
			this.terminalDataGrid.AllowNavigation = false;
			this.terminalDataGrid.AllowSorting = false;
			resources.ApplyResources(this.terminalDataGrid, "terminalDataGrid");
			this.terminalDataGrid.BackgroundColor = System.Drawing.Color.White;
			this.terminalDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.terminalDataGrid.CaptionVisible = false;
			this.terminalDataGrid.ColumnHeadersVisible = false;
			this.terminalDataGrid.DataMember = "";
			this.terminalDataGrid.FlatMode = true;
			this.terminalDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.terminalDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.terminalDataGrid.Name = "terminalDataGrid";
			this.terminalDataGrid.ParentRowsVisible = false;
			this.terminalDataGrid.ReadOnly = true;
			this.terminalDataGrid.RowHeadersVisible = false;
			this.terminalDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.terminalStyle});
			this.terminalDataGrid.Resize += new System.EventHandler(this.extReceiptSystemDataGrid_Resize);
			// 
			// terminalStyle
			// 
			this.terminalStyle.AllowSorting = false;
			this.terminalStyle.ColumnHeadersVisible = false;
			this.terminalStyle.DataGrid = this.terminalDataGrid;
			this.terminalStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.terminalStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.terminalStyle.ReadOnly = true;
			this.terminalStyle.RowHeadersVisible = false;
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
			// ChoiceExtReceipSystemForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.terminalDataGrid);
			this.Name = "ChoiceExtReceiptSystemForm";
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ChoiceExtReceipSystemForm_ChildShowed);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ChoiceExtReceipSystemForm_FastKeyPressed);
			this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
			this.Controls.SetChildIndex(this.captionPanel, 0);
			this.Controls.SetChildIndex(this.infoPanel, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.terminalDataGrid, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.terminalDataGrid)).EndInit();
			this.ResumeLayout(false);

		}

        private CashDataGrid terminalDataGrid;		
		private DataGridTableStyle terminalStyle;

        private FlatButton okButton;
        private FlatButton escButton;


	}
}
