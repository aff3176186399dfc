namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public partial class ReceiptPaymentQuestionForm
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReceiptPaymentQuestionForm));
            this.printOkButton = new Globals.Forms.FlatButton();
            this.printFailedButton = new Globals.Forms.FlatButton();
            this.textLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.bottomBoxPanel, "bottomBoxPanel");
            resources.ApplyResources(this.captionLabel, "captionLabel");
            resources.ApplyResources(this.captionPanel, "captionPanel");
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
            resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
            this.infoPanel.Controls.Add(this.printFailedButton);
            this.infoPanel.Controls.Add(this.printOkButton);
            resources.ApplyResources(this.infoPanel, "infoPanel");
            this.printOkButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printOkButton, "printOkButton");
            this.printOkButton.Name = "printOkButton";
            this.printOkButton.TabStop = false;
            this.printOkButton.Click += new System.EventHandler(this.printOkButton_Click);
            resources.ApplyResources(this.printFailedButton, "printFailedButton");
            this.printFailedButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.printFailedButton.Name = "printFailedButton";
            this.printFailedButton.TabStop = false;
            this.printFailedButton.Click += new System.EventHandler(this.printFailedButton_Click);
            resources.ApplyResources(this.textLabel, "textLabel");
            this.textLabel.Name = "textLabel";
            // 
            // ReceiptPaymentQuestionForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.textLabel);
            this.Name = "ReceiptPaymentQuestionForm";
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ReceiptPaymentQuestionForm_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ReceiptPaymentQuestionForm_FastKeyPressed);
            this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.textLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Globals.Forms.FlatButton printFailedButton;
        private System.Windows.Forms.Label textLabel;
        private Globals.Forms.FlatButton printOkButton;

    }
}
