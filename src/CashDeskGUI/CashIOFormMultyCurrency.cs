/*
 * A cash-desk child form for putting cash into or taking cash out of the drawer in up to six
 * printer currencies at once. Each time the form is shown, Init fills one fixed panel per
 * configured currency, records the pairs in _panels, and shows only the action buttons that the
 * CashIOMode flags allow. Amounts arrive from the device manager's sum-entry event or the virtual
 * keyboard, and go into the sum label of the panel held in _currentPanel. Fast keys move that
 * selection across panels and reason-grid rows. CashIo then posts every positive amount under a
 * lock on domainService, and the form hides itself only if every post succeeded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using SD = System.Drawing;
using System.Resources;

using QuaneRen.Globals;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.Devices;
using QuaneRen.Devices.Printers;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Six panel slots are laid out in the designer; the constructor and Init adapt them to the
	/// number of currencies in the profile instead of creating controls at run time.
	/// </summary>
	public class CashIOFormMultyCurrency : ChildBaseForm
	{
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cashOutButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cancelButton;
		private System.Windows.Forms.Label labelCur1;
		private System.Windows.Forms.Label label2;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid reasonDataGrid;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton cashInButton;
		private System.Windows.Forms.DataGridTableStyle reasonStyle;
		/// <summary>
		/// Bit flags read by Init, CashIo and RefreshSum. CashOut, CashIn and Cancel choose which
		/// buttons and fast keys are active. ShowSum makes the sum labels start from the current
		/// cash-box total rather than 0.
		/// </summary>
		private CashIOMode cashIOMode;
		private System.Windows.Forms.Panel currencyPanel1;
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard1;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel1;
		private System.Windows.Forms.PictureBox currencyPicture1;
		private System.Windows.Forms.Label currencyInfoLabel1;
		private System.Windows.Forms.Panel currencyPanel2;
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard2;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel2;
		private System.Windows.Forms.PictureBox currencyPicture2;
		private System.Windows.Forms.Label currencyInfoLabel2;
		private System.Windows.Forms.Label labelCur2;
		private System.Windows.Forms.Panel currencyPanel3;
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard3;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel3;
		private System.Windows.Forms.PictureBox currencyPicture3;
		private System.Windows.Forms.Label currencyInfoLabel3;
		private System.Windows.Forms.Label labelCur3;
		private System.Windows.Forms.Panel currencyPanel4;
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard4;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel4;
		private System.Windows.Forms.PictureBox currencyPicture4;
		private System.Windows.Forms.Label currencyInfoLabel4;
		private System.Windows.Forms.Label labelCur4;
		private System.Windows.Forms.Panel currencyPanel5;
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard5;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel5;
		private System.Windows.Forms.PictureBox currencyPicture5;
		private System.Windows.Forms.Label currencyInfoLabel5;
		private System.Windows.Forms.Label labelCur5;
		private System.Windows.Forms.Panel currencyPanel6;
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard6;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel receiptSumLabel6;
		private System.Windows.Forms.PictureBox currencyPicture6;
		private System.Windows.Forms.Label currencyInfoLabel6;
		private System.Windows.Forms.Label labelCur6;
		/// <summary>
		/// Becomes true after a CashIo call in which every post succeeded, so any later CashIo call
		/// returns at once instead of posting the same amounts again.
		/// </summary>
		private bool blockCashIO = false;
		/// <summary>
		/// The panel that receives device-entered sums and whose currency the virtual keyboard
		/// uses. It is null until SelectPanel first runs.
		/// </summary>
		private System.Windows.Forms.Panel _currentPanel;

		/// <summary>
		/// Write-only; it must be set before ChildShowed fires, because Init reads cashIOMode at
		/// that point.
		/// </summary>
		public CashIOMode CashMode
		{
			set { cashIOMode = value; }
		}
	
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashIOFormMultyCurrency));
			this.cashInButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.cashOutButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.cancelButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.labelCur1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.reasonDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.reasonStyle = new System.Windows.Forms.DataGridTableStyle();
			this.currencyPanel1 = new System.Windows.Forms.Panel();
			this.virtualKeyboard1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.receiptSumLabel1 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
			this.currencyPicture1 = new System.Windows.Forms.PictureBox();
			this.currencyInfoLabel1 = new System.Windows.Forms.Label();
			this.currencyPanel2 = new System.Windows.Forms.Panel();
			this.virtualKeyboard2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.receiptSumLabel2 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
			this.currencyPicture2 = new System.Windows.Forms.PictureBox();
			this.currencyInfoLabel2 = new System.Windows.Forms.Label();
			this.labelCur2 = new System.Windows.Forms.Label();
			this.currencyPanel3 = new System.Windows.Forms.Panel();
			this.virtualKeyboard3 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.receiptSumLabel3 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
			this.currencyPicture3 = new System.Windows.Forms.PictureBox();
			this.currencyInfoLabel3 = new System.Windows.Forms.Label();
			this.labelCur3 = new System.Windows.Forms.Label();
			this.currencyPanel4 = new System.Windows.Forms.Panel();
			this.virtualKeyboard4 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.receiptSumLabel4 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
			this.currencyPicture4 = new System.Windows.Forms.PictureBox();
			this.currencyInfoLabel4 = new System.Windows.Forms.Label();
			this.labelCur4 = new System.Windows.Forms.Label();
			this.currencyPanel5 = new System.Windows.Forms.Panel();
			this.virtualKeyboard5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.receiptSumLabel5 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
			this.currencyPicture5 = new System.Windows.Forms.PictureBox();
			this.currencyInfoLabel5 = new System.Windows.Forms.Label();
			this.labelCur5 = new System.Windows.Forms.Label();
			this.currencyPanel6 = new System.Windows.Forms.Panel();
			this.virtualKeyboard6 = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.receiptSumLabel6 = new QuaneRen.MP2003.CashDesk.Globals.Forms.DecimalLabel();
			this.currencyPicture6 = new System.Windows.Forms.PictureBox();
			this.currencyInfoLabel6 = new System.Windows.Forms.Label();
			this.labelCur6 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.reasonDataGrid)).BeginInit();
			this.currencyPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.currencyPicture1)).BeginInit();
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
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.cancelButton);
			this.infoPanel.Controls.Add(this.cashOutButton);
			this.infoPanel.Controls.Add(this.cashInButton);
			// 
			// cashInButton
			// 
			this.cashInButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.cashInButton, "cashInButton");
			this.cashInButton.Name = "cashInButton";
			this.cashInButton.TabStop = false;
			this.cashInButton.Click += new System.EventHandler(this.cashInButton_Click);
			// 
			// cashOutButton
			// 
			this.cashOutButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.cashOutButton, "cashOutButton");
			this.cashOutButton.Name = "cashOutButton";
			this.cashOutButton.TabStop = false;
			this.cashOutButton.Click += new System.EventHandler(this.cashOutButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabStop = false;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// labelCur1
			// 
			resources.ApplyResources(this.labelCur1, "labelCur1");
			this.labelCur1.Name = "labelCur1";
			this.labelCur1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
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
			this.reasonDataGrid.Resize += new System.EventHandler(this.reasonDataGrid_Resize);
			// 
			// reasonStyle
			// 
			this.reasonStyle.AllowSorting = false;
			this.reasonStyle.ColumnHeadersVisible = false;
			this.reasonStyle.DataGrid = this.reasonDataGrid;
			this.reasonStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.reasonStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.reasonStyle.ReadOnly = true;
			this.reasonStyle.RowHeadersVisible = false;
			resources.ApplyResources(this.reasonStyle, "reasonStyle");
			// 
			// currencyPanel1
			// 
			resources.ApplyResources(this.currencyPanel1, "currencyPanel1");
			this.currencyPanel1.Controls.Add(this.virtualKeyboard1);
			this.currencyPanel1.Controls.Add(this.receiptSumLabel1);
			this.currencyPanel1.Controls.Add(this.currencyPicture1);
			this.currencyPanel1.Controls.Add(this.currencyInfoLabel1);
			this.currencyPanel1.Controls.Add(this.labelCur1);
			this.currencyPanel1.Name = "currencyPanel1";
			this.currencyPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// virtualKeyboard1
			// 
			resources.ApplyResources(this.virtualKeyboard1, "virtualKeyboard1");
			this.virtualKeyboard1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard1.Name = "virtualKeyboard1";
			this.virtualKeyboard1.TabStop = false;
			this.virtualKeyboard1.UseVisualStyleBackColor = true;
			this.virtualKeyboard1.Click += new System.EventHandler(this.virtualKeyboard_Click);
			this.virtualKeyboard1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// receiptSumLabel1
			// 
			resources.ApplyResources(this.receiptSumLabel1, "receiptSumLabel1");
			this.receiptSumLabel1.BackColor = System.Drawing.Color.White;
			this.receiptSumLabel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.receiptSumLabel1.DecimalPlace = 0;
			this.receiptSumLabel1.DecimalValue = new System.Decimal(new int[] {
																				  0,
																				  0,
																				  0,
																				  131072});
			this.receiptSumLabel1.MinMoney = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.receiptSumLabel1.Name = "receiptSumLabel1";
			this.receiptSumLabel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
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
			// currencyPanel2
			// 
			resources.ApplyResources(this.currencyPanel2, "currencyPanel2");
			this.currencyPanel2.Controls.Add(this.virtualKeyboard2);
			this.currencyPanel2.Controls.Add(this.receiptSumLabel2);
			this.currencyPanel2.Controls.Add(this.currencyPicture2);
			this.currencyPanel2.Controls.Add(this.currencyInfoLabel2);
			this.currencyPanel2.Controls.Add(this.labelCur2);
			this.currencyPanel2.Name = "currencyPanel2";
			this.currencyPanel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// virtualKeyboard2
			// 
			resources.ApplyResources(this.virtualKeyboard2, "virtualKeyboard2");
			this.virtualKeyboard2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard2.Name = "virtualKeyboard2";
			this.virtualKeyboard2.TabStop = false;
			this.virtualKeyboard2.UseVisualStyleBackColor = true;
			this.virtualKeyboard2.Click += new System.EventHandler(this.virtualKeyboard_Click);
			this.virtualKeyboard2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// receiptSumLabel2
			// 
			resources.ApplyResources(this.receiptSumLabel2, "receiptSumLabel2");
			this.receiptSumLabel2.BackColor = System.Drawing.Color.White;
			this.receiptSumLabel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.receiptSumLabel2.DecimalPlace = 0;
			this.receiptSumLabel2.DecimalValue = new System.Decimal(new int[] {
																				  0,
																				  0,
																				  0,
																				  131072});
			this.receiptSumLabel2.MinMoney = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.receiptSumLabel2.Name = "receiptSumLabel2";
			this.receiptSumLabel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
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
			// labelCur2
			// 
			resources.ApplyResources(this.labelCur2, "labelCur2");
			this.labelCur2.Name = "labelCur2";
			this.labelCur2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// currencyPanel3
			// 
			resources.ApplyResources(this.currencyPanel3, "currencyPanel3");
			this.currencyPanel3.Controls.Add(this.virtualKeyboard3);
			this.currencyPanel3.Controls.Add(this.receiptSumLabel3);
			this.currencyPanel3.Controls.Add(this.currencyPicture3);
			this.currencyPanel3.Controls.Add(this.currencyInfoLabel3);
			this.currencyPanel3.Controls.Add(this.labelCur3);
			this.currencyPanel3.Name = "currencyPanel3";
			this.currencyPanel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// virtualKeyboard3
			// 
			resources.ApplyResources(this.virtualKeyboard3, "virtualKeyboard3");
			this.virtualKeyboard3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard3.Name = "virtualKeyboard3";
			this.virtualKeyboard3.TabStop = false;
			this.virtualKeyboard3.UseVisualStyleBackColor = true;
			this.virtualKeyboard3.Click += new System.EventHandler(this.virtualKeyboard_Click);
			this.virtualKeyboard3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// receiptSumLabel3
			// 
			resources.ApplyResources(this.receiptSumLabel3, "receiptSumLabel3");
			this.receiptSumLabel3.BackColor = System.Drawing.Color.White;
			this.receiptSumLabel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.receiptSumLabel3.DecimalPlace = 0;
			this.receiptSumLabel3.DecimalValue = new System.Decimal(new int[] {
																				  0,
																				  0,
																				  0,
																				  131072});
			this.receiptSumLabel3.MinMoney = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.receiptSumLabel3.Name = "receiptSumLabel3";
			this.receiptSumLabel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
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
			// labelCur3
			// 
			resources.ApplyResources(this.labelCur3, "labelCur3");
			this.labelCur3.Name = "labelCur3";
			this.labelCur3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// currencyPanel4
			// 
			resources.ApplyResources(this.currencyPanel4, "currencyPanel4");
			this.currencyPanel4.Controls.Add(this.virtualKeyboard4);
			this.currencyPanel4.Controls.Add(this.receiptSumLabel4);
			this.currencyPanel4.Controls.Add(this.currencyPicture4);
			this.currencyPanel4.Controls.Add(this.currencyInfoLabel4);
			this.currencyPanel4.Controls.Add(this.labelCur4);
			this.currencyPanel4.Name = "currencyPanel4";
			this.currencyPanel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// virtualKeyboard4
			// 
			resources.ApplyResources(this.virtualKeyboard4, "virtualKeyboard4");
			this.virtualKeyboard4.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard4.Name = "virtualKeyboard4";
			this.virtualKeyboard4.TabStop = false;
			this.virtualKeyboard4.UseVisualStyleBackColor = true;
			this.virtualKeyboard4.Click += new System.EventHandler(this.virtualKeyboard_Click);
			this.virtualKeyboard4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// receiptSumLabel4
			// 
			resources.ApplyResources(this.receiptSumLabel4, "receiptSumLabel4");
			this.receiptSumLabel4.BackColor = System.Drawing.Color.White;
			this.receiptSumLabel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.receiptSumLabel4.DecimalPlace = 0;
			this.receiptSumLabel4.DecimalValue = new System.Decimal(new int[] {
																				  0,
																				  0,
																				  0,
																				  131072});
			this.receiptSumLabel4.MinMoney = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.receiptSumLabel4.Name = "receiptSumLabel4";
			this.receiptSumLabel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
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
			// labelCur4
			// 
			resources.ApplyResources(this.labelCur4, "labelCur4");
			this.labelCur4.Name = "labelCur4";
			this.labelCur4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// currencyPanel5
			// 
			resources.ApplyResources(this.currencyPanel5, "currencyPanel5");
			this.currencyPanel5.Controls.Add(this.virtualKeyboard5);
			this.currencyPanel5.Controls.Add(this.receiptSumLabel5);
			this.currencyPanel5.Controls.Add(this.currencyPicture5);
			this.currencyPanel5.Controls.Add(this.currencyInfoLabel5);
			this.currencyPanel5.Controls.Add(this.labelCur5);
			this.currencyPanel5.Name = "currencyPanel5";
			this.currencyPanel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// virtualKeyboard5
			// 
			resources.ApplyResources(this.virtualKeyboard5, "virtualKeyboard5");
			this.virtualKeyboard5.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard5.Name = "virtualKeyboard5";
			this.virtualKeyboard5.TabStop = false;
			this.virtualKeyboard5.UseVisualStyleBackColor = true;
			this.virtualKeyboard5.Click += new System.EventHandler(this.virtualKeyboard_Click);
			this.virtualKeyboard5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// receiptSumLabel5
			// 
			resources.ApplyResources(this.receiptSumLabel5, "receiptSumLabel5");
			this.receiptSumLabel5.BackColor = System.Drawing.Color.White;
			this.receiptSumLabel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.receiptSumLabel5.DecimalPlace = 0;
			this.receiptSumLabel5.DecimalValue = new System.Decimal(new int[] {
																				  0,
																				  0,
																				  0,
																				  131072});
			this.receiptSumLabel5.MinMoney = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.receiptSumLabel5.Name = "receiptSumLabel5";
			this.receiptSumLabel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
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
			// labelCur5
			// 
			resources.ApplyResources(this.labelCur5, "labelCur5");
			this.labelCur5.Name = "labelCur5";
			this.labelCur5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// currencyPanel6
			// 
			resources.ApplyResources(this.currencyPanel6, "currencyPanel6");
			this.currencyPanel6.Controls.Add(this.virtualKeyboard6);
			this.currencyPanel6.Controls.Add(this.receiptSumLabel6);
			this.currencyPanel6.Controls.Add(this.currencyPicture6);
			this.currencyPanel6.Controls.Add(this.currencyInfoLabel6);
			this.currencyPanel6.Controls.Add(this.labelCur6);
			this.currencyPanel6.Name = "currencyPanel6";
			this.currencyPanel6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// virtualKeyboard6
			// 
			resources.ApplyResources(this.virtualKeyboard6, "virtualKeyboard6");
			this.virtualKeyboard6.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard6.Name = "virtualKeyboard6";
			this.virtualKeyboard6.TabStop = false;
			this.virtualKeyboard6.UseVisualStyleBackColor = true;
			this.virtualKeyboard6.Click += new System.EventHandler(this.virtualKeyboard_Click);
			this.virtualKeyboard6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// receiptSumLabel6
			// 
			resources.ApplyResources(this.receiptSumLabel6, "receiptSumLabel6");
			this.receiptSumLabel6.BackColor = System.Drawing.Color.White;
			this.receiptSumLabel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.receiptSumLabel6.DecimalPlace = 0;
			this.receiptSumLabel6.DecimalValue = new System.Decimal(new int[] {
																				  0,
																				  0,
																				  0,
																				  131072});
			this.receiptSumLabel6.MinMoney = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.receiptSumLabel6.Name = "receiptSumLabel6";
			this.receiptSumLabel6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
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
			// labelCur6
			// 
			resources.ApplyResources(this.labelCur6, "labelCur6");
			this.labelCur6.Name = "labelCur6";
			this.labelCur6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.form_MouseDown);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.currencyPanel6);
			this.Controls.Add(this.currencyPanel5);
			this.Controls.Add(this.currencyPanel4);
			this.Controls.Add(this.currencyPanel3);
			this.Controls.Add(this.currencyPanel2);
			this.Controls.Add(this.currencyPanel1);
			this.Controls.Add(this.reasonDataGrid);
			this.Controls.Add(this.label2);
			this.Name = "CashIOFormMultyCurrency";
			this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.CashIOForm_ChildHided);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.CashIOForm_ChildShowed);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.CashIOForm_FastKeyPressed);
			this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.CashIOForm_FormActivated);
			this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.CashIOForm_FormDeactivated);
			this.Controls.SetChildIndex(this.captionPanel, 0);
			this.Controls.SetChildIndex(this.infoPanel, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.reasonDataGrid, 0);
			this.Controls.SetChildIndex(this.currencyPanel1, 0);
			this.Controls.SetChildIndex(this.currencyPanel2, 0);
			this.Controls.SetChildIndex(this.currencyPanel3, 0);
			this.Controls.SetChildIndex(this.currencyPanel4, 0);
			this.Controls.SetChildIndex(this.currencyPanel5, 0);
			this.Controls.SetChildIndex(this.currencyPanel6, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.reasonDataGrid)).EndInit();
			this.currencyPanel1.ResumeLayout(false);
			this.currencyPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.currencyPicture1)).EndInit();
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

		/// <summary>
		/// Pairs each shown currency with its panel, in profile order. NextPanel, PreviousPanel and
		/// CashIo walk it in enumeration order. Add throws if the profile yields two equal
		/// currencies.
		/// </summary>
		private readonly Dictionary<PrinterCurrency, Panel> _panels = new Dictionary<PrinterCurrency, Panel>();

		public CashIOFormMultyCurrency()
		{
			InitializeComponent();
			currencyPanel1.Visible = false;
			currencyPanel2.Visible = false;
			currencyPanel3.Visible = false;
			currencyPanel4.Visible = false;
			currencyPanel5.Visible = false;
			currencyPanel6.Visible = false;
			// Each unused slot frees 45 pixels. With 4 currencies, (6 - 4) * 45 = 90, so the label
			// and grid move up 90 pixels and the grid grows 90 taller. With more than six
			// currencies the factor turns negative and the layout moves the other way.
			label2.Location = new Point(label2.Location.X, label2.Location.Y - (6 - CashProfile.GetUniqueInstance().PrinterCurrency.Count) * 45);
			reasonDataGrid.Location = new Point(reasonDataGrid.Location.X, reasonDataGrid.Location.Y - (6 - CashProfile.GetUniqueInstance().PrinterCurrency.Count) * 45);
			reasonDataGrid.Size = new Size(reasonDataGrid.Size.Width, reasonDataGrid.Size.Height + (6 - CashProfile.GetUniqueInstance().PrinterCurrency.Count) * 45);
		}

		private void Init()
		{
			CashProfile profile = CashProfile.GetUniqueInstance();

			ClearFastKeys();

			cashOutButton.Visible = false;
			cancelButton.Visible = false;
			cashInButton.Visible = false;
			InitFastButton(FastKeys.CurrencyUp, false);
			InitFastButton(FastKeys.CurrencyDown, false);
			// Each CashIOMode bit is tested on its own, so any mix of the three buttons can be
			// shown.
			if ((cashIOMode & CashIOMode.CashOut) != 0)
			{
				InitFastButton(cashOutButton, FastKeys.ReasonCashOut, false, false, true, true);
				cashOutButton.Visible = true;
			}
			if ((cashIOMode & CashIOMode.Cancel) != 0)
			{
				InitFastButton(cancelButton, FastKeys.ReasonCancel, false, false, true, true);
				cancelButton.Visible = true;
			}
			if ((cashIOMode & CashIOMode.CashIn) != 0)
			{
				InitFastButton(cashInButton, FastKeys.ReasonCashIn, false, false, true, true);
				cashInButton.Visible = true;
			}
			// Registration comes after all InitFastButton calls so that it covers every key set up
			// above.
			RegisterFastKeys();

			InitGrid();
			// The grid's CurrencyManager is looked up later by this same DataSource object, so
			// NextPanel, PreviousPanel and CashIo all track the row chosen here.
			reasonDataGrid.DataSource = domainService.CashIOReasons;
			_panels.Clear();
			// Slot counter starting at 1. A seventh or later currency falls to default, gets no
			// panel, and is left out of _panels, so CashIo never posts for it.
			int i = 1;
			foreach (PrinterCurrency currency in profile.PrinterCurrency)
			{
				Panel panel = null;
				switch (i)
				{
					case 1:
						panel = currencyPanel1;
						currencyInfoLabel1.Text = currency.Code;
						receiptSumLabel1.MinMoney = currency.MinBanknote;
						receiptSumLabel1.DecimalPlace = currency.DecimalPlace;
						// Under ShowSum the label starts at the cash-box total for this currency
						// id; otherwise it starts at 0, ready for entry.
						receiptSumLabel1.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(currency.Id) : 0;
						break;
					case 2:
						panel = currencyPanel2;
						currencyInfoLabel2.Text = currency.Code;
						receiptSumLabel2.MinMoney = currency.MinBanknote;
						receiptSumLabel2.DecimalPlace = currency.DecimalPlace;
						receiptSumLabel2.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(currency.Id) : 0;
						break;
					case 3:
						panel = currencyPanel3;
						currencyInfoLabel3.Text = currency.Code;
						receiptSumLabel3.MinMoney = currency.MinBanknote;
						receiptSumLabel3.DecimalPlace = currency.DecimalPlace;
						receiptSumLabel3.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(currency.Id) : 0;
						break;
					case 4:
						panel = currencyPanel4;
						currencyInfoLabel4.Text = currency.Code;
						receiptSumLabel4.MinMoney = currency.MinBanknote;
						receiptSumLabel4.DecimalPlace = currency.DecimalPlace;
						receiptSumLabel4.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(currency.Id) : 0;
						break;
					case 5:
						panel = currencyPanel5;
						currencyInfoLabel5.Text = currency.Code;
						receiptSumLabel5.MinMoney = currency.MinBanknote;
						receiptSumLabel5.DecimalPlace = currency.DecimalPlace;
						receiptSumLabel5.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(currency.Id) : 0;
						break;
					case 6:
						panel = currencyPanel6;
						currencyInfoLabel6.Text = currency.Code;
						receiptSumLabel6.MinMoney = currency.MinBanknote;
						receiptSumLabel6.DecimalPlace = currency.DecimalPlace;
						receiptSumLabel6.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(currency.Id) : 0;
						break;
					default:
						panel = null;
						break;
				}
				if (panel != null)
				{
					_panels.Add(currency, panel);
					panel.Visible = true;
				}
				i++;
			}
			// Slot 1 is always filled first, so whenever any panel exists, currencyPanel1 is a
			// valid first selection.
			if (_panels.Count > 0)
				SelectPanel(currencyPanel1);
		}

		private void RefreshSum()
		{
			foreach (KeyValuePair<PrinterCurrency, Panel> pair in _panels)
			{
				// Panels are matched by the Name strings set in InitializeComponent, so renaming a
				// panel there stops its label from refreshing.
				if (pair.Value.Name == "currencyPanel1")
					receiptSumLabel1.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(pair.Key.Id) : 0;
				else if (pair.Value.Name == "currencyPanel2")
					receiptSumLabel2.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(pair.Key.Id) : 0;
				else if (pair.Value.Name == "currencyPanel3")
					receiptSumLabel3.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(pair.Key.Id) : 0;
				else if (pair.Value.Name == "currencyPanel4")
					receiptSumLabel4.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(pair.Key.Id) : 0;
				else if (pair.Value.Name == "currencyPanel5")
					receiptSumLabel5.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(pair.Key.Id) : 0;
				else if (pair.Value.Name == "currencyPanel6")
					receiptSumLabel6.DecimalValue = (cashIOMode & CashIOMode.ShowSum) != 0 ? domainService.GetSumInCashBox(pair.Key.Id) : 0;
			}
		}

		/// <summary>
		/// Walks the panels in order; after passing _currentPanel, it selects the first enabled
		/// panel. If no later panel is enabled, or the current one is last, it moves the reason
		/// grid down one row instead. Example: with three panels and the second selected, it
		/// selects the third; with the third selected, the grid row advances.
		/// </summary>
		private void NextPanel()
		{
			bool next = _currentPanel == null;

			foreach (Panel panel in _panels.Values)
				if (next)
				{
					if (panel.Enabled)
					{
						SelectPanel(panel);
						return;
					}
				}
				else
					if (_currentPanel == panel)
						next = true;
			CurrencyManager currencyManager = (CurrencyManager)BindingContext[reasonDataGrid.DataSource];
			currencyManager.Position++;
		}

		/// <summary>
		/// The mirror of NextPanel, checked in the opposite order: the grid row moves up first, and
		/// only at row 0 (or -1 for an empty list) does the selection step back to the previous
		/// enabled panel. So Down runs through the panels into the grid, and Up retraces the grid
		/// before the panels.
		/// </summary>
		private void PreviousPanel()
		{
			CurrencyManager currencyManager = (CurrencyManager)BindingContext[reasonDataGrid.DataSource];
			if (currencyManager.Position > 0)
				currencyManager.Position--;
			else
			{
				bool current = _currentPanel == null;
				List<Panel> panels = new List<Panel>(_panels.Values);
				for (int i = panels.Count - 1 ; i >= 0 ; i--)
				{
					Panel panel = panels[i];
					if (current)
					{
						if (panel.Enabled)
						{
							SelectPanel(panel);
							return;
						}
					}
					else
						if (_currentPanel == panel)
							current = true;
				}
			}
		}

		/// <summary>
		/// Every slot is reset to a regular font with its picture hidden before the match is
		/// bolded, so at most one panel looks selected. A panel that is not one of the six still
		/// becomes _currentPanel, but nothing is highlighted.
		/// </summary>
		private void SelectPanel(Panel panel)
		{
			_currentPanel = panel;
			currencyInfoLabel1.Font = new Font(currencyInfoLabel1.Font, FontStyle.Regular);
			currencyInfoLabel2.Font = new Font(currencyInfoLabel2.Font, FontStyle.Regular);
			currencyInfoLabel3.Font = new Font(currencyInfoLabel3.Font, FontStyle.Regular);
			currencyInfoLabel4.Font = new Font(currencyInfoLabel4.Font, FontStyle.Regular);
			currencyInfoLabel5.Font = new Font(currencyInfoLabel5.Font, FontStyle.Regular);
			currencyInfoLabel6.Font = new Font(currencyInfoLabel6.Font, FontStyle.Regular);
			labelCur1.Font = new Font(labelCur1.Font, FontStyle.Regular);
			labelCur2.Font = new Font(labelCur2.Font, FontStyle.Regular);
			labelCur3.Font = new Font(labelCur3.Font, FontStyle.Regular);
			labelCur4.Font = new Font(labelCur4.Font, FontStyle.Regular);
			labelCur5.Font = new Font(labelCur5.Font, FontStyle.Regular);
			labelCur6.Font = new Font(labelCur6.Font, FontStyle.Regular);
			receiptSumLabel1.Font = new Font(receiptSumLabel1.Font, FontStyle.Regular);
			receiptSumLabel2.Font = new Font(receiptSumLabel2.Font, FontStyle.Regular);
			receiptSumLabel3.Font = new Font(receiptSumLabel3.Font, FontStyle.Regular);
			receiptSumLabel4.Font = new Font(receiptSumLabel4.Font, FontStyle.Regular);
			receiptSumLabel5.Font = new Font(receiptSumLabel5.Font, FontStyle.Regular);
			receiptSumLabel6.Font = new Font(receiptSumLabel6.Font, FontStyle.Regular);
			currencyPicture1.Visible = false;
			currencyPicture2.Visible = false;
			currencyPicture3.Visible = false;
			currencyPicture4.Visible = false;
			currencyPicture5.Visible = false;
			currencyPicture6.Visible = false;
			if (panel == currencyPanel1)
			{
				currencyInfoLabel1.Font = new Font(currencyInfoLabel1.Font, FontStyle.Bold);
				labelCur1.Font = new Font(labelCur1.Font, FontStyle.Bold);
				receiptSumLabel1.Font = new Font(receiptSumLabel1.Font, FontStyle.Bold);
				currencyPicture1.Visible = true;
			}
			else 
				if (panel == currencyPanel2)
				{
					currencyInfoLabel2.Font = new Font(currencyInfoLabel2.Font, FontStyle.Bold);
					labelCur2.Font = new Font(labelCur2.Font, FontStyle.Bold);
					receiptSumLabel2.Font = new Font(receiptSumLabel2.Font, FontStyle.Bold);
					currencyPicture2.Visible = true;
				}
				else 
					if (panel == currencyPanel3)
					{
						currencyInfoLabel3.Font = new Font(currencyInfoLabel3.Font, FontStyle.Bold);
						labelCur3.Font = new Font(labelCur3.Font, FontStyle.Bold);
						receiptSumLabel3.Font = new Font(receiptSumLabel3.Font, FontStyle.Bold);
						currencyPicture3.Visible = true;
					}
					else 
						if (panel == currencyPanel4)
						{
							currencyInfoLabel4.Font = new Font(currencyInfoLabel4.Font, FontStyle.Bold);
							labelCur4.Font = new Font(labelCur4.Font, FontStyle.Bold);
							receiptSumLabel4.Font = new Font(receiptSumLabel4.Font, FontStyle.Bold);
							currencyPicture4.Visible = true;
						}
						else 
							if (panel == currencyPanel5)
							{
								currencyInfoLabel5.Font = new Font(currencyInfoLabel5.Font, FontStyle.Bold);
								labelCur5.Font = new Font(labelCur5.Font, FontStyle.Bold);
								receiptSumLabel5.Font = new Font(receiptSumLabel5.Font, FontStyle.Bold);
								currencyPicture5.Visible = true;
							}
							else 
								if (panel == currencyPanel6)
								{
									currencyInfoLabel6.Font = new Font(currencyInfoLabel6.Font, FontStyle.Bold);
									labelCur6.Font = new Font(labelCur6.Font, FontStyle.Bold);
									receiptSumLabel6.Font = new Font(receiptSumLabel6.Font, FontStyle.Bold);
									currencyPicture6.Visible = true;
								}
		}

		private void InitGrid()
		{
			// A table style applies only when its MappingName equals the list name the grid
			// derives, which for an array source is its type name. This style therefore takes
			// effect only while CashIOReasons is a TxtBinInfo array.
			reasonStyle.MappingName = "TxtBinInfo[]";
			reasonStyle.GridColumnStyles.Clear();

			ColoredTextBoxColumn textColumn;

			textColumn = new ColoredTextBoxColumn();
			textColumn.HeaderText = "";
			textColumn.MappingName = "Text";
			textColumn.ShowSelect = true;
			reasonStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[]{textColumn});
			// Sizing runs after the column exists because ResizeGrid does nothing while the style
			// has no columns.
			ResizeGrid();
		}

		private void ResizeGrid()
		{
			if (reasonStyle.GridColumnStyles.Count > 0)
			{
				// The single text column is kept at the grid width less 4 pixels; the Resize
				// handler repeats this whenever the grid changes size.
				reasonStyle.GridColumnStyles[0].Width = reasonDataGrid.Width - 4;
			}
		}

		private void Exit()
		{
			ChildHide();
		}

		private void CashIo(bool isCashIn)
		{
			// The blockCashIO check sits inside the lock, so a second request that waited on the
			// lock sees the flag set by a successful first request.
			lock (domainService)
			{
				bool error = false;
				if (blockCashIO)
					return;
				// Placeholder reason passed when the grid has no current row, in which case
				// Position is -1.
				TxtBinInfo selectedReason = new TxtBinInfo(0, default(TxtBinCls), 0, "");
				CurrencyManager currencyManager = (CurrencyManager)BindingContext[reasonDataGrid.DataSource];
				if (currencyManager.Position != -1)
					selectedReason = (TxtBinInfo)currencyManager.Current;

				foreach (KeyValuePair<PrinterCurrency, Panel> pair in _panels)
				{
					// Each panel is highlighted in turn as it is processed, so the last panel in
					// _panels stays selected afterward.
					SelectPanel(pair.Value);
					DecimalLabel labelSum = null;
					if (pair.Value == currencyPanel1)
						labelSum = receiptSumLabel1;
					else if (pair.Value == currencyPanel2)
						labelSum = receiptSumLabel2;
					else if (pair.Value == currencyPanel3)
						labelSum = receiptSumLabel3;
					else if (pair.Value == currencyPanel4)
						labelSum = receiptSumLabel4;
					else if (pair.Value == currencyPanel5)
						labelSum = receiptSumLabel5;
					else if (pair.Value == currencyPanel6)
						labelSum = receiptSumLabel6;
					// Only positive amounts are posted, with direction 1 for cash in and 0 for
					// cash out. A successful post clears its label so a retry does not post it
					// twice. Example: amounts 100, 0, 50 where the post of 50 fails leave 0, 0, 50
					// and error true, and the form stays open.
					if (labelSum != null && labelSum.DecimalValue > 0)
						if (domainService.CashIO(pair.Key.Id, labelSum.DecimalValue, isCashIn ? 1 : 0, selectedReason))
							labelSum.DecimalValue = 0;
						else
							error = true;
				}
				if (error == false)
				{
					blockCashIO = true;
					Exit();
				}
				else
				{
					// After a failed cash out under ShowSum, every label reloads its cash-box
					// total, which also replaces any amount that was entered but not posted.
					if ((cashIOMode & CashIOMode.ShowSum) != 0 && !isCashIn)
						RefreshSum();
					blockCashIO = false;
				}
			}
		}

		private void CashIOForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			// Keys are compared against the profile's configured fast keys. IsCommit is set only
			// when one of them matched.
			if (e.Key == cashProfile.CashFastKeys[FastKeys.ReasonCashOut].Key)
			{
				CashIo(false);
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.ReasonCashIn].Key)
			{
				CashIo(true);
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.ReasonCancel].Key)
			{
				Exit();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.CurrencyUp].Key)
			{
				PreviousPanel();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.CurrencyDown].Key)
			{
				NextPanel();
				e.IsCommit = true;
			}
		}

		private void CashIOForm_FormActivated(object sender, EventArgs e)
		{
			// The handler is attached on activation and detached on deactivation, so
			// device-entered sums reach this form only while it is active.
			deviceManager.SumEnterMessage += new DeviceManager.SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
		}

		private void CashIOForm_FormDeactivated(object sender, EventArgs e)
		{
			// Removal works with a new delegate instance because delegates compare equal by target
			// and method.
			deviceManager.SumEnterMessage -= new DeviceManager.SumEnterMessageEventHandler(deviceManager_SumEnterMessage);
		}

		private void CashIOForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		private delegate void SumEnterMessageDelegate(DeviceManager.StringMessageEventArgs e);
		/// <summary>
		/// A message with PieceOfMessage false starts a new entry, so the label is zeroed before
		/// the text is appended; a piece is appended to what is already there. Only the label of
		/// _currentPanel changes.
		/// </summary>
		private void SumEnterMessage(DeviceManager.StringMessageEventArgs e)
		{
			if (_currentPanel == currencyPanel1)
			{
				if (!e.PieceOfMessage)
					receiptSumLabel1.DecimalValue = 0;
				receiptSumLabel1.AddString(e.Message);
			}
			if (_currentPanel == currencyPanel2)
			{
				if (!e.PieceOfMessage)
					receiptSumLabel2.DecimalValue = 0;
				receiptSumLabel2.AddString(e.Message);
			}
			if (_currentPanel == currencyPanel3)
			{
				if (!e.PieceOfMessage)
					receiptSumLabel3.DecimalValue = 0;
				receiptSumLabel3.AddString(e.Message);
			}
			if (_currentPanel == currencyPanel4)
			{
				if (!e.PieceOfMessage)
					receiptSumLabel4.DecimalValue = 0;
				receiptSumLabel4.AddString(e.Message);
			}
			if (_currentPanel == currencyPanel5)
			{
				if (!e.PieceOfMessage)
					receiptSumLabel5.DecimalValue = 0;
				receiptSumLabel5.AddString(e.Message);
			}
			if (_currentPanel == currencyPanel6)
			{
				if (!e.PieceOfMessage)
					receiptSumLabel6.DecimalValue = 0;
				receiptSumLabel6.AddString(e.Message);
			}
		}
		
		private void deviceManager_SumEnterMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			// The device event can be raised off the UI thread. Invoke runs SumEnterMessage on the
			// UI thread and waits for it to finish before returning.
			if (this.InvokeRequired == true)
			{
				SumEnterMessageDelegate myDelegate = new SumEnterMessageDelegate(SumEnterMessage);
				this.Invoke(myDelegate, new object[] {e});
				return;
			}
			SumEnterMessage(e);
		}

		private void cashInButton_Click(object sender, System.EventArgs e)
		{
			CashIo(true);
		}

		private void cashOutButton_Click(object sender, System.EventArgs e)
		{
			CashIo(false);
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		private void reasonDataGrid_Resize(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void CashIOForm_ChildHided(object sender, System.EventArgs e)
		{
			// Every hide goes through here, both after a fully successful CashIo and on cancel, so
			// CashIOEnded runs on each exit path.
			domainService.CashIOEnded();
		}

		private void virtualKeyboard_Click(object sender, EventArgs e)
		{
			// If no panel matches _currentPanel, a new PrinterCurrency is passed instead, and its
			// own MinBanknote and DecimalPlace values go to the keyboard.
			PrinterCurrency currency = new PrinterCurrency();
			foreach (KeyValuePair<PrinterCurrency, Panel> pair in _panels)
			{
				if (pair.Value == _currentPanel)
				{
					currency = pair.Key;
					break;
				}
			}
			domainService.VirtualDecimalKeyboard(0, currency.MinBanknote, currency.DecimalPlace);
		}

		private void form_MouseDown(object sender, MouseEventArgs e)
		{
			// A press on a currency panel selects it directly. A press on one of its child
			// controls selects the child's Parent, so a click on a label or picture selects the
			// panel that contains it.
			Panel panel = sender as Panel;
			if (panel != null && _panels.ContainsValue(panel))
			{
				SelectPanel((Panel)sender);
				return;
			}
			else
			{
				Control control = sender as Control;
				if (control == null)
					return;
				panel = control.Parent as Panel;
				if (panel != null)
					SelectPanel(panel);
			}
		}

	}
}
