namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    partial class NulabelBodyForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NulabelBodyForm));
            this.receiptBodyGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.receiptBodyStyle = new System.Windows.Forms.DataGridTableStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.label2 = new System.Windows.Forms.Label();
            this.costLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).BeginInit();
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
            // captionPanel
            // 
            resources.ApplyResources(this.captionPanel, "captionPanel");
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // receiptBodyGrid
            // 
            this.receiptBodyGrid.AllowNavigation = false;
            this.receiptBodyGrid.AllowSorting = false;
            resources.ApplyResources(this.receiptBodyGrid, "receiptBodyGrid");
            this.receiptBodyGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptBodyGrid.CaptionVisible = false;
            this.receiptBodyGrid.DataMember = "";
            this.receiptBodyGrid.FlatMode = true;
            this.receiptBodyGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptBodyGrid.Name = "receiptBodyGrid";
            this.receiptBodyGrid.ParentRowsVisible = false;
            this.receiptBodyGrid.ReadOnly = true;
            this.receiptBodyGrid.RowHeadersVisible = false;
            this.receiptBodyGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.receiptBodyStyle});
            this.receiptBodyGrid.VisibleChanged += new System.EventHandler(this.receiptBodyGrid_VisibleChanged);
            this.receiptBodyGrid.Resize += new System.EventHandler(this.receiptBodyGrid_Resize);
            // 
            // receiptBodyStyle
            // 
            this.receiptBodyStyle.DataGrid = this.receiptBodyGrid;
            resources.ApplyResources(this.receiptBodyStyle, "receiptBodyStyle");
            this.receiptBodyStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptBodyStyle.RowHeadersVisible = false;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // costLabel
            // 
            resources.ApplyResources(this.costLabel, "costLabel");
            this.costLabel.BackColor = System.Drawing.Color.Transparent;
            this.costLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.costLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("costLabel.MaxMoneyValue")));
            this.costLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("costLabel.MoneyValue")));
            this.costLabel.Name = "costLabel";
            // 
            // NulabelBodyForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.costLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.receiptBodyGrid);
            this.Name = "NulabelBodyForm";
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.NulabelBodyForm_FormDeactivated);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.NulabelBodyForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.NulabelBodyForm_ChildShowed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.NulabelBodyForm_FormActivated);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.receiptBodyGrid, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.costLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridTableStyle receiptBodyStyle;
        private System.Windows.Forms.Panel panel2;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
        private System.Windows.Forms.Label label2;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel costLabel;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid receiptBodyGrid;
        private PaymentForm _paymentForm;
    }
}
