namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    partial class EnterMultyCurrencyPaymentForm
    {

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterMultyCurrencyPaymentForm));
            this.panel9 = new System.Windows.Forms.Panel();
            this.currencyPanel1 = new System.Windows.Forms.Panel();
            this.virtualKeyboard1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabel1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabel1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPicture1 = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabel1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelSum = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.currencyPanel2 = new System.Windows.Forms.Panel();
            this.virtualKeyboard2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabel2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabel2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPicture2 = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabel2 = new System.Windows.Forms.Label();
            this.currencyPanel3 = new System.Windows.Forms.Panel();
            this.virtualKeyboard3 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabel3 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabel3 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPicture3 = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabel3 = new System.Windows.Forms.Label();
            this.currencyPanel4 = new System.Windows.Forms.Panel();
            this.virtualKeyboard4 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabel4 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabel4 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPicture4 = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabel4 = new System.Windows.Forms.Label();
            this.currencyPanel5 = new System.Windows.Forms.Panel();
            this.virtualKeyboard5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabel5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabel5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPicture5 = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabel5 = new System.Windows.Forms.Label();
            this.currencyPanel6 = new System.Windows.Forms.Panel();
            this.virtualKeyboard6 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptSumLabel6 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.restSumLabel6 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
            this.currencyPicture6 = new System.Windows.Forms.PictureBox();
            this.currencyInfoLabel6 = new System.Windows.Forms.Label();
            this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.enterButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.labelToPayment = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.currencyPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture1)).BeginInit();
            this.panel1.SuspendLayout();
            this.currencyPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture2)).BeginInit();
            this.currencyPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture3)).BeginInit();
            this.currencyPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture4)).BeginInit();
            this.currencyPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture5)).BeginInit();
            this.currencyPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture6)).BeginInit();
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
            // currencyPanel1
            // 
            resources.ApplyResources(this.currencyPanel1, "currencyPanel1");
            this.currencyPanel1.Controls.Add(this.virtualKeyboard1);
            this.currencyPanel1.Controls.Add(this.receiptSumLabel1);
            this.currencyPanel1.Controls.Add(this.restSumLabel1);
            this.currencyPanel1.Controls.Add(this.currencyPicture1);
            this.currencyPanel1.Controls.Add(this.currencyInfoLabel1);
            this.currencyPanel1.Name = "currencyPanel1";
            this.currencyPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboard1
            // 
            this.virtualKeyboard1.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboard1, "virtualKeyboard1");
            this.virtualKeyboard1.Name = "virtualKeyboard1";
            this.virtualKeyboard1.TabStop = false;
            this.virtualKeyboard1.UseVisualStyleBackColor = true;
            this.virtualKeyboard1.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboard1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabel1
            // 
            this.receiptSumLabel1.BackColor = System.Drawing.Color.White;
            this.receiptSumLabel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabel1.DecimalPlace = 0;
            this.receiptSumLabel1.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabel1, "receiptSumLabel1");
            this.receiptSumLabel1.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.receiptSumLabel1.Name = "receiptSumLabel1";
            this.receiptSumLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabel1
            // 
            this.restSumLabel1.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabel1.DecimalPlace = 0;
            this.restSumLabel1.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabel1, "restSumLabel1");
            this.restSumLabel1.IsBlockSum = true;
            this.restSumLabel1.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.restSumLabel1.Name = "restSumLabel1";
            this.restSumLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPicture1
            // 
            resources.ApplyResources(this.currencyPicture1, "currencyPicture1");
            this.currencyPicture1.Name = "currencyPicture1";
            this.currencyPicture1.TabStop = false;
            this.currencyPicture1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabel1
            // 
            resources.ApplyResources(this.currencyInfoLabel1, "currencyInfoLabel1");
            this.currencyInfoLabel1.Name = "currencyInfoLabel1";
            this.currencyInfoLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelToPayment);
            this.panel1.Controls.Add(this.labelSum);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // labelSum
            // 
            resources.ApplyResources(this.labelSum, "labelSum");
            this.labelSum.Name = "labelSum";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // currencyPanel2
            // 
            resources.ApplyResources(this.currencyPanel2, "currencyPanel2");
            this.currencyPanel2.Controls.Add(this.virtualKeyboard2);
            this.currencyPanel2.Controls.Add(this.receiptSumLabel2);
            this.currencyPanel2.Controls.Add(this.restSumLabel2);
            this.currencyPanel2.Controls.Add(this.currencyPicture2);
            this.currencyPanel2.Controls.Add(this.currencyInfoLabel2);
            this.currencyPanel2.Name = "currencyPanel2";
            this.currencyPanel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboard2
            // 
            this.virtualKeyboard2.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboard2, "virtualKeyboard2");
            this.virtualKeyboard2.Name = "virtualKeyboard2";
            this.virtualKeyboard2.TabStop = false;
            this.virtualKeyboard2.UseVisualStyleBackColor = true;
            this.virtualKeyboard2.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboard2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabel2
            // 
            this.receiptSumLabel2.BackColor = System.Drawing.Color.White;
            this.receiptSumLabel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabel2.DecimalPlace = 0;
            this.receiptSumLabel2.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabel2, "receiptSumLabel2");
            this.receiptSumLabel2.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.receiptSumLabel2.Name = "receiptSumLabel2";
            this.receiptSumLabel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabel2
            // 
            this.restSumLabel2.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabel2.DecimalPlace = 0;
            this.restSumLabel2.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabel2, "restSumLabel2");
            this.restSumLabel2.IsBlockSum = true;
            this.restSumLabel2.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.restSumLabel2.Name = "restSumLabel2";
            this.restSumLabel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPicture2
            // 
            resources.ApplyResources(this.currencyPicture2, "currencyPicture2");
            this.currencyPicture2.Name = "currencyPicture2";
            this.currencyPicture2.TabStop = false;
            this.currencyPicture2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabel2
            // 
            resources.ApplyResources(this.currencyInfoLabel2, "currencyInfoLabel2");
            this.currencyInfoLabel2.Name = "currencyInfoLabel2";
            this.currencyInfoLabel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPanel3
            // 
            resources.ApplyResources(this.currencyPanel3, "currencyPanel3");
            this.currencyPanel3.Controls.Add(this.virtualKeyboard3);
            this.currencyPanel3.Controls.Add(this.receiptSumLabel3);
            this.currencyPanel3.Controls.Add(this.restSumLabel3);
            this.currencyPanel3.Controls.Add(this.currencyPicture3);
            this.currencyPanel3.Controls.Add(this.currencyInfoLabel3);
            this.currencyPanel3.Name = "currencyPanel3";
            this.currencyPanel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboard3
            // 
            this.virtualKeyboard3.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboard3, "virtualKeyboard3");
            this.virtualKeyboard3.Name = "virtualKeyboard3";
            this.virtualKeyboard3.TabStop = false;
            this.virtualKeyboard3.UseVisualStyleBackColor = true;
            this.virtualKeyboard3.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboard3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabel3
            // 
            this.receiptSumLabel3.BackColor = System.Drawing.Color.White;
            this.receiptSumLabel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabel3.DecimalPlace = 0;
            this.receiptSumLabel3.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabel3, "receiptSumLabel3");
            this.receiptSumLabel3.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.receiptSumLabel3.Name = "receiptSumLabel3";
            this.receiptSumLabel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabel3
            // 
            this.restSumLabel3.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabel3.DecimalPlace = 0;
            this.restSumLabel3.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabel3, "restSumLabel3");
            this.restSumLabel3.IsBlockSum = true;
            this.restSumLabel3.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.restSumLabel3.Name = "restSumLabel3";
            this.restSumLabel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPicture3
            // 
            resources.ApplyResources(this.currencyPicture3, "currencyPicture3");
            this.currencyPicture3.Name = "currencyPicture3";
            this.currencyPicture3.TabStop = false;
            this.currencyPicture3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabel3
            // 
            resources.ApplyResources(this.currencyInfoLabel3, "currencyInfoLabel3");
            this.currencyInfoLabel3.Name = "currencyInfoLabel3";
            this.currencyInfoLabel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPanel4
            // 
            resources.ApplyResources(this.currencyPanel4, "currencyPanel4");
            this.currencyPanel4.Controls.Add(this.virtualKeyboard4);
            this.currencyPanel4.Controls.Add(this.receiptSumLabel4);
            this.currencyPanel4.Controls.Add(this.restSumLabel4);
            this.currencyPanel4.Controls.Add(this.currencyPicture4);
            this.currencyPanel4.Controls.Add(this.currencyInfoLabel4);
            this.currencyPanel4.Name = "currencyPanel4";
            this.currencyPanel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboard4
            // 
            this.virtualKeyboard4.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboard4, "virtualKeyboard4");
            this.virtualKeyboard4.Name = "virtualKeyboard4";
            this.virtualKeyboard4.TabStop = false;
            this.virtualKeyboard4.UseVisualStyleBackColor = true;
            this.virtualKeyboard4.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboard4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabel4
            // 
            this.receiptSumLabel4.BackColor = System.Drawing.Color.White;
            this.receiptSumLabel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabel4.DecimalPlace = 0;
            this.receiptSumLabel4.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabel4, "receiptSumLabel4");
            this.receiptSumLabel4.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.receiptSumLabel4.Name = "receiptSumLabel4";
            this.receiptSumLabel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabel4
            // 
            this.restSumLabel4.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabel4.DecimalPlace = 0;
            this.restSumLabel4.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabel4, "restSumLabel4");
            this.restSumLabel4.IsBlockSum = true;
            this.restSumLabel4.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.restSumLabel4.Name = "restSumLabel4";
            this.restSumLabel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPicture4
            // 
            resources.ApplyResources(this.currencyPicture4, "currencyPicture4");
            this.currencyPicture4.Name = "currencyPicture4";
            this.currencyPicture4.TabStop = false;
            this.currencyPicture4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabel4
            // 
            resources.ApplyResources(this.currencyInfoLabel4, "currencyInfoLabel4");
            this.currencyInfoLabel4.Name = "currencyInfoLabel4";
            this.currencyInfoLabel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPanel5
            // 
            resources.ApplyResources(this.currencyPanel5, "currencyPanel5");
            this.currencyPanel5.Controls.Add(this.virtualKeyboard5);
            this.currencyPanel5.Controls.Add(this.receiptSumLabel5);
            this.currencyPanel5.Controls.Add(this.restSumLabel5);
            this.currencyPanel5.Controls.Add(this.currencyPicture5);
            this.currencyPanel5.Controls.Add(this.currencyInfoLabel5);
            this.currencyPanel5.Name = "currencyPanel5";
            this.currencyPanel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboard5
            // 
            this.virtualKeyboard5.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboard5, "virtualKeyboard5");
            this.virtualKeyboard5.Name = "virtualKeyboard5";
            this.virtualKeyboard5.TabStop = false;
            this.virtualKeyboard5.UseVisualStyleBackColor = true;
            this.virtualKeyboard5.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboard5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabel5
            // 
            this.receiptSumLabel5.BackColor = System.Drawing.Color.White;
            this.receiptSumLabel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabel5.DecimalPlace = 0;
            this.receiptSumLabel5.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabel5, "receiptSumLabel5");
            this.receiptSumLabel5.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.receiptSumLabel5.Name = "receiptSumLabel5";
            this.receiptSumLabel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabel5
            // 
            this.restSumLabel5.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabel5.DecimalPlace = 0;
            this.restSumLabel5.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabel5, "restSumLabel5");
            this.restSumLabel5.IsBlockSum = true;
            this.restSumLabel5.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.restSumLabel5.Name = "restSumLabel5";
            this.restSumLabel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPicture5
            // 
            resources.ApplyResources(this.currencyPicture5, "currencyPicture5");
            this.currencyPicture5.Name = "currencyPicture5";
            this.currencyPicture5.TabStop = false;
            this.currencyPicture5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabel5
            // 
            resources.ApplyResources(this.currencyInfoLabel5, "currencyInfoLabel5");
            this.currencyInfoLabel5.Name = "currencyInfoLabel5";
            this.currencyInfoLabel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPanel6
            // 
            resources.ApplyResources(this.currencyPanel6, "currencyPanel6");
            this.currencyPanel6.Controls.Add(this.virtualKeyboard6);
            this.currencyPanel6.Controls.Add(this.receiptSumLabel6);
            this.currencyPanel6.Controls.Add(this.restSumLabel6);
            this.currencyPanel6.Controls.Add(this.currencyPicture6);
            this.currencyPanel6.Controls.Add(this.currencyInfoLabel6);
            this.currencyPanel6.Name = "currencyPanel6";
            this.currencyPanel6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // virtualKeyboard6
            // 
            this.virtualKeyboard6.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.virtualKeyboard6, "virtualKeyboard6");
            this.virtualKeyboard6.Name = "virtualKeyboard6";
            this.virtualKeyboard6.TabStop = false;
            this.virtualKeyboard6.UseVisualStyleBackColor = true;
            this.virtualKeyboard6.Click += new System.EventHandler(this.virtualKeyboard_Click);
            this.virtualKeyboard6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // receiptSumLabel6
            // 
            this.receiptSumLabel6.BackColor = System.Drawing.Color.White;
            this.receiptSumLabel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptSumLabel6.DecimalPlace = 0;
            this.receiptSumLabel6.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.receiptSumLabel6, "receiptSumLabel6");
            this.receiptSumLabel6.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.receiptSumLabel6.Name = "receiptSumLabel6";
            this.receiptSumLabel6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // restSumLabel6
            // 
            this.restSumLabel6.BackColor = System.Drawing.Color.Transparent;
            this.restSumLabel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.restSumLabel6.DecimalPlace = 0;
            this.restSumLabel6.DecimalValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            resources.ApplyResources(this.restSumLabel6, "restSumLabel6");
            this.restSumLabel6.IsBlockSum = true;
            this.restSumLabel6.MinMoney = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.restSumLabel6.Name = "restSumLabel6";
            this.restSumLabel6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyPicture6
            // 
            resources.ApplyResources(this.currencyPicture6, "currencyPicture6");
            this.currencyPicture6.Name = "currencyPicture6";
            this.currencyPicture6.TabStop = false;
            this.currencyPicture6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // currencyInfoLabel6
            // 
            resources.ApplyResources(this.currencyInfoLabel6, "currencyInfoLabel6");
            this.currencyInfoLabel6.Name = "currencyInfoLabel6";
            this.currencyInfoLabel6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // enterButton
            // 
            resources.ApplyResources(this.enterButton, "enterButton");
            this.enterButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.enterButton.Name = "enterButton";
            this.enterButton.TabStop = false;
            this.enterButton.Click += new System.EventHandler(this.enterButton_Click);
            // 
            // labelToPayment
            // 
            resources.ApplyResources(this.labelToPayment, "labelToPayment");
            this.labelToPayment.Name = "labelToPayment";
            // 
            // EnterMultyCurrencyPaymentForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.enterButton);
            this.Controls.Add(this.currencyPanel6);
            this.Controls.Add(this.currencyPanel5);
            this.Controls.Add(this.currencyPanel4);
            this.Controls.Add(this.currencyPanel3);
            this.Controls.Add(this.currencyPanel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.currencyPanel1);
            this.Controls.Add(this.cancelButton);
            this.Name = "EnterMultyCurrencyPaymentForm";
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.Form_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.Form_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.Form_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.Form_FormDeactivated);
            this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.currencyPanel1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.currencyPanel2, 0);
            this.Controls.SetChildIndex(this.currencyPanel3, 0);
            this.Controls.SetChildIndex(this.currencyPanel4, 0);
            this.Controls.SetChildIndex(this.currencyPanel5, 0);
            this.Controls.SetChildIndex(this.currencyPanel6, 0);
            this.Controls.SetChildIndex(this.enterButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.currencyPanel1.ResumeLayout(false);
            this.currencyPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.currencyPanel2.ResumeLayout(false);
            this.currencyPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture2)).EndInit();
            this.currencyPanel3.ResumeLayout(false);
            this.currencyPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture3)).EndInit();
            this.currencyPanel4.ResumeLayout(false);
            this.currencyPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture4)).EndInit();
            this.currencyPanel5.ResumeLayout(false);
            this.currencyPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture5)).EndInit();
            this.currencyPanel6.ResumeLayout(false);
            this.currencyPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.currencyPicture6)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel9;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cancelButton;
        private System.Windows.Forms.Panel currencyPanel1;
        private System.Windows.Forms.PictureBox currencyPicture1;
        private System.Windows.Forms.Label currencyInfoLabel1;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel1;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard1;
        private System.Windows.Forms.Label labelSum;
        private System.Windows.Forms.Panel currencyPanel2;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard2;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel2;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabel2;
        private System.Windows.Forms.PictureBox currencyPicture2;
        private System.Windows.Forms.Label currencyInfoLabel2;
        private System.Windows.Forms.Panel currencyPanel3;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard3;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel3;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabel3;
        private System.Windows.Forms.PictureBox currencyPicture3;
        private System.Windows.Forms.Label currencyInfoLabel3;
        private System.Windows.Forms.Panel currencyPanel4;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard4;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel4;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabel4;
        private System.Windows.Forms.PictureBox currencyPicture4;
        private System.Windows.Forms.Label currencyInfoLabel4;
        private System.Windows.Forms.Panel currencyPanel5;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard5;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel5;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabel5;
        private System.Windows.Forms.PictureBox currencyPicture5;
        private System.Windows.Forms.Label currencyInfoLabel5;
        private System.Windows.Forms.Panel currencyPanel6;
        protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard6;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel6;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel restSumLabel6;
        private System.Windows.Forms.PictureBox currencyPicture6;
        private System.Windows.Forms.Label currencyInfoLabel6;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton enterButton;
        private System.Windows.Forms.Label labelToPayment;
    }
}
