/*
 * Drives the cash-desk screen for the receipt in the current slot. The screen has a read-only grid
 * of receipt items, an input line fed by scanner or keyboard messages, slot buttons, and buttons
 * and fast keys for payment, cancellation, discounts, postponed receipts and receipts loaded from
 * external systems. Device messages arrive on another thread and are marshalled to the UI thread.
 * There they are buffered in the input labels and turned into AddReceiptItem or AddDiscountCard
 * calls on the current Receipt. Nearly every action changes the receipt or the domain service and
 * then calls UpdateReceiptBody, which rebinds the grid, restores the selected row and shows or
 * hides the payment, item-info and pack child forms according to the receipt's mode flags.
 * StatusChanged from the receipt is subscribed in UpdateSlots and dropped when the form hides; it
 * triggers the lighter UpdateStatus refresh.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Globals.Units;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.Devices.ExtReceiptSystem;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class ReceiptBodyForm : ChildBaseForm
    {
        protected StringLabel artCodeLabel;
        /// <summary>
        /// Never added to the form's controls; it only buffers pieces of a discount-card message
        /// until the whole card number has arrived, and is cleared by refreshes that clean the
        /// input.
        /// </summary>
        StringLabel discountCard = new StringLabel();
        protected System.Windows.Forms.Label label1;
        protected CashDataGrid receiptBodyGrid;
        protected System.Windows.Forms.DataGridTableStyle receiptBodyStyle;
        protected System.Windows.Forms.Label ArtNameLabel;
        private System.Windows.Forms.Panel slotsButtonPanel;
        protected FlatButton paymentButton;
        protected FlatButton escButton;
        protected FlatButton showItemButton;
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.Panel leftSumPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label receiptSumLabel;
        private FlatButton printCopyRecButton;
        private Panel discountPanel;
        private Label discountNameLabel;
        private Label discountName;
        /// <summary>
        /// Device that sent the last article message; it is passed to Receipt.AddReceiptItem for
        /// typed, scanned and externally loaded items alike.
        /// </summary>
        private CashProfile.Device device;
        /// <summary>
        /// Device that sent the last discount-card message, passed on to LoadDiscountCard.
        /// </summary>
        private CashProfile.Device discountDevice;
        private FlatButton findArticleButton;
        private FlatButton discountButton;
        protected System.Windows.Forms.Label artInfoLabel;
        private FlatButton savePostRecButton;
        private FlatButton loadPostRecButton;
        private FlatButton avansButton;
        protected FlatButton virtualKeyboard;
        protected System.Windows.Forms.Panel rightInfoPanel;
        /// <summary>
        /// Set by FormDeactivated to end the device-thread wait loop in
        /// deviceManager_ArticleMessage; reset before each new BeginInvoke.
        /// </summary>
        private bool breakArticleMessage = false;
        protected FlatButton btnSelectPack;
        private FlatButton cancelPostRecButton;
        private FlatButton chooseFullArticleButton;
        private FlatButton loadExtReceiptButton;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Panel v;
        protected System.Windows.Forms.Label itemsCountLabel;
        private System.Windows.Forms.Panel panel6;
        /// <summary>
        /// Set by FormDeactivated to end the device-thread wait loop in
        /// deviceManager_DiscountMessage; reset before each new BeginInvoke.
        /// </summary>
        private bool breakDiscountMessage = false;
        /// <summary>
        /// Keeps the 75-pixel widening of topButtonPanel from being applied more than once, because
        /// InitFastButton runs on every ChildShowed.
        /// </summary>
        private bool topButtonPanelWidened = false;
        /// <summary>
        /// Reads the receipt of the slot currently selected in domainService.Slots on every access,
        /// so its value follows slot changes; the currentReceipt field instead remembers which
        /// receipt has StatusChanged subscribed.
        /// </summary>
        private Receipt CurrentReceipt
        {
            get
            {
                return domainService.Slots.CurrentReceipt;
            }
        }

        /// <summary>
        /// Builds the layout: creates the controls, applies localized sizes and texts from
        /// resources, nests buttons into the caption, top, info and bottom panels, and wires button
        /// clicks and form events. Layout is suspended on each panel while children are added and
        /// resumed at the end, so positions are computed once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReceiptBodyForm));
            this.artCodeLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.receiptBodyGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.receiptBodyStyle = new System.Windows.Forms.DataGridTableStyle();
            this.ArtNameLabel = new System.Windows.Forms.Label();
            this.slotsButtonPanel = new System.Windows.Forms.Panel();
            this.paymentButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.showItemButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.receiptSumLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.leftSumPanel = new System.Windows.Forms.Panel();
            this.printCopyRecButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.discountPanel = new System.Windows.Forms.Panel();
            this.discountNameLabel = new System.Windows.Forms.Label();
            this.discountName = new System.Windows.Forms.Label();
            this.findArticleButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.discountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.artInfoLabel = new System.Windows.Forms.Label();
            this.savePostRecButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.loadPostRecButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.avansButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.rightInfoPanel = new System.Windows.Forms.Panel();
            this.btnSelectPack = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.cancelPostRecButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.chooseFullArticleButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.loadExtReceiptButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.v = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.itemsCountLabel = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.topButtonPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.discountPanel.SuspendLayout();
            this.rightInfoPanel.SuspendLayout();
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
            this.captionPanel.Controls.Add(this.discountPanel);
            resources.ApplyResources(this.captionPanel, "captionPanel");
            this.captionPanel.Controls.SetChildIndex(this.rightIndentPanel, 0);
            this.captionPanel.Controls.SetChildIndex(this.levelIcon, 0);
            this.captionPanel.Controls.SetChildIndex(this.formIcon, 0);
            this.captionPanel.Controls.SetChildIndex(this.topButtonPanel, 0);
            this.captionPanel.Controls.SetChildIndex(this.captionLabel, 0);
            this.captionPanel.Controls.SetChildIndex(this.discountPanel, 0);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.itemsCountLabel);
            this.bottomPanel.Controls.Add(this.label3);
            this.bottomPanel.Controls.Add(this.panel6);
            this.bottomPanel.Controls.Add(this.v);
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // topButtonPanel
            // 
            this.topButtonPanel.Controls.Add(this.avansButton);
            this.topButtonPanel.Controls.Add(this.discountButton);
            this.topButtonPanel.Controls.Add(this.findArticleButton);
            this.topButtonPanel.Controls.Add(this.printCopyRecButton);
            this.topButtonPanel.Controls.Add(this.loadPostRecButton);
            this.topButtonPanel.Controls.Add(this.savePostRecButton);
            this.topButtonPanel.Controls.Add(this.cancelPostRecButton);
            this.topButtonPanel.Controls.Add(this.loadExtReceiptButton);
            this.topButtonPanel.Controls.Add(this.chooseFullArticleButton);
            this.topButtonPanel.Controls.Add(this.slotsButtonPanel);
            resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
            // 
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.btnSelectPack);
            this.infoPanel.Controls.Add(this.panel1);
            this.infoPanel.Controls.Add(this.rightInfoPanel);
            this.infoPanel.Controls.Add(this.showItemButton);
            this.infoPanel.Controls.Add(this.escButton);
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // artCodeLabel
            // 
            resources.ApplyResources(this.artCodeLabel, "artCodeLabel");
            this.artCodeLabel.BackColor = System.Drawing.Color.White;
            this.artCodeLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.artCodeLabel.Name = "artCodeLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            this.receiptBodyGrid.CurrentCellChanged += new System.EventHandler(this.receiptBodyGrid_CurrentCellChanged);
            this.receiptBodyGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.receiptBodyGrid_MouseDoubleClick);
            this.receiptBodyGrid.Resize += new System.EventHandler(this.receiptBodyGrid_Resize);
            // 
            // receiptBodyStyle
            // 
            this.receiptBodyStyle.AllowSorting = false;
            this.receiptBodyStyle.AlternatingBackColor = System.Drawing.Color.LightCyan;
            this.receiptBodyStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.receiptBodyStyle.DataGrid = this.receiptBodyGrid;
            resources.ApplyResources(this.receiptBodyStyle, "receiptBodyStyle");
            this.receiptBodyStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptBodyStyle.ReadOnly = true;
            this.receiptBodyStyle.RowHeadersVisible = false;
            // 
            // ArtNameLabel
            // 
            resources.ApplyResources(this.ArtNameLabel, "ArtNameLabel");
            this.ArtNameLabel.BackColor = System.Drawing.Color.Black;
            this.ArtNameLabel.ForeColor = System.Drawing.Color.White;
            this.ArtNameLabel.Name = "ArtNameLabel";
            // 
            // slotsButtonPanel
            // 
            resources.ApplyResources(this.slotsButtonPanel, "slotsButtonPanel");
            this.slotsButtonPanel.Name = "slotsButtonPanel";
            // 
            // paymentButton
            // 
            this.paymentButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.paymentButton, "paymentButton");
            this.paymentButton.Name = "paymentButton";
            this.paymentButton.TabStop = false;
            this.paymentButton.Click += new System.EventHandler(this.paymentButton_Click);
            // 
            // escButton
            // 
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.flatButton1_Click);
            // 
            // showItemButton
            // 
            this.showItemButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.showItemButton, "showItemButton");
            this.showItemButton.Name = "showItemButton";
            this.showItemButton.TabStop = false;
            this.showItemButton.Click += new System.EventHandler(this.showItemButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.receiptSumLabel);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.leftSumPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // receiptSumLabel
            // 
            resources.ApplyResources(this.receiptSumLabel, "receiptSumLabel");
            this.receiptSumLabel.Name = "receiptSumLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // leftSumPanel
            // 
            resources.ApplyResources(this.leftSumPanel, "leftSumPanel");
            this.leftSumPanel.Name = "leftSumPanel";
            // 
            // printCopyRecButton
            // 
            this.printCopyRecButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.printCopyRecButton, "printCopyRecButton");
            this.printCopyRecButton.Name = "printCopyRecButton";
            this.printCopyRecButton.TabStop = false;
            this.printCopyRecButton.Click += new System.EventHandler(this.printCopyRecButton_Click);
            // 
            // discountPanel
            // 
            this.discountPanel.Controls.Add(this.discountNameLabel);
            this.discountPanel.Controls.Add(this.discountName);
            resources.ApplyResources(this.discountPanel, "discountPanel");
            this.discountPanel.Name = "discountPanel";
            // 
            // discountNameLabel
            // 
            resources.ApplyResources(this.discountNameLabel, "discountNameLabel");
            this.discountNameLabel.Name = "discountNameLabel";
            // 
            // discountName
            // 
            this.discountName.AutoEllipsis = true;
            resources.ApplyResources(this.discountName, "discountName");
            this.discountName.Name = "discountName";
            // 
            // findArticleButton
            // 
            this.findArticleButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.findArticleButton, "findArticleButton");
            this.findArticleButton.Name = "findArticleButton";
            this.findArticleButton.TabStop = false;
            this.findArticleButton.Click += new System.EventHandler(this.findArticleButton_Click);
            // 
            // discountButton
            // 
            this.discountButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.discountButton, "discountButton");
            this.discountButton.Name = "discountButton";
            this.discountButton.TabStop = false;
            this.discountButton.Click += new System.EventHandler(this.discountButton_Click);
            // 
            // artInfoLabel
            // 
            resources.ApplyResources(this.artInfoLabel, "artInfoLabel");
            this.artInfoLabel.BackColor = System.Drawing.Color.Black;
            this.artInfoLabel.ForeColor = System.Drawing.Color.White;
            this.artInfoLabel.Name = "artInfoLabel";
            // 
            // savePostRecButton
            // 
            this.savePostRecButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.savePostRecButton, "savePostRecButton");
            this.savePostRecButton.Name = "savePostRecButton";
            this.savePostRecButton.TabStop = false;
            this.savePostRecButton.Click += new System.EventHandler(this.savePostRecButton_Click);
            // 
            // loadPostRecButton
            // 
            this.loadPostRecButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.loadPostRecButton, "loadPostRecButton");
            this.loadPostRecButton.Name = "loadPostRecButton";
            this.loadPostRecButton.TabStop = false;
            this.loadPostRecButton.Click += new System.EventHandler(this.loadPostRecButton_Click);
            // 
            // avansButton
            // 
            this.avansButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.avansButton, "avansButton");
            this.avansButton.Name = "avansButton";
            this.avansButton.TabStop = false;
            this.avansButton.Click += new System.EventHandler(this.avansButton_Click);
            // 
            // virtualKeyboard
            // 
            resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
            this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.virtualKeyboard.Name = "virtualKeyboard";
            this.virtualKeyboard.TabStop = false;
            this.virtualKeyboard.UseVisualStyleBackColor = true;
            this.virtualKeyboard.Click += new System.EventHandler(this.virtualKeyboard_Click);
            // 
            // rightInfoPanel
            // 
            this.rightInfoPanel.Controls.Add(this.paymentButton);
            resources.ApplyResources(this.rightInfoPanel, "rightInfoPanel");
            this.rightInfoPanel.Name = "rightInfoPanel";
            // 
            // btnSelectPack
            // 
            this.btnSelectPack.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnSelectPack, "btnSelectPack");
            this.btnSelectPack.Name = "btnSelectPack";
            this.btnSelectPack.TabStop = false;
            this.btnSelectPack.Click += new System.EventHandler(this.btnSelectPack_Click);
            // 
            // cancelPostRecButton
            // 
            this.cancelPostRecButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelPostRecButton, "cancelPostRecButton");
            this.cancelPostRecButton.Name = "cancelPostRecButton";
            this.cancelPostRecButton.TabStop = false;
            this.cancelPostRecButton.Click += new System.EventHandler(this.cancelPostRecButton_Click);
            // 
            // chooseFullArticleButton
            // 
            this.chooseFullArticleButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.chooseFullArticleButton, "chooseFullArticleButton");
            this.chooseFullArticleButton.Name = "chooseFullArticleButton";
            this.chooseFullArticleButton.TabStop = false;
            this.chooseFullArticleButton.Click += new System.EventHandler(this.chooseFullArticleButton_Click);
            // 
            // loadExtReceiptButton
            // 
            this.loadExtReceiptButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.loadExtReceiptButton, "loadExtReceiptButton");
            this.loadExtReceiptButton.Name = "loadExtReceiptButton";
            this.loadExtReceiptButton.TabStop = false;
            this.loadExtReceiptButton.Click += new System.EventHandler(this.loadExtReceiptButton_Click);
            // 
            // v
            // 
            resources.ApplyResources(this.v, "panel5");
            this.v.Name = "panel5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // itemsCountLabel
            // 
            resources.ApplyResources(this.itemsCountLabel, "itemsCountLabel");
            this.itemsCountLabel.Name = "itemsCountLabel";
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.artInfoLabel);
            this.Controls.Add(this.ArtNameLabel);
            this.Controls.Add(this.receiptBodyGrid);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.artCodeLabel);
            this.Name = "ReceiptBodyForm";
            this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.ChekBody_ChildHided);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ChekBody_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ChekBody_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.ReceiptBodyForm_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.ReceiptBodyForm_FormDeactivated);
            this.Activated += new System.EventHandler(this.ReceiptBodyForm_Activated);
            this.Shown += new System.EventHandler(this.ReceiptBodyForm_Shown);
            this.Controls.SetChildIndex(this.artCodeLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.receiptBodyGrid, 0);
            this.Controls.SetChildIndex(this.ArtNameLabel, 0);
            this.Controls.SetChildIndex(this.artInfoLabel, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.topButtonPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.discountPanel.ResumeLayout(false);
            this.rightInfoPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }



        /// <summary>
        /// Sets up the grid once from the profile: colours, localized column captions, and widths
        /// from profile parameters with built-in defaults. Slot buttons are built first. The
        /// closing ResizeGrid returns at once here, because no DataSource has been set yet during
        /// construction.
        /// </summary>
        private void InitGrid()
        {
            InitSlots();

            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            receiptBodyStyle.HeaderBackColor = globalProperties.Colors[UserColors.Header];
            receiptBodyStyle.HeaderForeColor = globalProperties.Colors[UserColors.HeaderText];
            receiptBodyGrid.BackgroundColor = globalProperties.Colors[UserColors.Background3];

            // A DataGrid applies a table style only when MappingName matches the bound list's
            // name; for a Receipt.ReceiptItem array, like the empty source bound when no receipt
            // is open, that name is ReceiptItem[].
            receiptBodyStyle.MappingName = "ReceiptItem[]";

            receiptBodyStyle.GridColumnStyles.Clear();

            // No width is set for the name column; ResizeGrid later stretches it, since it sits at
            // index 3 in both column orders, to take whatever width the other columns leave.
            ColoredTextBoxColumn artNameColumn = new ColoredTextBoxColumn();
            artNameColumn.HeaderText = base.GetString(2195);
            artNameColumn.MappingName = "ArticleNameForView";
            artNameColumn.ShowSelect = true;
            artNameColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);

            ColoredTextBoxColumn priceColumn = new ColoredTextBoxColumn();
            priceColumn.HeaderText = base.GetString(2196);
            priceColumn.MappingName = "Price";
            priceColumn.ShowSelect = true;
            priceColumn.Alignment = HorizontalAlignment.Right;
            int? width;
            // A missing profile parameter falls back to the default, here 90 pixels; any
            // configured value, including 0, is used as is.
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_Price);
            priceColumn.Width = width == null ? 90 : width.Value;
            priceColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);

            ColoredTextBoxColumn countColumn = new ColoredTextBoxColumn();
            countColumn.HeaderText = base.GetString(2197);
            countColumn.MappingName = "Count";
            countColumn.ShowSelect = true;
            countColumn.Alignment = HorizontalAlignment.Right;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_Count);
            countColumn.Width = width == null ? 70 : width.Value;
            countColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);

            ColoredTextBoxColumn sumColumn = new ColoredTextBoxColumn();
            sumColumn.HeaderText = base.GetString(2198);
            sumColumn.MappingName = "TotalCost";
            sumColumn.ShowSelect = true;
            sumColumn.Alignment = HorizontalAlignment.Right;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_Sum);
            sumColumn.Width = width == null ? 90 : width.Value;
            sumColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);


            ColoredTextBoxColumn barcodeColumn = new ColoredTextBoxColumn();
            barcodeColumn.HeaderText = base.GetString(2199);
            barcodeColumn.MappingName = "BarCode";
            barcodeColumn.ShowSelect = true;
            barcodeColumn.Alignment = HorizontalAlignment.Left;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_Barcode);
            barcodeColumn.Width = width == null ? 140 : width.Value;
            barcodeColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);


            ColoredTextBoxColumn articleColumn = new ColoredTextBoxColumn();
            articleColumn.HeaderText = base.GetString(2200);
            articleColumn.MappingName = "ArticleCode";
            articleColumn.ShowSelect = true;
            articleColumn.Alignment = HorizontalAlignment.Left;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_ArticleCode);
            articleColumn.Width = width == null ? 78 : width.Value;
            articleColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);


            ColoredTextBoxColumn unitNameColumn = new ColoredTextBoxColumn();
            unitNameColumn.HeaderText = base.GetString(2201);
            unitNameColumn.MappingName = "UnitName";
            unitNameColumn.ShowSelect = true;
            unitNameColumn.Alignment = HorizontalAlignment.Center;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_UnitName);
            unitNameColumn.Width = width == null ? 70 : width.Value;
            unitNameColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);


            ColoredTextBoxColumn discountSumColumn = new ColoredTextBoxColumn();
            discountSumColumn.HeaderText = base.GetString(2289);
            discountSumColumn.MappingName = "TotalDiscountSum";
            discountSumColumn.ShowSelect = true;
            discountSumColumn.Alignment = HorizontalAlignment.Right;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_DiscountSum);
            discountSumColumn.Width = width == null ? 80 : width.Value;
            discountSumColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);


            ColoredTextBoxColumn priceAdditionalCurrencyColumn = new ColoredTextBoxColumn();
            priceAdditionalCurrencyColumn.HeaderText = base.GetString(2905);
            priceAdditionalCurrencyColumn.MappingName = "PriceAdditionalCurrency";
            priceAdditionalCurrencyColumn.ShowSelect = true;
            priceAdditionalCurrencyColumn.Alignment = HorizontalAlignment.Right;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_PriceAdditionalCurrency);
            priceAdditionalCurrencyColumn.Width = width == null ? 90 : width.Value;
            priceAdditionalCurrencyColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);
            // A configured width of 0 leaves the column invisible, and its caption is blanked as
            // well; the marking column below follows the same rule.
            if (priceAdditionalCurrencyColumn.Width == 0)
            {
                priceAdditionalCurrencyColumn.HeaderText = string.Empty;
            }

            ColoredTextBoxColumn IsMarkedColumn = new ColoredTextBoxColumn();
            IsMarkedColumn.HeaderText = base.GetString(2938);
            IsMarkedColumn.MappingName = "IsMarkView";
            IsMarkedColumn.ShowSelect = true;
            IsMarkedColumn.Alignment = HorizontalAlignment.Right;
            width = globalProperties.Parameters.GetNumberParameter(CashPvg.GridWidth_IsMarked);
            IsMarkedColumn.Width = width == null ? 40 : width.Value;
            IsMarkedColumn.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn_NeedBackground);
            if (IsMarkedColumn.Width == 0)
            {
                IsMarkedColumn.HeaderText = string.Empty;
            }

            // Both orders start with the marking, barcode, article code and name columns, so the
            // name column is index 3 either way. The additional-currency price column is included
            // only when the IsMarkingVisibility parameter is set.
            receiptBodyStyle.GridColumnStyles.AddRange(globalProperties.Parameters[CashPvg.IsMarkingVisibility]
                ? new DataGridColumnStyle[] {
                IsMarkedColumn,
                barcodeColumn,
                articleColumn,
                artNameColumn,
                priceAdditionalCurrencyColumn,
                priceColumn,
                countColumn,
                unitNameColumn,
                discountSumColumn,
                sumColumn}
                :
                new DataGridColumnStyle[] {
                IsMarkedColumn,
                barcodeColumn,
                articleColumn,
                artNameColumn,
                priceColumn,
                countColumn,
                unitNameColumn,
                discountSumColumn,
                sumColumn}
                        );
            ResizeGrid();
        }

        /// <summary>
        /// InitializeComponent must create the controls before the child forms and the grid setup.
        /// The payment, item-info and pack forms must exist before any UpdateReceiptBody call,
        /// which reads their Visible property.
        /// </summary>
        public ReceiptBodyForm()
            : base()
        {
            InitializeComponent();
            paymentForm = new PaymentForm();
            receiptItemInfoForm = new ReceiptItemInfoForm();
            receiptItemPackForm = new ReceiptItemPackForm();
            InitGrid();
        }

        private void flatButton1_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Opens the cancel dialog for a sale rather than a refund. If a grid row is selected, it
        /// is passed to the dialog and also made the receipt's current item.
        /// </summary>
        protected virtual void Cancel()
        {
            CancelReceiptForm cancelform = new CancelReceiptForm();
            cancelform.IsRefund = false;
            cancelform.IsNulabel = false;

            if (receiptBodyGrid.DataSource != null)
            {
                CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
                if (manager.Position != -1)
                {
                    cancelform.ReceiptItem = (Receipt.ReceiptItem)manager.Current;
                    CurrentReceipt.CurrentReceiptItem = (Receipt.ReceiptItem)manager.Current;
                }

            }

            // Results are read right after ChildShow returns. If the dialog received an article
            // message it is handed to ArticleMessage, which adds the item and refreshes only for a
            // complete message; otherwise the body is refreshed here.
            cancelform.ChildShow(ChildInfo);

            if (cancelform.ReceivedArticleMessage != null)
            {
                ArticleMessage(cancelform.ReceivedArticleMessage);
            }
            else
            {
                UpdateReceiptBody();
            }
        }

        /// <summary>
        /// Makes the selected row current and switches the receipt into item-info mode, so the
        /// following UpdateReceiptBody shows or refreshes the item-info form. With no row selected,
        /// only the refresh runs.
        /// </summary>
        protected void ShowReceiptItemInfo()
        {
            CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
            if (manager.Position != -1)
            {
                CurrentReceipt.CurrentReceiptItem = (Receipt.ReceiptItem)manager.Current;
                CurrentReceipt.IsReceiptItemInfoMode = true;
            }
            UpdateReceiptBody();
        }

        /// <summary>
        /// Follows the same steps as ShowReceiptItemInfo but sets package-choose mode, which makes
        /// UpdateReceiptBody show or refresh the pack form.
        /// </summary>
        private void FindPack()
        {
            CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
            if (manager.Position != -1)
            {
                CurrentReceipt.CurrentReceiptItem = (Receipt.ReceiptItem)manager.Current;
                CurrentReceipt.IsPackagesChooseMode = true;
            }
            UpdateReceiptBody();
        }

        /// <summary>
        /// Full refresh: status first (caption, discount name, slot colours, selected row), then
        /// the whole body.
        /// </summary>
        public void RefreshFormData()
        {
            UpdateStatus();
            UpdateReceiptBody();
        }

        /// <summary>
        /// Light refresh used for receipt status changes. It does not rebind the grid or touch the
        /// child forms. The loop selects the row that is the same object as the receipt's current
        /// item; if none matches, the position stays where it was.
        /// </summary>
        private void UpdateStatus()
        {
            discountNameLabel.Visible = CurrentReceipt.ReceiptDiscount != null;

            discountName.Text = CurrentReceipt.DiscountName;

            captionLabel.Text = CurrentReceipt.ReceiptTypeName;

            UpdateSlots();

            if (receiptBodyGrid.DataSource != null)
            {
                CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
                for (int i = 0; i < manager.List.Count; i++)
                {
                    if ((object)manager.List[i] == (object)CurrentReceipt.CurrentReceiptItem)
                    {
                        manager.Position = i;
                    }
                }
            }
        }

        /// <summary>
        /// The default refresh also clears the typed or scanned input.
        /// </summary>
        protected void UpdateReceiptBody()
        {
            UpdateReceiptBody(true);
        }

        /// <summary>
        /// Counts units for the items-count label. Cancelled items are skipped, a weighed item
        /// counts as one, and any other quantity adds its amount truncated to int. Example: 2
        /// pieces, 0.75 kg and 1.5 of a piece item, plus a cancelled 3 pieces, give 2 + 1 + 1 = 4.
        /// </summary>
        private void UpdateReceiptItemsCount()
        {
            int count = 0;
            foreach (Receipt.ReceiptItem receiptItem in CurrentReceipt.ReceiptItems)
            {
                if (!receiptItem.IsCancel)
                {
                    if (receiptItem.Count.Type != QuaneRen.Globals.Units.Quantity.QuantityTypes.Weight)
                    {
                        count += (int)receiptItem.Count.Amount;
                    }
                    else
                    {
                        count++;
                    }
                }
            }
            itemsCountLabel.Text = count.ToString();
        }

        /// <summary>
        /// Central refresh, called after nearly every action. With cleanInputedData false the input
        /// line is kept, so a failed article add leaves the code on screen. The method rebinds the
        /// grid to an open receipt or to an empty array, lets the receipt's mode flags decide which
        /// child forms are visible, updates the postponed-cancel button and recounts items.
        /// </summary>
        protected virtual void UpdateReceiptBody(bool cleanInputedData)
        {
            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            // True on a real fiscal desk rather than fiscal emulation; in that mode this method
            // hides the cancel-postponed button.
            bool isFiscalAndIsRetailClient = globalProperties.Parameters[CashPvg.IsFiscalMode] && !globalProperties.Parameters[CashPvg.IsFiscalEmulation];


            // Also moves the StatusChanged subscription to the current slot's receipt, so
            // switching slots redirects status events.
            UpdateSlots();

            if (cleanInputedData)
            {
                artCodeLabel.Text = "";
                discountCard.Text = "";
            }

            ArtNameLabel.Text = "";
            artInfoLabel.Text = "";
            captionLabel.Text = CurrentReceipt.ReceiptTypeName;

            discountNameLabel.Visible = CurrentReceipt.ReceiptDiscount != null;
            discountName.Text = CurrentReceipt.DiscountName;


            // Zero is shown first and replaced with the formatted receipt sum only when a receipt
            // is open.
            receiptSumLabel.Text = new Money(0).ToString();
            if (CurrentReceipt.IsOpen)
            {

                
                // In manual-price mode the price dialog opens before the grid is rebound, and its
                // lower limit is the item's MinPrice. The current item is checked again after the
                // dialog before it is written to. If the dialog is not confirmed, ManualPrice is
                // set to the item's existing Price.
                if (CurrentReceipt.IsReceiptItemMaualPriceMode && CurrentReceipt.CurrentReceiptItem != null)
                {
                    EnterMoneyForm enterMoneyForm = new EnterMoneyForm(CurrentReceipt.CurrentReceiptItem.IsScanerPriceEnter, CurrentReceipt.CurrentReceiptItem.IsKeyBoardPriceEnter);
                    enterMoneyForm.FormCaption = CurrentReceipt.CurrentReceiptItem.ArticleName;
                    enterMoneyForm.MoneyValue = CurrentReceipt.CurrentReceiptItem.Price;
                    enterMoneyForm.MinMoney = CurrentReceipt.CurrentReceiptItem.MinPrice;
                    enterMoneyForm.LabelName = "Цена:";
                    enterMoneyForm.ChildShow(ChildInfo);
                    if (CurrentReceipt.CurrentReceiptItem != null)
                    {
                        CurrentReceipt.CurrentReceiptItem.ManualPrice = enterMoneyForm.IsOk ? enterMoneyForm.MoneyValue : CurrentReceipt.CurrentReceiptItem.Price;
                    }
                }

                // The grid is rebound on every refresh. The two labels then bind to the same
                // source, so they show the name and info of the row selected by its
                // CurrencyManager.
                receiptBodyGrid.DataSource = CurrentReceipt.ReceiptItems;

                // Old bindings are cleared first, because WinForms rejects a second binding to the
                // same Text property.
                ArtNameLabel.DataBindings.Clear();
                ArtNameLabel.DataBindings.Add("Text", receiptBodyGrid.DataSource, "ArticleName");

                artInfoLabel.DataBindings.Clear();
                artInfoLabel.DataBindings.Add("Text", receiptBodyGrid.DataSource, "ArticleInfo");

                receiptSumLabel.Text = CurrentReceipt.ReceiptSum.ToString("C");

                // Rebinding can move the selection, so the row that is the same object as the
                // receipt's current item is selected again; if several matched, the last one would
                // win.
                CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
                for (int i = 0; i < manager.List.Count ; i++)
                {
                    if ((object)manager.List[i] == (object)CurrentReceipt.CurrentReceiptItem)
                    {
                        manager.Position = i;
                    }
                }

            }
            else
            {
                // With no open receipt the grid is bound to an empty array rather than null, so
                // later BindingContext lookups on DataSource still find a list.
                receiptBodyGrid.DataSource = new Receipt.ReceiptItem[] { };

            }



            // The payment form is shown in payment mode. It is also shown after the receipt is
            // closed but not cleared, when the profile allows changing the payment type. In every
            // other case it is hidden if visible.
            if (CurrentReceipt.IsPaymentMode ||
                (!CurrentReceipt.IsOpen && !(CurrentReceipt.IsClear) && globalProperties.Parameters[CashPvg.CanChangePaymentType])
                )
            {
                if (!paymentForm.Visible)
                {
                    paymentForm.IsRefund = false;
                    paymentForm.IsNulabel = false;
                    paymentForm.ChildShow(ChildInfo);
                }
                // Pending window messages are processed before the payment form reloads its data.
                Application.DoEvents();
                paymentForm.RefreshPaymentForm();
            }
            else
            {
                if (paymentForm != null && paymentForm.Visible)
                {
                    paymentForm.ChildHide();
                }

            }

            // The item-info form follows IsReceiptItemInfoMode: it is refreshed if already
            // visible, shown otherwise, and hidden when the flag is off. The pack form below
            // follows IsPackagesChooseMode the same way.
            if (CurrentReceipt.IsReceiptItemInfoMode)
            {
                if (receiptItemInfoForm.Visible)
                {
                    receiptItemInfoForm.RefreshData();
                }
                else
                {
                    receiptItemInfoForm.ChildShow(ChildInfo);
                }
            }
            else
            {
                if (receiptItemInfoForm != null && receiptItemInfoForm.Visible)
                {
                    receiptItemInfoForm.ChildHide();
                }

            }

            if (CurrentReceipt.IsPackagesChooseMode)
            {
                if (receiptItemPackForm.Visible)
                {
                    receiptItemPackForm.RefreshData();
                }
                else
                {
                    receiptItemPackForm.ChildShow(ChildInfo);
                }
            }
            else
            {
                if (receiptItemPackForm != null && receiptItemPackForm.Visible)
                {
                    receiptItemPackForm.ChildHide();
                }

            }


            // This uses the same condition as CancelPostponedReceipt. The button shows only when
            // postponing is on, the desk is not a real fiscal one, and the receipt environment
            // holds the domain service's post-end original-data key.
            if (globalProperties.Parameters[CashPvg.CanPostponedReceipts])
            {
                if (globalProperties.Parameters[CashPvg.IsPostponeReceipts] && !isFiscalAndIsRetailClient && CurrentReceipt.ReceiptEnvironment.ContainsKey(CashDeskDomainService.GetUniqueInstance().PostEndReceiptOriginalDataKey))
                {
                    cancelPostRecButton.Visible = true;
                }
                else
                {
                    cancelPostRecButton.Visible = false;
                }
            }
            UpdateReceiptItemsCount();
        }


        /// <summary>
        /// Colours the slot buttons and moves the StatusChanged subscription to the current
        /// receipt. Each button's Tag holds the zero-based slot number set in InitSlots.
        /// </summary>
        private void UpdateSlots()
        {

            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            foreach (Control control in slotsButtonPanel.Controls)
            {
                FlatButton slotButton = control as FlatButton;
                if (control != null)
                {
                    int slotButtonNumber = (int)control.Tag;
                    // The current slot gets the profile's active-selected colour and the others
                    // the panel colour; the text is red for slots with an open receipt and blue
                    // for the rest.
                    if (slotButtonNumber == domainService.Slots.CurrentSlotNumber)
                    {
                        control.BackColor = globalProperties.Colors[UserColors.ButtonActiveSelected];
                    }
                    else
                    {
                        control.BackColor = slotsButtonPanel.BackColor;
                    }
                    if (domainService.Slots.OpenReceiptsInfo[slotButtonNumber])
                    {
                        control.ForeColor = Color.Red;
                    }
                    else
                    {
                        control.ForeColor = Color.Blue;
                    }
                }
            }


            // Unsubscribing from the remembered receipt before subscribing to the current one
            // keeps exactly one subscription, even when both are the same object.
            if (currentReceipt != null)
            {
                currentReceipt.StatusChanged -= new Receipt.StatusChangedEventHandler(CurrentReceipt_StatusChanged);
            }
            CurrentReceipt.StatusChanged += new Receipt.StatusChangedEventHandler(CurrentReceipt_StatusChanged);
            currentReceipt = CurrentReceipt;

        }

        /// <summary>
        /// Registers fast keys and their buttons each time the form is shown, and hides buttons
        /// whose feature is off in the profile. Slot navigation keys are registered only outside
        /// real fiscal mode, where InitSlots builds slot buttons. RegisterFastKeys at the end
        /// activates everything registered above.
        /// </summary>
        private void InitFastButton()
        {
            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            bool isFiscalAndIsRetailClient = globalProperties.Parameters[CashPvg.IsFiscalMode] && !globalProperties.Parameters[CashPvg.IsFiscalEmulation];
            if (!isFiscalAndIsRetailClient)
            {
                InitFastButton(FastKeys.GotoNextReceipt, true);
                InitFastButton(FastKeys.GotoPreviousReceipt, true);
            }


            InitFastButton(FastKeys.SelectNextRow, false);
            InitFastButton(FastKeys.SelectPreviousRow, false);
            InitFastButton(FastKeys.NameInputAsBarCode, false);
            InitFastButton(FastKeys.CleanInputField, false);

            if (globalProperties.Parameters[CashPvg.CanFindArticle])
            {
                InitFastButton(findArticleButton, FastKeys.FindArticle, false, true, false, true);
            }
            else
            {
                findArticleButton.Visible = false;
            }


            if (globalProperties.Parameters[CashPvg.CanDiscountButton])
            {
                InitFastButton(discountButton, FastKeys.ManualDiscount, true, true, false, true);
            }
            else
            {
                discountButton.Visible = false;
            }

            if (globalProperties.Parameters[CashPvg.CanPostponedReceipts] && !isFiscalAndIsRetailClient)
            {
                InitFastButton(loadPostRecButton, FastKeys.LoadPostReceipt, false, true, false, true);
                InitFastButton(savePostRecButton, FastKeys.SavePostReceipt, false, true, false, true);
                if (globalProperties.Parameters[CashPvg.IsPostponeReceipts])
                {
                    InitFastButton(cancelPostRecButton, FastKeys.CancelPostReceipt, false, true, false, true);
                    // The panel's minimum width grows by 75 pixels once, making room for the extra
                    // cancel button; the flag blocks further growth on later shows.
                    if (!topButtonPanelWidened)
                    {
                        topButtonPanelWidened = true;
                        topButtonPanel.MinimumSize =
                            new System.Drawing.Size(topButtonPanel.Width + 75
                            , topButtonPanel.Height);
                    }
                }
                else
                {
                    cancelPostRecButton.Visible = false;
                }
            }
            else
            {
                loadPostRecButton.Visible = false;
                savePostRecButton.Visible = false;
                cancelPostRecButton.Visible = false;
            }

            if (globalProperties.Parameters[CashPvg.CanChangeInnerBarCodeCounter])
            {
                InitFastButton(FastKeys.MatchBarCodePlus, false);
                InitFastButton(FastKeys.MatchBarCodeMinus, false);
            }

            if (globalProperties.Parameters[CashPvg.CanUseAvans] && !globalProperties.Parameters[CashPvg.IsFiscalMode])
            {
                InitFastButton(avansButton, FastKeys.AvansMode, true, true, false, true);
            }
            else
            {
                avansButton.Visible = false;
            }

            // Print copy, payment, cancel, show item and pack selection are registered regardless
            // of profile settings.
            InitFastButton(printCopyRecButton, FastKeys.PrintCopyReceipt, true);
            InitFastButton(paymentButton, FastKeys.Payment, false, false, true, true);
            InitFastButton(escButton, FastKeys.Esc, false, false, true, true);
            InitFastButton(showItemButton, FastKeys.ShowItem, false, false, true, true);
            InitFastButton(btnSelectPack, FastKeys.SelectPack, false, false, true, true);
            if (globalProperties.Parameters[CashPvg.CanChooseFullArticle] && !globalProperties.Parameters[CashPvg.IsFiscalMode])
            {
                InitFastButton(chooseFullArticleButton, FastKeys.ChooseFullArticle, false, true, false, true);
            }
            else
            {
                chooseFullArticleButton.Visible = false;
            }

            // The external-receipt button appears only when the domain service has at least one
            // external receipt system.
            if (domainService.ExtReceiptSystems.Count > 0)
            {
                InitFastButton(loadExtReceiptButton, FastKeys.ExtReceiptLoad, false, true, false, true);
            }
            else
            {
                loadExtReceiptButton.Visible = false;
            }
            RegisterFastKeys();
        }



        /// <summary>
        /// Runs on the UI thread. A partial message is appended to the input label; a complete
        /// message replaces the label text and is added to the receipt at once, using the device
        /// stored here.
        /// </summary>
        public void ArticleMessage(DeviceManager.StringMessageEventArgs e)
        {
            device = e.Device;
            if (e.PieceOfMessage)
            {
                artCodeLabel.AddString(e.Message);
            }
            else
            {
                artCodeLabel.Text = e.Message;
                AddReceiptItem(e.ExtData, artCodeLabel.Text);
            }
        }

        /// <summary>
        /// Works like ArticleMessage for discount cards, except that after a complete card is
        /// processed the buffer is emptied, whether or not the card loaded.
        /// </summary>
        public void DiscountMessage(DeviceManager.StringMessageEventArgs e)
        {
            discountDevice = e.Device;
            if (e.PieceOfMessage)
            {
                discountCard.AddString(e.Message);
            }
            else
            {
                discountCard.Text = e.Message;
                AddDiscountCard(discountCard.Text);
                discountCard.Text = "";
            }
        }

        private PaymentForm paymentForm;
        private ReceiptItemInfoForm receiptItemInfoForm;
        private ReceiptItemPackForm receiptItemPackForm;
        /// <summary>
        /// Receipt whose StatusChanged is currently subscribed; null after the form hides.
        /// </summary>
        private Receipt currentReceipt;


        /// <summary>
        /// Delegates used to post the message handlers to the UI thread with BeginInvoke.
        /// </summary>
        private delegate void ArticleMessageDelegate(DeviceManager.StringMessageEventArgs e);
        private delegate void DiscountMessageDelegate(DeviceManager.StringMessageEventArgs e);

        /// <summary>
        /// Device-manager events can arrive on another thread. The message is then posted to the UI
        /// thread with BeginInvoke, and this thread polls every 20 ms until the UI has processed it
        /// or FormDeactivated sets the break flag. The sender therefore waits for each message
        /// without blocking the UI. Exceptions are logged and not passed back to the device
        /// manager.
        /// </summary>
        private void deviceManager_ArticleMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            try
            {
                if (RootForm.InvokeRequired)
                {
                    ArticleMessageDelegate articleMessageDelegate = new ArticleMessageDelegate(ArticleMessage);

                    IAsyncResult asyncResult;
                    breakArticleMessage = false;
                    asyncResult = RootForm.BeginInvoke(articleMessageDelegate, new object[] { e });
                    while (!asyncResult.IsCompleted && !breakArticleMessage)
                    {
                        System.Threading.Thread.Sleep(20);
                    }
                }
                else
                {
                    ArticleMessage(e);
                }
            }
            catch (Exception exception)
            {
                QuaneRen.Globals.Log.Write(exception, null);
            }
        }

        /// <summary>
        /// Uses the same marshalling and wait loop as deviceManager_ArticleMessage, for
        /// discount-card messages and breakDiscountMessage.
        /// </summary>
        private void deviceManager_DiscountMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            try
            {
                if (RootForm.InvokeRequired)
                {
                    DiscountMessageDelegate discountMessageDelegate = new DiscountMessageDelegate(DiscountMessage);

                    IAsyncResult asyncResult;
                    breakDiscountMessage = false;
                    asyncResult = RootForm.BeginInvoke(discountMessageDelegate, new object[] { e });
                    while (!asyncResult.IsCompleted && !breakDiscountMessage)
                    {
                        System.Threading.Thread.Sleep(20);
                    }
                }
                else
                {
                    DiscountMessage(e);
                }
            }
            catch (Exception exception)
            {
                QuaneRen.Globals.Log.Write(exception, null);
            }
        }

        /// <summary>
        /// Payment mode makes the following refresh open the payment form.
        /// </summary>
        private void Payment()
        {
            CurrentReceipt.IsPaymentMode = true;
            UpdateReceiptBody();
        }

        protected void AddReceiptItem(object extData, string artCode)
        {
            // Plain input: not a modifier, and discount lookup enabled.
            AddReceiptItem(extData, false, true, artCode);
        }

        /// <summary>
        /// Adds an article by code. The refresh's cleanInputedData is taken from the result, so a
        /// failed add keeps the code in the input line. An empty code does nothing.
        /// </summary>
        protected virtual void AddReceiptItem(object extData, bool isModificator, bool needFindDiscount, string artCode)
        {
            if (artCode == "")
            {
                return;
            }

            //Делим артикул на части (если задали разделитель)
            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            // The separator parameter is a character code: the value is cast to char and the input
            // is split on it, with empty parts dropped. A missing or non-positive value leaves the
            // code whole.
            int? artCodeSeparator = globalProperties.Parameters.GetNumberParameter(CashPvg.ArticleCodeSeparator);
            string[] substrings = new string[0];
            if (artCodeSeparator.HasValue && artCodeSeparator.Value > 0)
            {
                substrings = artCode.Split(new char[] { (char)artCodeSeparator.Value }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Several parts are checked all-or-nothing: each part is first looked up with
            // FindReceiptItem, and nothing is added if any part is not found. Example: with
            // separator +, input A+B where B is unknown adds nothing and keeps A+B on screen. If
            // all parts are found, each is added, and one failing add keeps the input.
            if (substrings.Length > 1) //Есть что делить
            {
                bool committed = true;
                foreach (string partArtCod in substrings)
                {
                    bool founded = CurrentReceipt.FindReceiptItem(partArtCod, device);
                    if (!founded)
                    {
                        committed = false;
                    }
                }

                if (committed)
                {
                    foreach (string partArtCod in substrings)
                    {
                        // A part that fails here does not undo parts already added before it.
                        bool commit = CurrentReceipt.AddReceiptItem(partArtCod, device, extData, isModificator, needFindDiscount);
                        if (!commit)
                        {
                            committed = false;
                        }
                    }
                }

                UpdateReceiptBody(committed);
                ResizeGrid();
            }
            else
            {
                // With a single part, whether because no separator is configured or the split
                // yields one piece, the full original code is passed to the receipt.
                bool commit = CurrentReceipt.AddReceiptItem(artCode, device, extData, isModificator, needFindDiscount);
                UpdateReceiptBody(commit);
                ResizeGrid();
            }
        }


        /// <summary>
        /// Loads a discount card into the receipt; the body is refreshed and resized only if
        /// loading succeeds. Empty card text does nothing.
        /// </summary>
        protected virtual void AddDiscountCard(string discountCardText)
        {
            if (discountCardText == "")
            {
                return;
            }

            if (CurrentReceipt.LoadDiscountCard(discountCardText, discountDevice, false))
            {
                UpdateReceiptBody();
                ResizeGrid();
            }
        }

        /// <summary>
        /// Index 3 is the article name column in both column orders built by InitGrid.
        /// </summary>
        protected virtual void ResizeGrid()
        {
            ResizeGrid(3);
        }

        /// <summary>
        /// Grows or shrinks one column so all columns fill the grid width, less a visible vertical
        /// scroll bar and 4 pixels. Example: grid 800 wide, columns summing 700, scroll bar 17
        /// wide, so the column gains 800 - 700 - 17 - 4 = 79. Because that column is part of the
        /// sum, a second call with unchanged sizes adds 0. Without a data source nothing is
        /// changed.
        /// </summary>
        protected void ResizeGrid(int columnNumber)
        {
            if (receiptBodyGrid.DataSource == null)
            {
                return;
            }



            int vScrollBarWidth = 0;
            // Only the first VScrollBar among the grid's child controls is considered, and a
            // hidden one counts as zero width.
            foreach (Control control in receiptBodyGrid.Controls)
            {
                VScrollBar vScrollBar = control as VScrollBar;
                if (vScrollBar != null)
                {
                    if (!vScrollBar.Visible)
                    {
                        break;
                    }
                    vScrollBarWidth = vScrollBar.Width;
                    break;
                }
            }

            int width = 0;
            foreach (DataGridColumnStyle columnStyle in receiptBodyStyle.GridColumnStyles)
            {
                width += columnStyle.Width;
            }
            receiptBodyStyle.GridColumnStyles[columnNumber].Width += receiptBodyGrid.Width - width - vScrollBarWidth - 4;
        }


        /// <summary>
        /// Makes the selected row current, lowers its quantity by one through the domain service,
        /// then refreshes; with no selection only the refresh runs.
        /// </summary>
        private void MinusKeyForArt()
        {
            CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
            if (manager.Position != -1)
            {
                CurrentReceipt.CurrentReceiptItem = (Receipt.ReceiptItem)manager.Current;
                domainService.ReceiptItemMinusOne(CurrentReceipt.CurrentReceiptItem);
            }
            UpdateReceiptBody();
        }

        /// <summary>
        /// Works like MinusKeyForArt but raises the selected row's quantity by one.
        /// </summary>
        private void PlusKeyForArt()
        {
            CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
            if (manager.Position != -1)
            {
                CurrentReceipt.CurrentReceiptItem = (Receipt.ReceiptItem)manager.Current;
                domainService.ReceiptItemPlusOne(CurrentReceipt.CurrentReceiptItem);
            }
            UpdateReceiptBody();
        }



        private void LoadPostponedReceipt()
        {
            domainService.ChoosePostponedReceipt();
        }

        private void SavePostponedReceipt()
        {
            domainService.SavePostponedReceipt();
        }

        /// <summary>
        /// Acts only under the condition that makes cancelPostRecButton visible in
        /// UpdateReceiptBody; otherwise the key or button does nothing.
        /// </summary>
        private void CancelPostponedReceipt()
        {
            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            bool isFiscalAndIsRetailClient = globalProperties.Parameters[CashPvg.IsFiscalMode] 
                && !globalProperties.Parameters[CashPvg.IsFiscalEmulation];
            if (globalProperties.Parameters[CashPvg.IsPostponeReceipts] 
                && !isFiscalAndIsRetailClient 
                && CurrentReceipt.ReceiptEnvironment.ContainsKey(CashDeskDomainService.GetUniqueInstance().PostEndReceiptOriginalDataKey)
                )
            {
                domainService.CancelPostponedReceipt();
            }
        }

        /// <summary>
        /// Toggles the advance flag on the receipt without refreshing the form here.
        /// </summary>
        private void ChangeAvansMode()
        {
            CurrentReceipt.IsAvans = !CurrentReceipt.IsAvans;
        }


        private void receiptBodyGrid_Resize(object sender, System.EventArgs e)
        {
            ResizeGrid();
        }

        /// <summary>
        /// With PrintCopy permission, the cashier enters a receipt number, prefilled with the last
        /// receipt number or 0 when there is none, and the copy is printed only on OK. Without that
        /// permission PrintCopyReceipt is called with null.
        /// </summary>
        private void PrintCopyReceipt()
        {
            if (domainService.CheckPermissionNotRisePermissions(CashierPermissions.PrintCopy))
            {
                EnterNumberForm enterNumberForm = new EnterNumberForm();
                enterNumberForm.Number = string.IsNullOrEmpty(domainService.LastRecNum) ? 0 : int.Parse(domainService.LastRecNum);
                enterNumberForm.FormCaption = "Введите номер чека";
                enterNumberForm.ChildShow(ChildInfo);
                if (enterNumberForm.IsOk)
                {
                    domainService.PrintCopyReceipt(enterNumberForm.Number);
                }
            }
            else
            {
                domainService.PrintCopyReceipt(null);
            }
        }

        /// <summary>
        /// Builds one button per slot, sized from the panel height, except on a real fiscal desk,
        /// where the slot panel is collapsed to zero width. Example: panel height 50 with 3 slots
        /// gives 50x50 buttons and a 150-pixel panel; on a flat sensor with extra width 20, each
        /// button is 70 wide and the panel 210. Button text is 1-based, and Tag is the 0-based slot
        /// number read by slotButton_Click and UpdateSlots.
        /// </summary>
        private void InitSlots()
        {
            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            if (globalProperties.Parameters[CashPvg.IsFiscalMode] && !globalProperties.Parameters[CashPvg.IsFiscalEmulation])
            {
                slotsButtonPanel.Width = 0;
                return;
            }

            int slotCount = globalProperties.Parameters.SlotCount;

            for (int slotNumber = 0; slotNumber < slotCount; slotNumber++)
            {
                FlatButton slotButton = new FlatButton();
                slotsButtonPanel.Controls.Add(slotButton);
                slotButton.Dock = DockStyle.Right;
                slotButton.Font = new System.Drawing.Font("Arial", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
                if (globalProperties.Parameters[CashPvg.IsFlatSensor])
                {
                    slotButton.Size = new Size(slotsButtonPanel.Height + globalProperties.Parameters.ExtButtonWidthForTouchScreen, slotsButtonPanel.Height);
                }
                else
                {
                    slotButton.Size = new Size(slotsButtonPanel.Height, slotsButtonPanel.Height);
                }
                slotButton.Text = (slotNumber + 1).ToString();
                slotButton.Tag = slotNumber;
                slotButton.Click += new EventHandler(slotButton_Click);
            }

            if (globalProperties.Parameters[CashPvg.IsFlatSensor])
            {
                slotsButtonPanel.Width = (slotsButtonPanel.Height + globalProperties.Parameters.ExtButtonWidthForTouchScreen) * slotCount;
            }
            else
            {
                slotsButtonPanel.Width = slotsButtonPanel.Height * slotCount;
            }
        }


        private void FindArticle()
        {
            domainService.FindArticleEnter();
        }


        private void ChooseFullArticle()
        {
            domainService.ChooseFullArticleEnter();
        }

        /// <summary>
        /// Loads a receipt from an external system into the current slot. Steps: announce the
        /// start, check permission, refuse if the slot already has an open receipt, choose the
        /// system, show its image, collect parameters, load, add the items, recalculate discounts,
        /// store the loaded data in the receipt environment, and announce the end. Any exception is
        /// logged and shown as a warning.
        /// </summary>
        private void LoadExtReceipt()
        {
            try
            {

                Hashtable envHash = new Hashtable();
                // The same table later carries the current receipt with the end event, or an error
                // message with the failure event.
                EventCenter.SendEvent(CashDeskEvents.InitLoadExtReceipt, envHash);
                if (domainService.CheckPermission(CashierPermissions.CanLoadReceipt))
                {

                    if (CurrentReceipt.IsOpen)
                    {
                        domainService.ShowDomainMessage(MessageType.Error,
                            @"В текущем слоте уже имеется открытый чек! Перейдите в другой слот, либо закройте текущий чек!");
                        return;
                    }

                    IExtReceiptSystem system = null;

                    // A single system is used directly; with several, the cashier picks one from a
                    // list. A null system ends the load without a message.
                    if (domainService.ExtReceiptSystems.Count == 1)
                    {
                        system = domainService.ExtReceiptSystems[0];
                    }
                    else if (domainService.ExtReceiptSystems.Count > 1)
                    {
                        List<QuaneRen.Devices.IChoiceItem> list = new List<QuaneRen.Devices.IChoiceItem>();
                        foreach (IExtReceiptSystem rs in domainService.ExtReceiptSystems) { list.Add(rs); }
                        system = (IExtReceiptSystem)domainService.GetSelectedItem(list.ToArray(), "Выбор системы загрузки чеков");
                    }

                    if (system == null)
                    {
                        return;
                    }
                    // Errors from showing the system's image are ignored, and the load continues.
                    if (system.Image != null)
                    {
                        try
                        {
                            ShowImageExtReceiptSystemForm siersf = new ShowImageExtReceiptSystemForm();
                            siersf.Image = system.Image;
                            siersf.ChildShow(ChildInfo);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    List<ExtReceiptSystemParameter> extParameters;
                    if (SetExtReceiptSystemParameters(system, out extParameters))
                    {
                        try
                        {
                            // The wait indicator is hidden in finally, so it is removed even if
                            // loading or adding items throws.
                            domainService.ShowWait(@"Ждите идет загрузка чека!");
                            QuaneRen.Devices.ExtReceiptSystem.ExtReceiptInfo ret = system.LoadReceipt(extParameters);

                            // Each item is added by package id with its quantity when both are
                            // given, by barcode with its quantity when only a quantity is given,
                            // or by barcode with no quantity otherwise. A null result adds and
                            // stores nothing.
                            if (ret != null)
                            {
                                foreach (ExtReceiptItemInfo eri in ret.Items)
                                {
                                    if (eri.Qty != null)
                                    {
                                        if (eri.PackId != null)
                                        {
                                            CurrentReceipt.AddReceiptItem(eri.PackId.Value.ToString(), device, ArticleInputType.PackageId, false, true, eri.Qty.Value);
                                        }
                                        else
                                        {
                                            CurrentReceipt.AddReceiptItem(eri.Barcode, device, ArticleInputType.BarCode, false, true, eri.Qty.Value);
                                        }
                                    }
                                    else
                                    {
                                        CurrentReceipt.AddReceiptItem(eri.Barcode, device, ArticleInputType.BarCode, false, true);
                                    }
                                }
                                //установка скидки по ответу сервера
                                CurrentReceipt.CalcDiscount();

                                RefreshFormData();
                                // The loaded data is stored in the receipt environment under the
                                // system's GUID; if that key already exists, the value is
                                // overwritten and an error message is shown.
                                if (!domainService.Slots.CurrentReceipt.ReceiptEnvironment.ContainsKey(system.SystemGuid))
                                {
                                    CurrentReceipt.ReceiptEnvironment.Add(system.SystemGuid, ret);
                                }
                                else
                                {
                                    CurrentReceipt.ReceiptEnvironment[system.SystemGuid] = ret;
                                    domainService.ShowDomainMessage(MessageType.Error, "Ошибка при сохранении данных по загруженному чеку!");
                                }

                            }


                        }
                        finally
                        {
                            domainService.HideWait();
                        }

                        // The end event is sent only if a receipt is open after loading.
                        if (CurrentReceipt.IsOpen)
                        {
                            envHash.Add(CashDeskEventInfo.CurrentReceipt, CurrentReceipt);
                            EventCenter.SendEvent(CashDeskEvents.EndLoadExtReceipt, envHash);
                        }

                    }

                }
                else
                {
                    // Without permission, the failure event carries a message taken from
                    // CashDeskSysStrings.
                    envHash.Add(CashDeskEventInfo.ErrMsg, CashDeskSysStrings.GetString(17));
                    EventCenter.SendEvent(CashDeskEvents.ErrInitLoadExtReceipt, envHash);

                }
            }
            catch (Exception e)
            {
                QuaneRen.Globals.Log.Write(e, this);
                domainService.ShowDomainMessage(MessageType.Warning, e.Message);    
            }
        }

        /// <summary>
        /// Fetches the system's load parameters and prefills each one from the current receipt's
        /// environment when its key is present. If none needs filling, including a null list, it
        /// returns true at once. Otherwise it loops: the cashier edits the parameters through a
        /// domain action whose first returned element says whether they confirmed, and the system
        /// validates them. Valid input returns true, a validation exception shows a message and
        /// reopens the entry, and declining returns false.
        /// </summary>
        public bool SetExtReceiptSystemParameters(IExtReceiptSystem system, out List<ExtReceiptSystemParameter> extParameters)
        {
            extParameters = system.GetLoadParametrs();
            //Check NeedFill
            bool needCheckParams = false;
            if (extParameters != null)
            {
                foreach (ExtReceiptSystemParameter extr in extParameters)
                {
                    if (extr.NeedFill)
                    {
                        needCheckParams = true;
                    }
                    Guid key = extr.ReceiptEnvironmentKey;
                    if (CurrentReceipt.ReceiptEnvironment.ContainsKey(extr.ReceiptEnvironmentKey))
                    {
                        extr.ReceiptEnvironmentValue = CurrentReceipt.ReceiptEnvironment[extr.ReceiptEnvironmentKey];
                    }
                }
            }

            if (!needCheckParams)
            {
                return true;
            }

            bool enterParams = true;
            {
                while (enterParams)
                {
                    enterParams = (bool)((object[])domainService.RunDomainAction(DomainActions.EnterParametersForReceiptExtSystemLoad, extParameters))[0];
                    if (enterParams)
                    {
                        try
                        {
                            system.CheckParametrs(extParameters);
                            return true;
                        }
                        catch (Exception e)
                        {
                            // A DeviceWarning is shown as an error without logging; any other
                            // exception is logged and shown as a warning.
                            if (e is QuaneRen.Devices.DeviceWarning)
                            {
                                domainService.ShowDomainMessage(MessageType.Error, e.Message);
                            }
                            else
                            {
                                QuaneRen.Globals.Log.Write(e, this);
                                domainService.ShowDomainMessage(MessageType.Warning, e.Message);
                            }
                        }

                    }

                }
            }
            return enterParams;
        }


        /// <summary>
        /// Makes the selected row current and opens manual discount entry. Nothing happens without
        /// a selected row, and the form is not refreshed here.
        /// </summary>
        private void Discount()
        {
            CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
            if (manager.Position != -1)
            {
                CurrentReceipt.CurrentReceiptItem = (Receipt.ReceiptItem)manager.Current;
                domainService.ManualDiscountEnter();
            }
        }


        /// <summary>
        /// Sets the current slot from the button's Tag and refreshes, which also recolours slot
        /// buttons and re-subscribes StatusChanged.
        /// </summary>
        private void slotButton_Click(object sender, EventArgs e)
        {
            domainService.Slots.CurrentSlotNumber = (int)((FlatButton)sender).Tag;
            UpdateReceiptBody();
        }

        /// <summary>
        /// Drops the StatusChanged subscription while the form is hidden; the next UpdateSlots call
        /// subscribes again.
        /// </summary>
        private void ChekBody_ChildHided(object sender, EventArgs e)
        {
            if (currentReceipt != null)
            {
                currentReceipt.StatusChanged -= new Receipt.StatusChangedEventHandler(CurrentReceipt_StatusChanged);
            }
            currentReceipt = null;
        }

        /// <summary>
        /// Fast keys are set up on every show, which is why the panel widening in InitFastButton is
        /// guarded by a flag.
        /// </summary>
        private void ChekBody_ChildShowed(object sender, EventArgs e)
        {
            InitFastButton();
        }


        /// <summary>
        /// Dispatches fast keys that no earlier handler committed. Keys are compared with the
        /// profile's bindings in a fixed order, so if two bindings share a key, the earlier check
        /// wins. Each matched key runs its action and marks the event committed.
        /// </summary>
        protected virtual void ChekBody_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            if (e.IsCommit)
            {
                return;
            }

            CashProfile globalProperties = CashProfile.GetUniqueInstance();

            if (e.Key == globalProperties.CashFastKeys[FastKeys.NameInputAsBarCode].Key)
            {
                // The card text is saved first because adding the article can refresh with input
                // cleared, which empties the discount buffer.
                string tmp = discountCard.Text;
                AddReceiptItem(null, artCodeLabel.Text);
                AddDiscountCard(tmp);
                e.IsCommit = true;
            }

            // Clearing applies only when the input line has text; with an empty line the key goes
            // on to the later checks.
            if (e.Key == globalProperties.CashFastKeys[FastKeys.CleanInputField].Key &&
                artCodeLabel.Text != "")
            {
                artCodeLabel.Text = "";
                discountCard.Text = "";
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.GotoNextReceipt].Key)
            {
                domainService.Slots.NextReceipt();
                UpdateReceiptBody();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.GotoPreviousReceipt].Key)
            {
                domainService.Slots.PreviousReceipt();
                UpdateReceiptBody();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.SelectPreviousRow].Key)
            {
                // Row navigation moves the CurrencyManager bound to the grid rather than changing
                // the receipt directly.
                CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
                manager.Position--;
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.SelectNextRow].Key)
            {
                CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
                manager.Position++;
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.Payment].Key)
            {
                Payment();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.Esc].Key)
            {
                Cancel();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.ShowItem].Key)
            {
                ShowReceiptItemInfo();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.PrintCopyReceipt].Key)
            {
                PrintCopyReceipt();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.MatchBarCodePlus].Key)
            {
                PlusKeyForArt();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.MatchBarCodeMinus].Key)
            {
                MinusKeyForArt();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.FindArticle].Key)
            {
                FindArticle();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.ManualDiscount].Key)
            {
                Discount();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.SavePostReceipt].Key)
            {
                SavePostponedReceipt();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.CancelPostReceipt].Key)
            {
                CancelPostponedReceipt();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.LoadPostReceipt].Key)
            {
                LoadPostponedReceipt();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.AvansMode].Key)
            {
                ChangeAvansMode();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.SelectPack].Key)
            {
                FindPack();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.ChooseFullArticle].Key)
            {
                ChooseFullArticle();
                e.IsCommit = true;
                return;
            }

            if (e.Key == globalProperties.CashFastKeys[FastKeys.ExtReceiptLoad].Key)
            {
                LoadExtReceipt();
                e.IsCommit = true;
                return;
            }

            e.IsCommit = false;
        }

        /// <summary>
        /// While the form is active it listens for scanner and discount-card messages from the
        /// device manager. The body refresh runs on the UI thread, through a synchronous Invoke
        /// when called from another thread.
        /// </summary>
        private void ReceiptBodyForm_FormActivated(object sender, EventArgs e)
        {
            deviceManager.ArticleMessage += new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
            deviceManager.DiscountMessage += new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.DiscountMessageEventHandler(deviceManager_DiscountMessage);
            if (RootForm.InvokeRequired)
            {
                RootForm.Invoke(new MethodInvoker(this.UpdateReceiptBody));
            }
            else
            {
                UpdateReceiptBody();
            }
        }

        /// <summary>
        /// Stops listening and sets both break flags, so a device thread still waiting in its poll
        /// loop stops waiting.
        /// </summary>
        private void ReceiptBodyForm_FormDeactivated(object sender, EventArgs e)
        {
            deviceManager.ArticleMessage -= new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
            deviceManager.DiscountMessage -= new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.DiscountMessageEventHandler(deviceManager_DiscountMessage);
            breakArticleMessage = true;
            breakDiscountMessage = true;
        }
        private void paymentButton_Click(object sender, EventArgs e)
        {
            Payment();
        }

        private void showItemButton_Click(object sender, EventArgs e)
        {
            ShowReceiptItemInfo();
        }

        private void printCopyRecButton_Click(object sender, EventArgs e)
        {
            PrintCopyReceipt();
        }

        protected delegate void RefreshDataDelegate();

        /// <summary>
        /// Refreshes only while the form is shown and not hiding. A call from another thread is
        /// marshalled to the UI thread with Invoke and waits there; exceptions are logged instead
        /// of reaching the receipt's event.
        /// </summary>
        protected virtual void CurrentReceipt_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (!isHiding && IsShowed)
                {
                    if (RootForm.InvokeRequired)
                    {
                        RefreshDataDelegate refreshDataDelegate = new RefreshDataDelegate(RefreshData);
                        RootForm.Invoke(new MethodInvoker(this.RefreshData));
                    }
                    else
                    {
                        RefreshData();
                    }
                }
            }
            catch (Exception exception)
            {
                QuaneRen.Globals.Log.Write(exception, null);
            }
        }
        /// <summary>
        /// Skips the refresh when the slots hold no receipts.
        /// </summary>
        protected virtual void RefreshData()
        {
            if (domainService.Slots.ReceiptCount > 0)
            {
                UpdateStatus();
            }
        }

        private void findArticleButton_Click(object sender, EventArgs e)
        {
            FindArticle();
        }

        private void chooseFullArticleButton_Click(object sender, EventArgs e)
        {
            ChooseFullArticle();
        }


        /// <summary>
        /// Colours each row from its receipt item, found by row number in the bound list. Saved
        /// items get a pale yellow background only on a real fiscal desk. Cancelled items get a red
        /// background and strikeout, and since that check runs second it overrides the saved
        /// colour.
        /// </summary>
        protected void coloredColumn_NeedBackground(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
        {
            CashProfile globalProperties = CashProfile.GetUniqueInstance();
            CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
            Receipt.ReceiptItem receiptItem = (Receipt.ReceiptItem)manager.List[e.RowNum];

            //Выделяем сохраненные позиции, если это кассовый режим. Если режим клиент, то не выделяем,
            //потому как сохраненные позиции остаются открытыми.
            if (!globalProperties.Parameters[CashPvg.IsFiscalEmulation]
                && globalProperties.Parameters[CashPvg.IsFiscalMode] 
                && receiptItem.IsSaved
                )
            {
                e.Brush = new SolidBrush(Color.LemonChiffon);
            }
            if (receiptItem.IsCancel)
            {
                e.Brush = new SolidBrush(Color.LightCoral);
                e.StrikeOut = true;
            }
        }




        private void discountButton_Click(object sender, EventArgs e)
        {
            Discount();
        }

        private void savePostRecButton_Click(object sender, EventArgs e)
        {
            SavePostponedReceipt();
        }

        private void cancelPostRecButton_Click(object sender, EventArgs e)
        {
            CancelPostponedReceipt();
        }

        private void loadPostRecButton_Click(object sender, EventArgs e)
        {
            LoadPostponedReceipt();
        }

        private void avansButton_Click(object sender, EventArgs e)
        {
            ChangeAvansMode();
        }

        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            domainService.VirtualNumberKeyboard(0);
        }

        /// <summary>
        /// Keeps the receipt's current item in step with the grid selection, writing only when the
        /// selected row is a different object.
        /// </summary>
        private void receiptBodyGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            CurrencyManager manager = (CurrencyManager)BindingContext[receiptBodyGrid.DataSource];
            if (manager.Position != -1 && CurrentReceipt.CurrentReceiptItem != manager.Current)
            {
                CurrentReceipt.CurrentReceiptItem = (Receipt.ReceiptItem)manager.Current;
            }
        }

        private void receiptBodyGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ShowReceiptItemInfo();
        }

        /// <summary>
        /// The grid is resized on first show and on every activation, so the stretched column
        /// matches the grid size at that moment.
        /// </summary>
        private void ReceiptBodyForm_Shown(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        private void ReceiptBodyForm_Activated(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        private void btnSelectPack_Click(object sender, EventArgs e)
        {
            FindPack();
        }

        private void loadExtReceiptButton_Click(object sender, EventArgs e)
        {
            LoadExtReceipt();
        }

    }
}
