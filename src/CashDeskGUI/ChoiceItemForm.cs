/*
 * Shows a list of choice items in a read-only grid and records the row the user confirms. When the
 * form is shown as a child, Init registers the navigation, OK and Esc fast keys, builds the single
 * grid column and sizes it. The keys and buttons share one CurrencyManager, taken from the form's
 * BindingContext for the grid's data source, which tracks the current row. OK copies that row into
 * Item and hides the form, while Esc hides it without touching Item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.Globals;
using CashDataGrid = QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Devices;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public partial class ChoiceItemForm : DialogBoxBaseForm
    {
		#region Code

		public ChoiceItemForm()
		{
			InitializeComponent();
		}

		private void Init()
        {
            // Up and Down have no button, so they are registered by key alone and handled in the
            // FastKeyPressed handler.
            InitFastButton(FastKeys.ChoiceInputUp, false);
            InitFastButton(FastKeys.ChoiceInputDown, false);
            InitFastButton(okButton, FastKeys.ChoiceInputOK, false, false, true, true);
            InitFastButton(escButton, FastKeys.ChoiceInputEsc, false, false, true, true);
            RegisterFastKeys();
            
            InitGrid();
            ResizeGrid();
        }

		private void InitGrid()
        {
            // The style applies only when this name matches the type name of the array bound
            // through Items.
            terminalStyle.MappingName = "IChoiceItem[]";

            terminalStyle.GridColumnStyles.Clear();

            QuaneRen.Globals.DataGridStyles.ColoredTextBoxColumn column
                = new QuaneRen.Globals.DataGridStyles.ColoredTextBoxColumn();
            column.HeaderText = "";
            // Each row shows the SystemName property of its item.
            column.MappingName = "SystemName";
            column.ShowSelect = true;

            terminalStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] { column });

            ResizeGrid();
        }

        private void ResizeGrid()
        {


            // Resize is wired in the designer and can fire before InitGrid has added the column,
            // so the empty case is skipped.
            if (terminalStyle.GridColumnStyles.Count > 0)
            {
                // For example, a grid 300 pixels wide gives a 296-pixel column.
                terminalStyle.GridColumnStyles[0].Width = terminalDataGrid.Width - 4;

            }
        }

		public string CaptionText
		{
			get
			{
				return captionLabel.Text;
			}
			set
			{
				captionLabel.Text = value;
			}
		}

		public IChoiceItem[] Items
		{
			get
			{
				return (IChoiceItem[])terminalDataGrid.DataSource;
			}
			set
			{
				terminalDataGrid.DataSource = value;
			}
		}

		/// <summary>
		/// Set only by SystemOK. Esc leaves whatever value it already had.
		/// </summary>
		public IChoiceItem Item
		{
			get;
			private set;
		}

		#endregion

		#region Methods

		private void Exit()
		{
            ChildHide();
		}

		private void SystemOK()
		{
			CurrencyManager cm = (CurrencyManager) this.BindingContext[terminalDataGrid.DataSource];
			// Position is -1 when the bound list has no rows, so OK does nothing and the form
			// stays open.
			if (cm.Position != -1)
			{
				Item = (IChoiceItem)cm.Current;
				ChildHide();
			}
		}

		#endregion

		#region Events

		private void ChoiceExtReceipSystemForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
            // Key bindings are read from the profile on every press rather than cached.
            CashProfile ps = CashProfile.GetUniqueInstance();

            if (e.Key == ps.CashFastKeys[FastKeys.ChoiceInputUp].Key)
            {
                CurrencyManager cm = (CurrencyManager)
                    BindingContext[terminalDataGrid.DataSource];
                // CurrencyManager clamps Position to the list range, so pressing Up on the first
                // row stays on it.
                --cm.Position;
                // IsCommit marks the key as handled. Keys that match none of the four branches
                // leave it unchanged.
                e.IsCommit = true;
                return;
            }
            else if (e.Key == ps.CashFastKeys[FastKeys.ChoiceInputDown].Key)
            {
                CurrencyManager cm = (CurrencyManager)
                    BindingContext[terminalDataGrid.DataSource];
                ++cm.Position;
                e.IsCommit = true;
                return;

            }
            else if (e.Key == ps.CashFastKeys[FastKeys.ChoiceInputOK].Key)
            {
                SystemOK();
                e.IsCommit = true;
                return;
            }
            else if (e.Key == ps.CashFastKeys[FastKeys.ChoiceInputEsc].Key)
            {
                Exit();
                e.IsCommit = true;
                return;
            }


		}

		private void ChoiceExtReceipSystemForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void extReceiptSystemDataGrid_Resize(object sender, EventArgs e)
		{
			ResizeGrid();
		}

		private void escButton_Click(object sender, EventArgs e)
		{
            Exit();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			SystemOK();
		}

		#endregion
    }
}
