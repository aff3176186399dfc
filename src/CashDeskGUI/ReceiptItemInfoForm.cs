/*
 * Shows the receipt's current item and lets the cashier confirm or cancel edits to its quantity,
 * package, serial and party numbers and SI and UKZ marking codes, and control its tariffication.
 * Each time the form is shown, Init reads the current receipt item from the domain service. It
 * registers fast keys, fills the widgets through UpdateData and decides which input panels are
 * visible and enabled. While the form is active it subscribes to device manager scale and article
 * messages and marshals them to the UI thread. Those inputs, fast keys and buttons all end in
 * Commit or Cancel, which end the receipt's item-info mode and hide the form once that mode is
 * over.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals;
using QuaneRen.Globals.Units;
using QuaneRen.Devices;

using QuaneRen.MP2003.Globals.SyncConst;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Article;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Информация о позиции.
    /// </summary>
    public class ReceiptItemInfoForm : ChildBaseForm
    {
        private Label ArtNameLabel;
        private QuantityLabel quantityLabel;
        private FlatButton escButton;
        private FlatButton okButton;
        private Label label1;
        private Label ArtCodeLabel;
        private Label label2;
        private MoneyLabel priceLabel;
        private Label label3;
        private Label label4;
        private MoneyLabel costLabel;
        private Label label5;
        private MoneyLabel discountLabel;
        private CashComboBox packages;
        private Label label6;
        private System.Windows.Forms.BindingSource packageSource;
        private System.ComponentModel.IContainer components;
        private FlatButton virtualKeyboard;
        private Label packDescription;
        /// <summary>
        /// Item being shown, re-read from the current receipt on every Init; most methods use it
        /// without a null check, so they rely on Init having hidden the form when there was none.
        /// </summary>
        private ReceiptItem receiptItem;
        private Panel pnlTariffication;
        private FlatButton btnStopTariffication;
        private FlatButton btnPauseTariffication;
        private FlatButton btnStartTariffication;
        private Label label7;
        private Panel panel1;
        private Panel pnlCountEnter;
        /// <summary>
        /// Package list position of the last accepted package, used to roll back the selection when
        /// the cashier lacks the change-package permission.
        /// </summary>
        private int oldPackageSourcePosition;

        /// <summary>
        /// True until the first scanner fragment arrives for the serial field after the form is
        /// shown; that first fragment clears the designer or old value before appending. The party
        /// flag below works the same way.
        /// </summary>
        private bool isFirstSerialNumberEnter = true;
        private bool isFirstPartyNumberEnter = true;

        private FlatButton btnPrintWarranty;

        /// <summary>
        /// Whether manual or scale entry of the count is allowed; Init recalculates it and
        /// ScaleMessage ignores scale input while it is false.
        /// </summary>
        private bool countEnterAccess = true;

        private StringParamPanel pnlSerialNumberEnter;
        private StringParamPanel pnlPartyNumberEnter;
        private Panel panelPicture;
        private PictureBox pictureBoxImage;
        private Label priceAdditionalCurrencyLabelCaption;
        private MoneyLabel priceAdditionalCurrencyLabel;

        /// <summary>
        /// Edge length in pixels of the square article picture, taken from the cash profile once at
        /// construction, so later profile changes only take effect in a new form instance.
        /// </summary>
        private int artPictureSize;
        /// <summary>
        /// Set when the quantity was taken from a scanned SI code. It lets Commit apply that count
        /// even for non-piece items, and UpdateData clears it on every refresh, including package
        /// changes.
        /// </summary>
        private bool isQtySi;
        private Panel panelSi;
        private StringLabel siLabel;
        private Label siLabelName;
        private Panel panelUkz;
        private StringLabel ukzLabel;
        private Label ukzLabelName;

        /// <summary>
        /// InitializeComponent runs first so the two string panels exist before their descriptions
        /// are replaced with localized texts.
        /// </summary>
        public ReceiptItemInfoForm()
        {
            this.InitializeComponent();
            this.pnlPartyNumberEnter.Description = this.GetString(2711);
            this.pnlSerialNumberEnter.Description = this.GetString(2712);
            //Предельные размеры изображения
            this.artPictureSize = this.domainService.CurrentCashProfile.Parameters.ArtPictureSize;
        }

        /// <summary>
        /// Designer-built layout. Besides placing controls it wires the button clicks,
        /// packageSource.CurrentChanged and the form's ChildShowed, FastKeyPressed and activation
        /// events. The double-click and keyboard-click events of both the party and the serial
        /// panels go to virtualKeyboardSerialNumber_Click. The "1111" sample values are overwritten
        /// by UpdateData.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReceiptItemInfoForm));
            this.ArtNameLabel = new System.Windows.Forms.Label();
            this.quantityLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.QuantityLabel();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.label1 = new System.Windows.Forms.Label();
            this.ArtCodeLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.priceLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.costLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.discountLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            this.packages = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashComboBox();
            this.packageSource = new System.Windows.Forms.BindingSource(this.components);
            this.label6 = new System.Windows.Forms.Label();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.packDescription = new System.Windows.Forms.Label();
            this.pnlTariffication = new System.Windows.Forms.Panel();
            this.btnStartTariffication = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.btnPauseTariffication = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.btnStopTariffication = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.label7 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelPicture = new System.Windows.Forms.Panel();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.pnlPartyNumberEnter = new StringParamPanel();
            this.pnlSerialNumberEnter = new StringParamPanel();
            this.panelUkz = new System.Windows.Forms.Panel();
            this.ukzLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
            this.ukzLabelName = new System.Windows.Forms.Label();
            this.panelSi = new System.Windows.Forms.Panel();
            this.siLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
            this.siLabelName = new System.Windows.Forms.Label();
            this.pnlCountEnter = new System.Windows.Forms.Panel();
            this.btnPrintWarranty = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.priceAdditionalCurrencyLabelCaption = new System.Windows.Forms.Label();
            this.priceAdditionalCurrencyLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.MoneyLabel();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packageSource)).BeginInit();
            this.pnlTariffication.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.panelUkz.SuspendLayout();
            this.panelSi.SuspendLayout();
            this.pnlCountEnter.SuspendLayout();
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
            this.infoPanel.Controls.Add(this.btnPrintWarranty);
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // ArtNameLabel
            // 
            resources.ApplyResources(this.ArtNameLabel, "ArtNameLabel");
            this.ArtNameLabel.BackColor = System.Drawing.Color.Black;
            this.ArtNameLabel.ForeColor = System.Drawing.Color.White;
            this.ArtNameLabel.Name = "ArtNameLabel";
            // 
            // quantityLabel
            // 
            resources.ApplyResources(this.quantityLabel, "quantityLabel");
            this.quantityLabel.BackColor = System.Drawing.Color.White;
            this.quantityLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.quantityLabel.MaxLength = ((uint)(100u));
            this.quantityLabel.MaxQuantity = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("quantityLabel.MaxQuantity")));
            this.quantityLabel.Name = "quantityLabel";
            this.quantityLabel.QuantityValue = ((QuaneRen.Globals.Units.Quantity)(resources.GetObject("quantityLabel.QuantityValue")));
            // 
            // escButton
            // 
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ArtCodeLabel
            // 
            resources.ApplyResources(this.ArtCodeLabel, "ArtCodeLabel");
            this.ArtCodeLabel.Name = "ArtCodeLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // priceLabel
            // 
            this.priceLabel.BackColor = System.Drawing.Color.Transparent;
            this.priceLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.priceLabel, "priceLabel");
            this.priceLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("priceLabel.MaxMoneyValue")));
            this.priceLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("priceLabel.MoneyValue")));
            this.priceLabel.Name = "priceLabel";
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
            // costLabel
            // 
            resources.ApplyResources(this.costLabel, "costLabel");
            this.costLabel.BackColor = System.Drawing.Color.Transparent;
            this.costLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.costLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("costLabel.MaxMoneyValue")));
            this.costLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("costLabel.MoneyValue")));
            this.costLabel.Name = "costLabel";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // discountLabel
            // 
            resources.ApplyResources(this.discountLabel, "discountLabel");
            this.discountLabel.BackColor = System.Drawing.Color.Transparent;
            this.discountLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.discountLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("discountLabel.MaxMoneyValue")));
            this.discountLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("discountLabel.MoneyValue")));
            this.discountLabel.Name = "discountLabel";
            // 
            // packages
            // 
            resources.ApplyResources(this.packages, "packages");
            this.packages.DataSource = this.packageSource;
            this.packages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.packages.FormattingEnabled = true;
            this.packages.Name = "packages";
            this.packageSource.CurrentChanged += new System.EventHandler(this.packageSource_CurrentChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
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
            // packDescription
            // 
            resources.ApplyResources(this.packDescription, "packDescription");
            this.packDescription.Name = "packDescription";
            // 
            // pnlTariffication
            // 
            this.pnlTariffication.Controls.Add(this.btnStartTariffication);
            this.pnlTariffication.Controls.Add(this.btnPauseTariffication);
            this.pnlTariffication.Controls.Add(this.btnStopTariffication);
            this.pnlTariffication.Controls.Add(this.label7);
            resources.ApplyResources(this.pnlTariffication, "pnlTariffication");
            this.pnlTariffication.Name = "pnlTariffication";
            // 
            // btnStartTariffication
            // 
            this.btnStartTariffication.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnStartTariffication, "btnStartTariffication");
            this.btnStartTariffication.Name = "btnStartTariffication";
            this.btnStartTariffication.TabStop = false;
            this.btnStartTariffication.Click += new System.EventHandler(this.btnStartTariffication_Click);
            // 
            // btnPauseTariffication
            // 
            this.btnPauseTariffication.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnPauseTariffication, "btnPauseTariffication");
            this.btnPauseTariffication.Name = "btnPauseTariffication";
            this.btnPauseTariffication.TabStop = false;
            this.btnPauseTariffication.Click += new System.EventHandler(this.btnPauseTariffication_Click);
            // 
            // btnStopTariffication
            // 
            this.btnStopTariffication.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnStopTariffication, "btnStopTariffication");
            this.btnStopTariffication.Name = "btnStopTariffication";
            this.btnStopTariffication.TabStop = false;
            this.btnStopTariffication.Click += new System.EventHandler(this.btnStopTariffication_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.packDescription);
            this.panel1.Controls.Add(this.pnlTariffication);
            this.panel1.Controls.Add(this.panelPicture);
            this.panel1.Controls.Add(this.pnlPartyNumberEnter);
            this.panel1.Controls.Add(this.pnlSerialNumberEnter);
            this.panel1.Controls.Add(this.panelUkz);
            this.panel1.Controls.Add(this.panelSi);
            this.panel1.Controls.Add(this.pnlCountEnter);
            this.panel1.Name = "panel1";
            // 
            // panelPicture
            // 
            this.panelPicture.Controls.Add(this.pictureBoxImage);
            resources.ApplyResources(this.panelPicture, "panelPicture");
            this.panelPicture.Name = "panelPicture";
            // 
            // pictureBoxImage
            // 
            resources.ApplyResources(this.pictureBoxImage, "pictureBoxImage");
            this.pictureBoxImage.BackColor = Color.FromArgb(208, 208, 201);
            this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.TabStop = false;
            // 
            // pnlPartyNumberEnter
            // 
            this.pnlPartyNumberEnter.Description = "Номер партии:";
            resources.ApplyResources(this.pnlPartyNumberEnter, "pnlPartyNumberEnter");
            this.pnlPartyNumberEnter.DownPanel = null;
            this.pnlPartyNumberEnter.InputLabelWidth = 350;
            this.pnlPartyNumberEnter.IsPasswordType = false;
            this.pnlPartyNumberEnter.IsSelect = false;
            this.pnlPartyNumberEnter.LeftPanel = null;
            this.pnlPartyNumberEnter.Name = "pnlPartyNumberEnter";
            this.pnlPartyNumberEnter.RightPanel = null;
            this.pnlPartyNumberEnter.StringValue = "1111";
            this.pnlPartyNumberEnter.UpPanel = null;
            this.pnlPartyNumberEnter.Value = "1111";
            this.pnlPartyNumberEnter.SelectPanelMouseDown += new QuaneRen.MP2003.CashDesk.CashDeskGUI.SelectingPanel.SelectPanelMouseDownEventHandler(this.pnlPartyNumberEnter_SelectPanelMouseDown);
            this.pnlPartyNumberEnter.SelectPanelDoubleClick += new QuaneRen.MP2003.CashDesk.CashDeskGUI.SelectingPanel.SelectPanelDoubleClickEventHandler(this.virtualKeyboardSerialNumber_Click);
            this.pnlPartyNumberEnter.VirtualKeyboardClick += new System.EventHandler(this.virtualKeyboardSerialNumber_Click);
            // 
            // pnlSerialNumberEnter
            // 
            this.pnlSerialNumberEnter.Description = "Серийный номер:";
            resources.ApplyResources(this.pnlSerialNumberEnter, "pnlSerialNumberEnter");
            this.pnlSerialNumberEnter.DownPanel = null;
            this.pnlSerialNumberEnter.InputLabelWidth = 350;
            this.pnlSerialNumberEnter.IsPasswordType = false;
            this.pnlSerialNumberEnter.IsSelect = true;
            this.pnlSerialNumberEnter.LeftPanel = null;
            this.pnlSerialNumberEnter.Name = "pnlSerialNumberEnter";
            this.pnlSerialNumberEnter.RightPanel = null;
            this.pnlSerialNumberEnter.StringValue = "1111";
            this.pnlSerialNumberEnter.UpPanel = null;
            this.pnlSerialNumberEnter.Value = "1111";
            this.pnlSerialNumberEnter.SelectPanelMouseDown += new QuaneRen.MP2003.CashDesk.CashDeskGUI.SelectingPanel.SelectPanelMouseDownEventHandler(this.pnlSerialNumberEnter_SelectPanelMouseDown);
            this.pnlSerialNumberEnter.SelectPanelDoubleClick += new QuaneRen.MP2003.CashDesk.CashDeskGUI.SelectingPanel.SelectPanelDoubleClickEventHandler(this.virtualKeyboardSerialNumber_Click);
            this.pnlSerialNumberEnter.VirtualKeyboardClick += new System.EventHandler(this.virtualKeyboardSerialNumber_Click);
            // 
            // panelUkz
            // 
            this.panelUkz.Controls.Add(this.ukzLabel);
            this.panelUkz.Controls.Add(this.ukzLabelName);
            resources.ApplyResources(this.panelUkz, "panelUkz");
            this.panelUkz.Name = "panelUkz";
            // 
            // ukzLabel
            // 
            resources.ApplyResources(this.ukzLabel, "ukzLabel");
            this.ukzLabel.BackColor = Color.FromArgb(208, 208, 201);
            this.ukzLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ukzLabel.Name = "ukzLabel";
            // 
            // ukzLabelName
            // 
            resources.ApplyResources(this.ukzLabelName, "ukzLabelName");
            this.ukzLabelName.Name = "ukzLabelName";
            // 
            // panelSi
            // 
            this.panelSi.Controls.Add(this.siLabel);
            this.panelSi.Controls.Add(this.siLabelName);
            resources.ApplyResources(this.panelSi, "panelSi");
            this.panelSi.Name = "panelSi";
            // 
            // siLabel
            // 
            resources.ApplyResources(this.siLabel, "siLabel");
            this.siLabel.BackColor = Color.FromArgb(208, 208, 201);
            this.siLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.siLabel.Name = "siLabel";
            // 
            // siLabelName
            // 
            resources.ApplyResources(this.siLabelName, "siLabelName");
            this.siLabelName.Name = "siLabelName";
            // 
            // pnlCountEnter
            // 
            this.pnlCountEnter.Controls.Add(this.quantityLabel);
            this.pnlCountEnter.Controls.Add(this.label3);
            this.pnlCountEnter.Controls.Add(this.virtualKeyboard);
            resources.ApplyResources(this.pnlCountEnter, "pnlCountEnter");
            this.pnlCountEnter.Name = "pnlCountEnter";
            // 
            // btnPrintWarranty
            // 
            this.btnPrintWarranty.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnPrintWarranty, "btnPrintWarranty");
            this.btnPrintWarranty.Name = "btnPrintWarranty";
            this.btnPrintWarranty.TabStop = false;
            this.btnPrintWarranty.Click += new System.EventHandler(this.btnPrintWarranty_Click);
            // 
            // priceAdditionalCurrencyLabelCaption
            // 
            resources.ApplyResources(this.priceAdditionalCurrencyLabelCaption, "priceAdditionalCurrencyLabelCaption");
            this.priceAdditionalCurrencyLabelCaption.Name = "priceAdditionalCurrencyLabelCaption";
            // 
            // priceAdditionalCurrencyLabel
            // 
            this.priceAdditionalCurrencyLabel.BackColor = System.Drawing.Color.Transparent;
            this.priceAdditionalCurrencyLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.priceAdditionalCurrencyLabel, "priceAdditionalCurrencyLabel");
            this.priceAdditionalCurrencyLabel.MaxMoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("priceAdditionalCurrencyLabel.MaxMoneyValue")));
            this.priceAdditionalCurrencyLabel.MoneyValue = ((QuaneRen.Globals.Units.Money)(resources.GetObject("priceAdditionalCurrencyLabel.MoneyValue")));
            this.priceAdditionalCurrencyLabel.Name = "priceAdditionalCurrencyLabel";
            this.priceAdditionalCurrencyLabel.ShowCurrencyName = false;
            // 
            // ReceiptItemInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.priceAdditionalCurrencyLabel);
            this.Controls.Add(this.priceAdditionalCurrencyLabelCaption);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.packages);
            this.Controls.Add(this.discountLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.costLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.priceLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ArtCodeLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ArtNameLabel);
            this.Name = "ReceiptItemInfoForm";
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ReceiptItemInfoForm_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ReceiptItemInfoForm_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.ReceiptItemInfoForm_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.ReceiptItemInfoForm_FormDeactivated);
            this.Load += new System.EventHandler(this.ReceiptItemInfoForm_Load);
            this.Controls.SetChildIndex(this.ArtNameLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.ArtCodeLabel, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.priceLabel, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.costLabel, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.discountLabel, 0);
            this.Controls.SetChildIndex(this.packages, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.priceAdditionalCurrencyLabelCaption, 0);
            this.Controls.SetChildIndex(this.priceAdditionalCurrencyLabel, 0);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.packageSource)).EndInit();
            this.pnlTariffication.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.panelUkz.ResumeLayout(false);
            this.panelSi.ResumeLayout(false);
            this.pnlCountEnter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Rebuilds the whole form state for the receipt's current item; it is called on show, from
        /// RefreshData and after a failed count commit.
        /// </summary>
        private void Init()
        {
            this.receiptItem = this.domainService.Slots.CurrentReceipt.CurrentReceiptItem;
            if (receiptItem == null)
            {
                // There is no item to show, so the form closes without touching any widget.
                ChildHide();
                return;
            }

            //Управление виджетами

            InitFastButton(FastKeys.NextItem, false);
            // Item navigation keys are registered here without buttons, because they are also used
            // by Next and Previos to move through packages or input fields.
            InitFastButton(FastKeys.PreviousItem, false);
            InitFastButton(btnStartTariffication, FastKeys.StartTarification, false, true, true, true);
            InitFastButton(btnStopTariffication, FastKeys.StopTarification, false, true, true, true);
            InitFastButton(btnPauseTariffication, FastKeys.PauseTarification, false, true, true, true);
            
            InitFastButton(okButton, FastKeys.Ok, false, false, true, true);
            InitFastButton(escButton, FastKeys.Cancel, false, false, true, true);
            InitFastButton(btnPrintWarranty, FastKeys.PrintWarranty, false, false, true, true);

            // Must follow the InitFastButton calls so the registration covers every key set up
            // above.
            this.RegisterFastKeys();
            //Установка инфы

            this.UpdateData();

            // The handler is detached while the list is rebound and preselected. Otherwise binding
            // would run the permission check and overwrite the item's package with whatever row is
            // current during binding.
            this.packageSource.CurrentChanged -= this.packageSource_CurrentChanged;
            this.packageSource.DataSource = receiptItem.Packages;

            this.packages.DisplayMember = "PackName";
            this.packages.ValueMember = "PackId";
            // Selects the item's own package by PackId, which moves packageSource.Position to that
            // row.
            this.packages.SelectedValue = this.receiptItem.CurrentPackage.PackId;
            // Package switching is blocked for tariffication, addition or ticket items, parent
            // modifier items and any item that requires a marking code.
            this.packages.Enabled = (!this.IsBlockedInput
                && !this.receiptItem.IsParentModificator
                && !this.receiptItem.NeedUkzEnter
                && !this.receiptItem.NeedSiEnter&& !this.receiptItem.NeedSiOrUkzEnter);

            this.packageSource.CurrentChanged += this.packageSource_CurrentChanged;

            //Убираем обрамление полей из-за прозрачности
            this.priceLabel.BorderStyle = BorderStyle.None;
            this.discountLabel.BorderStyle = BorderStyle.None;
            this.costLabel.BorderStyle = BorderStyle.None;
            this.priceAdditionalCurrencyLabel.BorderStyle = BorderStyle.None;

            // Taken after the preselection above, so a denied package change rolls back to the
            // item's real package and not to row 0.
            this.oldPackageSourcePosition = packageSource.Position;

            this.pnlSerialNumberEnter.Visible = this.receiptItem.NeedSerialNumberEnter;
            this.pnlSerialNumberEnter.IsSelect = this.receiptItem.NeedSerialNumberEnter;
            this.pnlPartyNumberEnter.Visible = this.receiptItem.NeedPartyNumberEnter;
            // Only one input panel may be selected; when both are needed the serial field wins and
            // the party field starts unselected.
            this.pnlPartyNumberEnter.IsSelect = this.receiptItem.NeedPartyNumberEnter && !this.receiptItem.NeedSerialNumberEnter;

            //countEnterAccess для маркированных товаров
            this.countEnterAccess = true;
            // Items with a serial or party number never allow count entry. Marked items (SI, UKZ
            // or either) allow it only when counted in packs. For example, a marked item counted
            // by weight hides the count panel, while one counted in packs keeps it.
            if (this.receiptItem.NeedSerialNumberEnter || this.receiptItem.NeedPartyNumberEnter)
            {
                this.countEnterAccess = false;
            }
            else if (this.receiptItem.NeedSiEnter || this.receiptItem.NeedUkzEnter || this.receiptItem.NeedSiOrUkzEnter)
            {
                if (this.receiptItem.CountView.Type != Quantity.QuantityTypes.PackCount)
                {
                    this.countEnterAccess = false;
                }
            }

            this.pnlCountEnter.Visible = this.countEnterAccess;
            this.btnPrintWarranty.Visible = this.receiptItem.NeedPrintWarranty;

            // An item that accepts either code shows both the SI and the UKZ panels.
            bool isVisibleSiPanel = this.receiptItem.NeedSiEnter || this.receiptItem.NeedSiOrUkzEnter;
            bool isVisibleUkzPanel = this.receiptItem.NeedUkzEnter || this.receiptItem.NeedSiOrUkzEnter;

            this.panelUkz.Visible = isVisibleUkzPanel;
            this.panelSi.Visible = isVisibleSiPanel;

            // The marking prompt is appended to the caption only when a required code is still
            // empty. The IndexOf checks keep the suffix from being added twice or left behind
            // after repeated Init calls.
            if ((this.receiptItem.NeedUkzEnter && string.IsNullOrEmpty(this.receiptItem.Ukz))
                || (this.receiptItem.NeedSiEnter && string.IsNullOrEmpty(this.receiptItem.Si))
                || (this.receiptItem.NeedSiOrUkzEnter && string.IsNullOrEmpty(this.receiptItem.Si) && string.IsNullOrEmpty(this.receiptItem.Ukz)))
            {
                if (this.captionLabel.Text.IndexOf(" : Введите код маркировки") < 0)
                {
                    this.captionLabel.Text += " : Введите код маркировки";
                }
            }
            else
            {
                if (this.captionLabel.Text.IndexOf(" : Введите код маркировки") >= 0)
                {
                    this.captionLabel.Text = this.captionLabel.Text.Replace(" : Введите код маркировки", "");
                }
            }

            // For marked items counted in packs, count entry is only enabled while the count is
            // still empty and every visible code panel already holds a code on the item. For
            // example, UKZ required and already set with an empty count enables it; a filled count
            // disables it.
            if ((isVisibleUkzPanel || isVisibleSiPanel))
            {
                if (this.receiptItem.CountView.Type == Quantity.QuantityTypes.PackCount)
                {
                    this.pnlCountEnter.Enabled = (this.receiptItem.CountView.IsEmpty && ((!isVisibleUkzPanel || (isVisibleUkzPanel && !string.IsNullOrEmpty(this.receiptItem.Ukz)))
                        && (!isVisibleSiPanel || (isVisibleSiPanel && !string.IsNullOrEmpty(this.receiptItem.Si)))));
                }
            }

            // Without the additional currency, its caption and value are hidden and the code and
            // price rows are moved to fixed coordinates to close the gap.
            if (this.domainService.CurrentCashProfile.Parameters[CashPvg.UseAdditionalCurrency])
            {
                this.priceAdditionalCurrencyLabel.Visible = true;
                this.priceAdditionalCurrencyLabelCaption.Visible = true;
            }
            else
            {
                this.priceAdditionalCurrencyLabel.Visible = false;
                this.priceAdditionalCurrencyLabelCaption.Visible = false;

                this.label1.Location = new System.Drawing.Point(8, 125);
                this.ArtCodeLabel.Location = new System.Drawing.Point(140, 125);

                this.label2.Location = new System.Drawing.Point(8, 160);
                this.priceLabel.Location = new System.Drawing.Point(144, 160);

                this.packages.Location = new System.Drawing.Point(501, 153);
                this.label6.Location = new System.Drawing.Point(394, 160);
            }

            // The picture panel is sized to the picture plus a 2-pixel margin on each side. The
            // box is kept square and shifted left by however much the size exceeds 96, so with a
            // size of 96 its left edge sits 139 pixels from the panel's right edge.
            this.panelPicture.Height = this.artPictureSize + 4;
            this.pictureBoxImage.Height = this.pictureBoxImage.Width = this.artPictureSize;
            this.pictureBoxImage.Location = new Point(this.panelPicture.Width - 139 - (this.artPictureSize - 96), 2); 
        }

        /// <summary>
        /// Copies the item's values into the labels. It is used by Init and after each package
        /// change, so everything shown here must follow the current package.
        /// </summary>
        private void UpdateData()
        {
            // Any count previously taken from a scanned SI is forgotten here, so Commit no longer
            // treats it as SI-driven after a refresh.
            this.isQtySi = false;

            this.ArtNameLabel.Text = this.receiptItem.ArticleName;
            this.quantityLabel.QuantityValue = this.receiptItem.CountView;

            this.ArtCodeLabel.Text = this.receiptItem.ArticleCode.ToString();
            this.priceLabel.MoneyValue = this.receiptItem.Price;
            this.discountLabel.MoneyValue = this.receiptItem.TotalDiscountSum;
            this.costLabel.MoneyValue = this.receiptItem.Cost;
            // Description, image and price all come from CurrentPackage, so switching packages
            // changes them all together.
            this.packDescription.Text = this.receiptItem.CurrentPackage.GetStringProperty(StrProperty.PropertyKey.Description);
            this.pnlSerialNumberEnter.StringValue = this.receiptItem.SerialNumber;
            this.pnlPartyNumberEnter.StringValue = this.receiptItem.PartyNumber;

            this.siLabel.Text = this.receiptItem.Si;
            this.ukzLabel.Text = this.receiptItem.Ukz;

            // The tariffication panel is shown only for a tariffication item whose tariffication
            // has not ended.
            this.pnlTariffication.Visible = this.IsTarrificationItem;

            this.virtualKeyboard.Visible = !IsBlockedInput;

            // Hidden by default and shown only when the current package carries an image, so a
            // previous package's picture never stays visible.
            this.panelPicture.Visible = false;
            if (this.receiptItem.CurrentPackage.GetImage(BinaryProperty.PropertyKey.PackImage) != null)
            {
                this.panelPicture.Visible = true;
                this.pictureBoxImage.Image = this.receiptItem.CurrentPackage.GetImage(BinaryProperty.PropertyKey.PackImage);
            }

            // Updated only when the additional currency is used; otherwise the label keeps its old
            // value but is hidden by Init.
            if (this.domainService.CurrentCashProfile.Parameters[CashPvg.UseAdditionalCurrency])
            {
                this.priceAdditionalCurrencyLabel.MoneyValue = this.receiptItem.PriceAdditionalCurrency;
            }
        }

        /// <summary>
        /// Ends item-info mode with false, the same call Commit makes for blocked items, instead of
        /// the true used when changes are applied.
        /// </summary>
        private void Cancel()
        {
            this.domainService.Slots.CurrentReceipt.EndReceiptItemInfoMode(false);
            // The form closes only if no receipts remain or the receipt has left item-info mode;
            // otherwise it stays open.
            if (this.domainService.Slots.ReceiptCount == 0
                || !this.domainService.Slots.CurrentReceipt.IsReceiptItemInfoMode)
            {
                ChildHide();
            }
        }

        /// <summary>
        /// Обновляет информацию о позиции чека.
        /// </summary>
        public void RefreshData()
        {
            // Runs the full Init, so the item is re-read from the receipt and the fast keys are
            // registered again.
            this.Init();
        }

        /// <summary>
        /// Applies the form's input according to the item kind, checked in this order: blocked
        /// items, serial/party items, marked items, then plain items whose count was edited. In
        /// each branch the form hides only when the receipt reports that item-info mode ended.
        /// </summary>
        private void Commit()
        {

            // Blocked items (tariffication, addition, ticket) accept no edits here, so the mode is
            // ended without applying changes.
            if (IsBlockedInput)
            {
                this.domainService.Slots.CurrentReceipt.EndReceiptItemInfoMode(false);
                if (!this.domainService.Slots.CurrentReceipt.IsReceiptItemInfoMode)
                {
                    ChildHide();
                    return;
                }
            }
            else if (this.receiptItem.NeedSerialNumberEnter || this.receiptItem.NeedPartyNumberEnter)
            {
                // Serial and party values are written to the item before the mode is ended with
                // true, so the receipt sees the entered values.
                if (this.receiptItem.NeedSerialNumberEnter)
                {
                    this.receiptItem.SerialNumber = this.pnlSerialNumberEnter.StringValue;
                }

                if (this.receiptItem.NeedPartyNumberEnter)
                {
                    this.receiptItem.PartyNumber = this.pnlPartyNumberEnter.StringValue;
                }

                this.domainService.Slots.CurrentReceipt.EndReceiptItemInfoMode(true);
                if (!this.domainService.Slots.CurrentReceipt.IsReceiptItemInfoMode)
                {
                    ChildHide();
                    return;
                }
            }
            else if (this.receiptItem.NeedSiEnter || this.receiptItem.NeedUkzEnter || this.receiptItem.NeedSiOrUkzEnter)
            {
                // For an either-code item only non-empty labels are copied, so a scan of one code
                // does not erase the other on the item.
                if (this.receiptItem.NeedUkzEnter)
                {
                    this.receiptItem.Ukz = this.ukzLabel.Text;
                }
                if (this.receiptItem.NeedSiEnter)
                {
                    this.receiptItem.Si = this.siLabel.Text;
                }
                if (this.receiptItem.NeedSiOrUkzEnter)
                {
                    if (!string.IsNullOrEmpty(this.ukzLabel.Text))
                    {
                        this.receiptItem.Ukz = this.ukzLabel.Text;
                    }
                    if (!string.IsNullOrEmpty(this.siLabel.Text))
                    {
                        this.receiptItem.Si = this.siLabel.Text;
                    }
                }
                // A count is applied for pack-counted marked items, or when the quantity came from
                // the scanned SI.
                if (this.receiptItem.CountView.Type == Quantity.QuantityTypes.PackCount || this.isQtySi)
                {
                    if (this.quantityLabel.IsCommitQuantity)
                    {
                        // An empty quantity is refused with message 1110 and the form stays open
                        // with its input untouched.
                        if (this.quantityLabel.QuantityValue.IsEmpty)
                        {
                            this.domainService.ShowDomainMessage(MessageType.Error, this.GetString(1110));
                            return;
                        }

                        // Item-info mode is ended first and the count is set afterwards; the hide
                        // check only runs after both calls.
                        this.domainService.Slots.CurrentReceipt.EndReceiptItemInfoMode(true);
                        this.domainService.SetReceiptItemCount(this.receiptItem, this.quantityLabel.QuantityValue);
                        if (!this.domainService.Slots.CurrentReceipt.IsReceiptItemInfoMode)
                        {
                            ChildHide();
                            return;
                        }
                    }
                    else
                    {
                        // The quantity was not committed in the quantity label, so error 1039 is
                        // shown and Init restores the displayed values from the item.
                        this.domainService.ShowDomainMessage(MessageType.Error, this.GetString(1039));
                        Init();
                    }
                }
                else
                {
                    // Marked items counted by weight or other non-pack units need no count here;
                    // the codes alone are committed.
                    this.domainService.Slots.CurrentReceipt.EndReceiptItemInfoMode(true);
                    if (!this.domainService.Slots.CurrentReceipt.IsReceiptItemInfoMode)
                    {
                        ChildHide();
                        return;
                    }
                }
            }
            else if (this.quantityLabel.IsCommitQuantity)
            {
                // Plain items: the count typed into the quantity label is applied only after it
                // has been committed there.
                if (this.quantityLabel.QuantityValue.IsEmpty)
                {
                    this.domainService.ShowDomainMessage(MessageType.Error, this.GetString(1110));
                    return;
                }

                this.domainService.Slots.CurrentReceipt.EndReceiptItemInfoMode(true);
                this.domainService.SetReceiptItemCount(this.receiptItem, this.quantityLabel.QuantityValue);
                if (!this.domainService.Slots.CurrentReceipt.IsReceiptItemInfoMode)
                {
                    ChildHide();
                    return;
                }
            }
            else
            {
                // Nothing to apply: error 1039 is shown and the form reloads from the item.
                this.domainService.ShowDomainMessage(MessageType.Error, this.GetString(1039));
                Init();
            }
        }

        /// <summary>
        /// Each of the three tariffication actions runs only while the item is under tariffication
        /// and not yet ended, the same test as IsTarrificationItem.
        /// </summary>
        private void StopTariffication()
        {
            if (this.receiptItem.IsTariffication
                && this.receiptItem.TarifficationStatus != ReceiptItem.ReceiptItemTarifficationStatus.Ended)
            {
                this.domainService.ManualTarifficationStop(this.receiptItem);
            }
        }

        private void StartTariffication()
        {
            if (this.receiptItem.IsTariffication
                && this.receiptItem.TarifficationStatus != ReceiptItem.ReceiptItemTarifficationStatus.Ended)
            {
                this.domainService.ManualTarifficationStart(this.receiptItem);
            }
        }

        private void PauseTariffication()
        {
            if (this.receiptItem.IsTariffication
                && this.receiptItem.TarifficationStatus != ReceiptItem.ReceiptItemTarifficationStatus.Ended)
            {
                this.domainService.ManualTarifficationPause(this.receiptItem);
            }
        }

        /// <summary>
        /// True for a tariffication item whose tariffication has not ended; it controls the
        /// tariffication panel and feeds IsBlockedInput.
        /// </summary>
        private bool IsTarrificationItem
        {
            get
            {
                return this.receiptItem.IsTariffication
                    && this.receiptItem.TarifficationStatus != ReceiptItem.ReceiptItemTarifficationStatus.Ended;
            }
        }

        /// <summary>
        /// Blocked items accept no package, count or code input; Commit then only ends the mode.
        /// </summary>
        private bool IsBlockedInput
        {
            get
            {
                return this.IsTarrificationItem
                    || this.receiptItem.IsAddition
                    || this.receiptItem.IsTicket;
            }
        }

        /// <summary>
        /// Bound to the previous-item key. With serial or party fields shown it selects the serial
        /// field (when visible) and never changes the package.
        /// </summary>
        private void Previos()
        {
            if (this.pnlSerialNumberEnter.Visible
                || this.pnlPartyNumberEnter.Visible)
            {
                if (this.pnlSerialNumberEnter.Visible)
                {
                    this.pnlSerialNumberEnter.IsSelect = true;
                    this.pnlPartyNumberEnter.IsSelect = false;
                }
                //Выключаем переход на следующий товар
                return;
            }
            // Otherwise it moves the package list up one row, which fires
            // packageSource_CurrentChanged and its permission check.
            if (!(this.IsBlockedInput || this.receiptItem.IsParentModificator))
                this.packageSource.Position--;
        }

        /// <summary>
        /// Mirror of Previos: with text fields shown it selects the party field when visible;
        /// otherwise it moves the package list down one row.
        /// </summary>
        private void Next()
        {
            if (this.pnlSerialNumberEnter.Visible
                || this.pnlPartyNumberEnter.Visible)
            {
                if (this.pnlPartyNumberEnter.Visible)
                {
                    this.pnlPartyNumberEnter.IsSelect = true;
                    this.pnlSerialNumberEnter.IsSelect = false;
                }
                //Выключаем переход на следующий товар
                return;
            }
            if (!(this.IsBlockedInput || this.receiptItem.IsParentModificator))
                this.packageSource.Position++;
        }

        /// <summary>
        /// Init runs before the first-entry flags are reset, so the next scanner fragment clears
        /// whatever UpdateData loaded into the serial and party fields.
        /// </summary>
        private void ReceiptItemInfoForm_ChildShowed(object sender, EventArgs e)
        {
            this.Init();
            this.isFirstSerialNumberEnter = true;
            this.isFirstPartyNumberEnter = true;
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            this.Cancel();
        }

        /// <summary>
        /// Matches the pressed key against the cash profile's fast keys; IsCommit tells the caller
        /// whether the key was handled.
        /// </summary>
        private void ReceiptItemInfoForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();

            if (e.Key == cashProfile.CashFastKeys[FastKeys.NextItem].Key)
            {
                this.Next();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.PreviousItem].Key)
            {
                this.Previos();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.Ok].Key)
            {
                this.Commit();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.Cancel].Key)
            {
                this.Cancel();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.StartTarification].Key)
            {
                this.StartTariffication();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.StopTarification].Key)
            {
                this.StopTariffication();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.PauseTarification].Key)
            {
                this.PauseTariffication();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.PrintWarranty].Key && this.btnPrintWarranty.Visible)
            {
                this.PrintWarranty();
                e.IsCommit = true;
            }
            else
            {
                e.IsCommit = false;
            }
        }

        //Device
        private void ReceiptItemInfoForm_FormActivated(object sender, EventArgs e)
        {
            // Device events are attached only while the form is active and detached on
            // deactivation, so inactive forms never receive scans. Each activation must be paired
            // with a deactivation or the handlers would run more than once per message.
            this.deviceManager.ScaleMessage += deviceManager_ScaleMessage;
            this.deviceManager.ArticleMessage += deviceManager_ArticleMessage;
        }

        private void ReceiptItemInfoForm_FormDeactivated(object sender, EventArgs e)
        {
            this.deviceManager.ScaleMessage -= deviceManager_ScaleMessage;
            this.deviceManager.ArticleMessage -= deviceManager_ArticleMessage;
        }

        /// <summary>
        /// Feeds scale or keyboard-device input into the quantity label and recalculates the
        /// displayed cost. It runs on the UI thread through deviceManager_ScaleMessage.
        /// </summary>
        private void ScaleMessage(QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e)
        {
            // No count entry for blocked items or when Init disabled count access.
            if (this.IsBlockedInput || !countEnterAccess)
            {
                return;
            }

            // A pack-counted marked item that already has a count keeps it; device input cannot
            // change it.
            if ((this.receiptItem.NeedSiEnter || this.receiptItem.NeedUkzEnter || this.receiptItem.NeedSiOrUkzEnter) && this.receiptItem.CountView.Type == Quantity.QuantityTypes.PackCount && !this.receiptItem.CountView.IsEmpty)
            {
                return;
            }

            // While a visible SI or UKZ code is still missing, count input is ignored, so the code
            // must be scanned before the quantity.
            if ((this.panelUkz.Visible && string.IsNullOrEmpty(this.ukzLabel.Text)) || (this.panelSi.Visible && string.IsNullOrEmpty(this.siLabel.Text)))
            {
                return;
            }
            
            // A complete message is applied only if it comes from scales or the current quantity
            // is counted in packs. Fragments are appended as they arrive.
            if (e.PieceOfMessage == false)
            {
                if (e.Device.DeviceType == DeviceType.Scales ||
                    this.quantityLabel.QuantityValue.Type == Quantity.QuantityTypes.PackCount)
                {
                    this.quantityLabel.AddString(e.Message, true);
                }
            }
            else
            {
                this.quantityLabel.AddString(e.Message);
            }

            // The cost shown is only a preview of price times the entered quantity; the item
            // itself changes only in Commit.
            this.costLabel.MoneyValue = this.receiptItem.Price * this.quantityLabel.QuantityValue;
        }

        /// <summary>
        /// Device events can arrive on another thread, so the call is marshalled with Invoke onto
        /// the UI thread. Any exception, including one thrown by ScaleMessage, is logged and not
        /// rethrown.
        /// </summary>
        private void deviceManager_ScaleMessage(object sender, QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    ScaleMessageDelegate d = new ScaleMessageDelegate(ScaleMessage);
                    this.Invoke(d, new object[] { e });
                }
                else
                {
                    ScaleMessage(e);
                }
            }
            catch (Exception ex)
            {
                Log.Write(ex);
            }
        }

        /// <summary>
        /// Handles scanner input. Fragments go to the selected serial or party field. A complete
        /// message is tried as an SI code, then as a UKZ code, then as a serial or party number.
        /// Once every visible field is filled and no warranty printing is needed, the item is
        /// committed automatically.
        /// </summary>
        public void ArticleMessage(QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e)
        {
            // Ignored for blocked items and for items that show none of the code or number fields.
            if (this.IsBlockedInput || !(this.pnlSerialNumberEnter.Visible || this.pnlPartyNumberEnter.Visible || this.panelSi.Visible || this.panelUkz.Visible))
            {
                return;
            }

            if (e.PieceOfMessage)
            {
                if (this.pnlSerialNumberEnter.IsSelect)
                {
                    // The first fragment after the form is shown clears the field, so text left
                    // from UpdateData is replaced and not extended.
                    if (this.isFirstSerialNumberEnter)
                    {
                        this.pnlSerialNumberEnter.StringValue = string.Empty;
                        isFirstSerialNumberEnter = false;
                    }
                    this.pnlSerialNumberEnter.AddString(e.Message);
                    return;
                }
                else if (this.pnlPartyNumberEnter.IsSelect)
                {
                    if (this.isFirstPartyNumberEnter)
                    {
                        this.pnlPartyNumberEnter.StringValue = string.Empty;
                        isFirstPartyNumberEnter = false;
                    }
                    this.pnlPartyNumberEnter.AddString(e.Message);
                    return;
                }
                return;
            }

            // Set once some field accepted the message; later checks skip to the next field kind
            // only while it is still false.
            bool result = false;
            string bufMessage = e.Message;

            // Quantity parsed from the SI code, already scaled as described below; it stays null
            // when the code has no quantity group.
            uint? buffSi = null;

            //код Си
            if (this.panelSi.Visible)
            {
                if (e.Device.DeviceType == DeviceType.Article)
                {
                    // The code must match the profile's SI pattern; when no pattern is configured
                    // the message is not treated as SI.
                    if (this.domainService.CurrentCashProfile.Parameters.SiRegex?.IsMatch(bufMessage) == true)
                    {
                        // An SI already shown cannot be replaced by a new scan; the error branch
                        // below returns.
                        if (string.IsNullOrEmpty(this.siLabel.Text))
                        {
                            var groups = this.domainService.CurrentCashProfile.Parameters.SiRegex.Match(bufMessage).Groups;

                            // When the pattern captures a gtin group it must equal the item's
                            // Gtin; a mismatch stops processing with an error.
                            string gtin = groups["gtin"]?.Value;
                            if (!string.IsNullOrEmpty(gtin) && this.receiptItem.Gtin != gtin)
                            {
                                this.domainService.ShowDomainMessage(MessageType.Error, true, $"Gtin в карточке товара не соответствует СИ!");
                                return;
                            }

                            string quantity = groups["qty"]?.Value;
                            if (!string.IsNullOrEmpty(quantity))
                            {
                                try
                                {
                                    // A quantity too large or malformed for uint makes Parse
                                    // throw, which the catch below reports as an unreadable
                                    // quantity.
                                    buffSi = uint.Parse(quantity);

                                    if (buffSi != null)
                                    {
                                        string quantityDecPlace = groups["dec_place"]?.Value;
                                        if (!string.IsNullOrEmpty(quantityDecPlace))
                                        {
                                            uint buffDecPlace = uint.Parse(quantityDecPlace);
                                            // The value is rescaled to thousandths using the
                                            // decimal places count. For example "1500" with 3
                                            // places gives 1500·1000/1000 = 1500, and with 2
                                            // places gives 1500·1000/100 = 15000; zero places
                                            // leave it unchanged.
                                            if (buffDecPlace > 0)
                                                buffSi = (uint)buffSi * 1000 / (uint)Math.Pow(10, buffDecPlace);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Write(ex, this);
                                    this.domainService.ShowDomainMessage(MessageType.Error, true, $"Не удается получить количеств из СИ!");
                                    return;
                                }
                            }


                            // The same SI may appear only once in a receipt.
                            if (this.receiptItem.Receipt.ContainsSi(bufMessage))
                            {
                                this.domainService.ShowDomainMessage(MessageType.Error, true, "СИ уже было отсканировано в данном чеке!");
                                return;
                            }

                            // The scanned SI is put on the item only for the duration of the
                            // IsCanAdd check. The finally block restores the old value on every
                            // path, including the early returns, so the item gets its SI only in
                            // Commit.
                            string oldSi = this.receiptItem.Si;
                            this.receiptItem.Si = bufMessage;
                            try
                            {
                                var result1 = this.receiptItem.Receipt.IsCanAdd(this.receiptItem);
                                // A refused add returns unless the operator answers a question
                                // positively or the result allows continuing. Without its own
                                // message, the generic text 1155 is formatted with the sale policy
                                // name.
                                if (!result1.Result)
                                {
                                    if (result1.IsShowErrorMessage)
                                    {
                                        if (result1.IsQuestion)
                                        {
                                            if (!this.domainService.ShowDomainMessage(MessageType.Question, true, result1.Message))
                                            {
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            this.domainService.ShowDomainMessage(MessageType.Error, true, result1.Message);
                                            if (!result1.IsContinue)
                                            {
                                                return;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        this.domainService.ShowDomainMessage(MessageType.Error, true, string.Format(CashDeskSysStrings.GetString(1155), result1.SalePolicyName));
                                        if (!result1.IsContinue)
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                this.receiptItem.Si = oldSi;
                            }

                            // Reached only when the SI was accepted; the code is shown and the
                            // parsed quantity, if any, replaces the one displayed.
                            this.siLabel.Text = bufMessage;
                            if (buffSi != null)
                            {
                                // The new quantity keeps the item's unit type and partial type;
                                // isQtySi then lets Commit apply it even for non-pack items.
                                this.quantityLabel.QuantityValue = new Quantity((uint)buffSi, this.receiptItem.CountView.Type, this.receiptItem.CountView.PartialType);

                                this.isQtySi = true;
                            }

                            result = true;
                        }
                        else
                        {
                            this.domainService.ShowDomainMessage(MessageType.Error, true, "СИ не подлежит редактированию!");
                            return;
                        }
                    }
                }
            }

            //код УКЗ
            if (!result && this.panelUkz.Visible)
            {
                if (e.Device.DeviceType == DeviceType.Article)
                {
                    if (this.domainService.CurrentCashProfile.Parameters.UkzRegex?.IsMatch(bufMessage) == true)
                    {
                        // UKZ follows the same rules as SI but without gtin, quantity or IsCanAdd
                        // checks: pattern match, not already shown, not already in the receipt.
                        if (string.IsNullOrEmpty(this.ukzLabel.Text))
                        {
                            if (this.receiptItem.Receipt.ContainsUkz(bufMessage))
                            {
                                this.domainService.ShowDomainMessage(MessageType.Error, true, "УКЗ уже был отсканирован в данном чеке!");
                                return;
                            }

                            this.ukzLabel.Text = bufMessage;
                            result = true;
                        }
                        else
                        {
                            this.domainService.ShowDomainMessage(MessageType.Error, true, "УКЗ не подлежит редактированию!");
                            return;
                        }
                    }
                }
            }

            //серийный номер
            if (!result && this.pnlSerialNumberEnter.IsSelect)
            {
                // Anything not accepted as a code goes to the selected serial or party field,
                // replacing its content entirely.
                this.pnlSerialNumberEnter.StringValue = bufMessage;
                result = true;
            }
            else if (!result && this.pnlPartyNumberEnter.IsSelect)//Номер партии
            {
                this.pnlPartyNumberEnter.StringValue = bufMessage;
                result = true;
            }
            else if (!result && e.Device.DeviceType == DeviceType.Article)
            {
                // A complete scan that fits no field is reported as wrong only when it came from
                // an article scanner; other devices are ignored silently.
                this.domainService.ShowDomainMessage(MessageType.Error, true, "Отсканирован неверный код!");
                return;
            }

            // Automatic commit is skipped for items that need a warranty, so the cashier can print
            // it before pressing OK.
            if (result && this.receiptItem.NeedPrintWarranty == false)
            {
                //Если без серийник или не без серийник но с серийник
                if ((!this.pnlSerialNumberEnter.Visible || (!string.IsNullOrEmpty(this.pnlSerialNumberEnter.StringValue) && this.pnlSerialNumberEnter.Visible)) &&
                    (!this.pnlPartyNumberEnter.Visible || (!string.IsNullOrEmpty(this.pnlPartyNumberEnter.StringValue) && this.pnlPartyNumberEnter.Visible)) &&
                    (!this.panelUkz.Visible || ((!string.IsNullOrEmpty(this.ukzLabel.Text) || (this.receiptItem.NeedSiOrUkzEnter && !string.IsNullOrEmpty(this.siLabel.Text))) && this.panelUkz.Visible)) &&
                    (!this.panelSi.Visible || ((!string.IsNullOrEmpty(this.siLabel.Text) || (this.receiptItem.NeedSiOrUkzEnter && !string.IsNullOrEmpty(this.ukzLabel.Text))) && this.panelSi.Visible)))
                {
                    // For a pack-counted marked item the count must be entered manually: if it is
                    // still empty the count panel is enabled once all codes are present and the
                    // form waits instead of committing.
                    if ((this.panelUkz.Visible || this.panelSi.Visible) && this.receiptItem.CountView.Type == Quantity.QuantityTypes.PackCount)
                    {
                        if (this.quantityLabel.QuantityValue.IsEmpty)
                        {
                            if (this.receiptItem.NeedSiEnter || this.receiptItem.NeedUkzEnter || this.receiptItem.NeedSiOrUkzEnter)
                            {
                                if (this.receiptItem.CountView.Type == Quantity.QuantityTypes.PackCount)
                                {
                                    this.pnlCountEnter.Enabled = (this.receiptItem.CountView.IsEmpty &&
                                        ((!this.panelUkz.Visible || (this.panelUkz.Visible && !string.IsNullOrEmpty(this.ukzLabel.Text))) &&
                                         (!this.panelSi.Visible || (this.panelSi.Visible && !string.IsNullOrEmpty(this.siLabel.Text)))));
                                }
                            }
                            return;
                        }
                    }

                    // Open message windows are closed before Commit so that a commit error is not
                    // hidden behind them. After the commit the receipt is flagged as having found
                    // the article.
                    this.domainService.CloseAllMessageForm();
                    this.Commit();
                    this.receiptItem.Receipt.ArticleWasFound = true;
                }
            }
        }

        /// <summary>
        /// Marshals article messages to the UI thread like the scale handler, but without a
        /// try/catch, so exceptions from ArticleMessage propagate to the caller.
        /// </summary>
        private void deviceManager_ArticleMessage(object sender, QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                ArticleMessageDelegate d = new ArticleMessageDelegate(ArticleMessage);
                this.Invoke(d, new object[] { e });
            }
            else
            {
                ArticleMessage(e);
            }
        }

        /// <summary>
        /// Delegate types used only for the Invoke calls above.
        /// </summary>
        private delegate void ScaleMessageDelegate(QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e);
        private delegate void ArticleMessageDelegate(QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e);

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Commit();
        }

        /// <summary>
        /// Runs when the package selection moves, from the combo box or from Next and Previos.
        /// Without the ChangePackage permission the position is put back, with the handler detached
        /// so the rollback does not run this method again.
        /// </summary>
        private void packageSource_CurrentChanged(object sender, EventArgs e)
        {
            bool buff = this.domainService.CheckPermission(CashierPermissions.ChangePackage);
            if (buff)
            {
                // The accepted position becomes the new rollback point before the package is
                // written to the item.
                this.oldPackageSourcePosition = this.packageSource.Position;
                this.receiptItem.CurrentPackage = (Package)packageSource.Current;
            }
            else
            {
                this.packageSource.CurrentChanged -= packageSource_CurrentChanged;
                this.packageSource.Position = this.oldPackageSourcePosition;
                this.packageSource.CurrentChanged += packageSource_CurrentChanged;
            }

            // Focus returns to the quantity label and UpdateData redraws from the item's package,
            // which after a denied change is still the old one.
            this.quantityLabel.Select();
            this.UpdateData();
        }

        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            // Opens the domain service's on-screen keyboard for the quantity value shown in the
            // label.
            this.domainService.VirtualQuantityKeyboard(quantityLabel.QuantityValue);
        }

        private void btnStopTariffication_Click(object sender, EventArgs e)
        {
            this.StopTariffication();
        }

        private void btnPauseTariffication_Click(object sender, EventArgs e)
        {
            this.PauseTariffication();
        }

        private void btnStartTariffication_Click(object sender, EventArgs e)
        {
            this.StartTariffication();
        }

        private void ReceiptItemInfoForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the general on-screen keyboard for the serial and party fields, whichever one is
        /// selected.
        /// </summary>
        private void virtualKeyboardSerialNumber_Click(object sender, EventArgs e)
        {
            domainService.VirtualKeyboard(false);
        }

        private void btnPrintWarranty_Click(object sender, EventArgs e)
        {
            this.PrintWarranty();
        }

        /// <summary>
        /// Copies both text fields onto the item before printing, so the warranty shows the typed
        /// values even if the form is later cancelled.
        /// </summary>
        private void PrintWarranty()
        {
            this.receiptItem.SerialNumber = this.pnlSerialNumberEnter.StringValue;
            this.receiptItem.PartyNumber = this.pnlPartyNumberEnter.StringValue;
            this.domainService.PrintReceiptItemWarrany(this.receiptItem, this.Handle);
        }

        /// <summary>
        /// Clicking one text panel selects it and unselects the other, keeping at most one target
        /// for scanner fragments.
        /// </summary>
        private void pnlSerialNumberEnter_SelectPanelMouseDown(object sender, EventArgs e)
        {
            pnlSerialNumberEnter.IsSelect = true;
            pnlPartyNumberEnter.IsSelect = false;
        }

        private void pnlPartyNumberEnter_SelectPanelMouseDown(object sender, EventArgs e)
        {
            pnlPartyNumberEnter.IsSelect = true;
            pnlSerialNumberEnter.IsSelect = false;
        }
    }
}
