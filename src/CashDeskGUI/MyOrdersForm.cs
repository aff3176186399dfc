/*
 * Shows a list of orders in a read-only grid and lets the cashier pick one with fast keys, buttons
 * or a double-click. Callers assign the Orders property, which rebuilds the column styles, binds
 * the array and stretches the last displayed column. When the child form is shown, Init registers
 * the fast keys and rebuilds the grid again. OK and Cancel both hide the form and record the
 * choice in isOk, and Order then reads the grid's current row only after OK. ResizeGrid runs again
 * on grid resize, activation and Shown, so the columns keep filling the grid width.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaneRen.MP2003.Globals;
	using QuaneRen.Globals.DataGridStyles;
	using QuaneRen.MP2003.Globals.CashDesk;
	using FastKeys = QuaneRen.MP2003.Globals.CashDesk.FastKeys;
	using QuaneRen.MP2003.CashDesk.Globals.Forms;
	using QuaneRen.MP2003.CashDesk.Globals;

	public class MyOrdersForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.DialogBoxBaseForm
	{
		/// <summary>
		/// Only MyOrdersOK sets this to true. Init and MyOrdersCancel reset it, and while it is
		/// false the Order getter returns null.
		/// </summary>
		private bool isOk;

		private System.ComponentModel.IContainer components;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
		protected QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid ordersDataGrid;
		private System.Windows.Forms.DataGridTableStyle ordersStyle;

		public MyOrdersForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Runs on every ChildShowed. The scroll keys get no button, while OK and Escape are tied
		/// to their buttons. RegisterFastKeys comes after all InitFastButton calls.
		/// </summary>
		protected virtual void Init()
		{
			InitFastButton(FastKeys.ScrollUp, false);
			InitFastButton(FastKeys.ScrollDown, false);
			InitFastButton(okButton, FastKeys.Ok, false, false, true, true);
			InitFastButton(escButton, FastKeys.Escape, false, false, true, true);
			RegisterFastKeys();

			InitGrid();
			isOk = false;
		}

		private void InitGrid()
		{
			CashProfile profile = CashProfile.GetUniqueInstance();

			// The style is matched by this mapping name, so it applies when the data source is the
			// Order array given to the Orders setter.
			ordersStyle.MappingName = "Order[]";
			// Clearing first stops repeated calls, from Init and from the Orders setter, from
			// adding duplicate columns.
			ordersStyle.GridColumnStyles.Clear();

			// 1. Номер столика
			ColoredTextBoxColumn placeNoText = new ColoredTextBoxColumn();
			// Uses the profile's number parameter when it exists, otherwise 110. The guest, time
			// and printed columns follow the same pattern with their own defaults, while the sum
			// and order-number columns get no configured width.
			placeNoText.Width = (profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn1Width) != null) ? 
				profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn1Width).Value : 110;
			placeNoText.HeaderText = GetString(2723);
			// The profile flag chooses whether the place column binds to PlaceName or to Place.
			placeNoText.MappingName = (profile.Parameters[CashPvg.UseOrderPrintWPlaceName]) ? "PlaceName" : "Place";
			placeNoText.ShowSelect = true;

			// 2. Гости
			ColoredTextBoxColumn guestCountText = new ColoredTextBoxColumn();
			guestCountText.HeaderText = GetString(2724);
			guestCountText.Width = (profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn2Width) != null) ? 
				profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn2Width).Value : 70;
			guestCountText.MappingName = "GuestCount";
			guestCountText.ShowSelect = true;
			guestCountText.Alignment = HorizontalAlignment.Right;
			
			// 3. Сумма
			ColoredTextBoxColumn orderSumText = new ColoredTextBoxColumn();
			orderSumText.HeaderText = GetString(2725);
			orderSumText.MappingName = "OrderSum";
			orderSumText.ShowSelect = true;
			orderSumText.Alignment = HorizontalAlignment.Right;

			// 4. Номер заказа
			ColoredTextBoxColumn orderNoText = new ColoredTextBoxColumn();
			orderNoText.HeaderText = GetString(2729);
			orderNoText.MappingName = "OrderNum";
			orderNoText.ShowSelect = true;

			// 5. Время открытия заказа
			ColoredTextBoxColumn orderOpenTimeText = new ColoredTextBoxColumn();
			orderOpenTimeText.HeaderText = GetString(2730);
			orderOpenTimeText.Width = (profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn4Width) != null) ? 
				profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn4Width).Value : 190;
			orderOpenTimeText.MappingName = "OpenTime";
			orderOpenTimeText.ShowSelect = true;

			// 6. Счет напечатан?
			ColoredTextBoxColumn printOrderDescriptionText = new ColoredTextBoxColumn();
			printOrderDescriptionText.HeaderText = GetString(2731);
			printOrderDescriptionText.Width = (profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn5Width) != null) ? 
				profile.Parameters.GetNumberParameter(CashPvg.PlacesOrdersColumn5Width).Value : 65;
			printOrderDescriptionText.MappingName = "PrintOrderDescription";
			printOrderDescriptionText.ShowSelect = true;

			// The display order differs from the order in which the columns are built. Index 5 is
			// the sum column, which ResizeGrid() widens.
			ordersStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] {placeNoText, orderNoText, orderOpenTimeText, printOrderDescriptionText, guestCountText, orderSumText});

			ResizeGrid();
		}

		private void ResizeGrid()
		{
			ResizeGrid(5);
		}

		/// <summary>
		/// Does nothing until a data source is bound, and columnNumber must be a valid index into
		/// the column styles. Example: a 600-wide grid with columns summing to 540 and a visible
		/// 34-wide scrollbar adds 600-540-34-4 = 22 to that column. The result is negative, so the
		/// column shrinks, when the columns overflow the grid.
		/// </summary>
		protected void ResizeGrid(int columnNumber)
		{
			if (ordersDataGrid.DataSource == null)
				return;

			int narrowScrollbarWidth = 0;

			// When the grid's vertical scrollbar is visible, it is recolored to match the header
			// and doubled in width, and that width is reserved. A hidden scrollbar reserves
			// nothing.
			foreach (Control c in ordersDataGrid.Controls)
			{
				if (c is VScrollBar)
				{
					VScrollBar s = c as VScrollBar;
					if (!s.Visible)
						break;

					s.BackColor = ordersStyle.HeaderBackColor;
					s.Width = SystemInformation.VerticalScrollBarWidth * 2;
					narrowScrollbarWidth = s.Width;
					break;
				}
			}

			// get totalwidth 
			int totalWidth = 0;
			foreach (DataGridColumnStyle dgcs in ordersStyle.GridColumnStyles)
				totalWidth += dgcs.Width;

			ordersStyle.GridColumnStyles[columnNumber].Width += ordersDataGrid.Width - totalWidth - narrowScrollbarWidth - 4;
		}

		private void MyOrdersOK()
		{
			isOk = true;
			ChildHide();
		}
		private void MyOrdersCancel()
		{
			isOk = false;
			ChildHide();
		}
		/// <summary>
		/// After OK, returns the row at the grid's CurrencyManager position, or null when the
		/// position is -1, as with an empty list.
		/// </summary>
		public Order Order
		{
			get
			{
				if (isOk)
				{
					CurrencyManager cm = (CurrencyManager)this.BindingContext[ordersDataGrid.DataSource];
					return (cm.Position != -1) ? (Order)cm.Current : null;
				}
				else
					return null;
			}
		}

		public Order[] Orders
		{
			set
			{
				// Columns are built before binding. ResizeGrid runs again after binding because
				// the resize inside InitGrid returns early while no data source is set yet.
				InitGrid();
				ordersDataGrid.DataSource = value;
				ResizeGrid();
			}
		}

		private void MyOrdersForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		/// <summary>
		/// Matches the key against the profile's configured fast keys. The scroll keys move the
		/// bound position one row. Keys that match nothing leave IsCommit unset.
		/// </summary>
		private void MyOrdersForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			if (e.Key == profile.CashFastKeys[FastKeys.ScrollUp].Key)
			{
				CurrencyManager cm = (CurrencyManager)this.BindingContext[ordersDataGrid.DataSource];
				cm.Position--;
				e.IsCommit = true;
			}
			else if (e.Key == profile.CashFastKeys[FastKeys.ScrollDown].Key)
			{
				CurrencyManager cm = (CurrencyManager)this.BindingContext[ordersDataGrid.DataSource];
				cm.Position++;
				e.IsCommit = true;
			}
			else if (e.Key == profile.CashFastKeys[FastKeys.Ok].Key)
			{
				MyOrdersOK();
				e.IsCommit = true;
			}
			else if (e.Key == profile.CashFastKeys[FastKeys.Escape].Key)
			{
				MyOrdersCancel();
				e.IsCommit = true;
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			MyOrdersOK();
		}

		private void escButton_Click(object sender, System.EventArgs e)
		{
			MyOrdersCancel();
		}

		private void ordersDataGrid_Resize(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void MyOrdersForm_Activated(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		/// <summary>
		/// A double-click confirms the current row, just like OK.
		/// </summary>
		private void ordersDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			MyOrdersOK();
		}

		private void MyOrdersForm_Shown(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code Generated By Microsoft Visual C#.NET Windows Forms Designer

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyOrdersForm));
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.ordersDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.ordersStyle = new System.Windows.Forms.DataGridTableStyle();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ordersDataGrid)).BeginInit();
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
			// ordersDataGrid
			// 
			this.ordersDataGrid.AllowNavigation = false;
			this.ordersDataGrid.AllowSorting = false;
			resources.ApplyResources(this.ordersDataGrid, "ordersDataGrid");
			this.ordersDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ordersDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ordersDataGrid.CaptionVisible = false;
			this.ordersDataGrid.DataMember = "";
			this.ordersDataGrid.FlatMode = true;
			this.ordersDataGrid.HeaderBackColor = System.Drawing.Color.FromArgb(((System.Byte)(208)), ((System.Byte)(208)), ((System.Byte)(201)));
			this.ordersDataGrid.HeaderForeColor = System.Drawing.Color.Black;
			this.ordersDataGrid.Name = "ordersDataGrid";
			this.ordersDataGrid.ParentRowsVisible = false;
			this.ordersDataGrid.ReadOnly = true;
			this.ordersDataGrid.RowHeadersVisible = false;
			this.ordersDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									   this.ordersStyle});
			this.ordersDataGrid.Resize += new System.EventHandler(this.ordersDataGrid_Resize);
			this.ordersDataGrid.DoubleClick += new System.EventHandler(this.ordersDataGrid_DoubleClick);
			// 
			// ordersStyle
			// 
			this.ordersStyle.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.ordersStyle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ordersStyle.DataGrid = this.ordersDataGrid;
			this.ordersStyle.HeaderBackColor = System.Drawing.Color.FromArgb(((System.Byte)(208)), ((System.Byte)(208)), ((System.Byte)(201)));
			this.ordersStyle.HeaderForeColor = System.Drawing.Color.Black;
			this.ordersStyle.ReadOnly = true;
			this.ordersStyle.RowHeadersVisible = false;
			// 
			// MyOrdersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ordersDataGrid);
			this.Name = "MyOrdersForm";
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.MyOrdersForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.MyOrdersForm_ChildShowed);
			this.Activated += new System.EventHandler(this.MyOrdersForm_Activated);
			this.Shown += new System.EventHandler(this.MyOrdersForm_Shown);
			this.Controls.SetChildIndex(this.ordersDataGrid, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ordersDataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
