/*
 * Lets the cashier pick one manual discount from a read-only, single-column grid bound to
 * domainService.ManualDiscounts. Each time the ChildShowed event fires, Init registers the fast
 * keys, rebuilds the column style, binds the list and moves the selection to the discount
 * currently applied. The selection lives in the form's CurrencyManager for that list, so the page
 * keys, the confirm key and the OK button all read or move the same Position. Confirm passes the
 * current DiscValues to SetManualDiscount, while Esc or the Esc button calls CancelManualDiscount.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals.DataGridStyles;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;



namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class ManualDiscoutForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm
	{
		#region Designer fields.

		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
		private System.Windows.Forms.DataGridTableStyle discountStyle;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid discountDataGrid;

		#endregion

		public ManualDiscoutForm()
		{
			InitializeComponent();
		}

		#region Designer code.

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualDiscoutForm));
			this.discountDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.discountStyle = new System.Windows.Forms.DataGridTableStyle();
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.discountDataGrid)).BeginInit();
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
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.okButton);
			this.infoPanel.Controls.Add(this.escButton);
			// 
			// discountDataGrid
			// 
			this.discountDataGrid.AllowNavigation = false;
			this.discountDataGrid.AllowSorting = false;
			resources.ApplyResources(this.discountDataGrid, "discountDataGrid");
			this.discountDataGrid.BackgroundColor = System.Drawing.Color.White;
			this.discountDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.discountDataGrid.CaptionVisible = false;
			this.discountDataGrid.ColumnHeadersVisible = false;
			this.discountDataGrid.DataMember = "";
			this.discountDataGrid.FlatMode = true;
			this.discountDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.discountDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.discountDataGrid.Name = "discountDataGrid";
			this.discountDataGrid.ParentRowsVisible = false;
			this.discountDataGrid.ReadOnly = true;
            this.discountDataGrid.RowHeadersVisible = false;
			this.discountDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																										  this.discountStyle});
			this.discountDataGrid.Resize += new System.EventHandler(this.discountDataGrid_Resize);
			// 
			// discountStyle
			// 
			resources.ApplyResources(this.discountStyle, "discountStyle");
			this.discountStyle.DataGrid = this.discountDataGrid;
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
			// ManualDiscoutForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.discountDataGrid);
			this.Name = "ManualDiscoutForm";
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ManualDiscoutForm_FastKeyPressed);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ManualDiscoutForm_ChildShowed);
			this.Controls.SetChildIndex(this.discountDataGrid, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.discountDataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Private methods

		private void Init()
		{
			InitFastButton(FastKeys.SelectionPageUp, false);
			InitFastButton(FastKeys.SelectionPageDown, false);
			InitFastButton(okButton, FastKeys.Docment_CONFIRM_KEY, false, false, true, true);
			InitFastButton(escButton, FastKeys.ESC_KEY, false, false, true, true);

			RegisterFastKeys();

			InitGrid();

			this.discountDataGrid.DataSource = domainService.ManualDiscounts;
			// The grid binds through the same BindingContext entry, so changing this manager's
			// Position moves the highlighted row.
			CurrencyManager manager = (CurrencyManager)this.BindingContext[discountDataGrid.DataSource];
			// Stops at the first row whose DiscId matches; if nothing matches or no discount is
			// current, the position is left where binding put it.
			for (int i = 0; i < manager.List.Count; ++i)
			{
				if (domainService.CurrentManualDiscount != null
					&& ((DiscValues) manager.List[i]).DiscId == domainService.CurrentManualDiscount.DiscId)
				{
					manager.Position = i;
					break;
				}
			}
		}

		private void InitGrid()
		{
			// A table style is applied only when its MappingName matches the bound list's name, so
			// this assumes ManualDiscounts is a DiscValues array.
			discountStyle.MappingName = "DiscValues[]";
			// Init runs on every ChildShowed, so the old column is removed before it is added
			// again; otherwise columns would pile up.
			discountStyle.GridColumnStyles.Clear();

			ColoredTextBoxColumn colDiscName= new ColoredTextBoxColumn();
			colDiscName.HeaderText = "";
			colDiscName.MappingName = "DiscName";
			colDiscName.ShowSelect = true;
			discountStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] {colDiscName});

			ResizeGrid();
		}

		private void ResizeGrid()
		{
			// Resize can fire from InitializeComponent before InitGrid has added the column.
			if (discountStyle.GridColumnStyles.Count > 0)
			{
				// The one column fills the grid less 4 pixels, e.g. a 300-wide grid gives a
				// 296-wide column.
				discountStyle.GridColumnStyles[0].Width = discountDataGrid.Width - 4;
			}
		}
		private void Exit()
		{
			domainService.CancelManualDiscount();
		}
		private void DiscountOK()
		{
			CurrencyManager manager = (CurrencyManager)this.BindingContext[discountDataGrid.DataSource];
			// Position is -1 when the list is empty, and then no discount is set.
			if (manager.Position != -1)
			{
				domainService.SetManualDiscount((DiscValues) manager.Current);
			}
		}


		#endregion

		#region Event handlers

		private void discountDataGrid_Resize(object sender, System.EventArgs e)
		{
			ResizeGrid();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			DiscountOK();
		}

		private void escButton_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		private void ManualDiscoutForm_ChildShowed(object sender, System.EventArgs e)
		{
			Init();
		}

		private void ManualDiscoutForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			CashProfile uniqueInstance = CashProfile.GetUniqueInstance();
			if (e.Key == uniqueInstance.CashFastKeys[FastKeys.SelectionPageUp].Key)
			{
				CurrencyManager manager = (CurrencyManager)this.BindingContext[discountDataGrid.DataSource];
				// CurrencyManager keeps Position within the list, so moving up from the first row
				// or down from the last leaves the selection unchanged.
				manager.Position--;
				e.IsCommit = true;
			}
			else if (e.Key == uniqueInstance.CashFastKeys[FastKeys.SelectionPageDown].Key)
			{
				CurrencyManager manager2 = (CurrencyManager)this.BindingContext[discountDataGrid.DataSource];
				manager2.Position++;
				e.IsCommit = true;
			}
			else if (e.Key == uniqueInstance.CashFastKeys[FastKeys.Docment_CONFIRM_KEY].Key)
			{
				DiscountOK();
				e.IsCommit = true;
			}
			else if (e.Key == uniqueInstance.CashFastKeys[FastKeys.ESC_KEY].Key)
			{
				Exit();
				e.IsCommit = true;

			}

		}
		#endregion
	}
}
