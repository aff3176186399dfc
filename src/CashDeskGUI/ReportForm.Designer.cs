namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    partial class ReportForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            this.panel7 = new System.Windows.Forms.Panel();
            this.exitButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.extReportsButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.printByNumberButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.printZByArticleButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.userPrinterReportButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.printZByDateButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.printXButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.savedSalesReportButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel11.SuspendLayout();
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
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // exitButton
            // 
            this.exitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.Name = "exitButton";
            this.exitButton.TabStop = false;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.savedSalesReportButton);
            this.panel1.Controls.Add(this.panel15);
            this.panel1.Controls.Add(this.extReportsButton);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.printByNumberButton);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.printZByArticleButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel15
            // 
            resources.ApplyResources(this.panel15, "panel15");
            this.panel15.Name = "panel15";
            // 
            // extReportsButton
            // 
            this.extReportsButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.extReportsButton, "extReportsButton");
            this.extReportsButton.Name = "extReportsButton";
            this.extReportsButton.TabStop = false;
            this.extReportsButton.Click += new System.EventHandler(this.extReportsButton_Click);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // printByNumberButton
            // 
            this.printByNumberButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printByNumberButton, "printByNumberButton");
            this.printByNumberButton.Name = "printByNumberButton";
            this.printByNumberButton.TabStop = false;
            this.printByNumberButton.Click += new System.EventHandler(this.printByNumberButton_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // printZByArticleButton
            // 
            this.printZByArticleButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printZByArticleButton, "printZByArticleButton");
            this.printZByArticleButton.Name = "printZByArticleButton";
            this.printZByArticleButton.TabStop = false;
            this.printZByArticleButton.Click += new System.EventHandler(this.printZByArticleButton_Click);
            // 
            // userPrinterReportButton
            // 
            this.userPrinterReportButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.userPrinterReportButton, "userPrinterReportButton");
            this.userPrinterReportButton.Name = "userPrinterReportButton";
            this.userPrinterReportButton.TabStop = false;
            this.userPrinterReportButton.Click += new System.EventHandler(this.userPrinterReportButton_Click);
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.exitButton);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // printZByDateButton
            // 
            this.printZByDateButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printZByDateButton, "printZByDateButton");
            this.printZByDateButton.Name = "printZByDateButton";
            this.printZByDateButton.TabStop = false;
            this.printZByDateButton.Click += new System.EventHandler(this.printZByDateButton_Click);
            // 
            // printXButton
            // 
            this.printXButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printXButton, "printXButton");
            this.printXButton.Name = "printXButton";
            this.printXButton.TabStop = false;
            this.printXButton.Click += new System.EventHandler(this.printXButton_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.panel13);
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // panel13
            // 
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Controls.Add(this.panel14);
            this.panel13.Name = "panel13";
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.panel1);
            this.panel14.Controls.Add(this.panel11);
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.Name = "panel14";
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.userPrinterReportButton);
            this.panel11.Controls.Add(this.panel5);
            this.panel11.Controls.Add(this.printZByDateButton);
            this.panel11.Controls.Add(this.panel8);
            this.panel11.Controls.Add(this.printXButton);
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // savedSalesReportButton
            // 
            this.savedSalesReportButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.savedSalesReportButton, "savedSalesReportButton");
            this.savedSalesReportButton.Name = "savedSalesReportButton";
            this.savedSalesReportButton.TabStop = false;
            this.savedSalesReportButton.Click += new System.EventHandler(this.savedSalesReportButton_Click);
            // 
            // ReportForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel10);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panel2);
            this.Name = "ReportForm";
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ReportForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ReportForm_ChildShowed);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.panel9, 0);
            this.Controls.SetChildIndex(this.panel7, 0);
            this.Controls.SetChildIndex(this.panel6, 0);
            this.Controls.SetChildIndex(this.panel10, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton printXButton;
        private System.Windows.Forms.Panel panel3;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton printZByDateButton;
        private System.Windows.Forms.Panel panel4;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton printByNumberButton;
        private System.Windows.Forms.Panel panel5;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton printZByArticleButton;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton extReportsButton;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton userPrinterReportButton;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel13;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton savedSalesReportButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton exitButton;
    }
}
