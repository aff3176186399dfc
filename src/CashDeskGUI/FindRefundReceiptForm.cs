/*
 * Runs the cash-desk search for a receipt to refund. Each time the form is shown, Init reads the
 * cash profile and decides which input panels are visible: scanned barcode, fiscal or system
 * receipt number, cash desk, sarea, single date, date range and article barcode. It adds those
 * panels to the panels list in navigation order. Keyboard-device text and fast keys act on the
 * selected panel, which SelectPanel marks with a bold caption and a visible picture. RefundOK
 * checks the visible fields, fills a RefundReceiptFindData and passes it to
 * domainService.FindRefund while a wait form is shown.
 */
using System.ComponentModel;
using System.Drawing;
using System;
using System.Collections;
using System.Windows.Forms;
using QuaneRen.Devices;
using QuaneRen.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.Globals.Exceptions;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class FindRefundReceiptForm : ChildBaseForm
	{

		Panel fRecNumberPanel;
		Panel sRecNumberPanel;
		Panel cashDeskIdPanel;
		Panel sareaIdPanel;
		Panel datePanel;
		Panel barcodePanel;
		Panel rangeDatePanel1;
		Panel rangeDatePanel2;
		Panel artBarcodePanel;

		StringLabel receiptNumberLabel;
		StringLabel receiptSysNumberLabel;
		StringLabel cashDeskIdLabel;
		StringLabel sareaIdLabel;
		StringLabel barcodeLabel;
		StringLabel artBarcodeLabel;
		DateLabel dateLabel;
		DateLabel rangeDateLabel1;
		DateLabel rangeDateLabel2;

		Label fRecNumberInfoLabel;
		Label sRecNumberInfoLabel;
		Label cashDeskIdInfoLabel;
		Label sareaIdInfoLabel;
		Label dateInfoLabel;
		Label barcodeInfoLabel;
		Label rangeDateInfoLabel1;
		Label rangeDateInfoLabel2;
		Label artBarcodeInfoLabel;

		PictureBox fRecNumberPicture;
		PictureBox sRecNumberPicture;
		PictureBox cashDeskIdPicture;
		PictureBox sareaIdPicture;
		PictureBox datePicture;
		PictureBox barcodePicture;
		PictureBox rangeDatePicture1;
		PictureBox rangeDatePicture2;
		PictureBox artBarcodePicture;

		FlatButton refundReasonButton;
		FlatButton okButton;
		FlatButton escButton;
		FlatButton virtualKeyboard;
		FlatButton flatButton1;
		FlatButton flatButton2;
		FlatButton flatButton3;
		FlatButton flatButton4;
		FlatButton flatButton5;
		FlatButton virtualKeyboardRangeDateButton1;
		FlatButton virtualKeyboardRangeDateButton2;
		FlatButton virtualKeyboardArtBarcodeButton;

		/// <summary>
		/// Panel that receives keyboard-device text. It is set only by SelectPanel. While it
		/// matches none of the nine panels, KeyBoardMessage changes no field.
		/// </summary>
		Panel currentPanel;
		/// <summary>
		/// True right after a panel is selected, so the next keyboard message first resets that
		/// field and then appends. KeyBoardMessage sets it false, so later messages only append.
		/// </summary>
		bool isSelect = true;

		/// <summary>
		/// Visible input panels in the order Init added them. NextPanel and PreviousPanel walk this
		/// order, RefundOK uses Contains to choose which fields to read, and the mouse handler uses
		/// Contains to accept a panel as the sender.
		/// </summary>
		ArrayList panels = new ArrayList();

		public FindRefundReceiptForm()
		{
			// Only builds the controls. Field values and panel visibility are set by Init, which
			// runs on every ChildShowed.
			InitializeComponent();
		}

		/// <summary>
		/// Builds nine panels, each holding a keyboard button, a picture, a caption label and an
		/// input label. Every panel and child forwards a mouse event to
		/// fRecNumberPicture_MouseDown, so a click anywhere in a panel selects it. The date-range
		/// and article panels wire MouseClick instead of MouseDown for most controls, so there
		/// selection happens on release. Number-field buttons open the numeric virtual keyboard,
		/// while date and barcode buttons open the full keyboard.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FindRefundReceiptForm));
			receiptNumberLabel = new StringLabel();
			escButton = new FlatButton();
			okButton = new FlatButton();
			fRecNumberPanel = new Panel();
			virtualKeyboard = new FlatButton();
			fRecNumberPicture = new PictureBox();
			fRecNumberInfoLabel = new Label();
			cashDeskIdPanel = new Panel();
			flatButton1 = new FlatButton();
			cashDeskIdPicture = new PictureBox();
			cashDeskIdInfoLabel = new Label();
			cashDeskIdLabel = new StringLabel();
			sareaIdPanel = new Panel();
			flatButton2 = new FlatButton();
			sareaIdPicture = new PictureBox();
			sareaIdInfoLabel = new Label();
			sareaIdLabel = new StringLabel();
			datePanel = new Panel();
			flatButton3 = new FlatButton();
			datePicture = new PictureBox();
			dateInfoLabel = new Label();
			dateLabel = new DateLabel();
			refundReasonButton = new FlatButton();
			sRecNumberPanel = new Panel();
			flatButton4 = new FlatButton();
			sRecNumberPicture = new PictureBox();
			sRecNumberInfoLabel = new Label();
			receiptSysNumberLabel = new StringLabel();
			barcodePanel = new Panel();
			flatButton5 = new FlatButton();
			barcodePicture = new PictureBox();
			barcodeInfoLabel = new Label();
			barcodeLabel = new StringLabel();
			rangeDatePanel1 = new Panel();
			virtualKeyboardRangeDateButton1 = new FlatButton();
			rangeDateLabel1 = new DateLabel();
			rangeDatePicture1 = new PictureBox();
			rangeDateInfoLabel1 = new Label();
			artBarcodePanel = new Panel();
			virtualKeyboardArtBarcodeButton = new FlatButton();
			artBarcodePicture = new PictureBox();
			artBarcodeInfoLabel = new Label();
			artBarcodeLabel = new StringLabel();
			rangeDatePanel2 = new Panel();
			virtualKeyboardRangeDateButton2 = new FlatButton();
			rangeDateLabel2 = new DateLabel();
			rangeDatePicture2 = new PictureBox();
			rangeDateInfoLabel2 = new Label();
			((ISupportInitialize)formIcon).BeginInit();
			captionPanel.SuspendLayout();
			infoPanel.SuspendLayout();
			fRecNumberPanel.SuspendLayout();
			((ISupportInitialize)fRecNumberPicture).BeginInit();
			cashDeskIdPanel.SuspendLayout();
			((ISupportInitialize)cashDeskIdPicture).BeginInit();
			sareaIdPanel.SuspendLayout();
			((ISupportInitialize)sareaIdPicture).BeginInit();
			datePanel.SuspendLayout();
			((ISupportInitialize)datePicture).BeginInit();
			sRecNumberPanel.SuspendLayout();
			((ISupportInitialize)sRecNumberPicture).BeginInit();
			barcodePanel.SuspendLayout();
			((ISupportInitialize)barcodePicture).BeginInit();
			rangeDatePanel1.SuspendLayout();
			((ISupportInitialize)rangeDatePicture1).BeginInit();
			artBarcodePanel.SuspendLayout();
			((ISupportInitialize)artBarcodePicture).BeginInit();
			rangeDatePanel2.SuspendLayout();
			((ISupportInitialize)rangeDatePicture2).BeginInit();
			SuspendLayout();

			resources.ApplyResources(captionLabel, "captionLabel");
			resources.ApplyResources(formIcon, "formIcon");
			resources.ApplyResources(captionPanel, "captionPanel");

			infoPanel.Controls.Add(refundReasonButton);
			infoPanel.Controls.Add(okButton);
			infoPanel.Controls.Add(escButton);

			resources.ApplyResources(receiptNumberLabel, "receiptNumberLabel");
			receiptNumberLabel.BackColor = Color.White;
			receiptNumberLabel.BorderStyle = BorderStyle.FixedSingle;
			receiptNumberLabel.IsNumeric = true;
			receiptNumberLabel.Name = "receiptNumberLabel";
			receiptNumberLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			escButton.Cursor = Cursors.Hand;
			resources.ApplyResources(escButton, "escButton");
			escButton.Name = "escButton";
			escButton.TabStop = false;
			escButton.Click += new EventHandler(escButton_Click);

			okButton.Cursor = Cursors.Hand;
			resources.ApplyResources(okButton, "okButton");
			okButton.Name = "okButton";
			okButton.TabStop = false;
			okButton.Click += new EventHandler(okButton_Click);

			fRecNumberPanel.Controls.Add(virtualKeyboard);
			fRecNumberPanel.Controls.Add(fRecNumberPicture);
			fRecNumberPanel.Controls.Add(fRecNumberInfoLabel);
			fRecNumberPanel.Controls.Add(receiptNumberLabel);
			resources.ApplyResources(fRecNumberPanel, "fRecNumberPanel");
			fRecNumberPanel.Name = "fRecNumberPanel";
			fRecNumberPanel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(virtualKeyboard, "virtualKeyboard");
			virtualKeyboard.Cursor = Cursors.Hand;
			virtualKeyboard.Name = "virtualKeyboard";
			virtualKeyboard.TabStop = false;
			virtualKeyboard.UseVisualStyleBackColor = true;
			virtualKeyboard.Click += new EventHandler(flatButton2_Click);
			virtualKeyboard.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(fRecNumberPicture, "fRecNumberPicture");
			fRecNumberPicture.Name = "fRecNumberPicture";
			fRecNumberPicture.TabStop = false;
			fRecNumberPicture.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(fRecNumberInfoLabel, "fRecNumberInfoLabel");
			fRecNumberInfoLabel.Name = "fRecNumberInfoLabel";
			fRecNumberInfoLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			cashDeskIdPanel.Controls.Add(flatButton1);
			cashDeskIdPanel.Controls.Add(cashDeskIdPicture);
			cashDeskIdPanel.Controls.Add(cashDeskIdInfoLabel);
			cashDeskIdPanel.Controls.Add(cashDeskIdLabel);
			resources.ApplyResources(cashDeskIdPanel, "cashDeskIdPanel");
			cashDeskIdPanel.Name = "cashDeskIdPanel";
			cashDeskIdPanel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(flatButton1, "flatButton1");
			flatButton1.Cursor = Cursors.Hand;
			flatButton1.Name = "flatButton1";
			flatButton1.TabStop = false;
			flatButton1.UseVisualStyleBackColor = true;
			flatButton1.Click += new EventHandler(flatButton2_Click);
			flatButton1.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(cashDeskIdPicture, "cashDeskIdPicture");
			cashDeskIdPicture.Name = "cashDeskIdPicture";
			cashDeskIdPicture.TabStop = false;
			cashDeskIdPicture.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(cashDeskIdInfoLabel, "cashDeskIdInfoLabel");
			cashDeskIdInfoLabel.Name = "cashDeskIdInfoLabel";
			cashDeskIdInfoLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(cashDeskIdLabel, "cashDeskIdLabel");
			cashDeskIdLabel.BackColor = Color.White;
			cashDeskIdLabel.BorderStyle = BorderStyle.FixedSingle;
			cashDeskIdLabel.IsNumeric = true;
			cashDeskIdLabel.Name = "cashDeskIdLabel";
			cashDeskIdLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			sareaIdPanel.Controls.Add(flatButton2);
			sareaIdPanel.Controls.Add(sareaIdPicture);
			sareaIdPanel.Controls.Add(sareaIdInfoLabel);
			sareaIdPanel.Controls.Add(sareaIdLabel);
			resources.ApplyResources(sareaIdPanel, "sareaIdPanel");
			sareaIdPanel.Name = "sareaIdPanel";
			sareaIdPanel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(flatButton2, "flatButton2");
			flatButton2.Cursor = Cursors.Hand;
			flatButton2.Name = "flatButton2";
			flatButton2.TabStop = false;
			flatButton2.UseVisualStyleBackColor = true;
			flatButton2.Click += new EventHandler(flatButton2_Click);
			flatButton2.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(sareaIdPicture, "sareaIdPicture");
			sareaIdPicture.Name = "sareaIdPicture";
			sareaIdPicture.TabStop = false;
			sareaIdPicture.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(sareaIdInfoLabel, "sareaIdInfoLabel");
			sareaIdInfoLabel.Name = "sareaIdInfoLabel";
			sareaIdInfoLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(sareaIdLabel, "sareaIdLabel");
			sareaIdLabel.BackColor = Color.White;
			sareaIdLabel.BorderStyle = BorderStyle.FixedSingle;
			sareaIdLabel.IsNumeric = true;
			sareaIdLabel.Name = "sareaIdLabel";
			sareaIdLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			datePanel.Controls.Add(flatButton3);
			datePanel.Controls.Add(datePicture);
			datePanel.Controls.Add(dateInfoLabel);
			datePanel.Controls.Add(dateLabel);
			resources.ApplyResources(datePanel, "datePanel");
			datePanel.Name = "datePanel";
			datePanel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(flatButton3, "flatButton3");
			flatButton3.Cursor = Cursors.Hand;
			flatButton3.Name = "flatButton3";
			flatButton3.TabStop = false;
			flatButton3.UseVisualStyleBackColor = true;
			flatButton3.Click += new EventHandler(flatButton3_Click);
			flatButton3.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(datePicture, "datePicture");
			datePicture.Name = "datePicture";
			datePicture.TabStop = false;
			datePicture.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(dateInfoLabel, "dateInfoLabel");
			dateInfoLabel.Name = "dateInfoLabel";
			dateInfoLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(dateLabel, "dateLabel");
			dateLabel.BackColor = Color.White;
			dateLabel.BorderStyle = BorderStyle.FixedSingle;
			dateLabel.DateValue = new DateTime(2006, 5, 22, 14, 33, 32, 921);
			dateLabel.Name = "dateLabel";
			dateLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			refundReasonButton.Cursor = Cursors.Hand;
			resources.ApplyResources(refundReasonButton, "refundReasonButton");
			refundReasonButton.Name = "refundReasonButton";
			refundReasonButton.TabStop = false;
			refundReasonButton.Click += new EventHandler(refundReasonButton_Click);

			sRecNumberPanel.Controls.Add(flatButton4);
			sRecNumberPanel.Controls.Add(sRecNumberPicture);
			sRecNumberPanel.Controls.Add(sRecNumberInfoLabel);
			sRecNumberPanel.Controls.Add(receiptSysNumberLabel);
			resources.ApplyResources(sRecNumberPanel, "sRecNumberPanel");
			sRecNumberPanel.Name = "sRecNumberPanel";
			sRecNumberPanel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(flatButton4, "flatButton4");
			flatButton4.Cursor = Cursors.Hand;
			flatButton4.Name = "flatButton4";
			flatButton4.TabStop = false;
			flatButton4.UseVisualStyleBackColor = true;
			flatButton4.Click += new EventHandler(flatButton2_Click);
			flatButton4.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(sRecNumberPicture, "sRecNumberPicture");
			sRecNumberPicture.Name = "sRecNumberPicture";
			sRecNumberPicture.TabStop = false;
			sRecNumberPicture.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(sRecNumberInfoLabel, "sRecNumberInfoLabel");
			sRecNumberInfoLabel.Name = "sRecNumberInfoLabel";
			sRecNumberInfoLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(receiptSysNumberLabel, "receiptSysNumberLabel");
			receiptSysNumberLabel.BackColor = Color.White;
			receiptSysNumberLabel.BorderStyle = BorderStyle.FixedSingle;
			receiptSysNumberLabel.IsNumeric = true;
			receiptSysNumberLabel.Name = "receiptSysNumberLabel";
			receiptSysNumberLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			barcodePanel.Controls.Add(flatButton5);
			barcodePanel.Controls.Add(barcodePicture);
			barcodePanel.Controls.Add(barcodeInfoLabel);
			barcodePanel.Controls.Add(barcodeLabel);
			resources.ApplyResources(barcodePanel, "barcodePanel");
			barcodePanel.Name = "barcodePanel";
			barcodePanel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(flatButton5, "flatButton5");
			flatButton5.Cursor = Cursors.Hand;
			flatButton5.Name = "flatButton5";
			flatButton5.TabStop = false;
			flatButton5.UseVisualStyleBackColor = true;
			flatButton5.Click += new EventHandler(flatButton3_Click);
			flatButton5.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(barcodePicture, "barcodePicture");
			barcodePicture.Name = "barcodePicture";
			barcodePicture.TabStop = false;
			barcodePicture.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(barcodeInfoLabel, "barcodeInfoLabel");
			barcodeInfoLabel.Name = "barcodeInfoLabel";
			barcodeInfoLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(barcodeLabel, "barcodeLabel");
			barcodeLabel.BackColor = Color.White;
			barcodeLabel.BorderStyle = BorderStyle.FixedSingle;
			barcodeLabel.Name = "barcodeLabel";
			barcodeLabel.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			rangeDatePanel1.Controls.Add(virtualKeyboardRangeDateButton1);
			rangeDatePanel1.Controls.Add(rangeDateLabel1);
			rangeDatePanel1.Controls.Add(rangeDatePicture1);
			rangeDatePanel1.Controls.Add(rangeDateInfoLabel1);
			resources.ApplyResources(rangeDatePanel1, "rangeDatePanel1");
			rangeDatePanel1.Name = "rangeDatePanel1";
			rangeDatePanel1.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(virtualKeyboardRangeDateButton1, "virtualKeyboardRangeDateButton1");
			virtualKeyboardRangeDateButton1.Cursor = Cursors.Hand;
			virtualKeyboardRangeDateButton1.Name = "virtualKeyboardRangeDateButton1";
			virtualKeyboardRangeDateButton1.TabStop = false;
			virtualKeyboardRangeDateButton1.UseVisualStyleBackColor = true;
			virtualKeyboardRangeDateButton1.Click += new EventHandler(flatButton3_Click);
			virtualKeyboardRangeDateButton1.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(rangeDateLabel1, "rangeDateLabel1");
			rangeDateLabel1.BackColor = Color.White;
			rangeDateLabel1.BorderStyle = BorderStyle.FixedSingle;
			rangeDateLabel1.DateValue = new DateTime(2006, 5, 22, 14, 33, 32, 921);
			rangeDateLabel1.Name = "rangeDateLabel1";
			rangeDateLabel1.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(rangeDatePicture1, "rangeDatePicture1");
			rangeDatePicture1.Name = "rangeDatePicture1";
			rangeDatePicture1.TabStop = false;
			rangeDatePicture1.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(rangeDateInfoLabel1, "rangeDateInfoLabel1");
			rangeDateInfoLabel1.Name = "rangeDateInfoLabel1";
			rangeDateInfoLabel1.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			artBarcodePanel.Controls.Add(virtualKeyboardArtBarcodeButton);
			artBarcodePanel.Controls.Add(artBarcodePicture);
			artBarcodePanel.Controls.Add(artBarcodeInfoLabel);
			artBarcodePanel.Controls.Add(artBarcodeLabel);
			resources.ApplyResources(artBarcodePanel, "artBarcodePanel");
			artBarcodePanel.Name = "artBarcodePanel";
			artBarcodePanel.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(virtualKeyboardArtBarcodeButton, "virtualKeyboardArtBarcodeButton");
			virtualKeyboardArtBarcodeButton.Cursor = Cursors.Hand;
			virtualKeyboardArtBarcodeButton.Name = "virtualKeyboardArtBarcodeButton";
			virtualKeyboardArtBarcodeButton.TabStop = false;
			virtualKeyboardArtBarcodeButton.UseVisualStyleBackColor = true;
			virtualKeyboardArtBarcodeButton.Click += new EventHandler(flatButton2_Click);
			virtualKeyboardArtBarcodeButton.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(artBarcodePicture, "artBarcodePicture");
			artBarcodePicture.Name = "artBarcodePicture";
			artBarcodePicture.TabStop = false;
			artBarcodePicture.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(artBarcodeInfoLabel, "artBarcodeInfoLabel");
			artBarcodeInfoLabel.Name = "artBarcodeInfoLabel";
			artBarcodeInfoLabel.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(artBarcodeLabel, "artBarcodeLabel");
			artBarcodeLabel.BackColor = Color.White;
			artBarcodeLabel.BorderStyle = BorderStyle.FixedSingle;
			artBarcodeLabel.Name = "artBarcodeLabel";
			artBarcodeLabel.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			rangeDatePanel2.Controls.Add(virtualKeyboardRangeDateButton2);
			rangeDatePanel2.Controls.Add(rangeDateLabel2);
			rangeDatePanel2.Controls.Add(rangeDatePicture2);
			rangeDatePanel2.Controls.Add(rangeDateInfoLabel2);
			resources.ApplyResources(rangeDatePanel2, "rangeDatePanel2");
			rangeDatePanel2.Name = "rangeDatePanel2";
			rangeDatePanel2.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(virtualKeyboardRangeDateButton2, "virtualKeyboardRangeDateButton2");
			virtualKeyboardRangeDateButton2.Cursor = Cursors.Hand;
			virtualKeyboardRangeDateButton2.Name = "virtualKeyboardRangeDateButton2";
			virtualKeyboardRangeDateButton2.TabStop = false;
			virtualKeyboardRangeDateButton2.UseVisualStyleBackColor = true;
			virtualKeyboardRangeDateButton2.Click += new EventHandler(flatButton3_Click);
			virtualKeyboardRangeDateButton2.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(rangeDateLabel2, "rangeDateLabel2");
			rangeDateLabel2.BackColor = Color.White;
			rangeDateLabel2.BorderStyle = BorderStyle.FixedSingle;
			rangeDateLabel2.DateValue = new DateTime(2006, 5, 22, 14, 33, 32, 921);
			rangeDateLabel2.Name = "rangeDateLabel2";
			rangeDateLabel2.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(rangeDatePicture2, "rangeDatePicture2");
			rangeDatePicture2.Name = "rangeDatePicture2";
			rangeDatePicture2.TabStop = false;
			rangeDatePicture2.MouseDown += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(rangeDateInfoLabel2, "rangeDateInfoLabel2");
			rangeDateInfoLabel2.Name = "rangeDateInfoLabel2";
			rangeDateInfoLabel2.MouseClick += new MouseEventHandler(fRecNumberPicture_MouseDown);

			resources.ApplyResources(this, "$this");
			Controls.Add(artBarcodePanel);
			Controls.Add(rangeDatePanel2);
			Controls.Add(rangeDatePanel1);
			Controls.Add(datePanel);
			Controls.Add(sareaIdPanel);
			Controls.Add(cashDeskIdPanel);
			Controls.Add(sRecNumberPanel);
			Controls.Add(fRecNumberPanel);
			Controls.Add(barcodePanel);
			Name = "FindRefundReceiptForm";
			ChildShowed += new ChildBaseForm.ChildShowedEventHandler(FindRefundReceiptForm_ChildShowed);
			FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(FindRefundReceiptForm_FastKeyPressed);
			FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(FindRefundReceiptForm_FormActivated);
			FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(FindRefundReceiptForm_FormDeactivated);
			Controls.SetChildIndex(captionPanel, 0);
			Controls.SetChildIndex(infoPanel, 0);
			Controls.SetChildIndex(bottomPanel, 0);
			Controls.SetChildIndex(barcodePanel, 0);
			Controls.SetChildIndex(fRecNumberPanel, 0);
			Controls.SetChildIndex(sRecNumberPanel, 0);
			Controls.SetChildIndex(cashDeskIdPanel, 0);
			Controls.SetChildIndex(sareaIdPanel, 0);
			Controls.SetChildIndex(datePanel, 0);
			Controls.SetChildIndex(rangeDatePanel1, 0);
			Controls.SetChildIndex(rangeDatePanel2, 0);
			Controls.SetChildIndex(artBarcodePanel, 0);

			((ISupportInitialize)formIcon).EndInit();
			captionPanel.ResumeLayout(false);
			infoPanel.ResumeLayout(false);
			fRecNumberPanel.ResumeLayout(false);
			((ISupportInitialize)fRecNumberPicture).EndInit();
			cashDeskIdPanel.ResumeLayout(false);
			((ISupportInitialize)cashDeskIdPicture).EndInit();
			sareaIdPanel.ResumeLayout(false);
			((ISupportInitialize)sareaIdPicture).EndInit();
			datePanel.ResumeLayout(false);
			((ISupportInitialize)datePicture).EndInit();
			sRecNumberPanel.ResumeLayout(false);
			((ISupportInitialize)sRecNumberPicture).EndInit();
			barcodePanel.ResumeLayout(false);
			((ISupportInitialize)barcodePicture).EndInit();
			rangeDatePanel1.ResumeLayout(false);
			((ISupportInitialize)rangeDatePicture1).EndInit();
			artBarcodePanel.ResumeLayout(false);
			((ISupportInitialize)artBarcodePicture).EndInit();
			rangeDatePanel2.ResumeLayout(false);
			((ISupportInitialize)rangeDatePicture2).EndInit();
			ResumeLayout(false);
		}

		private void Init()
		{

			// One profile instance is read for every flag below. A profile change therefore takes
			// effect the next time the form is shown.
			CashProfile cashProfile = CashProfile.GetUniqueInstance();

			// The previous and next keys have no button. Ok, Esc and refund reason are tied to
			// their on-screen buttons.
			InitFastButton(FastKeys.PrevInputCntrl, false);
			InitFastButton(FastKeys.NextInputCntrl, false);
			InitFastButton(okButton, FastKeys.Ok, false, false, true, true);
			InitFastButton(escButton, FastKeys.Esc, false, false, true, true);
			InitFastButton(refundReasonButton, FastKeys.RefundReason, false, false, true, true);

			// Clearing every field keeps values from an earlier search from carrying into this
			// one.
			receiptNumberLabel.Text = "";
			receiptSysNumberLabel.Text = "";
			cashDeskIdLabel.Text = "";
			sareaIdLabel.Text = "";
			dateLabel.DateValue = DateTime.Now;
			barcodeLabel.Text = "";
			// The range starts CountDayDefaultFindRefundByRangeDate days back. For example, with a
			// value of 7 the range runs from seven days before now to now.
			rangeDateLabel1.DateValue = DateTime.Now.AddDays(-cashProfile.Parameters.CountDayDefaultFindRefundByRangeDate);
			rangeDateLabel2.DateValue = DateTime.Now;
			artBarcodeLabel.Text = "";


			RegisterFastKeys();

			// Everything is hidden and the list emptied first, so each show rebuilds the layout
			// from the current profile. The order of the Add calls below is the navigation order.
			fRecNumberPanel.Visible = false;
			sRecNumberPanel.Visible = false;
			cashDeskIdPanel.Visible = false;
			sareaIdPanel.Visible = false;
			datePanel.Visible = false;
			barcodePanel.Visible = false;
			rangeDatePanel1.Visible = false;
			rangeDatePanel2.Visible = false;
			artBarcodePanel.Visible = false;
			panels.Clear();


            // Added first when enabled, so the scanned barcode panel gets the initial selection.
            if (cashProfile.Parameters[CashPvg.RefundArticleIsScanned])
            {
                barcodePanel.Visible = true;
                panels.Add(barcodePanel);
			}

            if (cashProfile.Parameters[CashPvg.RefundSearchByFiscalNumbers])
            {
                fRecNumberPanel.Visible = true;
                panels.Add(fRecNumberPanel);
            }

            // Fiscal and system number search exclude each other. When both flags are set, only
            // the fiscal number panel appears.
            if (!cashProfile.Parameters[CashPvg.RefundSearchByFiscalNumbers] && cashProfile.Parameters[CashPvg.RefundSearchBySystemNumbers])
            {
                sRecNumberPanel.Visible = true;
                panels.Add(sRecNumberPanel);
            }

            // Shown only when neither the session nor the shift version flag is set.
            if (!cashProfile.Parameters[CashPvg.IsCashSessionVersion] && !cashProfile.Parameters[CashPvg.IsCashShiftVersion])
            {
                cashDeskIdPanel.Visible = true;
                panels.Add(cashDeskIdPanel);
            }

            // Needs its own flag plus the same two version flags off.
            if (cashProfile.Parameters[CashPvg.RefundSearchBySareaId] && !cashProfile.Parameters[CashPvg.IsCashSessionVersion] &&
				!cashProfile.Parameters[CashPvg.IsCashShiftVersion])
            {
                sareaIdPanel.Visible = true;
                panels.Add(sareaIdPanel);
            }

			if (cashProfile.Parameters[CashPvg.RefundSearchByDate] && !cashProfile.Parameters[CashPvg.IsCashSessionVersion])
            {
                datePanel.Visible = true;
                panels.Add(datePanel);
            }

			// Single-date search takes precedence. The two range panels are always added together,
			// start before end.
			if (cashProfile.Parameters[CashPvg.RefundSearchByRangeDate] && !cashProfile.Parameters[CashPvg.IsCashSessionVersion] &&
				!cashProfile.Parameters[CashPvg.RefundSearchByDate])
            {
                rangeDatePanel1.Visible = true;
				rangeDatePanel2.Visible = true;
                panels.Add(rangeDatePanel1);
				panels.Add(rangeDatePanel2);
            }

            if (cashProfile.Parameters[CashPvg.RefundSearchByArticle])
            {
                artBarcodePanel.Visible = true;
                panels.Add(artBarcodePanel);
            }

            // With no enabled panel, nothing is selected here.
            if (panels.Count > 0) SelectPanel((Panel)panels[0]);

			// The refund reason is reset on every show, so a reason chosen in an earlier search
			// does not carry over.
			domainService.RefundReason = new TxtBinInfo(0, TxtBinCls.RefundReason, 0, "");
		}

		/// <summary>
		/// Selects the panel after currentPanel; isPanel turns true on the match, so the next item
		/// is chosen. With no current panel the first item is chosen. There is no wrap: for
		/// [barcode, fRec, cashDesk], fRec moves to cashDesk and cashDesk stays. A current panel
		/// missing from the list causes no change.
		/// </summary>
		private void NextPanel()
		{
			bool isPanel = (currentPanel == null);
			foreach (Panel panel in panels)
			{
				if (isPanel)
				{
					SelectPanel(panel);
					return;
				}
				if (currentPanel == panel) isPanel = true;
			}
		}

		/// <summary>
		/// Mirror of NextPanel walking backwards. The first panel stays selected, and a null
		/// current panel selects the last item.
		/// </summary>
		private void PreviousPanel()
		{
			bool isPanel = (currentPanel == null);
			for (int i = panels.Count - 1; i >= 0; i--)
			{
				Panel panel = (Panel)panels[i];
				if (isPanel)
				{
					SelectPanel(panel);
					return;
				}
				if (currentPanel == panel) isPanel = true;
			}
		}


		/// <summary>
		/// Resets all nine captions to regular and hides all pictures, then highlights only the
		/// given panel. A panel outside the nine still becomes current but gets no highlight.
		/// Setting isSelect makes the next keystroke replace the field.
		/// </summary>
		private void SelectPanel(Panel panel)
		{
			currentPanel = panel;
			fRecNumberInfoLabel.Font = new Font(fRecNumberInfoLabel.Font, FontStyle.Regular);
			sRecNumberInfoLabel.Font = new Font(sRecNumberInfoLabel.Font, FontStyle.Regular);
			cashDeskIdInfoLabel.Font = new Font(cashDeskIdInfoLabel.Font, FontStyle.Regular);
			sareaIdInfoLabel.Font = new Font(sareaIdInfoLabel.Font, FontStyle.Regular);
			dateInfoLabel.Font = new Font(dateInfoLabel.Font, FontStyle.Regular);
			barcodeInfoLabel.Font = new Font(barcodeInfoLabel.Font, FontStyle.Regular);
			rangeDateInfoLabel1.Font = new Font(rangeDateInfoLabel1.Font, FontStyle.Regular);
			rangeDateInfoLabel2.Font = new Font(rangeDateInfoLabel2.Font, FontStyle.Regular);
			artBarcodeInfoLabel.Font = new Font(artBarcodeInfoLabel.Font, FontStyle.Regular);



			fRecNumberPicture.Visible = false;
			sRecNumberPicture.Visible = false;
			cashDeskIdPicture.Visible = false;
			sareaIdPicture.Visible = false;
			datePicture.Visible = false;
			barcodePicture.Visible = false;
			rangeDatePicture1.Visible = false;
			rangeDatePicture2.Visible = false;
			artBarcodePicture.Visible = false;


			if (panel == barcodePanel)
			{
				barcodeInfoLabel.Font = new Font(barcodeInfoLabel.Font, FontStyle.Bold);
				barcodePicture.Visible = true;
			}
			else if (panel == fRecNumberPanel)
			{
				fRecNumberInfoLabel.Font = new Font(fRecNumberInfoLabel.Font, FontStyle.Bold);
				fRecNumberPicture.Visible = true;
			}
			else if (panel == sRecNumberPanel)
			{
				sRecNumberInfoLabel.Font = new Font(sRecNumberInfoLabel.Font, FontStyle.Bold);
				sRecNumberPicture.Visible = true;
			}
			else if (panel == cashDeskIdPanel)
			{
				cashDeskIdInfoLabel.Font = new Font(cashDeskIdInfoLabel.Font, FontStyle.Bold);
				cashDeskIdPicture.Visible = true;
			}
			else if (panel == sareaIdPanel)
			{
				sareaIdInfoLabel.Font = new Font(sareaIdInfoLabel.Font, FontStyle.Bold);
				sareaIdPicture.Visible = true;
			}
			else if (panel == datePanel)
			{
				dateInfoLabel.Font = new Font(dateInfoLabel.Font, FontStyle.Bold);
				datePicture.Visible = true;
			}
			else if (panel == rangeDatePanel1)
			{
				rangeDateInfoLabel1.Font = new Font(rangeDateInfoLabel1.Font, FontStyle.Bold);
				rangeDatePicture1.Visible = true;
			}
			else if (panel == rangeDatePanel2)
			{
				rangeDateInfoLabel2.Font = new Font(rangeDateInfoLabel2.Font, FontStyle.Bold);
				rangeDatePicture2.Visible = true;
			}
			else if (panel == artBarcodePanel)
			{
				artBarcodeInfoLabel.Font = new Font(artBarcodeInfoLabel.Font, FontStyle.Bold);
				artBarcodePicture.Visible = true;
			}

			isSelect = true;
		}

		private void RefundOK()
		{

			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			CashDeskDomainService.RefundReceiptFindData findData = new CashDeskDomainService.RefundReceiptFindData();

			// A blank scanned barcode is rejected only when it is the sole visible field. The
			// barcode panel is reselected and no search runs.
			if (panels.Contains(barcodePanel) && (panels.Count == 1) && string.IsNullOrEmpty(barcodeLabel.Text))
			{
				MessageForm messageForm = new MessageForm();
				messageForm.ShowError(GetString(1154));
				messageForm.Close();
				SelectPanel(barcodePanel);

				return;

			}
			else if (panels.Contains(barcodePanel) && !string.IsNullOrEmpty(barcodeLabel.Text))
			{
				// A non-empty barcode alone drives the search, and every other visible field is
				// ignored.
				findData.Barcode = barcodeLabel.Text;
			}
			else
			{
				// Fields are checked in this fixed code order, not list order. The first failure
				// shows its message, selects that panel and returns without searching.
				if (panels.Contains(fRecNumberPanel))
				{
					if (receiptNumberLabel.Text == "")
					{
						// A blank fiscal number is allowed only when range-date or article search
						// is enabled, and is then sent as an empty string.
						if (cashProfile.Parameters[CashPvg.RefundSearchByRangeDate] ||
							cashProfile.Parameters[CashPvg.RefundSearchByArticle])
						{
							findData.FiscalNumber = string.Empty;
						}
						else
						{
							MessageForm messageForm = new MessageForm();
							messageForm.ShowError(GetString(1054));
							messageForm.Close();
							SelectPanel(fRecNumberPanel);
							return;
						}
					}
					else
					{
						findData.FiscalNumber = receiptNumberLabel.Text;
					}
				}

				if (panels.Contains(sRecNumberPanel))
				{
					// When range-date or article search is enabled, a blank value becomes 0 but
					// non-integer text is still rejected. Otherwise both are rejected. For
					// example, "12a" always fails and "" fails only when those flags are off.
					if (receiptSysNumberLabel.Text == "" || !Const.IsInteger(receiptSysNumberLabel.Text))
					{
						if (cashProfile.Parameters[CashPvg.RefundSearchByRangeDate] ||
							cashProfile.Parameters[CashPvg.RefundSearchByArticle])
						{
							if (receiptSysNumberLabel.Text == "")
							{
								findData.SystemNumber = 0;
							}
							else
							{
								MessageForm messageForm = new MessageForm();
								messageForm.ShowError(GetString(1139));
								messageForm.Close();
								SelectPanel(sRecNumberPanel);
								return;
							}
						}
						else
						{
							MessageForm messageForm = new MessageForm();
							messageForm.ShowError(GetString(1139));
							messageForm.Close();
							SelectPanel(sRecNumberPanel);
							return;
						}
					}
					else
					{
						findData.SystemNumber = int.Parse(receiptSysNumberLabel.Text);
					}
				}

				// Same rule as the system number, with its own message.
				if (panels.Contains(cashDeskIdPanel))
				{
					if (cashDeskIdLabel.Text == "" || !Const.IsInteger(cashDeskIdLabel.Text))
					{
						if (cashProfile.Parameters[CashPvg.RefundSearchByRangeDate] ||
							cashProfile.Parameters[CashPvg.RefundSearchByArticle])
						{
							if (cashDeskIdLabel.Text == "")
							{
								findData.CashDeskId = 0;
							}
							else
							{
								MessageForm messageForm = new MessageForm();
								messageForm.ShowError(GetString(1055));
								messageForm.Close();
								SelectPanel(cashDeskIdPanel);
								return;
							}
						}
						else
						{
							MessageForm messageForm = new MessageForm();
							messageForm.ShowError(GetString(1055));
							messageForm.Close();
							SelectPanel(cashDeskIdPanel);
							return;
						}
					}
					else
					{
						findData.CashDeskId = int.Parse(cashDeskIdLabel.Text);
					}
				}

				// Same rule again for the sarea id.
				if (panels.Contains(sareaIdPanel))
				{
					if (sareaIdLabel.Text == "" || !Const.IsInteger(sareaIdLabel.Text))
					{
						if (cashProfile.Parameters[CashPvg.RefundSearchByRangeDate] ||
							cashProfile.Parameters[CashPvg.RefundSearchByArticle])
						{
							if (sareaIdLabel.Text == "")
							{
								findData.SareaId = 0;
							}
							else
							{
								MessageForm messageForm = new MessageForm();
								messageForm.ShowError(GetString(1056));
								messageForm.Close();
								SelectPanel(sareaIdPanel);
								return;
							}
						}
						else
						{
							MessageForm messageForm = new MessageForm();
							messageForm.ShowError(GetString(1056));
							messageForm.Close();
							SelectPanel(sareaIdPanel);
							return;
						}
					}
					else
					{
						findData.SareaId = int.Parse(sareaIdLabel.Text);
					}
				}

				if (panels.Contains(datePanel))
				{
					// The date must be committed on its label. An uncommitted date is accepted
					// only when article search is on, and is sent as new DateTime(0), which equals
					// DateTime.MinValue.
					if (!dateLabel.IsCommitDate)
					{
						if (cashProfile.Parameters[CashPvg.RefundSearchByArticle])
						{
							findData.ReceiptDate = new DateTime(0);
						}
                        else
                        {
                            MessageForm messageForm = new MessageForm();
                            messageForm.ShowError(GetString(1057));
                            messageForm.Close();
                            SelectPanel(datePanel);
                            return;
                        }
					}
					else
					{
						findData.ReceiptDate = dateLabel.DateValue;
					}
				}

				if (panels.Contains(artBarcodePanel))
				{
					// Passed as entered, which may be empty.
					findData.ArtBarcode = artBarcodeLabel.Text;
                }
                
                if (panels.Contains(rangeDatePanel1))
                {
                    // An uncommitted range date never raises an error and is sent as DateTime(0).
                    findData.RangeDate1 = rangeDateLabel1.IsCommitDate ? rangeDateLabel1.DateValue : new DateTime(0);
                }
                
                if (panels.Contains(rangeDatePanel2))
                {
                    findData.RangeDate2 = rangeDateLabel2.IsCommitDate ? rangeDateLabel2.DateValue : new DateTime(0);
                }
			}

			// The wait form is closed on success and in the MPDomainException path. A false result
			// shows an error message and leaves the form open.
			WaitForm waitForm = new WaitForm();
			waitForm.Execute(GetString(26));
			try
			{
				bool result = domainService.FindRefund(findData);
				waitForm.Close();
				if (!result)
				{
					MessageForm messageForm = new MessageForm();
					messageForm.ShowError(GetString(1058));
                    messageForm.Close();
                }
            }
			catch (MPDomainException ex)
			{
				// Only MPDomainException is caught. It is logged, the refund receipt is exited
				// through the domain service and its message is shown.
				Log.Write(ex, this);
				waitForm.Close();
				domainService.ExitRefundReceipt();
				MessageForm messageForm = new MessageForm();
				messageForm.ShowError(ex.Message);
				messageForm.Close();
			}
		}

		private void Exit()
		{
			ChildHide();
		}

		private void ChangeRefundReason()
		{
			domainService.RefundReasonEnter();
		}

		/// <summary>
		/// Init runs on every show, so the layout and values follow the current profile each time.
		/// </summary>
		private void FindRefundReceiptForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void FindRefundReceiptForm_FormActivated(object sender, EventArgs e)
		{

			// The article handler is attached only when scanned-barcode or article search is
			// enabled.
			deviceManager.KeyBoardMessage += new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
            if (CashProfile.GetUniqueInstance().Parameters[CashPvg.RefundArticleIsScanned] || CashProfile.GetUniqueInstance().Parameters[CashPvg.RefundSearchByArticle])
            {
                deviceManager.ArticleMessage += new ArticleMessageEventHandler(deviceManager_ArticleMessage);
            }
        }

		private void FindRefundReceiptForm_FormDeactivated(object sender, EventArgs e)
		{
			// Removal with a new delegate instance works because delegates compare by target and
			// method. The same flags must hold as at activation for the article handler to be
			// removed.
			deviceManager.KeyBoardMessage -= new KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
            if (CashProfile.GetUniqueInstance().Parameters[CashPvg.RefundArticleIsScanned] || CashProfile.GetUniqueInstance().Parameters[CashPvg.RefundSearchByArticle])
            {
                deviceManager.ArticleMessage -= new ArticleMessageEventHandler(deviceManager_ArticleMessage);
            }
		}

		private void escButton_Click(object sender, EventArgs e)
		{
			Exit();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			RefundOK();
		}

		/// <summary>
		/// Compares the key with the profile's binding for each of five actions in order, so on a
		/// shared key the earlier check wins. A match sets IsCommit, and other keys leave it
		/// untouched.
		/// </summary>
		private void FindRefundReceiptForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{

			CashProfile cashProfile = CashProfile.GetUniqueInstance();


			if (e.Key == cashProfile.CashFastKeys[FastKeys.PrevInputCntrl].Key)
			{
				PreviousPanel();
				e.IsCommit = true;
				return;
			}

			if (e.Key == cashProfile.CashFastKeys[FastKeys.NextInputCntrl].Key)
			{
				NextPanel();
				e.IsCommit = true;
				return;
			}

			if (e.Key == cashProfile.CashFastKeys[FastKeys.Ok].Key)
			{
				RefundOK();
				e.IsCommit = true;
				return;
			}

			if (e.Key == cashProfile.CashFastKeys[FastKeys.Esc].Key)
			{
				Exit();
				e.IsCommit = true;
				return;
			}

			if (e.Key == cashProfile.CashFastKeys[FastKeys.RefundReason].Key)
			{
				ChangeRefundReason();
				e.IsCommit = true;
				return;
			}
		}

		/// <summary>
		/// Routes device text into the current panel's field. For example, selecting the cash desk
		/// panel showing "12" and then typing "5" gives "5", and a following "7" gives "57".
		/// </summary>
		private void KeyBoardMessage(StringMessageEventArgs e)
		{

			CashProfile cashProfile = CashProfile.GetUniqueInstance();


			if (currentPanel == barcodePanel)
			{
				if (isSelect) barcodeLabel.Text = "";
				barcodeLabel.AddString(e.Message);
			}
			else if (currentPanel == fRecNumberPanel)
			{
				if (isSelect) receiptNumberLabel.Text = "";
				receiptNumberLabel.AddString(e.Message);
			}
			else if (currentPanel == sRecNumberPanel)
			{
				if (isSelect) receiptSysNumberLabel.Text = "";
				receiptSysNumberLabel.AddString(e.Message);
			}
			else if (currentPanel == cashDeskIdPanel)
			{
				if (isSelect) cashDeskIdLabel.Text = "";
				cashDeskIdLabel.AddString(e.Message);
			}
			else if (currentPanel == sareaIdPanel)
			{
				if (isSelect) sareaIdLabel.Text = "";
				sareaIdLabel.AddString(e.Message);
			}
			else if (currentPanel == datePanel)
			{
				// Date fields reset to the same defaults Init uses instead of being cleared.
				if (isSelect) dateLabel.DateValue = DateTime.Now;
				dateLabel.AddString(e.Message);
			}
			else if (currentPanel == rangeDatePanel1)
			{
                if (isSelect) rangeDateLabel1.DateValue = DateTime.Now.AddDays(-cashProfile.Parameters.CountDayDefaultFindRefundByRangeDate);
				rangeDateLabel1.AddString(e.Message);
			}
			else if (currentPanel == rangeDatePanel2)
			{
                if (isSelect) rangeDateLabel2.DateValue = DateTime.Now;
				rangeDateLabel2.AddString(e.Message);
			}
			else if (currentPanel == artBarcodePanel)
			{
				if (isSelect) artBarcodeLabel.Text = "";
				artBarcodeLabel.AddString(e.Message);
			}

			isSelect = false;
		}

		private delegate void KeyBoardMessageDelegate(StringMessageEventArgs e);
		/// <summary>
		/// Device events are passed to the UI thread through Invoke when raised elsewhere. Invoke
		/// waits until KeyBoardMessage finishes.
		/// </summary>
		private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				KeyBoardMessageDelegate deleg = new KeyBoardMessageDelegate(KeyBoardMessage);
				Invoke(deleg, e);
			}
			else
			{
				KeyBoardMessage(e);
			}
		}

		private delegate void ArticleMessageDelegate(StringMessageEventArgs e);
		/// <summary>
		/// Ignores partial messages and scales. Without scanned-barcode mode, or with the article
		/// panel selected, the code fills the article field. Otherwise it becomes the receipt
		/// barcode and RefundOK runs at once.
		/// </summary>
		public void ArticleMessage(StringMessageEventArgs e)
		{

			if (!e.PieceOfMessage && (e.Device.DeviceType != DeviceType.Scales))
			{
                if (artBarcodePanel == currentPanel || !CashProfile.GetUniqueInstance().Parameters[CashPvg.RefundArticleIsScanned])
                {
                    artBarcodeLabel.Text = e.Message;
                }
                else
                {
                    barcodeLabel.Text = e.Message;
                    RefundOK();
                }
			}
		}

		/// <summary>
		/// Same thread routing as the keyboard handler.
		/// </summary>
		private void deviceManager_ArticleMessage(object sender, StringMessageEventArgs e)
	    {
		    if (InvokeRequired)
		    {
			    ArticleMessageDelegate deleg = new ArticleMessageDelegate(ArticleMessage);
			    Invoke(deleg, e);
		    }
		    else
		    {
			    ArticleMessage(e);
		    }
	    }

		private void refundReasonButton_Click(object sender, EventArgs e)
		{
			ChangeRefundReason();
		}

		private void flatButton2_Click(object sender, EventArgs e)
		{
            domainService.VirtualNumberKeyboard(0);
		}

		private void flatButton3_Click(object sender, EventArgs e)
		{
			domainService.VirtualKeyboard(false);
		}

		/// <summary>
		/// A listed panel selects itself, and any other control selects its parent panel. A hidden
		/// panel is not in the list and its parent is the form, not a Panel, so nothing is
		/// selected.
		/// </summary>
		private void fRecNumberPicture_MouseDown(object sender, MouseEventArgs e)
		{
			if (panels.Contains(sender))
			{
				SelectPanel((Panel)sender);
			}
			else
			{
				Control control = sender as Control;
				if (control == null) return;
				Panel panel = control.Parent as Panel;
				if (panel != null) SelectPanel(panel);
			}
		}
	}

}
