/*
 * Shows the refund receipts found by the domain service in a read-only grid and lets the cashier
 * pick one with keys or buttons. Each time the child form is shown, Init sets up the fast keys,
 * rebuilds the grid columns and binds the grid to the receipt list. Moving between rows,
 * confirming and exiting all go through the grid's CurrencyManager. Enter or OK passes the current
 * RefundReceiptCaption to the domain service, while Esc tells the service to leave the refund and
 * then hides the form. Whenever the grid resizes, its last column is stretched to fill the grid's
 * width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class ChooseRefundForm : ChildBaseForm
    {
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
        private DataGridTableStyle receiptStyle;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid receiptGrid;

        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseRefundForm));
            this.receiptGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.receiptStyle = new System.Windows.Forms.DataGridTableStyle();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.receiptGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // captionLabel
            // 
            resources.ApplyResources(this.captionLabel, "captionLabel");
            // 
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
            // 
            // receiptGrid
            // 
            this.receiptGrid.AllowNavigation = false;
            this.receiptGrid.AllowSorting = false;
            resources.ApplyResources(this.receiptGrid, "receiptGrid");
            this.receiptGrid.BackgroundColor = System.Drawing.Color.White;
            this.receiptGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptGrid.CaptionVisible = false;
            this.receiptGrid.DataMember = "";
            this.receiptGrid.FlatMode = true;
            this.receiptGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptGrid.Name = "receiptGrid";
            this.receiptGrid.ParentRowsVisible = false;
            this.receiptGrid.ReadOnly = true;
            this.receiptGrid.RowHeadersVisible = false;
            this.receiptGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.receiptStyle});
            this.receiptGrid.Resize += new System.EventHandler(this.receiptGrid_Resize);
            // 
            // receiptStyle
            // 
            this.receiptStyle.AllowSorting = false;
            this.receiptStyle.DataGrid = this.receiptGrid;
            this.receiptStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptStyle.ReadOnly = true;
            this.receiptStyle.RowHeadersVisible = false;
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
            // ChooseRefundForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.receiptGrid);
            this.Name = "ChooseRefundForm";
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ChooseRefundForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ChooseRefundForm_ChildShowed);
            this.Controls.SetChildIndex(this.receiptGrid, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.receiptGrid)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ChooseRefundForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        private void Init()
        {
            // PageUp and PageDown are set up without a button, because they only move the current
            // row.
            InitFastButton(FastKeys.PageUp, false);
            InitFastButton(FastKeys.PageDown, false);

            InitFastButton(okButton, FastKeys.Enter, false, false, true, true);
            InitFastButton(escButton, FastKeys.Esc, false, false, true, true);

            // Runs after all four keys have been set up.
            this.RegisterFastKeys();

            // InitGrid runs before the data source is assigned, so on the first show ResizeGrid
            // returns early there, and the stretch happens on the grid's next Resize.
            InitGrid();

            receiptGrid.DataSource = domainService.FoudRefundReceipts;
        }

        /// <summary>
        /// В списке чеков следующий чек
        /// </summary>
        private void NextReceipt()
        {
            // This is the same binding manager the grid uses, so changing Position moves the
            // grid's selected row. CurrencyManager keeps Position inside the list, so stepping
            // past the last receipt leaves the last one selected.
            CurrencyManager manager = (CurrencyManager)this.BindingContext[receiptGrid.DataSource];

            manager.Position++;
        }

        /// <summary>
        /// В списке чеков предыдущий чек
        /// </summary>
        private void PreviousReceipt()
        {
            // Stepping back from the first row leaves the first row selected.
            CurrencyManager manager = (CurrencyManager)this.BindingContext[receiptGrid.DataSource];

            manager.Position--;
        }

        /// <summary>
        /// Кнопка подтверждения
        /// </summary>
        private void ChooseRefundOk()
        {
            CurrencyManager manager = (CurrencyManager)this.BindingContext[receiptGrid.DataSource];

            // Position is -1 when the list is empty, so there is no receipt to load.
            if (manager.Position == -1)
                return;

            domainService.LoadRefundReceipt((RefundReceiptCaption)manager.Current);
        }

        /// <summary>
        /// Выход из формы
        /// </summary>
        private void Exit()
        {
            // The domain service is told first, and only then is the form hidden.
            domainService.ExitRefundReceipt();

            this.ChildHide();
        }

        /// <summary>
        /// Инициализация грида
        /// </summary>
        private void InitGrid()
        {
            CashProfile cashProfile = CashProfile.GetUniqueInstance();

            receiptStyle.HeaderBackColor = cashProfile.Colors[QuaneRen.MP2003.Globals.CashDesk.UserColors.Button];
            receiptStyle.HeaderForeColor = cashProfile.Colors[QuaneRen.MP2003.Globals.CashDesk.UserColors.ButtonText];
            // For an array data source, DataGrid matches a table style by the array's type name.
            // This style therefore applies only when the receipt list is a RefundReceiptCaption
            // array.
            receiptStyle.MappingName = "RefundReceiptCaption[]";
            // Init runs on every show, so the old columns are cleared to avoid adding them twice.
            receiptStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn receiptNumber = new ColoredTextBoxColumn();
            receiptNumber.HeaderText = GetString(2269);
            receiptNumber.MappingName = "CashDeskId";
            receiptNumber.ShowSelect = true;
            // Uses the profile's width if it has one, or 75 otherwise; the other columns follow
            // the same pattern.
            receiptNumber.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ColRefundReceiptNumber) ?? 75;

            ColoredTextBoxColumn receiptKassir = new ColoredTextBoxColumn();
            receiptKassir.HeaderText = GetString(2270);
            receiptKassir.MappingName = "SareaId";
            receiptKassir.ShowSelect = true;
            receiptKassir.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ColRefundReceiptKassir) ?? 75;

            ColoredTextBoxColumn receiptDate = new ColoredTextBoxColumn();
            receiptDate.HeaderText = GetString(2271);
            receiptDate.MappingName = "Date";
            receiptDate.ShowSelect = true;
            receiptDate.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ColRefundReceiptDate) ?? 100;

            ColoredTextBoxColumn receiptTime = new ColoredTextBoxColumn();
            receiptTime.HeaderText = GetString(2272);
            receiptTime.MappingName = "Time";
            receiptTime.ShowSelect = true;
            receiptTime.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ColRefundReceiptTime) ?? 95;

            ColoredTextBoxColumn receiptSumma = new ColoredTextBoxColumn();
            receiptSumma.HeaderText = GetString(2273);
            receiptSumma.MappingName = "Summa";
            // No width is set here, because this column is added last and ResizeGrid stretches it.
            receiptSumma.ShowSelect = true;

            ColoredTextBoxColumn receiptFiscalNumber = new ColoredTextBoxColumn();
            receiptFiscalNumber.HeaderText = GetString(2274);
            receiptFiscalNumber.MappingName = "FiscalNumber";
            receiptFiscalNumber.ShowSelect = true;
            receiptFiscalNumber.Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ColRefundReceiptFiscalNumber) ?? 120;

            // The fiscal number is shown first and the sum last.
            receiptStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] { 
                receiptFiscalNumber, receiptNumber, receiptKassir, receiptDate, receiptTime, receiptSumma });

            ResizeGrid();
        }

        /// <summary>
        /// Определяет размер грида
        /// </summary>
        private void ResizeGrid()
        {
            if (receiptGrid.DataSource == null)
                return;

            int summa = 0;

            foreach (DataGridColumnStyle style in receiptStyle.GridColumnStyles)
            {
                summa += style.Width;
            }

            // The last column takes the grid width left over after all columns, less 4. Example:
            // for column widths 120+75+75+100+95 and 80 for the sum, the total is 545; on a grid
            // 700 wide, the sum column grows by 151 to 231. Because the sum already includes the
            // last column, repeated resizes give the same result. A narrower grid shrinks the last
            // column instead.
            receiptStyle.GridColumnStyles[receiptStyle.GridColumnStyles.Count - 1].Width +=
                receiptGrid.Width - summa - 4;
        }

        #region обработчики

        /// <summary>
        /// Обработчик вообытия ChildShowed
        /// </summary>
        private void ChooseRefundForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Обработчик вообытия FastKeyPressed
        /// </summary>
        private void ChooseRefundForm_FastKeyPressed(
            object sender, QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            CashProfile prf = CashProfile.GetUniqueInstance();

            // Keys are compared with the profile's bindings. PageDown moves to the previous
            // receipt and PageUp to the next.
            if (e.Key == prf.CashFastKeys[FastKeys.PageDown].Key)
            {
                PreviousReceipt();
                // IsCommit is set only when one of the four keys matched; other keys leave it
                // unchanged.
                e.IsCommit = true;
            }
            else if (e.Key == prf.CashFastKeys[FastKeys.PageUp].Key)
            {
                NextReceipt();
                e.IsCommit = true;
            }
            else if (e.Key == prf.CashFastKeys[FastKeys.Enter].Key)
            {
                ChooseRefundOk();
                e.IsCommit = true;
            }
            else if (e.Key == prf.CashFastKeys[FastKeys.Esc].Key)
            {
                Exit();
                e.IsCommit = true;
            }
        }

        /// <summary>
        /// Обработчик событие Resize грида чеков
        /// </summary>
        private void receiptGrid_Resize(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        /// <summary>
        /// Обработчик кнопки Перешагивания "ОК"
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            ChooseRefundOk();
        }

        /// <summary>
        /// Обработчик кнопки Перешагивания "ESC"
        /// </summary>
        private void escButton_Click(object sender, EventArgs e)
        {
            Exit();
        }

        #endregion
    }
}
