/*
 * Shows the items of the open nulabel receipt in a read-only grid with the receipt sum, and lets
 * the cashier go on to payment or leave the receipt. Each time the form is shown, Init registers
 * the fast keys, rebuilds the grid's column styles and calls UpdateBody. UpdateBody reads
 * domainService.Market.NulabelReceipt to rebind the grid, hide the form when the receipt is
 * closed, or open the shared payment form in payment mode. The OK button or Enter key switches to
 * payment mode, Esc leaves the receipt, and the up and down keys move the grid's current row.
 * ResizeGrid runs on grid resize and visibility changes and depends on the column order set in
 * InitGrid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.Globals.Units;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Nulabel receipt body form.
    /// </summary>
    public partial class NulabelBodyForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm
    {
        #region Data members

        public NulabelBodyForm()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            // One payment form is created per body form, and UpdateBody reuses it each time
            // payment mode is entered.
            this._paymentForm = new PaymentForm();
        }

        #endregion

        #region Receipt body grid handling

        /// <summary>
        /// Compose grid's table style.
        /// </summary>
        private void InitGrid()
        {
            // The cash profile supplies the grid colors, the configurable column widths and the
            // fast-key table used below.
            CashProfile profile = CashProfile.GetUniqueInstance();

            // Receipt
            this.receiptBodyStyle.HeaderBackColor = profile.Colors[UserColors.GridHeaderBackColor];
            this.receiptBodyStyle.HeaderForeColor = profile.Colors[UserColors.GridHeaderForeColor];
            receiptBodyGrid.BackgroundColor = profile.Colors[UserColors.GridBackColor];
            // The style applies only when the bound list's name equals this string. For an array
            // data source, that name is the element type name followed by [].
            this.receiptBodyStyle.MappingName = "OfflineReceiptItem[]";

            // InitGrid runs on every show through Init, so the old columns are cleared first;
            // otherwise each show would append a second full set.
            this.receiptBodyStyle.GridColumnStyles.Clear();

            // This column shows ArticleName and gets no configured width, because ResizeGrid
            // stretches it to fill the grid.
            ColoredTextBoxColumn priceColumn = new ColoredTextBoxColumn();
            priceColumn.HeaderText = GetString(2195);
            priceColumn.MappingName = "ArticleName";
            priceColumn.ShowSelect = true;
            
            ColoredTextBoxColumn quantityColumn = new ColoredTextBoxColumn();
            quantityColumn.HeaderText = GetString(2196);
            quantityColumn.MappingName = "Price";
            quantityColumn.ShowSelect = true;
            quantityColumn.Alignment = HorizontalAlignment.Right;
            // The width comes from the profile number parameter when it has a value, otherwise it
            // falls back to a default: with no parameter set, this Price column is 90 pixels wide.
            quantityColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyPriceWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyPriceWidthPvgNo).Value : 90;

            ColoredTextBoxColumn unitCostColumn = new ColoredTextBoxColumn();
            unitCostColumn.HeaderText = GetString(2197);
            unitCostColumn.MappingName = "SelectedCount";
            unitCostColumn.ShowSelect = true;
            unitCostColumn.Alignment = HorizontalAlignment.Right;
            unitCostColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyCountWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyCountWidthPvgNo).Value : 70;

            ColoredTextBoxColumn discountColumn = new ColoredTextBoxColumn();
            discountColumn.HeaderText = GetString(2198);
            discountColumn.MappingName = "TotalCost";
            discountColumn.ShowSelect = true;
            discountColumn.Alignment = HorizontalAlignment.Right;
            discountColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodySumWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodySumWidthPvgNo).Value : 90;

            ColoredTextBoxColumn numberColumn = new ColoredTextBoxColumn();
            numberColumn.HeaderText = GetString(2199);
            numberColumn.MappingName = "BarCode";
            numberColumn.ShowSelect = true;
            numberColumn.Alignment = HorizontalAlignment.Left;
            numberColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyCodeWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyCodeWidthPvgNo).Value : 140;

            ColoredTextBoxColumn weightInputColumn = new ColoredTextBoxColumn();
            weightInputColumn.HeaderText = GetString(2200);
            weightInputColumn.MappingName = "ArticleCode";
            weightInputColumn.ShowSelect = true;
            weightInputColumn.Alignment = HorizontalAlignment.Left;
            weightInputColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyArticleCodeWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyArticleCodeWidthPvgNo).Value : 70;

            ColoredTextBoxColumn measureColumn = new ColoredTextBoxColumn();
            measureColumn.HeaderText = GetString(2201);
            measureColumn.MappingName = "UnitName";
            measureColumn.ShowSelect = true;
            measureColumn.Alignment = HorizontalAlignment.Center;
            measureColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyUnitWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyUnitWidthPvgNo).Value : 70;

            ColoredTextBoxColumn fullPriceColumn = new ColoredTextBoxColumn();
            fullPriceColumn.HeaderText = GetString(2289);
            fullPriceColumn.MappingName = "TotalDiscountSum";
            fullPriceColumn.ShowSelect = true;
            fullPriceColumn.Alignment = HorizontalAlignment.Right;
            fullPriceColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyAddWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyAddWidthPvgNo).Value : 80;

            ColoredTextBoxColumn viewColumn = new ColoredTextBoxColumn();
            viewColumn.HeaderText = GetString(2938);
            viewColumn.MappingName = "IsMarkView";
            viewColumn.ShowSelect = true;
            viewColumn.Alignment = HorizontalAlignment.Right;
            viewColumn.Width = profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyViewWidthPvgNo)
                .HasValue ? profile.Parameters.GetNumberParameter(CashPvg._NulabelReceiptBodyViewWidthPvgNo).Value : 40;

            // This array sets the display order. Index 3 is the ArticleName column, and ResizeGrid
            // widens that index, so reordering this array changes which column stretches.
            DataGridColumnStyle[] receiptColumnStyles = new DataGridColumnStyle[]
			{viewColumn, numberColumn, weightInputColumn, priceColumn, quantityColumn,
                unitCostColumn, measureColumn, fullPriceColumn, discountColumn};

            this.receiptBodyStyle.GridColumnStyles.AddRange(receiptColumnStyles);
        }

        /// <summary>
        /// Stretch the article name column to fill the grid width.
        /// </summary>
        private void ResizeGrid()
        {
            // With nothing bound, ResizeGrid makes no width change.
            if (this.receiptBodyGrid.DataSource == null)
            {
                return;
            }

            // scroll bar shift
            int scrollOffset = 0;

            // The DataGrid's vertical scroll bar is one of its child controls. Its width is
            // subtracted only while it is visible, and the loop stops at the first VScrollBar
            // found.
            foreach (Control control in this.receiptBodyGrid.Controls)
            {
                VScrollBar scrollBar = control as VScrollBar;

                if (scrollBar != null)
                {
                    if (scrollBar.Visible)
                    {
                        scrollOffset = scrollBar.Width;
                    }

                    break;
                }
            }

            // Columns width
            int totalColumnWidth = 0;

            // The sum includes the ArticleName column's current width, and the difference below is
            // added to that column. Example: a grid 700 wide, columns totalling 600 and a visible
            // 17-pixel scroll bar give 700 − 600 − 17 − 4 = 79 extra pixels. If the columns are
            // wider than the grid, the difference is negative and the column shrinks.
            foreach (DataGridColumnStyle columnStyle in this.receiptBodyStyle.GridColumnStyles)
            {
                totalColumnWidth += columnStyle.Width;
            }

            // Fixing article name column width
            this.receiptBodyStyle.GridColumnStyles[3].Width += this.receiptBodyGrid.Width - totalColumnWidth - scrollOffset -
                4;
        }

        #endregion

        #region Receipt body mode

        private void NulabelBodyOk()
        {
            // Payment mode is set before UpdateBody, so that UpdateBody takes its payment branch
            // and shows the payment form.
            this.domainService.Market.NulabelReceipt.IsPaymentMode = true;
            UpdateBody();
        }

        private void NulabelBodyCancel()
        {
            // The domain receipt is exited first, and only then is the form hidden.
            this.domainService.ExitNulabelReceipt();
            ChildHide();
        }

        private void NextNulabelItem()
        {
            // The CurrencyManager for the bound list tracks the grid's current row, and changing
            // its Position moves the highlighted row. This method runs for the
            // NulabelReceiptFormUp key.
            CurrencyManager manager = (CurrencyManager)BindingContext[this.receiptBodyGrid.DataSource];
            manager.Position++;
        }

        private void PreviousNulabelItem()
        {
            // This method runs for the NulabelReceiptFormDown key and moves the current row one
            // back.
            CurrencyManager manager = (CurrencyManager)BindingContext[this.receiptBodyGrid.DataSource];
            manager.Position--;
        }


        #endregion

        #region ChildBaseForm implementation

        private void Init()
        {
            // The OK and Esc buttons are tied to the receipt-specific keys, so clicking a button
            // and pressing its key reach the same handlers.
            InitFastButton(this.okButton, FastKeys.NulabelReceiptEnter, false, false, true, true);
            InitFastButton(this.escButton, FastKeys.NulabelReceiptCloseNulabelBody, false, false, true, true);

            // These keys have no button. RegisterFastKeys must come after every InitFastButton
            // call so that all of them are registered.
            InitFastButton(FastKeys.NulabelReceiptFormUp, false);
            InitFastButton(FastKeys.NulabelReceiptFormDown, false);
            InitFastButton(FastKeys.Enter, false);
            InitFastButton(FastKeys.Esc, false);
            RegisterFastKeys();

            // The table style is built before UpdateBody binds the data, so the columns exist when
            // the rows arrive.
            this.InitGrid();
            UpdateBody();

            // top pallete label
            this.costLabel.BorderStyle = BorderStyle.None;
        }

        private void UpdateBody()
        {
            // Each refresh first calls SetMaxAllNulabelItems on the domain receipt, and then the
            // grid and sum are read from it.
            domainService.Market.NulabelReceipt.SetMaxAllNulabelItems();

            // Hiding here does not return, so the rest of the method still runs when the receipt
            // is closed.
            if (!this.domainService.Market.NulabelReceipt.IsOpen)
            {
                ChildHide();
            }
        
            // In payment mode the payment form is shown and refreshed, and the method returns
            // without touching the grid or the cost label.
            if (domainService.Market.NulabelReceipt.IsPaymentMode)
            {
                _paymentForm.IsRefund = false;
                _paymentForm.IsNulabel = true;
                _paymentForm.ChildShow(ChildInfo);
                _paymentForm.RefreshPaymentForm();
                return;
            }
            else
            {
                if (receiptBodyGrid.DataSource == null)
                {
                    this.receiptBodyGrid.DataSource = this.domainService.Market.NulabelReceipt.RefundReceiptItems;    
                }
                else
                {
                   // The current row is saved, the list is rebound and the same position is
                   // restored. Without this, the selection would jump back to the first row on
                   // every refresh.
                   CurrencyManager manager = (CurrencyManager)BindingContext[this.receiptBodyGrid.DataSource];
                    int position = manager.Position;

                    this.receiptBodyGrid.DataSource = this.domainService.Market.NulabelReceipt.RefundReceiptItems;

                    this.BindingContext[this.receiptBodyGrid.DataSource].Position = position;
                }
            }

            // The cost label shows the receipt sum after the grid has been rebound.
            costLabel.MoneyValue = domainService.Market.NulabelReceipt.ReceiptSum;
        }

        #endregion


        #region Events

        /// <summary>
        /// Init runs on every show, so fast keys, columns and data are rebuilt each time the form
        /// appears.
        /// </summary>
        private void NulabelBodyForm_ChildShowed(object sender, System.EventArgs e)
        {
            this.Init();
        }

        /// <summary>
        /// Any change in grid size re-stretches the ArticleName column.
        /// </summary>
        private void receiptBodyGrid_Resize(object sender, EventArgs e)
        {
            this.ResizeGrid();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            NulabelBodyOk();
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            NulabelBodyCancel();
        }

        private void NulabelBodyForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            // The general Enter key and the receipt-specific key both act as OK. Setting IsCommit
            // marks the key as handled by this form.
            if (e.Key == profile.CashFastKeys[FastKeys.Enter].Key ||
                e.Key == profile.CashFastKeys[FastKeys.NulabelReceiptEnter].Key)
            {
                NulabelBodyOk();

                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.Esc].Key ||
                e.Key == profile.CashFastKeys[FastKeys.NulabelReceiptCloseNulabelBody].Key)
            {
                NulabelBodyCancel();

                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.NulabelReceiptFormUp].Key)
            {
                // The FormUp key calls NextNulabelItem, which increases the row position.
                NextNulabelItem();

                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.NulabelReceiptFormDown].Key)
            {
                PreviousNulabelItem();

                e.IsCommit = true;
            }
        }

        private void NulabelBodyForm_FormActivated(object sender, EventArgs e)
        {
            // The receipt can be closed while this form is inactive, so on reactivation the form
            // hides itself if the receipt is no longer open.
            if (!domainService.Market.NulabelReceipt.IsOpen)
            {
                ChildHide();
            }
        }

        private void NulabelBodyForm_FormDeactivated(object sender, EventArgs e)
        {
        }

        private void receiptBodyGrid_VisibleChanged(object sender, EventArgs e)
        {
            // Column widths are recomputed when the grid becomes visible, because the scroll bar's
            // visibility and the grid width can differ from the last resize.
            ResizeGrid();
        }

    #endregion

    }
}
