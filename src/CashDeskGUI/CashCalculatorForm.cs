/*
 * Counts banknotes and coins on a cash-desk dialog and shows the money total for each denomination
 * and overall. The layout has fifteen selectable panels, and each one holds a count label and a
 * total label. The currentPanel field tracks which panel is highlighted. The fast keys, the mouse
 * and the Up/Down/Left/Right links wired in InitializeComponent all move that selection. Keyboard
 * messages from deviceManager go into the selected panel's count, and CalculateSums then rebuilds
 * every total. Init runs each time the form is shown; it registers the keys, selects the first
 * panel and zeroes all values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals.Units;

using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class CashCalculatorForm : DialogBoxBaseForm
	{
		private MoneyLabel sumLabel;
		private Panel panel1;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private Panel panel5;
		private Panel panel6;
		private Panel panel7;
		private SelectingPanel selectingPanel1;
		private Label label3;
		private Label label1;
		private SelectingPanel selectingPanel2;
		private Label label4;
		private Label label5;
		private SelectingPanel selectingPanel3;
		private Label label6;
		private Label label7;
		private SelectingPanel selectingPanel4;
		private Label label8;
		private Label label9;
		private SelectingPanel selectingPanel5;
		private Label label10;
		private Label label11;
		private SelectingPanel selectingPanel6;
		private Label label12;
		private Label label13;
		private SelectingPanel selectingPanel7;
		private Label label14;
		private Label label15;
		private SelectingPanel selectingPanel8;
		private Label label16;
		private Label label17;
		private SelectingPanel selectingPanel9;
		private Label label18;
		private Label label19;
		private SelectingPanel selectingPanel10;
		private Label label20;
		private Label label21;
		private SelectingPanel selectingPanel11;
		private Label label22;
		private Label label23;
		private SelectingPanel selectingPanel12;
		private Label label24;
		private Label label25;
		private SelectingPanel selectingPanel13;
		private Label label26;
		private Label label27;
		private SelectingPanel selectingPanel14;
		private Label label28;
		private Label label29;
		private Label label30;
		private Label label31;
		private MoneyLabel total2;
		private QuantityLabel sum2;
		private MoneyLabel total5;
		private QuantityLabel sum5;
		private MoneyLabel total10;
		private QuantityLabel sum10;
		private MoneyLabel total20;
		private QuantityLabel sum20;
		private MoneyLabel total50;
		private QuantityLabel sum50;
		private MoneyLabel total100;
		private QuantityLabel sum100;
		private MoneyLabel total200;
		private QuantityLabel sum200;
		private MoneyLabel total500;
		private QuantityLabel sum500;
		private MoneyLabel totalM1;
		private QuantityLabel sumM1;
		private MoneyLabel totalM2;
		private QuantityLabel sumM2;
		private MoneyLabel totalM5;
		private QuantityLabel sumM5;
		private MoneyLabel totalM10;
		private QuantityLabel sumM10;
		private MoneyLabel totalM25;
		private QuantityLabel sumM25;
		private MoneyLabel totalM50;
		private QuantityLabel sumM50;
		private FlatButton clearButton;
		private FlatButton escButton;
		private SelectingPanel selectingPanel15;
		private Label label32;
		private QuantityLabel sum1;
		private Label label33;
		private MoneyLabel total1;

		/// <summary>
		/// Protected rather than private, unlike the other controls; its Click opens the virtual
		/// number keyboard.
		/// </summary>
		protected FlatButton virtualKeyboard;
		private Label label2;

		/// <summary>
		/// Panel that receives typed input. It is null until the first Init, and it is always one
		/// of the fifteen selectingPanel fields afterwards.
		/// </summary>
		private SelectingPanel currentPanel;

        /// <summary>
        /// Builds the panel grid. The left column holds selectingPanel1 to 8 and then 15, and the
        /// right column holds 9 to 14. Right-column panels link left to the row beside them, and
        /// left-column rows 6, 7, 8 and 15 all link right to 14. All fifteen panels share the same
        /// two mouse handlers, each count label allows at most 3 characters, and only
        /// selectingPanel1 starts selected.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashCalculatorForm));
            this.label2 = new System.Windows.Forms.Label();
            this.sumLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.selectingPanel15 = new SelectingPanel();
            this.total1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label32 = new System.Windows.Forms.Label();
            this.sum1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label33 = new System.Windows.Forms.Label();
            this.selectingPanel14 = new SelectingPanel();
            this.totalM1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label28 = new System.Windows.Forms.Label();
            this.sumM1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label29 = new System.Windows.Forms.Label();
            this.selectingPanel6 = new SelectingPanel();
            this.total10 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label12 = new System.Windows.Forms.Label();
            this.sum10 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label13 = new System.Windows.Forms.Label();
            this.selectingPanel7 = new SelectingPanel();
            this.total5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label14 = new System.Windows.Forms.Label();
            this.sum5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label15 = new System.Windows.Forms.Label();
            this.selectingPanel8 = new SelectingPanel();
            this.total2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label16 = new System.Windows.Forms.Label();
            this.sum2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label17 = new System.Windows.Forms.Label();
            this.selectingPanel5 = new SelectingPanel();
            this.total20 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label10 = new System.Windows.Forms.Label();
            this.sum20 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label11 = new System.Windows.Forms.Label();
            this.selectingPanel13 = new SelectingPanel();
            this.totalM2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label26 = new System.Windows.Forms.Label();
            this.sumM2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label27 = new System.Windows.Forms.Label();
            this.selectingPanel12 = new SelectingPanel();
            this.totalM5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label24 = new System.Windows.Forms.Label();
            this.sumM5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label25 = new System.Windows.Forms.Label();
            this.selectingPanel4 = new SelectingPanel();
            this.total50 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label8 = new System.Windows.Forms.Label();
            this.sum50 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label9 = new System.Windows.Forms.Label();
            this.selectingPanel3 = new SelectingPanel();
            this.total100 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label6 = new System.Windows.Forms.Label();
            this.sum100 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.selectingPanel11 = new SelectingPanel();
            this.totalM10 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label22 = new System.Windows.Forms.Label();
            this.sumM10 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label23 = new System.Windows.Forms.Label();
            this.selectingPanel10 = new SelectingPanel();
            this.totalM25 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label20 = new System.Windows.Forms.Label();
            this.sumM25 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label21 = new System.Windows.Forms.Label();
            this.selectingPanel2 = new SelectingPanel();
            this.total200 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.sum200 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.selectingPanel1 = new SelectingPanel();
            this.total500 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.sum500 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.selectingPanel9 = new SelectingPanel();
            this.totalM50 = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label18 = new System.Windows.Forms.Label();
            this.sumM50 = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.label19 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label30 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label31 = new System.Windows.Forms.Label();
            this.clearButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.selectingPanel15.SuspendLayout();
            this.selectingPanel14.SuspendLayout();
            this.selectingPanel6.SuspendLayout();
            this.selectingPanel7.SuspendLayout();
            this.selectingPanel8.SuspendLayout();
            this.selectingPanel5.SuspendLayout();
            this.selectingPanel13.SuspendLayout();
            this.selectingPanel12.SuspendLayout();
            this.selectingPanel4.SuspendLayout();
            this.selectingPanel3.SuspendLayout();
            this.selectingPanel11.SuspendLayout();
            this.selectingPanel10.SuspendLayout();
            this.selectingPanel2.SuspendLayout();
            this.selectingPanel1.SuspendLayout();
            this.selectingPanel9.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomBoxPanel
            // 
            this.bottomBoxPanel.AccessibleDescription = null;
            this.bottomBoxPanel.AccessibleName = null;
            resources.ApplyResources(this.bottomBoxPanel, "bottomBoxPanel");
            this.bottomBoxPanel.BackgroundImage = null;
            this.bottomBoxPanel.Font = null;
            // 
            // levelIcon
            // 
            this.levelIcon.AccessibleDescription = null;
            this.levelIcon.AccessibleName = null;
            resources.ApplyResources(this.levelIcon, "levelIcon");
            this.levelIcon.Font = null;
            // 
            // captionLabel
            // 
            this.captionLabel.AccessibleDescription = null;
            this.captionLabel.AccessibleName = null;
            resources.ApplyResources(this.captionLabel, "captionLabel");
            // 
            // formIcon
            // 
            this.formIcon.AccessibleDescription = null;
            this.formIcon.AccessibleName = null;
            resources.ApplyResources(this.formIcon, "formIcon");
            this.formIcon.BackgroundImage = null;
            this.formIcon.Font = null;
            this.formIcon.ImageLocation = null;
            // 
            // captionPanel
            // 
            this.captionPanel.AccessibleDescription = null;
            this.captionPanel.AccessibleName = null;
            resources.ApplyResources(this.captionPanel, "captionPanel");
            this.captionPanel.BackgroundImage = null;
            this.captionPanel.Font = null;
            // 
            // bottomPanel
            // 
            this.bottomPanel.AccessibleDescription = null;
            this.bottomPanel.AccessibleName = null;
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.BackgroundImage = null;
            this.bottomPanel.Font = null;
            // 
            // topButtonPanel
            // 
            this.topButtonPanel.AccessibleDescription = null;
            this.topButtonPanel.AccessibleName = null;
            resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
            this.topButtonPanel.BackgroundImage = null;
            this.topButtonPanel.Font = null;
            // 
            // rightIndentPanel
            // 
            this.rightIndentPanel.AccessibleDescription = null;
            this.rightIndentPanel.AccessibleName = null;
            resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
            this.rightIndentPanel.BackgroundImage = null;
            this.rightIndentPanel.Font = null;
            // 
            // infoPanel
            // 
            this.infoPanel.AccessibleDescription = null;
            this.infoPanel.AccessibleName = null;
            resources.ApplyResources(this.infoPanel, "infoPanel");
            this.infoPanel.BackgroundImage = null;
            this.infoPanel.Controls.Add(this.clearButton);
            this.infoPanel.Controls.Add(this.escButton);
            this.infoPanel.Font = null;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // sumLabel
            // 
            this.sumLabel.AccessibleDescription = null;
            this.sumLabel.AccessibleName = null;
            resources.ApplyResources(this.sumLabel, "sumLabel");
            this.sumLabel.BackColor = System.Drawing.Color.White;
            this.sumLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sumLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("sumLabel.MaxMoneyValue")));
            this.sumLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("sumLabel.MoneyValue")));
            this.sumLabel.Name = "sumLabel";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.virtualKeyboard);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.sumLabel);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // virtualKeyboard
            // 
            this.virtualKeyboard.AccessibleDescription = null;
            this.virtualKeyboard.AccessibleName = null;
            resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
            this.virtualKeyboard.BackgroundImage = null;
            this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.virtualKeyboard.Font = null;
            this.virtualKeyboard.Name = "virtualKeyboard";
            this.virtualKeyboard.TabStop = false;
            this.virtualKeyboard.UseVisualStyleBackColor = true;
            this.virtualKeyboard.Click += new System.EventHandler(this.virtualKeyboard_Click);
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.AccessibleDescription = null;
            this.panel3.AccessibleName = null;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackgroundImage = null;
            this.panel3.Controls.Add(this.selectingPanel15);
            this.panel3.Controls.Add(this.selectingPanel8);
            this.panel3.Controls.Add(this.selectingPanel7);
            this.panel3.Controls.Add(this.selectingPanel6);
            this.panel3.Controls.Add(this.selectingPanel5);
            this.panel3.Controls.Add(this.selectingPanel4);
            this.panel3.Controls.Add(this.selectingPanel3);
            this.panel3.Controls.Add(this.selectingPanel2);
            this.panel3.Controls.Add(this.selectingPanel1);
            this.panel3.Controls.Add(this.panel6);
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            // 
            // selectingPanel15
            // 
            this.selectingPanel15.AccessibleDescription = null;
            this.selectingPanel15.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel15, "selectingPanel15");
            this.selectingPanel15.BackgroundImage = null;
            this.selectingPanel15.Controls.Add(this.total1);
            this.selectingPanel15.Controls.Add(this.label32);
            this.selectingPanel15.Controls.Add(this.sum1);
            this.selectingPanel15.Controls.Add(this.label33);
            this.selectingPanel15.DownPanel = null;
            this.selectingPanel15.Font = null;
            this.selectingPanel15.IsSelect = false;
            this.selectingPanel15.LeftPanel = null;
            this.selectingPanel15.Name = "selectingPanel15";
            this.selectingPanel15.RightPanel = this.selectingPanel14;
            this.selectingPanel15.UpPanel = this.selectingPanel8;
            this.selectingPanel15.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel15.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total1
            // 
            this.total1.AccessibleDescription = null;
            this.total1.AccessibleName = null;
            resources.ApplyResources(this.total1, "total1");
            this.total1.BackColor = System.Drawing.Color.Transparent;
            this.total1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total1.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total1.MaxMoneyValue")));
            this.total1.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total1.MoneyValue")));
            this.total1.Name = "total1";
            // 
            // label32
            // 
            this.label32.AccessibleDescription = null;
            this.label32.AccessibleName = null;
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // sum1
            // 
            this.sum1.AccessibleDescription = null;
            this.sum1.AccessibleName = null;
            resources.ApplyResources(this.sum1, "sum1");
            this.sum1.BackColor = System.Drawing.Color.White;
            this.sum1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum1.MaxLength = ((uint)(3u));
            this.sum1.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum1.MaxQuantity")));
            this.sum1.Name = "sum1";
            this.sum1.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum1.QuantityValue")));
            // 
            // label33
            // 
            this.label33.AccessibleDescription = null;
            this.label33.AccessibleName = null;
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // selectingPanel14
            // 
            this.selectingPanel14.AccessibleDescription = null;
            this.selectingPanel14.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel14, "selectingPanel14");
            this.selectingPanel14.BackgroundImage = null;
            this.selectingPanel14.Controls.Add(this.totalM1);
            this.selectingPanel14.Controls.Add(this.label28);
            this.selectingPanel14.Controls.Add(this.sumM1);
            this.selectingPanel14.Controls.Add(this.label29);
            this.selectingPanel14.DownPanel = null;
            this.selectingPanel14.Font = null;
            this.selectingPanel14.IsSelect = false;
            this.selectingPanel14.LeftPanel = this.selectingPanel6;
            this.selectingPanel14.Name = "selectingPanel14";
            this.selectingPanel14.RightPanel = null;
            this.selectingPanel14.UpPanel = this.selectingPanel13;
            this.selectingPanel14.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel14.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // totalM1
            // 
            this.totalM1.AccessibleDescription = null;
            this.totalM1.AccessibleName = null;
            resources.ApplyResources(this.totalM1, "totalM1");
            this.totalM1.BackColor = System.Drawing.Color.Transparent;
            this.totalM1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalM1.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM1.MaxMoneyValue")));
            this.totalM1.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM1.MoneyValue")));
            this.totalM1.Name = "totalM1";
            // 
            // label28
            // 
            this.label28.AccessibleDescription = null;
            this.label28.AccessibleName = null;
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // sumM1
            // 
            this.sumM1.AccessibleDescription = null;
            this.sumM1.AccessibleName = null;
            resources.ApplyResources(this.sumM1, "sumM1");
            this.sumM1.BackColor = System.Drawing.Color.White;
            this.sumM1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sumM1.MaxLength = ((uint)(3u));
            this.sumM1.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM1.MaxQuantity")));
            this.sumM1.Name = "sumM1";
            this.sumM1.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM1.QuantityValue")));
            // 
            // label29
            // 
            this.label29.AccessibleDescription = null;
            this.label29.AccessibleName = null;
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // selectingPanel6
            // 
            this.selectingPanel6.AccessibleDescription = null;
            this.selectingPanel6.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel6, "selectingPanel6");
            this.selectingPanel6.BackgroundImage = null;
            this.selectingPanel6.Controls.Add(this.total10);
            this.selectingPanel6.Controls.Add(this.label12);
            this.selectingPanel6.Controls.Add(this.sum10);
            this.selectingPanel6.Controls.Add(this.label13);
            this.selectingPanel6.DownPanel = this.selectingPanel7;
            this.selectingPanel6.Font = null;
            this.selectingPanel6.IsSelect = false;
            this.selectingPanel6.LeftPanel = null;
            this.selectingPanel6.Name = "selectingPanel6";
            this.selectingPanel6.RightPanel = this.selectingPanel14;
            this.selectingPanel6.UpPanel = this.selectingPanel5;
            this.selectingPanel6.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel6.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total10
            // 
            this.total10.AccessibleDescription = null;
            this.total10.AccessibleName = null;
            resources.ApplyResources(this.total10, "total10");
            this.total10.BackColor = System.Drawing.Color.Transparent;
            this.total10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total10.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total10.MaxMoneyValue")));
            this.total10.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total10.MoneyValue")));
            this.total10.Name = "total10";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // sum10
            // 
            this.sum10.AccessibleDescription = null;
            this.sum10.AccessibleName = null;
            resources.ApplyResources(this.sum10, "sum10");
            this.sum10.BackColor = System.Drawing.Color.White;
            this.sum10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum10.MaxLength = ((uint)(3u));
            this.sum10.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum10.MaxQuantity")));
            this.sum10.Name = "sum10";
            this.sum10.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum10.QuantityValue")));
            // 
            // label13
            // 
            this.label13.AccessibleDescription = null;
            this.label13.AccessibleName = null;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // selectingPanel7
            // 
            this.selectingPanel7.AccessibleDescription = null;
            this.selectingPanel7.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel7, "selectingPanel7");
            this.selectingPanel7.BackgroundImage = null;
            this.selectingPanel7.Controls.Add(this.total5);
            this.selectingPanel7.Controls.Add(this.label14);
            this.selectingPanel7.Controls.Add(this.sum5);
            this.selectingPanel7.Controls.Add(this.label15);
            this.selectingPanel7.DownPanel = this.selectingPanel8;
            this.selectingPanel7.Font = null;
            this.selectingPanel7.IsSelect = false;
            this.selectingPanel7.LeftPanel = null;
            this.selectingPanel7.Name = "selectingPanel7";
            this.selectingPanel7.RightPanel = this.selectingPanel14;
            this.selectingPanel7.UpPanel = this.selectingPanel6;
            this.selectingPanel7.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel7.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total5
            // 
            this.total5.AccessibleDescription = null;
            this.total5.AccessibleName = null;
            resources.ApplyResources(this.total5, "total5");
            this.total5.BackColor = System.Drawing.Color.Transparent;
            this.total5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total5.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total5.MaxMoneyValue")));
            this.total5.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total5.MoneyValue")));
            this.total5.Name = "total5";
            // 
            // label14
            // 
            this.label14.AccessibleDescription = null;
            this.label14.AccessibleName = null;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // sum5
            // 
            this.sum5.AccessibleDescription = null;
            this.sum5.AccessibleName = null;
            resources.ApplyResources(this.sum5, "sum5");
            this.sum5.BackColor = System.Drawing.Color.White;
            this.sum5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum5.MaxLength = ((uint)(3u));
            this.sum5.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum5.MaxQuantity")));
            this.sum5.Name = "sum5";
            this.sum5.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum5.QuantityValue")));
            // 
            // label15
            // 
            this.label15.AccessibleDescription = null;
            this.label15.AccessibleName = null;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // selectingPanel8
            // 
            this.selectingPanel8.AccessibleDescription = null;
            this.selectingPanel8.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel8, "selectingPanel8");
            this.selectingPanel8.BackgroundImage = null;
            this.selectingPanel8.Controls.Add(this.total2);
            this.selectingPanel8.Controls.Add(this.label16);
            this.selectingPanel8.Controls.Add(this.sum2);
            this.selectingPanel8.Controls.Add(this.label17);
            this.selectingPanel8.DownPanel = this.selectingPanel15;
            this.selectingPanel8.Font = null;
            this.selectingPanel8.IsSelect = false;
            this.selectingPanel8.LeftPanel = null;
            this.selectingPanel8.Name = "selectingPanel8";
            this.selectingPanel8.RightPanel = this.selectingPanel14;
            this.selectingPanel8.UpPanel = this.selectingPanel7;
            this.selectingPanel8.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel8.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total2
            // 
            this.total2.AccessibleDescription = null;
            this.total2.AccessibleName = null;
            resources.ApplyResources(this.total2, "total2");
            this.total2.BackColor = System.Drawing.Color.Transparent;
            this.total2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total2.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total2.MaxMoneyValue")));
            this.total2.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total2.MoneyValue")));
            this.total2.Name = "total2";
            // 
            // label16
            // 
            this.label16.AccessibleDescription = null;
            this.label16.AccessibleName = null;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // sum2
            // 
            this.sum2.AccessibleDescription = null;
            this.sum2.AccessibleName = null;
            resources.ApplyResources(this.sum2, "sum2");
            this.sum2.BackColor = System.Drawing.Color.White;
            this.sum2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum2.MaxLength = ((uint)(3u));
            this.sum2.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum2.MaxQuantity")));
            this.sum2.Name = "sum2";
            this.sum2.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum2.QuantityValue")));
            // 
            // label17
            // 
            this.label17.AccessibleDescription = null;
            this.label17.AccessibleName = null;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // selectingPanel5
            // 
            this.selectingPanel5.AccessibleDescription = null;
            this.selectingPanel5.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel5, "selectingPanel5");
            this.selectingPanel5.BackgroundImage = null;
            this.selectingPanel5.Controls.Add(this.total20);
            this.selectingPanel5.Controls.Add(this.label10);
            this.selectingPanel5.Controls.Add(this.sum20);
            this.selectingPanel5.Controls.Add(this.label11);
            this.selectingPanel5.DownPanel = this.selectingPanel6;
            this.selectingPanel5.Font = null;
            this.selectingPanel5.IsSelect = false;
            this.selectingPanel5.LeftPanel = null;
            this.selectingPanel5.Name = "selectingPanel5";
            this.selectingPanel5.RightPanel = this.selectingPanel13;
            this.selectingPanel5.UpPanel = this.selectingPanel4;
            this.selectingPanel5.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel5.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total20
            // 
            this.total20.AccessibleDescription = null;
            this.total20.AccessibleName = null;
            resources.ApplyResources(this.total20, "total20");
            this.total20.BackColor = System.Drawing.Color.Transparent;
            this.total20.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total20.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total20.MaxMoneyValue")));
            this.total20.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total20.MoneyValue")));
            this.total20.Name = "total20";
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // sum20
            // 
            this.sum20.AccessibleDescription = null;
            this.sum20.AccessibleName = null;
            resources.ApplyResources(this.sum20, "sum20");
            this.sum20.BackColor = System.Drawing.Color.White;
            this.sum20.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum20.MaxLength = ((uint)(3u));
            this.sum20.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum20.MaxQuantity")));
            this.sum20.Name = "sum20";
            this.sum20.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum20.QuantityValue")));
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // selectingPanel13
            // 
            this.selectingPanel13.AccessibleDescription = null;
            this.selectingPanel13.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel13, "selectingPanel13");
            this.selectingPanel13.BackgroundImage = null;
            this.selectingPanel13.Controls.Add(this.totalM2);
            this.selectingPanel13.Controls.Add(this.label26);
            this.selectingPanel13.Controls.Add(this.sumM2);
            this.selectingPanel13.Controls.Add(this.label27);
            this.selectingPanel13.DownPanel = this.selectingPanel14;
            this.selectingPanel13.Font = null;
            this.selectingPanel13.IsSelect = false;
            this.selectingPanel13.LeftPanel = this.selectingPanel5;
            this.selectingPanel13.Name = "selectingPanel13";
            this.selectingPanel13.RightPanel = null;
            this.selectingPanel13.UpPanel = this.selectingPanel12;
            this.selectingPanel13.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel13.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // totalM2
            // 
            this.totalM2.AccessibleDescription = null;
            this.totalM2.AccessibleName = null;
            resources.ApplyResources(this.totalM2, "totalM2");
            this.totalM2.BackColor = System.Drawing.Color.Transparent;
            this.totalM2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalM2.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM2.MaxMoneyValue")));
            this.totalM2.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM2.MoneyValue")));
            this.totalM2.Name = "totalM2";
            // 
            // label26
            // 
            this.label26.AccessibleDescription = null;
            this.label26.AccessibleName = null;
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // sumM2
            // 
            this.sumM2.AccessibleDescription = null;
            this.sumM2.AccessibleName = null;
            resources.ApplyResources(this.sumM2, "sumM2");
            this.sumM2.BackColor = System.Drawing.Color.White;
            this.sumM2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sumM2.MaxLength = ((uint)(3u));
            this.sumM2.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM2.MaxQuantity")));
            this.sumM2.Name = "sumM2";
            this.sumM2.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM2.QuantityValue")));
            // 
            // label27
            // 
            this.label27.AccessibleDescription = null;
            this.label27.AccessibleName = null;
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // selectingPanel12
            // 
            this.selectingPanel12.AccessibleDescription = null;
            this.selectingPanel12.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel12, "selectingPanel12");
            this.selectingPanel12.BackgroundImage = null;
            this.selectingPanel12.Controls.Add(this.totalM5);
            this.selectingPanel12.Controls.Add(this.label24);
            this.selectingPanel12.Controls.Add(this.sumM5);
            this.selectingPanel12.Controls.Add(this.label25);
            this.selectingPanel12.DownPanel = this.selectingPanel13;
            this.selectingPanel12.Font = null;
            this.selectingPanel12.IsSelect = false;
            this.selectingPanel12.LeftPanel = this.selectingPanel4;
            this.selectingPanel12.Name = "selectingPanel12";
            this.selectingPanel12.RightPanel = null;
            this.selectingPanel12.UpPanel = this.selectingPanel11;
            this.selectingPanel12.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel12.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // totalM5
            // 
            this.totalM5.AccessibleDescription = null;
            this.totalM5.AccessibleName = null;
            resources.ApplyResources(this.totalM5, "totalM5");
            this.totalM5.BackColor = System.Drawing.Color.Transparent;
            this.totalM5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalM5.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM5.MaxMoneyValue")));
            this.totalM5.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM5.MoneyValue")));
            this.totalM5.Name = "totalM5";
            // 
            // label24
            // 
            this.label24.AccessibleDescription = null;
            this.label24.AccessibleName = null;
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // sumM5
            // 
            this.sumM5.AccessibleDescription = null;
            this.sumM5.AccessibleName = null;
            resources.ApplyResources(this.sumM5, "sumM5");
            this.sumM5.BackColor = System.Drawing.Color.White;
            this.sumM5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sumM5.MaxLength = ((uint)(3u));
            this.sumM5.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM5.MaxQuantity")));
            this.sumM5.Name = "sumM5";
            this.sumM5.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM5.QuantityValue")));
            // 
            // label25
            // 
            this.label25.AccessibleDescription = null;
            this.label25.AccessibleName = null;
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // selectingPanel4
            // 
            this.selectingPanel4.AccessibleDescription = null;
            this.selectingPanel4.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel4, "selectingPanel4");
            this.selectingPanel4.BackgroundImage = null;
            this.selectingPanel4.Controls.Add(this.total50);
            this.selectingPanel4.Controls.Add(this.label8);
            this.selectingPanel4.Controls.Add(this.sum50);
            this.selectingPanel4.Controls.Add(this.label9);
            this.selectingPanel4.DownPanel = this.selectingPanel5;
            this.selectingPanel4.Font = null;
            this.selectingPanel4.IsSelect = false;
            this.selectingPanel4.LeftPanel = null;
            this.selectingPanel4.Name = "selectingPanel4";
            this.selectingPanel4.RightPanel = this.selectingPanel12;
            this.selectingPanel4.UpPanel = this.selectingPanel3;
            this.selectingPanel4.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel4.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total50
            // 
            this.total50.AccessibleDescription = null;
            this.total50.AccessibleName = null;
            resources.ApplyResources(this.total50, "total50");
            this.total50.BackColor = System.Drawing.Color.Transparent;
            this.total50.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total50.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total50.MaxMoneyValue")));
            this.total50.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total50.MoneyValue")));
            this.total50.Name = "total50";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // sum50
            // 
            this.sum50.AccessibleDescription = null;
            this.sum50.AccessibleName = null;
            resources.ApplyResources(this.sum50, "sum50");
            this.sum50.BackColor = System.Drawing.Color.White;
            this.sum50.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum50.MaxLength = ((uint)(3u));
            this.sum50.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum50.MaxQuantity")));
            this.sum50.Name = "sum50";
            this.sum50.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum50.QuantityValue")));
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // selectingPanel3
            // 
            this.selectingPanel3.AccessibleDescription = null;
            this.selectingPanel3.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel3, "selectingPanel3");
            this.selectingPanel3.BackgroundImage = null;
            this.selectingPanel3.Controls.Add(this.total100);
            this.selectingPanel3.Controls.Add(this.label6);
            this.selectingPanel3.Controls.Add(this.sum100);
            this.selectingPanel3.Controls.Add(this.label7);
            this.selectingPanel3.DownPanel = this.selectingPanel4;
            this.selectingPanel3.Font = null;
            this.selectingPanel3.IsSelect = false;
            this.selectingPanel3.LeftPanel = null;
            this.selectingPanel3.Name = "selectingPanel3";
            this.selectingPanel3.RightPanel = this.selectingPanel11;
            this.selectingPanel3.UpPanel = this.selectingPanel2;
            this.selectingPanel3.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel3.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total100
            // 
            this.total100.AccessibleDescription = null;
            this.total100.AccessibleName = null;
            resources.ApplyResources(this.total100, "total100");
            this.total100.BackColor = System.Drawing.Color.Transparent;
            this.total100.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total100.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total100.MaxMoneyValue")));
            this.total100.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total100.MoneyValue")));
            this.total100.Name = "total100";
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // sum100
            // 
            this.sum100.AccessibleDescription = null;
            this.sum100.AccessibleName = null;
            resources.ApplyResources(this.sum100, "sum100");
            this.sum100.BackColor = System.Drawing.Color.White;
            this.sum100.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum100.MaxLength = ((uint)(3u));
            this.sum100.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum100.MaxQuantity")));
            this.sum100.Name = "sum100";
            this.sum100.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum100.QuantityValue")));
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // selectingPanel11
            // 
            this.selectingPanel11.AccessibleDescription = null;
            this.selectingPanel11.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel11, "selectingPanel11");
            this.selectingPanel11.BackgroundImage = null;
            this.selectingPanel11.Controls.Add(this.totalM10);
            this.selectingPanel11.Controls.Add(this.label22);
            this.selectingPanel11.Controls.Add(this.sumM10);
            this.selectingPanel11.Controls.Add(this.label23);
            this.selectingPanel11.DownPanel = this.selectingPanel12;
            this.selectingPanel11.Font = null;
            this.selectingPanel11.IsSelect = false;
            this.selectingPanel11.LeftPanel = this.selectingPanel3;
            this.selectingPanel11.Name = "selectingPanel11";
            this.selectingPanel11.RightPanel = null;
            this.selectingPanel11.UpPanel = this.selectingPanel10;
            this.selectingPanel11.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel11.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // totalM10
            // 
            this.totalM10.AccessibleDescription = null;
            this.totalM10.AccessibleName = null;
            resources.ApplyResources(this.totalM10, "totalM10");
            this.totalM10.BackColor = System.Drawing.Color.Transparent;
            this.totalM10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalM10.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM10.MaxMoneyValue")));
            this.totalM10.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM10.MoneyValue")));
            this.totalM10.Name = "totalM10";
            // 
            // label22
            // 
            this.label22.AccessibleDescription = null;
            this.label22.AccessibleName = null;
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // sumM10
            // 
            this.sumM10.AccessibleDescription = null;
            this.sumM10.AccessibleName = null;
            resources.ApplyResources(this.sumM10, "sumM10");
            this.sumM10.BackColor = System.Drawing.Color.White;
            this.sumM10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sumM10.MaxLength = ((uint)(3u));
            this.sumM10.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM10.MaxQuantity")));
            this.sumM10.Name = "sumM10";
            this.sumM10.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM10.QuantityValue")));
            // 
            // label23
            // 
            this.label23.AccessibleDescription = null;
            this.label23.AccessibleName = null;
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // selectingPanel10
            // 
            this.selectingPanel10.AccessibleDescription = null;
            this.selectingPanel10.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel10, "selectingPanel10");
            this.selectingPanel10.BackgroundImage = null;
            this.selectingPanel10.Controls.Add(this.totalM25);
            this.selectingPanel10.Controls.Add(this.label20);
            this.selectingPanel10.Controls.Add(this.sumM25);
            this.selectingPanel10.Controls.Add(this.label21);
            this.selectingPanel10.DownPanel = this.selectingPanel11;
            this.selectingPanel10.Font = null;
            this.selectingPanel10.IsSelect = false;
            this.selectingPanel10.LeftPanel = this.selectingPanel2;
            this.selectingPanel10.Name = "selectingPanel10";
            this.selectingPanel10.RightPanel = null;
            this.selectingPanel10.UpPanel = this.selectingPanel9;
            this.selectingPanel10.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel10.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // totalM25
            // 
            this.totalM25.AccessibleDescription = null;
            this.totalM25.AccessibleName = null;
            resources.ApplyResources(this.totalM25, "totalM25");
            this.totalM25.BackColor = System.Drawing.Color.Transparent;
            this.totalM25.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalM25.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM25.MaxMoneyValue")));
            this.totalM25.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM25.MoneyValue")));
            this.totalM25.Name = "totalM25";
            // 
            // label20
            // 
            this.label20.AccessibleDescription = null;
            this.label20.AccessibleName = null;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // sumM25
            // 
            this.sumM25.AccessibleDescription = null;
            this.sumM25.AccessibleName = null;
            resources.ApplyResources(this.sumM25, "sumM25");
            this.sumM25.BackColor = System.Drawing.Color.White;
            this.sumM25.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sumM25.MaxLength = ((uint)(3u));
            this.sumM25.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM25.MaxQuantity")));
            this.sumM25.Name = "sumM25";
            this.sumM25.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM25.QuantityValue")));
            // 
            // label21
            // 
            this.label21.AccessibleDescription = null;
            this.label21.AccessibleName = null;
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // selectingPanel2
            // 
            this.selectingPanel2.AccessibleDescription = null;
            this.selectingPanel2.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel2, "selectingPanel2");
            this.selectingPanel2.BackgroundImage = null;
            this.selectingPanel2.Controls.Add(this.total200);
            this.selectingPanel2.Controls.Add(this.label4);
            this.selectingPanel2.Controls.Add(this.sum200);
            this.selectingPanel2.Controls.Add(this.label5);
            this.selectingPanel2.DownPanel = this.selectingPanel3;
            this.selectingPanel2.Font = null;
            this.selectingPanel2.IsSelect = false;
            this.selectingPanel2.LeftPanel = null;
            this.selectingPanel2.Name = "selectingPanel2";
            this.selectingPanel2.RightPanel = this.selectingPanel10;
            this.selectingPanel2.UpPanel = this.selectingPanel1;
            this.selectingPanel2.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel2.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total200
            // 
            this.total200.AccessibleDescription = null;
            this.total200.AccessibleName = null;
            resources.ApplyResources(this.total200, "total200");
            this.total200.BackColor = System.Drawing.Color.Transparent;
            this.total200.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total200.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total200.MaxMoneyValue")));
            this.total200.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total200.MoneyValue")));
            this.total200.Name = "total200";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // sum200
            // 
            this.sum200.AccessibleDescription = null;
            this.sum200.AccessibleName = null;
            resources.ApplyResources(this.sum200, "sum200");
            this.sum200.BackColor = System.Drawing.Color.White;
            this.sum200.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum200.MaxLength = ((uint)(3u));
            this.sum200.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum200.MaxQuantity")));
            this.sum200.Name = "sum200";
            this.sum200.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum200.QuantityValue")));
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // selectingPanel1
            // 
            this.selectingPanel1.AccessibleDescription = null;
            this.selectingPanel1.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel1, "selectingPanel1");
            this.selectingPanel1.BackgroundImage = null;
            this.selectingPanel1.Controls.Add(this.total500);
            this.selectingPanel1.Controls.Add(this.label3);
            this.selectingPanel1.Controls.Add(this.sum500);
            this.selectingPanel1.Controls.Add(this.label1);
            this.selectingPanel1.DownPanel = this.selectingPanel2;
            this.selectingPanel1.Font = null;
            this.selectingPanel1.IsSelect = true;
            this.selectingPanel1.LeftPanel = null;
            this.selectingPanel1.Name = "selectingPanel1";
            this.selectingPanel1.RightPanel = this.selectingPanel9;
            this.selectingPanel1.UpPanel = null;
            this.selectingPanel1.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel1.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // total500
            // 
            this.total500.AccessibleDescription = null;
            this.total500.AccessibleName = null;
            resources.ApplyResources(this.total500, "total500");
            this.total500.BackColor = System.Drawing.Color.Transparent;
            this.total500.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.total500.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total500.MaxMoneyValue")));
            this.total500.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("total500.MoneyValue")));
            this.total500.Name = "total500";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // sum500
            // 
            this.sum500.AccessibleDescription = null;
            this.sum500.AccessibleName = null;
            resources.ApplyResources(this.sum500, "sum500");
            this.sum500.BackColor = System.Drawing.Color.White;
            this.sum500.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sum500.MaxLength = ((uint)(3u));
            this.sum500.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum500.MaxQuantity")));
            this.sum500.Name = "sum500";
            this.sum500.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sum500.QuantityValue")));
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // selectingPanel9
            // 
            this.selectingPanel9.AccessibleDescription = null;
            this.selectingPanel9.AccessibleName = null;
            resources.ApplyResources(this.selectingPanel9, "selectingPanel9");
            this.selectingPanel9.BackgroundImage = null;
            this.selectingPanel9.Controls.Add(this.totalM50);
            this.selectingPanel9.Controls.Add(this.label18);
            this.selectingPanel9.Controls.Add(this.sumM50);
            this.selectingPanel9.Controls.Add(this.label19);
            this.selectingPanel9.DownPanel = this.selectingPanel10;
            this.selectingPanel9.Font = null;
            this.selectingPanel9.IsSelect = false;
            this.selectingPanel9.LeftPanel = this.selectingPanel1;
            this.selectingPanel9.Name = "selectingPanel9";
            this.selectingPanel9.RightPanel = null;
            this.selectingPanel9.UpPanel = null;
            this.selectingPanel9.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.selectingPanel1_SelectPanelMouseDown);
            this.selectingPanel9.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.selectingPanel1_SelectPanelDoubleClick);
            // 
            // totalM50
            // 
            this.totalM50.AccessibleDescription = null;
            this.totalM50.AccessibleName = null;
            resources.ApplyResources(this.totalM50, "totalM50");
            this.totalM50.BackColor = System.Drawing.Color.Transparent;
            this.totalM50.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalM50.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM50.MaxMoneyValue")));
            this.totalM50.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("totalM50.MoneyValue")));
            this.totalM50.Name = "totalM50";
            // 
            // label18
            // 
            this.label18.AccessibleDescription = null;
            this.label18.AccessibleName = null;
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // sumM50
            // 
            this.sumM50.AccessibleDescription = null;
            this.sumM50.AccessibleName = null;
            resources.ApplyResources(this.sumM50, "sumM50");
            this.sumM50.BackColor = System.Drawing.Color.White;
            this.sumM50.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sumM50.MaxLength = ((uint)(3u));
            this.sumM50.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM50.MaxQuantity")));
            this.sumM50.Name = "sumM50";
            this.sumM50.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("sumM50.QuantityValue")));
            // 
            // label19
            // 
            this.label19.AccessibleDescription = null;
            this.label19.AccessibleName = null;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // panel6
            // 
            this.panel6.AccessibleDescription = null;
            this.panel6.AccessibleName = null;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.BackgroundImage = null;
            this.panel6.Controls.Add(this.label30);
            this.panel6.Font = null;
            this.panel6.Name = "panel6";
            // 
            // label30
            // 
            this.label30.AccessibleDescription = null;
            this.label30.AccessibleName = null;
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // panel4
            // 
            this.panel4.AccessibleDescription = null;
            this.panel4.AccessibleName = null;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackgroundImage = null;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Font = null;
            this.panel4.Name = "panel4";
            // 
            // panel5
            // 
            this.panel5.AccessibleDescription = null;
            this.panel5.AccessibleName = null;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.BackgroundImage = null;
            this.panel5.Controls.Add(this.selectingPanel14);
            this.panel5.Controls.Add(this.selectingPanel13);
            this.panel5.Controls.Add(this.selectingPanel12);
            this.panel5.Controls.Add(this.selectingPanel11);
            this.panel5.Controls.Add(this.selectingPanel10);
            this.panel5.Controls.Add(this.selectingPanel9);
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Font = null;
            this.panel5.Name = "panel5";
            // 
            // panel7
            // 
            this.panel7.AccessibleDescription = null;
            this.panel7.AccessibleName = null;
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.BackgroundImage = null;
            this.panel7.Controls.Add(this.label31);
            this.panel7.Font = null;
            this.panel7.Name = "panel7";
            // 
            // label31
            // 
            this.label31.AccessibleDescription = null;
            this.label31.AccessibleName = null;
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // clearButton
            // 
            this.clearButton.AccessibleDescription = null;
            this.clearButton.AccessibleName = null;
            resources.ApplyResources(this.clearButton, "clearButton");
            this.clearButton.BackgroundImage = null;
            this.clearButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.clearButton.Name = "clearButton";
            this.clearButton.TabStop = false;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // escButton
            // 
            this.escButton.AccessibleDescription = null;
            this.escButton.AccessibleName = null;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.BackgroundImage = null;
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // CashCalculatorForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = null;
            this.Icon = null;
            this.Name = "CashCalculatorForm";
            this.FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(this.CashCalculatorForm_FormDeactivated);
            this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.CashCalculatorForm_FastKeyPressed);
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.CashCalculatorForm_ChildShowed);
            this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.CashCalculatorForm_FormActivated);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.Controls.SetChildIndex(this.panel3, 0);
            this.Controls.SetChildIndex(this.panel4, 0);
            this.Controls.SetChildIndex(this.panel5, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.selectingPanel15.ResumeLayout(false);
            this.selectingPanel14.ResumeLayout(false);
            this.selectingPanel6.ResumeLayout(false);
            this.selectingPanel7.ResumeLayout(false);
            this.selectingPanel8.ResumeLayout(false);
            this.selectingPanel5.ResumeLayout(false);
            this.selectingPanel13.ResumeLayout(false);
            this.selectingPanel12.ResumeLayout(false);
            this.selectingPanel4.ResumeLayout(false);
            this.selectingPanel3.ResumeLayout(false);
            this.selectingPanel11.ResumeLayout(false);
            this.selectingPanel10.ResumeLayout(false);
            this.selectingPanel2.ResumeLayout(false);
            this.selectingPanel1.ResumeLayout(false);
            this.selectingPanel9.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Does no state reset; counts and selection are reset by Init when the child form is
        /// shown.
        /// </summary>
        public CashCalculatorForm()
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            

		}



		#region Перемещение по панелям клавиатуры
		/// <summary>
		/// Добавление кнопок из устройств 
		/// </summary>
		private void Init ()
		{
			// The four navigation keys are registered without buttons, while clear and cancel are
			// bound to clearButton and escButton. RegisterFastKeys is called after all six so that
			// they take effect together.
			InitFastButton (FastKeys.CashCalculatorUp, false);
			InitFastButton (FastKeys.CashCalculatorDown, false);
			InitFastButton (FastKeys.CashCalculatorLeft, false);
			InitFastButton (FastKeys.CashCalculatorRight, false);
			InitFastButton (clearButton, FastKeys.CashCalculatorClear, false, false, true, true);
			InitFastButton (escButton, FastKeys.CashCalculatorCancel, false, false, true, true);
			

			RegisterFastKeys ();
		
			// Clears the highlight left from a previous showing, so only one panel appears
			// selected after reopening.
			if (currentPanel != null)
			{
				currentPanel.IsSelect = false;
			}
			currentPanel = selectingPanel1;
			currentPanel.IsSelect = true;

			// Each showing starts from zero counts, so counts entered before a cancel do not
			// survive into the next opening.
			sum1.QuantityValue = new Quantity(0);
			sum2.QuantityValue = new Quantity(0);
			sum5.QuantityValue = new Quantity(0);
			sum10.QuantityValue = new Quantity(0);
			sum20.QuantityValue = new Quantity(0);
			sum50.QuantityValue = new Quantity(0);
			sum100.QuantityValue = new Quantity(0);
			sum200.QuantityValue = new Quantity(0);
			sum500.QuantityValue = new Quantity(0);
			sumM1.QuantityValue = new Quantity(0);
			sumM2.QuantityValue = new Quantity(0);
			sumM5.QuantityValue = new Quantity(0);
			sumM10.QuantityValue = new Quantity(0);
			sumM25.QuantityValue = new Quantity(0);
			sumM50.QuantityValue = new Quantity(0);

			// Removes the borders that the designer gives the total labels, so only the count
			// labels look like input fields.
			total1.BorderStyle = BorderStyle.None;
			total2.BorderStyle = BorderStyle.None;
			total5.BorderStyle = BorderStyle.None;
			total10.BorderStyle = BorderStyle.None;
			total20.BorderStyle = BorderStyle.None;
			total50.BorderStyle = BorderStyle.None;
			total100.BorderStyle = BorderStyle.None;
			total200.BorderStyle = BorderStyle.None;
			total500.BorderStyle = BorderStyle.None;
			totalM1.BorderStyle = BorderStyle.None;
			totalM2.BorderStyle = BorderStyle.None;
			totalM5.BorderStyle = BorderStyle.None;
			totalM10.BorderStyle = BorderStyle.None;
			totalM25.BorderStyle = BorderStyle.None;
			totalM50.BorderStyle = BorderStyle.None;

			// Totals are zeroed directly instead of through CalculateSums; with every count at
			// zero the result is the same.
			total1.MoneyValue = new Money(0);
			total2.MoneyValue = new Money(0);
			total5.MoneyValue = new Money(0);
			total10.MoneyValue = new Money(0);
			total20.MoneyValue = new Money(0);
			total50.MoneyValue = new Money(0);
			total100.MoneyValue = new Money(0);
			total200.MoneyValue = new Money(0);
			total500.MoneyValue = new Money(0);
			totalM1.MoneyValue = new Money(0);
			totalM2.MoneyValue = new Money(0);
			totalM5.MoneyValue = new Money(0);
			totalM10.MoneyValue = new Money(0);
			totalM25.MoneyValue = new Money(0);
			totalM50.MoneyValue = new Money(0);
			sumLabel.MoneyValue = new Money(0);
			
		}

	
		//функциии для переходов
		private void CashCalculatorUp()
		{
			// The target is highlighted before the old panel is cleared. At a grid edge the link
			// is null, so nothing changes. Links are not symmetric: Right from selectingPanel8
			// reaches 14, but Left from 14 returns to 6.
			if (currentPanel != null && currentPanel.UpPanel != null)
			{
				currentPanel.UpPanel.IsSelect = true;
				currentPanel.IsSelect = false;
				currentPanel = currentPanel.UpPanel;
			}	
		}
		private void CashCalculatorDown()
		{
			if (currentPanel != null && currentPanel.DownPanel != null)
			{
				currentPanel.DownPanel.IsSelect = true;
				currentPanel.IsSelect = false;
				currentPanel = currentPanel.DownPanel;
			}	
		}
		private void CashCalculatorLeft()
		{
			if (currentPanel != null && currentPanel.LeftPanel != null)
			{
				currentPanel.LeftPanel.IsSelect = true;
				currentPanel.IsSelect = false;
				currentPanel = currentPanel.LeftPanel;
			}	
		}
		private void CashCalculatorRight()
		{
			if (currentPanel != null && currentPanel.RightPanel != null)
			{
				currentPanel.RightPanel.IsSelect = true;
				currentPanel.IsSelect = false;
				currentPanel = currentPanel.RightPanel;
			}
		}
		private void CashCalculatorCancel()
		{		
			// Hides the form without touching the counts; they are reset on the next show by Init.
			ChildHide ();
		}
		/// <summary>
		/// Очищение служебной информации
		/// </summary>
		private void CashCalculatorClear()
		{
			//Сообщение
			MessageForm messageForm = new MessageForm();
			// The dialog is closed as soon as the answer is read. Declining leaves all counts and
			// totals untouched.
			bool isCommitQuestion = messageForm.ShowQuestion (GetString (42));
			messageForm.Close ();

			if (!isCommitQuestion)
			{
				return;
			}

			sum1.QuantityValue = new Quantity(0);
			sum2.QuantityValue = new Quantity(0);
			sum5.QuantityValue = new Quantity(0);
			sum10.QuantityValue = new Quantity(0);
			sum20.QuantityValue = new Quantity(0);
			sum50.QuantityValue = new Quantity(0);
			sum100.QuantityValue = new Quantity(0);
			sum200.QuantityValue = new Quantity(0);
			sum500.QuantityValue = new Quantity(0);
			sumM1.QuantityValue = new Quantity(0);
			sumM2.QuantityValue = new Quantity(0);
			sumM5.QuantityValue = new Quantity(0);
			sumM10.QuantityValue = new Quantity(0);
			sumM25.QuantityValue = new Quantity(0);
			sumM50.QuantityValue = new Quantity(0);

			// Recomputes instead of zeroing the totals by hand, so the grand total stays
			// consistent with the counts.
			CalculateSums ();
		}
		/// <summary>
		/// Пересчитать суммы
		/// </summary>
		private void CalculateSums()
		{
			// Each total is its count multiplied by a fixed Money factor. For example, a sum5
			// count of 3 gives 3 × Money(500) = Money(1500), and a sumM25 count of 4 gives
			// Money(100).
			total1.MoneyValue = sum1.QuantityValue * new Money (100);
			total2.MoneyValue = sum2.QuantityValue * new Money (200);
			total5.MoneyValue = sum5.QuantityValue * new Money (500);
			total10.MoneyValue = sum10.QuantityValue * new Money (1000);
			total20.MoneyValue = sum20.QuantityValue * new Money (2000);
			total50.MoneyValue = sum50.QuantityValue * new Money (5000);
			total100.MoneyValue = sum100.QuantityValue * new Money (10000);
			total200.MoneyValue = sum200.QuantityValue * new Money (20000);
			total500.MoneyValue = sum500.QuantityValue * new Money (50000);
			totalM1.MoneyValue = sumM1.QuantityValue * new Money (1);
			totalM2.MoneyValue = sumM2.QuantityValue * new Money (2);
			totalM5.MoneyValue = sumM5.QuantityValue * new Money (5);
			totalM10.MoneyValue = sumM10.QuantityValue * new Money (10);
			totalM25.MoneyValue = sumM25.QuantityValue * new Money (25);
			totalM50.MoneyValue = sumM50.QuantityValue * new Money (50);

			// The grand total is the plain sum of all fifteen per-denomination totals, so it
			// always reflects the latest counts.
			sumLabel.MoneyValue = total1.MoneyValue + total2.MoneyValue + total5.MoneyValue + total10.MoneyValue + 
				total20.MoneyValue + total50.MoneyValue + total100.MoneyValue + total200.MoneyValue + total500.MoneyValue +
				totalM1.MoneyValue + totalM2.MoneyValue + totalM5.MoneyValue + totalM10.MoneyValue + totalM25.MoneyValue + totalM50.MoneyValue;
		}

		/// <summary>
		/// Delegate used to marshal device keyboard messages onto the form's UI thread.
		/// </summary>
		private delegate void KeyBoardMessageDelegate (DeviceManager.StringMessageEventArgs e);
		private void KeyBoardMessage (DeviceManager.StringMessageEventArgs e)
		{
			if (currentPanel != null)
			{
				// Sends the message to the first QuantityLabel among the selected panel's
				// children; each panel holds exactly one. The loop stops after it, and a panel
				// without one would drop the message.
				foreach (Control c in currentPanel.Controls)
				{
					QuantityLabel quantityLabel = c as QuantityLabel;
					if (quantityLabel != null)
					{
						// Partial messages go through the one-argument AddString; complete ones
						// pass true as a second argument.
						if (e.PieceOfMessage)
						{
							quantityLabel.AddString (e.Message);
						}
						else
						{
							quantityLabel.AddString (e.Message, true);
						}
						// Totals are refreshed after every keystroke, not only when input ends.
						CalculateSums ();
						break;
					}
				}
			}
		}

		private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			// Device events can arrive off the UI thread; Invoke runs KeyBoardMessage on the
			// form's thread and waits until it finishes.
			if (InvokeRequired)
			{
				KeyBoardMessageDelegate d = new KeyBoardMessageDelegate (KeyBoardMessage);
				Invoke (d, new object[]{e});
			}
			else
			{
				KeyBoardMessage (e);
			}
		}

		private void CashCalculatorForm_FormActivated(object sender, EventArgs e)
		{
			// Subscribing only while active, paired with the removal on deactivation, keeps device
			// keystrokes from reaching this form when another form is in front.
			deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(this.deviceManager_KeyBoardMessage);
		}


		private void CashCalculatorForm_FormDeactivated(object sender, EventArgs e)
		{
			// A new delegate instance still removes the earlier subscription, because delegates
			// compare equal by target and method.
			deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(this.deviceManager_KeyBoardMessage);
		}

		private void CashCalculatorForm_ChildShowed(object sender, EventArgs e)
		{
			// Every showing re-runs the full setup, including fast-key registration.
			Init ();			
		}

		//обработка кнопок
		private void CashCalculatorForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			// Compares the pressed key with the profile's mapping for each calculator action.
			// Matches set IsCommit, and keys that match none are left uncommitted.
			CashProfile profile = CashProfile.GetUniqueInstance ();
			if(e.Key == profile.CashFastKeys [FastKeys.CashCalculatorUp].Key)
			{
				CashCalculatorUp ();
				e.IsCommit = true;
			}
			else if(e.Key == profile.CashFastKeys [FastKeys.CashCalculatorDown].Key)
			{
				CashCalculatorDown ();
				e.IsCommit = true;
			}
			else if(e.Key == profile.CashFastKeys [FastKeys.CashCalculatorLeft].Key)
			{
				CashCalculatorLeft ();
				e.IsCommit = true;
			}
			else if(e.Key == profile.CashFastKeys [FastKeys.CashCalculatorRight].Key)
			{
				CashCalculatorRight ();
				e.IsCommit = true;
			}
			else if(e.Key == profile.CashFastKeys [FastKeys.CashCalculatorCancel].Key)
			{
				CashCalculatorCancel ();
				e.IsCommit = true;
			}
			else if(e.Key == profile.CashFastKeys [FastKeys.CashCalculatorClear].Key)
			{
				CashCalculatorClear ();
				e.IsCommit = true;
			}
			
		}
		#endregion
		//своя кнопка очистить
		private void clearButton_Click(object sender, EventArgs e)
		{
			// On-screen buttons reuse the same routines as the fast keys, so both paths ask the
			// same confirmation.
			CashCalculatorClear ();
		}
		//своя кнопка отменить
		private void escButton_Click(object sender, EventArgs e)
		{
			CashCalculatorCancel ();
		}

		private void virtualKeyboard_Click (object sender, EventArgs e)
		{
			// The argument 0 is passed to VirtualNumberKeyboard as given.
			domainService.VirtualNumberKeyboard(0);
		}

		#region Перемещение перекрестием мышью
		/// <summary>
		/// Смена панели при выделении мышкой
		/// </summary>
		private void selectingPanel1_SelectPanelMouseDown(object sender, EventArgs e)
		{
			// Only SelectingPanel senders move the selection; the old panel is cleared before the
			// clicked one is highlighted.
			SelectingPanel panel = sender as SelectingPanel;
			if (panel == null)
			{
				return;
			}
			currentPanel.IsSelect = false;
			panel.IsSelect = true;
			currentPanel = panel;
		}

		private void selectingPanel1_SelectPanelDoubleClick(object sender, EventArgs e)
		{
			SelectingPanel panel = sender as SelectingPanel;
			if (panel == null)
			{
				return;
			}
			currentPanel.IsSelect = false;
			panel.IsSelect = true;
			currentPanel = panel;
			// A double click first makes the clicked panel current, so input from the virtual
			// keyboard it opens lands in that panel's count.
			domainService.VirtualNumberKeyboard(0);
		}
		#endregion
	}
}
