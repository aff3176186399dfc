/*
 * Lets the user split one restaurant order into two: the left grid shows the current order and the
 * right grid shows the order being split off (OrderForDevide), both bound to their
 * ReceiptItemsWithoutCancel arrays from domainService.Restaurant. When the form is shown, Init
 * sizes the two grids, builds their column styles, registers the fast keys, binds the data and
 * fills the labels. Each move action, whether from a button, a double-click or an Alt+arrow key,
 * calls a domainService DevideOrder* method and then UpdateReceiptBody re-reads both arrays and
 * sums and rebinds the grids. Guest counts are edited through a NumberKeyboardForm, and Ok and
 * Cancel pass straight to domainService.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.Globals.DataGridStyles;
using Domain = QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Form with two side-by-side receipt grids, transfer buttons between them, guest-count editors
	/// and OK/Esc buttons in the info panel.
	/// </summary>
	public class DevideOrderForm : ChildBaseForm
	{
		private System.Windows.Forms.Panel panel3;
		protected System.Windows.Forms.Label label9;
		protected System.Windows.Forms.Label label6;
		protected System.Windows.Forms.Label newOrderSumLabel;
		protected System.Windows.Forms.Label orderSumLabel;
		private System.Windows.Forms.Panel gridsPanel;
		private System.Windows.Forms.Panel buttonGridspanel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel setNewGuestCountPanel;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.Label newGuestColLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel setGuestCountPanel;
		private System.Windows.Forms.Panel guestPanel;
		private System.Windows.Forms.Label guestColLabel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label newOrderLabel;
		private System.Windows.Forms.Label orderNumLabel;
		private System.Windows.Forms.Label placeLabel;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Shows the items of domainService.Restaurant.OrderForDevide, the order being split off.
		/// </summary>
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid newReceiptBodyGrid;
		/// <summary>
		/// Shows the items of domainService.Restaurant.CurrentOrder, the order being split.
		/// </summary>
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid receiptBodyGrid;
		private System.Windows.Forms.DataGridTableStyle newReceiptBodyStyle;
		private System.Windows.Forms.DataGridTableStyle receiptBodyStyle;
		private System.Windows.Forms.Panel panel5;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton newOldAllButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton newOldButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton oldNewAllButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton oldNewButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton setGuestCountButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton setNewGuestCountButton;

		/// <summary>
		/// Only builds the controls; binding and key setup wait for ChildShowed, because Init reads
		/// the current domain state.
		/// </summary>
		public DevideOrderForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevideOrderForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.newOrderLabel = new System.Windows.Forms.Label();
			this.orderNumLabel = new System.Windows.Forms.Label();
			this.placeLabel = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.setNewGuestCountPanel = new System.Windows.Forms.Panel();
			this.panel8 = new System.Windows.Forms.Panel();
			this.newGuestColLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.setNewGuestCountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.setGuestCountPanel = new System.Windows.Forms.Panel();
			this.guestPanel = new System.Windows.Forms.Panel();
			this.guestColLabel = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.setGuestCountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.newOrderSumLabel = new System.Windows.Forms.Label();
			this.orderSumLabel = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.gridsPanel = new System.Windows.Forms.Panel();
			this.buttonGridspanel = new System.Windows.Forms.Panel();
			this.newOldAllButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.newOldButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.oldNewAllButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.oldNewButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel5 = new System.Windows.Forms.Panel();
			this.newReceiptBodyGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.newReceiptBodyStyle = new System.Windows.Forms.DataGridTableStyle();
			this.receiptBodyGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.receiptBodyStyle = new System.Windows.Forms.DataGridTableStyle();
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.setNewGuestCountPanel.SuspendLayout();
			this.panel8.SuspendLayout();
			this.setGuestCountPanel.SuspendLayout();
			this.guestPanel.SuspendLayout();
			this.panel3.SuspendLayout();
			this.gridsPanel.SuspendLayout();
			this.buttonGridspanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.newReceiptBodyGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
			// 
			// captionPanel
			// 
			resources.ApplyResources(this.captionPanel, "captionPanel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.okButton);
			this.infoPanel.Controls.Add(this.escButton);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.newOrderLabel);
			this.panel1.Controls.Add(this.orderNumLabel);
			this.panel1.Controls.Add(this.placeLabel);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.setNewGuestCountPanel);
			this.panel1.Controls.Add(this.setGuestCountPanel);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// newOrderLabel
			// 
			resources.ApplyResources(this.newOrderLabel, "newOrderLabel");
			this.newOrderLabel.Name = "newOrderLabel";
			// 
			// orderNumLabel
			// 
			resources.ApplyResources(this.orderNumLabel, "orderNumLabel");
			this.orderNumLabel.Name = "orderNumLabel";
			this.orderNumLabel.Click += new System.EventHandler(this.orderNumLabel_Click);
			// 
			// placeLabel
			// 
			resources.ApplyResources(this.placeLabel, "placeLabel");
			this.placeLabel.Name = "placeLabel";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// setNewGuestCountPanel
			// 
			this.setNewGuestCountPanel.Controls.Add(this.panel8);
			this.setNewGuestCountPanel.Controls.Add(this.setNewGuestCountButton);
			resources.ApplyResources(this.setNewGuestCountPanel, "setNewGuestCountPanel");
			this.setNewGuestCountPanel.Name = "setNewGuestCountPanel";
			// 
			// panel8
			// 
			resources.ApplyResources(this.panel8, "panel8");
			this.panel8.Controls.Add(this.newGuestColLabel);
			this.panel8.Controls.Add(this.label2);
			this.panel8.Name = "panel8";
			// 
			// newGuestColLabel
			// 
			resources.ApplyResources(this.newGuestColLabel, "newGuestColLabel");
			this.newGuestColLabel.Name = "newGuestColLabel";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// setNewGuestCountButton
			// 
			this.setNewGuestCountButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.setNewGuestCountButton, "setNewGuestCountButton");
			this.setNewGuestCountButton.Name = "setNewGuestCountButton";
			this.setNewGuestCountButton.TabStop = false;
			this.setNewGuestCountButton.UseVisualStyleBackColor = true;
			this.setNewGuestCountButton.Click += new System.EventHandler(this.setNewGuestCountButton_Click);
			// 
			// setGuestCountPanel
			// 
			this.setGuestCountPanel.Controls.Add(this.guestPanel);
			this.setGuestCountPanel.Controls.Add(this.setGuestCountButton);
			resources.ApplyResources(this.setGuestCountPanel, "setGuestCountPanel");
			this.setGuestCountPanel.Name = "setGuestCountPanel";
			// 
			// guestPanel
			// 
			resources.ApplyResources(this.guestPanel, "guestPanel");
			this.guestPanel.Controls.Add(this.guestColLabel);
			this.guestPanel.Controls.Add(this.label5);
			this.guestPanel.Name = "guestPanel";
			// 
			// guestColLabel
			// 
			resources.ApplyResources(this.guestColLabel, "guestColLabel");
			this.guestColLabel.Name = "guestColLabel";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// setGuestCountButton
			// 
			this.setGuestCountButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.setGuestCountButton, "setGuestCountButton");
			this.setGuestCountButton.Name = "setGuestCountButton";
			this.setGuestCountButton.TabStop = false;
			this.setGuestCountButton.UseVisualStyleBackColor = true;
			this.setGuestCountButton.Click += new System.EventHandler(this.setGuestCountButton_Click);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.label9);
			this.panel3.Controls.Add(this.newOrderSumLabel);
			this.panel3.Controls.Add(this.orderSumLabel);
			this.panel3.Controls.Add(this.label6);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// newOrderSumLabel
			// 
			resources.ApplyResources(this.newOrderSumLabel, "newOrderSumLabel");
			this.newOrderSumLabel.Name = "newOrderSumLabel";
			// 
			// orderSumLabel
			// 
			resources.ApplyResources(this.orderSumLabel, "orderSumLabel");
			this.orderSumLabel.Name = "orderSumLabel";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// gridsPanel
			// 
			this.gridsPanel.Controls.Add(this.buttonGridspanel);
			this.gridsPanel.Controls.Add(this.newReceiptBodyGrid);
			this.gridsPanel.Controls.Add(this.receiptBodyGrid);
			resources.ApplyResources(this.gridsPanel, "gridsPanel");
			this.gridsPanel.Name = "gridsPanel";
			// 
			// buttonGridspanel
			// 
			resources.ApplyResources(this.buttonGridspanel, "buttonGridspanel");
			this.buttonGridspanel.Controls.Add(this.newOldAllButton);
			this.buttonGridspanel.Controls.Add(this.newOldButton);
			this.buttonGridspanel.Controls.Add(this.oldNewAllButton);
			this.buttonGridspanel.Controls.Add(this.oldNewButton);
			this.buttonGridspanel.Controls.Add(this.panel5);
			this.buttonGridspanel.Name = "buttonGridspanel";
			// 
			// newOldAllButton
			// 
			this.newOldAllButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.newOldAllButton, "newOldAllButton");
			this.newOldAllButton.Name = "newOldAllButton";
			this.newOldAllButton.TabStop = false;
			this.newOldAllButton.UseVisualStyleBackColor = true;
			this.newOldAllButton.Click += new System.EventHandler(this.newOldAllButton_Click);
			// 
			// newOldButton
			// 
			this.newOldButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.newOldButton, "newOldButton");
			this.newOldButton.Name = "newOldButton";
			this.newOldButton.TabStop = false;
			this.newOldButton.UseVisualStyleBackColor = true;
			this.newOldButton.Click += new System.EventHandler(this.newOldButton_Click);
			// 
			// oldNewAllButton
			// 
			this.oldNewAllButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.oldNewAllButton, "oldNewAllButton");
			this.oldNewAllButton.Name = "oldNewAllButton";
			this.oldNewAllButton.TabStop = false;
			this.oldNewAllButton.UseVisualStyleBackColor = true;
			this.oldNewAllButton.Click += new System.EventHandler(this.oldNewAllButton_Click);
			// 
			// oldNewButton
			// 
			this.oldNewButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.oldNewButton, "oldNewButton");
			this.oldNewButton.Name = "oldNewButton";
			this.oldNewButton.TabStop = false;
			this.oldNewButton.UseVisualStyleBackColor = true;
			this.oldNewButton.Click += new System.EventHandler(this.oldNewButton_Click);
			// 
			// panel5
			// 
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// newReceiptBodyGrid
			// 
			this.newReceiptBodyGrid.AllowNavigation = false;
			this.newReceiptBodyGrid.AllowSorting = false;
			resources.ApplyResources(this.newReceiptBodyGrid, "newReceiptBodyGrid");
			this.newReceiptBodyGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.newReceiptBodyGrid.CaptionVisible = false;
			this.newReceiptBodyGrid.DataMember = "";
			this.newReceiptBodyGrid.FlatMode = true;
			this.newReceiptBodyGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.newReceiptBodyGrid.Name = "newReceiptBodyGrid";
			this.newReceiptBodyGrid.ParentRowsVisible = false;
			this.newReceiptBodyGrid.ReadOnly = true;
			this.newReceiptBodyGrid.RowHeadersVisible = false;
			this.newReceiptBodyGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																											this.newReceiptBodyStyle});
			this.newReceiptBodyGrid.Resize += new System.EventHandler(this.newReceiptBodyGrid_Resize);
			this.newReceiptBodyGrid.DoubleClick += new System.EventHandler(this.newReceiptBodyGrid_DoubleClick);
			// 
			// newReceiptBodyStyle
			// 
			resources.ApplyResources(this.newReceiptBodyStyle, "newReceiptBodyStyle");
			this.newReceiptBodyStyle.DataGrid = this.newReceiptBodyGrid;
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
			this.receiptBodyGrid.Resize += new System.EventHandler(this.newReceiptBodyGrid_Resize);
			this.receiptBodyGrid.DoubleClick += new System.EventHandler(this.receiptBodyGrid_DoubleClick);
			// 
			// receiptBodyStyle
			// 
			resources.ApplyResources(this.receiptBodyStyle, "receiptBodyStyle");
			this.receiptBodyStyle.DataGrid = this.receiptBodyGrid;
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
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.gridsPanel);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.Name = "DevideOrderForm";
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.DevideOrderForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.DevideOrderForm_ChildShowed);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.panel3, 0);
			this.Controls.SetChildIndex(this.gridsPanel, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.setNewGuestCountPanel.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			this.panel8.PerformLayout();
			this.setGuestCountPanel.ResumeLayout(false);
			this.guestPanel.ResumeLayout(false);
			this.guestPanel.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.gridsPanel.ResumeLayout(false);
			this.buttonGridspanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.newReceiptBodyGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Настройка внешнего вида грида с блюдами
		/// </summary>
		private void InitGrid()
		{
			// Colors and column widths come from the shared profile instance.
			CashProfile profile = CashProfile.GetUniqueInstance();

			receiptBodyStyle.HeaderBackColor = profile.Colors[UserColors.Control];
			receiptBodyStyle.HeaderForeColor = profile.Colors[UserColors.ControlText];
			receiptBodyGrid.BackgroundColor = profile.Colors[UserColors.AppWorkSpace];
			// For an array data source the DataGrid matches table styles by the element type name
			// plus "[]", so this name must match the bound ReceiptItem arrays or the grid falls
			// back to default columns.
			receiptBodyStyle.MappingName = "ReceiptItem[]";
			// Cleared first because Init, and so this method, runs on every ChildShowed; without
			// it the columns would be added again each time.
			receiptBodyStyle.GridColumnStyles.Clear();

			ColoredTextBoxColumn tbcArticleNameForView = 
				new ColoredTextBoxColumn();
			tbcArticleNameForView.HeaderText = GetString(2195);
			tbcArticleNameForView.MappingName = "ArticleNameForView";
			tbcArticleNameForView.ShowSelect = true;
			tbcArticleNameForView.NeedBackground += 
				new ColoredTextBoxColumn.NeedBackgroundEventHandler(
				coloredColumn_NeedBackground);

			ColoredTextBoxColumn tbcCount = 
				new ColoredTextBoxColumn();
			tbcCount.HeaderText = GetString(2197);
			tbcCount.MappingName = "Count";
			tbcCount.ShowSelect = true;
			tbcCount.Alignment = HorizontalAlignment.Right;
			// Width comes from a profile parameter and falls back to 70 when the parameter has no
			// value; the cost column below does the same with 90.
			int? count = profile.Parameters.GetNumberParameter(CashPvg.DevideTotalCount);
			tbcCount.Width = count.HasValue ? count.Value : 70;
			tbcCount.NeedBackground += 
				new ColoredTextBoxColumn.NeedBackgroundEventHandler(
				coloredColumn_NeedBackground);

			ColoredTextBoxColumn tbcTotalCost = 
				new ColoredTextBoxColumn();
			tbcTotalCost.HeaderText = GetString(2198);
			tbcTotalCost.MappingName = "TotalCost";
			tbcTotalCost.ShowSelect = true;
			tbcTotalCost.Alignment = HorizontalAlignment.Right;
			int? cost = profile.Parameters.GetNumberParameter(CashPvg.DevideTotalCost);
			tbcTotalCost.Width = cost.HasValue ? cost.Value : 90;
			tbcTotalCost.NeedBackground += 
				new ColoredTextBoxColumn.NeedBackgroundEventHandler(
				coloredColumn_NeedBackground);

			// The order here fixes column indexes, and ResizeGrid stretches index 0, the article
			// name.
			receiptBodyStyle.GridColumnStyles.AddRange(
				new DataGridColumnStyle[]
				{
						tbcArticleNameForView, 
						tbcCount, 
						tbcTotalCost
				}
				);

		
			#region newReceiptBodyGrid

			// Repeats the left-grid setup for the right grid with its own column objects, so both
			// grids look alike and share one background handler.
			newReceiptBodyStyle.HeaderBackColor = profile.Colors[UserColors.Control];
			newReceiptBodyStyle.HeaderForeColor = profile.Colors[UserColors.ControlText];
			newReceiptBodyGrid.BackgroundColor = profile.Colors[UserColors.AppWorkSpace];
			newReceiptBodyStyle.MappingName = "ReceiptItem[]";
			newReceiptBodyStyle.GridColumnStyles.Clear();

			ColoredTextBoxColumn newTbcArticleNameForView = 
				new ColoredTextBoxColumn();
			newTbcArticleNameForView.HeaderText = GetString(2195);
			newTbcArticleNameForView.MappingName = "ArticleNameForView";
			newTbcArticleNameForView.ShowSelect = true;
			newTbcArticleNameForView.NeedBackground += 
				new ColoredTextBoxColumn.NeedBackgroundEventHandler(
				coloredColumn_NeedBackground);

			ColoredTextBoxColumn newTbcCount = 
				new ColoredTextBoxColumn();
			newTbcCount.HeaderText = GetString(2197);
			newTbcCount.MappingName = "Count";
			newTbcCount.ShowSelect = true;
			newTbcCount.Alignment = HorizontalAlignment.Right;
			count = profile.Parameters.GetNumberParameter(CashPvg.DevideTotalCount);
			newTbcCount.Width = count.HasValue ? count.Value : 70;
			newTbcCount.NeedBackground += 
				new ColoredTextBoxColumn.NeedBackgroundEventHandler(
				coloredColumn_NeedBackground);

			ColoredTextBoxColumn newTbcTotalCost = 
				new ColoredTextBoxColumn();
			newTbcTotalCost.HeaderText = GetString(2198);
			newTbcTotalCost.MappingName = "TotalCost";
			newTbcTotalCost.ShowSelect = true;
			newTbcTotalCost.Alignment = HorizontalAlignment.Right;
			cost = profile.Parameters.GetNumberParameter(CashPvg.DevideTotalCost);
			newTbcTotalCost.Width = cost.HasValue ? cost.Value : 90;
			newTbcTotalCost.NeedBackground += 
				new ColoredTextBoxColumn.NeedBackgroundEventHandler(
				coloredColumn_NeedBackground);

			newReceiptBodyStyle.GridColumnStyles.AddRange(
				new DataGridColumnStyle[]
				{
						newTbcArticleNameForView, 
						newTbcCount, 
						newTbcTotalCost
				}
				);

			#endregion 

			// While no DataSource is set, ResizeGrid returns at once, so on the first show this
			// call does nothing and the call at the end of Init does the sizing.
			ResizeGrid();
		}

		/// <summary>
		/// Изменяет размер грида.
		/// </summary>
		protected void ResizeGrid()
		{
			// Stretches column 0 of each grid so the three columns fill the visible width.
			ResizeGrid(0, receiptBodyGrid, receiptBodyStyle);
			ResizeGrid(0, newReceiptBodyGrid, newReceiptBodyStyle);
		}

		/// <summary>
		/// Изменяет размер грида.
		/// </summary>
		/// <param name="columnNumber">№ колонки для расширения</param>
		protected void ResizeGrid(int columnNumber, DataGrid receiptBodyGrid, DataGridTableStyle receiptBodyStyle)
		{
			// Before binding there is nothing to fit, so the grid is left as it is.
			if (receiptBodyGrid.DataSource == null)
			{
				return;
			}

			// Finds the grid's own vertical scrollbar among its child controls and reserves its
			// width only while it is visible; the search stops at the first VScrollBar found.
			int vScrollShowWidth = 0;
			foreach (Control control in receiptBodyGrid.Controls)
			{
				VScrollBar vScroll = control as VScrollBar;
				if (vScroll != null)
				{
					if (vScroll.Visible)
					{
						vScrollShowWidth = vScroll.Width;
					}
					break;
				}
			}

			// Sums the current widths of all columns, including the one about to be changed.
			int curWidth = 0;
			foreach (DataGridColumnStyle column in receiptBodyStyle.GridColumnStyles)
			{
				curWidth += column.Width;
			}

			// Adds the leftover space to one column. Example: grid 400, columns 200+70+90=360,
			// visible scrollbar 17: 400-360-17-4=19, so column 0 becomes 219. A second call adds
			// 0, since the sum then already equals width minus scrollbar minus 4. If the columns
			// are wider than the grid, the result is negative and column 0 shrinks.
			receiptBodyStyle.GridColumnStyles[columnNumber].Width += 
				receiptBodyGrid.Width - curWidth - vScrollShowWidth - 4;		// 4 - рамка грида
		}

		/// <summary>
		/// Shared by all six columns of both grids. It looks up e.RowNum in the list bound to
		/// receiptBodyGrid, and marks an item whose IsCancel is set with a light coral brush and
		/// strike-out.
		/// </summary>
		protected void coloredColumn_NeedBackground(object sender, 
			ColoredTextBoxColumn.NeedBackgroundEventArgs e)
		{
			CurrencyManager manager = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
			// The Count check skips row numbers past the end of the bound list.
			if (manager.List.Count > e.RowNum && 
				((Domain.Receipt.ReceiptItem)manager.List[e.RowNum]).IsCancel)
			{
				e.Brush = new SolidBrush(Color.LightCoral);
				e.StrikeOut = true;
			}
		}
		#region Отрисовка грида блюд
		/// <summary>
		/// Runs on each ChildShowed: it lays out the controls, then builds the columns, registers
		/// the keys, binds the data and finally sizes the columns.
		/// </summary>
		private void Init()
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();

			//احتساب عرض الجريد (كل جريد في النصف)
			receiptBodyGrid.Width = (gridsPanel.Width - buttonGridspanel.Width) / 2;
			// The right grid takes the remainder rather than a second half, so odd widths still
			// add up: gridsPanel 601 and buttons 100 give 250 on the left and 251 on the right.
			newReceiptBodyGrid.Width = gridsPanel.Width - 
				buttonGridspanel.Width -
				receiptBodyGrid.Width;
			
			// Puts the guest-count panel's right edge at the left grid's right edge.
			setGuestCountPanel.Location = new Point(receiptBodyGrid.Width - 
				setGuestCountPanel.Width,
				setGuestCountPanel.Location.Y);

			// Lines the new order's label up with the right grid's left edge.
			newOrderLabel.Location = new Point(newReceiptBodyGrid.Location.X, 
				newOrderLabel.Location.Y);

			//تشكيل شكل الجريد
			InitGrid();

			// F8 and F9 are tied to the OK and Esc buttons; the four Alt+arrow keys are tied to
			// the transfer buttons between the grids.
			InitFastButton(okButton, FastKeys.F8, false, false, true, true);
			InitFastButton(escButton, FastKeys.F9, false, false, true, true);

			InitFastButton(oldNewButton, FastKeys.AltUp, false, false, false, false);
			InitFastButton(oldNewAllButton, FastKeys.AltDown, false, false, false, false);
			InitFastButton(newOldButton, FastKeys.AltLeft, false, false, false, false);
			InitFastButton(newOldAllButton, FastKeys.AltRight, false, false, false, false);

			// Line-movement keys are set up without a button; the FastKeyPressed handler moves the
			// row selection for them.
			InitFastButton(FastKeys.NextLine, false);
			InitFastButton(FastKeys.PrevLine, false);

			InitFastButton(FastKeys.NewNextLine, false);
			InitFastButton(FastKeys.NewPrevLine, false);
			

			// Guest counts can be edited only when the profile allows it; otherwise both
			// guest-count panels are hidden and F7/Shift+F7 are not set up.
			if (cashProfile.Parameters[CashPvg.AllowAddGuestCount])
			{
				InitFastButton(setGuestCountButton, FastKeys.F7, false, false, true, true);
				InitFastButton(setNewGuestCountButton, FastKeys.ShiftF7, false, false, true, true);
			}
			else
			{
				setNewGuestCountPanel.Visible = false;
				setGuestCountPanel.Visible = false;
			}

			// Called once all the keys above have been set up.
			RegisterFastKeys();

			placeLabel.Text = domainService.Restaurant.CurrentPlace.PlaceNumber.ToString();
			orderNumLabel.Text = domainService.Restaurant.CurrentOrder.OrderNumber.ToString();

			// Both grids must be bound before UpdateReceiptBody, because UpdateGridData looks up
			// each grid's current binding by its DataSource.
			receiptBodyGrid.DataSource = domainService.Restaurant.CurrentOrder.ReceiptItemsWithoutCancel;
			newReceiptBodyGrid.DataSource = domainService.Restaurant.OrderForDevide.ReceiptItemsWithoutCancel;

			UpdateGuest();
			UpdateReceiptBody();


			// Sizes the columns now that both grids have data.
			ResizeGrid();
		}

		/// <summary>
		/// Обновляет колонки с кол-вом гостей
		/// </summary>
		private void UpdateGuest()
		{
			// Refreshes both guest-count labels from the two orders; called after binding and
			// after a guest count changes.
			guestColLabel.Text = domainService.Restaurant.CurrentOrder.GuestCount.ToString();
			newGuestColLabel.Text = domainService.Restaurant.OrderForDevide.GuestCount.ToString();
		}

		/// <summary>
		/// Обновляет грид блюд
		/// </summary>
		private void UpdateGridData(DataGrid grid, Domain.Receipt.ReceiptItem[] data)
		{
			// Saves the selected row before rebinding, because the new array gets its own
			// CurrencyManager. The old row is then restored when it still exists, or else the last
			// row: old position 4 with 4 rows left gives 3; an empty list gives -1.
			CurrencyManager manager = (CurrencyManager)this.BindingContext[grid.DataSource];
			int newPosition = manager.Position;
			grid.DataSource = data;

			manager = (CurrencyManager)this.BindingContext[grid.DataSource];
			if (manager.Count > newPosition)
			{
				manager.Position = newPosition;
			}
			else
			{
				manager.Position = manager.Count - 1;
			}

			// Refits the columns after rebinding, since the number of rows can change whether the
			// scrollbar is shown.
			ResizeGrid();
		}

		/// <summary>
		/// Обновляет грид блюд и суммы
		/// </summary>
		private void UpdateReceiptBody()
		{
			// The sums are formatted as currency in the current culture.
			orderSumLabel.Text = domainService.Restaurant.CurrentOrder.ReceiptSum.ToString("C");
			newOrderSumLabel.Text = domainService.Restaurant.OrderForDevide.ReceiptSum.ToString("C");

			// Both grids are always rebound together, since a transfer changes both orders; each
			// call also resizes both grids.
			UpdateGridData(newReceiptBodyGrid, domainService.Restaurant.OrderForDevide.ReceiptItemsWithoutCancel);
			UpdateGridData(receiptBodyGrid, domainService.Restaurant.CurrentOrder.ReceiptItemsWithoutCancel);
		}
		#endregion

		#region Обработчики нажатий кнопок
		/// <summary>
		/// Установить новое кол-во гостей для нового счета
		/// </summary>
		private void SetNewGuestCount()
		{
			// The new order's guest count uses the same dialog as the original order's.
			SetGuestCount(domainService.Restaurant.OrderForDevide);
		}

		/// <summary>
		/// Установить новое кол-во гостей для исходного счета
		/// </summary>
		private void SetGuestCount()
		{
			SetGuestCount(domainService.Restaurant.CurrentOrder);
		}

		/// <summary>
		/// Установить новое кол-во гостей для указанного счета
		/// </summary>
		/// <param name="receipt">Объект Receipt для изменения кол-ва гостей</param>
		private void SetGuestCount(Domain.RestaurantReceipt receipt)
		{
			// Opens the number keyboard preset to the current count. The result is read after
			// ChildShow returns, and the order and the labels change only when the user confirms
			// with OK.
			NumberKeyboardForm numberForm = new NumberKeyboardForm();
			numberForm.IsSendMessage = false;
			numberForm.Number = receipt.GuestCount;
			numberForm.FormCaption = GetString(65);
			numberForm.ChildShow(ChildInfo);
			if (numberForm.IsOk)
			{
				receipt.GuestCount = numberForm.Number;
				UpdateGuest();
			}
		}

		/// <summary>
		/// Перенести все блюда из нового счета в исходный
		/// </summary>
		private void NewOldAll()
		{
			// The domain moves the items and the form only refreshes both grids and sums
			// afterwards.
			domainService.DevideOrderNewOldAll();

			UpdateReceiptBody();
		}

		/// <summary>
		/// Перенести выбранное блюда из нового счета в исходный
		/// </summary>
		private void NewOld()
		{
			CurrencyManager manager = (CurrencyManager)this.BindingContext[this.newReceiptBodyGrid.DataSource];
			// Position -1 means the grid has no selected row, as with an empty list, so nothing is
			// moved.
			if (manager.Position != -1)
			{
				// Passes the selected item object itself, taken from the right grid's binding, to
				// the domain.
				domainService.DevideOrderNewOld((Domain.Receipt.ReceiptItem)manager.Current);

				UpdateReceiptBody();
			}
		}

		/// <summary>
		/// Перенести все блюда из исходного счета в новый
		/// </summary>
		private void OldNewAll()
		{
			domainService.DevideOrderOldNewAll();
			
			UpdateReceiptBody();
		}

		/// <summary>
		/// Перенести выбранное блюда из исходного счета в новый
		/// </summary>
		private void OldNew()
		{
			// Same as NewOld, but reads the selection from the left grid.
			CurrencyManager manager = (CurrencyManager)this.BindingContext[this.receiptBodyGrid.DataSource];
			if (manager.Position != -1)
			{
				domainService.DevideOrderOldNew((Domain.Receipt.ReceiptItem)manager.Current);
				
				UpdateReceiptBody();
			}
		}

		/// <summary>
		/// Закрыть окно
		/// </summary>
		private void Cancel()
		{
			// Hands the cancel decision to domainService; the form does nothing else here.
			domainService.DevideOrderCancel();
		}

		/// <summary>
		/// Разбить счет
		/// </summary>
		private void Ok()
		{
			// Hands the split to domainService; the form does nothing else here.
			domainService.DevideOrderOk();
		}
		#endregion

		#region Обработчики событий
		/// <summary>
		/// По показу формы
		/// </summary>
		private void DevideOrderForm_ChildShowed(object sender, EventArgs e)
		{
			// Init runs on every show, so the form reloads its bindings and layout from the
			// current domain state each time.
			Init();
		}

		/// <summary>
		/// По изменению размера грида блюд
		/// </summary>
		private void newReceiptBodyGrid_Resize(object sender, EventArgs e)
		{
			// Attached to the Resize event of both grids; it refits the columns of both, not only
			// the grid that changed.
			ResizeGrid();
		}

		/// <summary>
		/// По нажатию клавиши
		/// </summary>
		private void DevideOrderForm_FastKeyPressed(object sender, QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			// Each key is tested in its own if rather than else-if, so every matching block runs;
			// IsCommit marks the key as handled.
			CashProfile cashProfile = CashProfile.GetUniqueInstance();

			// F8 - FastKeys.F8
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F8].Key)
			{
				Ok();
				e.IsCommit = true;
			}

			// F9 - FastKeys.F9
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F9].Key)
			{
				Cancel();
				e.IsCommit = true;
			}

			// alt+↑ - FastKeys.AltUp
			if (e.Key == cashProfile.CashFastKeys[FastKeys.AltUp].Key)
			{
				OldNew();
				e.IsCommit = true;
			}

			// alt+↓ - FastKeys.AltDown
			if (e.Key == cashProfile.CashFastKeys[FastKeys.AltDown].Key)
			{
				OldNewAll();
				e.IsCommit = true;
			}

			// alt+← - FastKeys.AltLeft
			if (e.Key == cashProfile.CashFastKeys[FastKeys.AltLeft].Key)
			{
				NewOld();
				e.IsCommit = true;
			}

			// alt+→ - FastKeys.AltRight
			if (e.Key == cashProfile.CashFastKeys[FastKeys.AltRight].Key)
			{
				NewOldAll();
				e.IsCommit = true;
			}

			// F7
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F7].Key)
			{
				SetGuestCount();
				e.IsCommit = true;
			}

			// shift+F7
			if (e.Key == cashProfile.CashFastKeys[FastKeys.ShiftF7].Key)
			{
				SetNewGuestCount();
				e.IsCommit = true;
			}

			// ↓
			if (e.Key == cashProfile.CashFastKeys[FastKeys.NextLine].Key)
			{
				// Plain arrow keys move the selection in the left grid; the Shift variants below
				// move it in the right grid.
				CurrencyManager manager = (CurrencyManager)this.BindingContext[this.receiptBodyGrid.DataSource];
				manager.Position++;
				e.IsCommit = true;
			}

			// ↑
			if (e.Key == cashProfile.CashFastKeys[FastKeys.PrevLine].Key)
			{
				CurrencyManager manager = (CurrencyManager)this.BindingContext[this.receiptBodyGrid.DataSource];
				manager.Position--;
				e.IsCommit = true;
			}


			// shift + ↓
			if (e.Key == cashProfile.CashFastKeys[FastKeys.NewNextLine].Key)
			{
				CurrencyManager manager = (CurrencyManager)this.BindingContext[this.newReceiptBodyGrid.DataSource];
				manager.Position++;
				e.IsCommit = true;
			}

			// shift + ↑
			if (e.Key == cashProfile.CashFastKeys[FastKeys.NewPrevLine].Key)
			{
				CurrencyManager manager = (CurrencyManager)this.BindingContext[this.newReceiptBodyGrid.DataSource];
				manager.Position--;
				e.IsCommit = true;
			}
		}
		#endregion

		#region Обработчики нажатия кнопок управления
		/// <summary>
		/// The buttons, keys and double-clicks all call the same private methods, so the behaviour
		/// stays the same whichever way the user triggers it.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			Ok();
		}

		private void escButton_Click(object sender, EventArgs e)
		{
			Cancel();
		}

		private void setGuestCountButton_Click(object sender, EventArgs e)
		{
			SetGuestCount();
		}

		private void setNewGuestCountButton_Click(object sender, EventArgs e)
		{
			SetNewGuestCount();
		}

		/// <summary>
		/// Перенести выбранное блюда из исходного счета в новый
		/// </summary>
		private void oldNewButton_Click(object sender, EventArgs e)
		{
			OldNew();
		}

		/// <summary>
		/// Перенести все блюда из исходного счета в новый
		/// </summary>
		private void oldNewAllButton_Click(object sender, EventArgs e)
		{
			OldNewAll();
		}

		/// <summary>
		/// Перенести выбранное блюда из нового счета в исходный
		/// </summary>
		private void newOldButton_Click(object sender, EventArgs e)
		{
			NewOld();
		}

		/// <summary>
		/// Перенести все блюда из нового счета в исходный
		/// </summary>
		private void newOldAllButton_Click(object sender, EventArgs e)
		{
			NewOldAll();
		}
		#endregion

		/// <summary>
		/// Обработка двойного клика по гриду 
		/// </summary>
		private void receiptBodyGrid_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking a row in the left grid moves the selected item to the new order.
			OldNew();
		}

		/// <summary>
		/// Обработка двойного клика по новому гриду 
		/// </summary>
		private void newReceiptBodyGrid_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking a row in the right grid moves the selected item back to the original
			// order.
			NewOld();
		}

		/// <summary>
		/// Wired to the order number label's Click event; its body is empty, so clicks on the label
		/// do nothing.
		/// </summary>
		private void orderNumLabel_Click(object sender, System.EventArgs e)
		{
		
		}

	}
}
