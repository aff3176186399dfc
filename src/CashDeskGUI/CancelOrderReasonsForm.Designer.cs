namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    partial class CancelOrderReasonsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelOrderReasonsForm));
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.reasonDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.reasonStyle = new System.Windows.Forms.DataGridTableStyle();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.reasonDataGrid)).BeginInit();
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
            this.infoPanel.Controls.Add(this.escButton);
            this.infoPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // reasonDataGrid
            // 
            this.reasonDataGrid.AllowNavigation = false;
            this.reasonDataGrid.AllowSorting = false;
            resources.ApplyResources(this.reasonDataGrid, "reasonDataGrid");
            this.reasonDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.reasonDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.reasonDataGrid.CaptionVisible = false;
            this.reasonDataGrid.ColumnHeadersVisible = false;
            this.reasonDataGrid.DataMember = "";
            this.reasonDataGrid.FlatMode = true;
            this.reasonDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.reasonDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.reasonDataGrid.Name = "reasonDataGrid";
            this.reasonDataGrid.ParentRowsVisible = false;
            this.reasonDataGrid.ReadOnly = true;
            this.reasonDataGrid.RowHeadersVisible = false;
            this.reasonDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.reasonStyle});
            this.reasonDataGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.reasonDataGrid_MouseDoubleClick);
            this.reasonDataGrid.Resize += new System.EventHandler(this.reasonDataGrid_Resize);
            // 
            // reasonStyle
            // 
            resources.ApplyResources(this.reasonStyle, "reasonStyle");
            this.reasonStyle.DataGrid = this.reasonDataGrid;
            // 
            // escButton
            // 
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // CancelOrderReasonsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.reasonDataGrid);
            this.Name = "CancelOrderReasonsForm";
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.CancelOrderReasonsForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.CancelOrderReasonsForm_ChildShowed);
            this.Controls.SetChildIndex(this.reasonDataGrid, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.reasonDataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid reasonDataGrid;
        private System.Windows.Forms.DataGridTableStyle reasonStyle;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
    }
}
