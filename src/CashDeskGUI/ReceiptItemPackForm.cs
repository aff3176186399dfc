/*
 * Lets the cashier pick a package for the current receipt item from the receipt's
 * PackagesForChoose list. Each time the form is shown, Init takes the current receipt, binds its
 * fast keys, rebuilds the grid columns and binds a fresh name-sorted DataView of the packages.
 * Text that arrives from deviceManager narrows that view with a LIKE filter on the pack name.
 * Accepting, by button, fast key or double-click, maps the selected row back to a Package and
 * passes it to receipt.ChoosePackage, while cancel clears the receipt's choose mode. The view and
 * grid binding are dropped on hide and rebuilt on the next show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Article;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Exceptions;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class ReceiptItemPackForm : ChildBaseForm
    {
        #region Fields

        /// <summary>
        /// View over the table built by BeginFindPack; FindPack sets its RowFilter, and it is null
        /// after the form hides.
        /// </summary>
        private DataView findPackView;
        /// <summary>
        /// Receipt read in Init and used by PackOk, PackCancel and BeginFindPack until the next
        /// Init.
        /// </summary>
        private Receipt receipt;

        private System.ComponentModel.IContainer components;
        private FlatButton virtualKeyboard;
        private System.Windows.Forms.Label label1;
        private StringLabel packNameLabel;
        private CashDataGrid packGrid;
        private FlatButton okButton;
        private FlatButton escButton;
        private System.Windows.Forms.DataGridTableStyle packStyle;

        /// <summary>
        /// Names shared by the DataTable, the column style mappings and the row lookup in PackOk;
        /// packStyle only applies to the grid while its MappingName matches the table name.
        /// </summary>
        private string packTableName = "PACK";
        private string packTablePackId = "PackId";
        private string packTablePackName = "PackName";
        private string packTablePackPrice = "PackPrice";
        private string packTablePackPriceAdditionalCurrency = "PackPriceAdditionalCurrency";

        #endregion

        #region Constructors

        public ReceiptItemPackForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the form the same way a ChildShowed event does.
        /// </summary>
        public void RefreshData()
        {
            Init();
        }

        private void Init()
        {
            // With no current receipt the form hides before any keys are registered or any data is
            // bound.
            receipt = domainService.Slots.CurrentReceipt;

            //Проверяем на наличие чека
            if (receipt == null)
            {
                ChildHide();
                return;
            }

            // Enter and Escape are tied to the buttons; Next and Previous have keys only, handled
            // in ReceiptItemPack_FastKeyPressed.
            InitFastButton(okButton, FastKeys.SELECT_PACK_ENTER, false, false, true, true);
            InitFastButton(escButton, FastKeys.SELECT_PACK_ESCAPE, false, false, true, true);
            InitFastButton(FastKeys.SELECT_PACK_NEXT, false);
            InitFastButton(FastKeys.SELECT_PACK_PREVIOUS, false);

            RegisterFastKeys();

            // Search text is reset because the new view from BeginFindPack starts without a
            // filter.
            packNameLabel.Text = String.Empty;

            // Columns are built before binding; the ResizeGrid call inside InitGrid returns early
            // when the grid has no DataSource, so the call after binding does the real fit.
            InitGrid();
            packGrid.DataSource = BeginFindPack();
            ResizeGrid();
        }

        private void InitGrid()
        {
            CashProfile cp = CashProfile.GetUniqueInstance();

            // Colours come from the cash profile, and the column styles are recreated on every
            // call after Clear.
            packStyle.HeaderBackColor = cp.Colors[UserColors.FORM_HEADER_BAKCOLOR];
            packStyle.HeaderForeColor = cp.Colors[UserColors.FORM_HEADER_FORECOLOR];
            packGrid.BackgroundColor = cp.Colors[UserColors.TRADE_GRID_BACKCOLOR];

            packStyle.MappingName = packTableName;
            packStyle.GridColumnStyles.Clear();

            QuaneRen.Globals.DataGridStyles.ColoredTextBoxColumn tbPackName = new QuaneRen.Globals.DataGridStyles.ColoredTextBoxColumn();
            tbPackName.HeaderText = GetString(SR.PACKAGE_NAME);
            tbPackName.MappingName = packTablePackName;
            tbPackName.ShowSelect = true;
            tbPackName.Alignment = HorizontalAlignment.Left;

            QuaneRen.Globals.DataGridStyles.MoneyColumn colPackPrice = new QuaneRen.Globals.DataGridStyles.MoneyColumn();
            colPackPrice.HeaderText = GetString(SR.PRICE);
            colPackPrice.MappingName = packTablePackPrice;
            colPackPrice.ShowSelect = true;
            colPackPrice.Alignment = HorizontalAlignment.Right;
            // Width comes from a profile parameter, defaulting to 90 when the parameter is null.
            colPackPrice.Width = cp.Parameters.GetNumberParameter(CashPvg.PACK_PRICE_WIDTH) ?? 90;

            QuaneRen.Globals.DataGridStyles.MoneyColumn colPackPriceAdditionalCurrency = new QuaneRen.Globals.DataGridStyles.MoneyColumn();
            colPackPriceAdditionalCurrency.HeaderText = GetString(SR.ADDITIONAL_CURRENCY_FOR_PRINT);
            colPackPriceAdditionalCurrency.MappingName = packTablePackPriceAdditionalCurrency;
            colPackPriceAdditionalCurrency.ShowSelect = true;
            colPackPriceAdditionalCurrency.Alignment = HorizontalAlignment.Right;
            colPackPriceAdditionalCurrency.Width = cp.Parameters.GetNumberParameter(CashPvg.PACK_PRICE_IN_DEF_CURR_WIDTH) ?? 90;
            // A width of 0 leaves the column with no visible space, so its header text is blanked
            // too.
            if (colPackPriceAdditionalCurrency.Width == 0)
                colPackPriceAdditionalCurrency.HeaderText = String.Empty;

            // When the DECIMAL_CURRENCY parameter is set, the additional-currency price column is
            // inserted before the main price; otherwise only name and price are shown.
            packStyle.GridColumnStyles.AddRange(cp.Parameters[CashPvg.DECIMAL_CURRENCY] ?
                new DataGridColumnStyle[] { tbPackName, colPackPriceAdditionalCurrency, colPackPrice } :
                new DataGridColumnStyle[] { tbPackName, colPackPrice });

            ResizeGrid();
        }

        private void ResizeGrid()
        {
            if (packGrid.DataSource == null)
                return;

            // The grid's vertical scroll bar is found among its child controls, and its width
            // counts only while it is visible.
            int vScrollSize = 0;
            foreach (Control c in packGrid.Controls)
            {
                VScrollBar sb = c as VScrollBar;
                if (sb != null)
                {
                    if (!sb.Visible)
                        break;
                    vScrollSize = sb.Width;
                    break;
                }
            }

            int curStyleWidth = 0;
            foreach (DataGridColumnStyle style in packStyle.GridColumnStyles)
            {
                curStyleWidth += style.Width;
            }
            // The name column takes the leftover width. Example: grid 784, columns 100+90+90=280,
            // visible scroll bar 17; the name column grows by 784-280-17-4=483 to 583. A second
            // call with the same sizes adds 0.
            packStyle.GridColumnStyles[0].Width += packGrid.Width - curStyleWidth - vScrollSize - 4;
        }

        private void PackOk()
        {
            try
            {
                // Position is -1 when the view is empty, for example when the filter matches
                // nothing; then nothing is chosen and the form stays open.
                CurrencyManager cm = (CurrencyManager)BindingContext[packGrid.DataSource];
                if (cm.Position != -1 && cm.Current is DataRowView)
                {
                    // PackId is read from the row, because the sorted and filtered view's order
                    // differs from PackagesForChoose.
                    int packId = (int)((DataRowView)cm.Current).Row[packTablePackId];
                    if (receipt != null)
                    {
                        foreach (Package pack in receipt.PackagesForChoose)
                        {
                            if (pack.PackId == packId)
                            {
                                // Outside info mode, an existing item that needs SI or UKZ entry,
                                // or a pack that needs it, may not switch to a different pack. The
                                // exception is caught below and shown as an error message.
                                if (!receipt.IsPackagesChooseInfoData && receipt.CurrentReceiptItem != null)
                                {
                                    if (receipt.CurrentReceiptItem.NeedSiEnter || receipt.CurrentReceiptItem.NeedUkzEnter || receipt.CurrentReceiptItem.NeedSiOrUkzEnter ||
                                        pack.NeedUkzEnter || pack.NeedSiEnter || pack.NeedSiOrUkzEnter)
                                    {
                                        if (receipt.CurrentReceiptItem.PackId != packId) //не даем распаковать маркированный зарегистрированный товар
                                        {
                                            throw new MPDomainException("Для маркированного товара запрещено изменять упаковку!");
                                        }
                                    }
                                }
                                // The first package with a matching PackId is chosen.
                                receipt.ChoosePackage(pack);
                                break;
                            }
                        }
                    }
                    // The form stays open while the receipt remains in choose mode after
                    // ChoosePackage.
                    if (!receipt.IsPackagesChooseMode)
                        ChildHide();
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and shown to the cashier, and the form stays open.
                QuaneRen.Globals.Log.Write(e, null);
                domainService.ShowDomainMessage(MessageType.ERROR, e.Message);
            }
        }
        private void PackCancel()
        {
            // Choose mode is cleared before hiding, so the receipt does not stay waiting for a
            // package.
            receipt.IsPackagesChooseMode = false;
            if (!receipt.IsPackagesChooseMode)
                ChildHide();
        }
        private void PackNext()
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[packGrid.DataSource];
            // CurrencyManager clamps Position, so stepping past the last row stays on the last
            // row; PackPrevious likewise stops at the first row.
            cm.Position++;
        }
        private void PackPrevious()
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[packGrid.DataSource];
            cm.Position--;
        }

        private DataView BeginFindPack()
        {
            // A new table is built on each call; with no receipt it stays empty. Prices are stored
            // as DecimalAmount values.
            DataTable tbl = new DataTable(packTableName);
            tbl.Columns.Add(packTablePackName, typeof(String));
            tbl.Columns.Add(packTablePackId, typeof(int));
            tbl.Columns.Add(packTablePackPrice, typeof(decimal));
            tbl.Columns.Add(packTablePackPriceAdditionalCurrency, typeof(decimal));

            if (receipt != null)
            {
                foreach (Package pack in receipt.PackagesForChoose)
                {
                    tbl.Rows.Add(new object[] { pack.PackName, pack.PackId, pack.Price.DecimalAmount, pack.PriceAdditionalCurrency.DecimalAmount });
                }
            }

            findPackView = new DataView(tbl);
            // Sorting by name fixes the grid order regardless of the order of PackagesForChoose.
            findPackView.Sort = packTablePackName;

            return findPackView;
        }

        private void FindPack()
        {
            if (String.IsNullOrEmpty(packNameLabel.Text))
                findPackView.RowFilter = "";
            else
            {
                StringBuilder sb = new StringBuilder(packNameLabel.Text);
                // LIKE wildcards and quotes are escaped, with "[" first so the brackets added
                // afterwards are not escaped again. Example: "50%" gives "PackName LIKE
                // '%50[%]%'", which matches names containing "50%".
                sb.Replace("[", "[[]");
                sb.Replace("*", "[*]");
                sb.Replace("%", "[%]");
                sb.Replace("'", "''");
                findPackView.RowFilter = String.Format("{0} LIKE '%{1}%'", packTablePackName, sb);
            }

            ResizeGrid();
        }
        #endregion Methods

        #region Eventhandlers

        private void ReceiptItemPack_FormActivated(object sender, EventArgs e)
        {
            // Device keyboard input reaches this form only while it is active; FormDeactivated
            // removes the same handler.
            deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private void ReceiptItemPack_FormDeactivated(object sender, EventArgs e)
        {
            deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private delegate void KeyBoardMessageDelegate(DeviceManager.StringMessageEventArgs e);
        private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            // The event may arrive on another thread, so it is passed synchronously to the UI
            // thread through Invoke before any control is touched.
            if (InvokeRequired)
            {
                KeyBoardMessageDelegate d = new KeyBoardMessageDelegate(KeyBoardMessage);
                Invoke(d, new object[] { e });
                return;
            }
            KeyBoardMessage(e);
        }

        private void KeyBoardMessage(DeviceManager.StringMessageEventArgs e)
        {
            // A partial message is appended to the search text and a full one replaces it; the
            // filter is reapplied after each message.
            if (e.PieceOfMessage)
                packNameLabel.AddString(e.Message);
            else packNameLabel.Text = e.Message;

            FindPack();
        }

        private void ReceiptItemPack_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        private void ReceiptItemPack_ChildHided(object sender, EventArgs e)
        {
            // Dropping the binding and view means the next show rebuilds them from the receipt
            // that is current at that time.
            packGrid.DataSource = null;
            findPackView = null;
        }

        private void packGrid_VisibleChanged(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        private void packGrid_Resize(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            domainService.VirtualKeyboard(false);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            PackOk();
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            PackCancel();
        }

        private void ReceiptItemPack_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile cp = CashProfile.GetUniqueInstance();

            // Keys are compared with the profile's fast-key settings; IsCommit is set only for the
            // four keys this form handles.
            if (e.Key == cp.CashFastKeys[FastKeys.SELECT_PACK_ENTER].Key)
            {
                PackOk();
                e.IsCommit = true;
            }
            else if (e.Key == cp.CashFastKeys[FastKeys.SELECT_PACK_ESCAPE].Key)
            {
                PackCancel();
                e.IsCommit = true;
            }
            else if (e.Key == cp.CashFastKeys[FastKeys.SELECT_PACK_NEXT].Key)
            {
                PackNext();
                e.IsCommit = true;
            }
            else if (e.Key == cp.CashFastKeys[FastKeys.SELECT_PACK_PREVIOUS].Key)
            {
                PackPrevious();
                e.IsCommit = true;
            }
        }

        /// <summary>
        /// Double-clicking a row accepts the selected package, the same as the OK button.
        /// </summary>
        private void packGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PackOk();
        }

        #endregion Eventhandlers

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; packStyle is added to packGrid.TableStyles so it takes effect once
        /// InitGrid sets its MappingName.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReceiptItemPackForm));
            this.virtualKeyboard = new FlatButton();
            this.label1 = new System.Windows.Forms.Label();
            this.packNameLabel = new StringLabel();
            this.packGrid = new CashDataGrid();
            this.packStyle = new System.Windows.Forms.DataGridTableStyle();
            this.okButton = new FlatButton();
            this.escButton = new FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // captionLabel
            // 
            this.captionLabel.Text = "Упаковки";
            // 
            // formIcon
            // 
            this.formIcon.Image = ((System.Drawing.Image)(resources.GetObject("formIcon.Image")));
            // 
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
            // 
            // virtualKeyboard
            // 
            this.virtualKeyboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.virtualKeyboard.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.virtualKeyboard.Image = ((System.Drawing.Image)(resources.GetObject("virtualKeyboard.Image")));
            this.virtualKeyboard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.virtualKeyboard.Location = new System.Drawing.Point(740, 43);
            this.virtualKeyboard.Name = "virtualKeyboard";
            this.virtualKeyboard.Size = new System.Drawing.Size(38, 38);
            this.virtualKeyboard.TabIndex = 18;
            this.virtualKeyboard.TabStop = false;
            this.virtualKeyboard.UseVisualStyleBackColor = true;
            this.virtualKeyboard.Click += new System.EventHandler(this.virtualKeyboard_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 16F);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(4, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(151, 32);
            this.label1.TabIndex = 17;
            this.label1.Text = "Ввод товара:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // packNameLabel
            // 
            this.packNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.packNameLabel.BackColor = System.Drawing.Color.White;
            this.packNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.packNameLabel.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.packNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.packNameLabel.Location = new System.Drawing.Point(172, 46);
            this.packNameLabel.Name = "packNameLabel";
            this.packNameLabel.Size = new System.Drawing.Size(568, 32);
            this.packNameLabel.TabIndex = 16;
            this.packNameLabel.Text = "?";
            this.packNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // packGrid
            // 
            this.packGrid.AllowNavigation = false;
            this.packGrid.AllowSorting = false;
            this.packGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.packGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.packGrid.CaptionVisible = false;
            this.packGrid.DataMember = "";
            this.packGrid.FlatMode = true;
            this.packGrid.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold);
            this.packGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.packGrid.Location = new System.Drawing.Point(9, 89);
            this.packGrid.Name = "packGrid";
            this.packGrid.ParentRowsVisible = false;
            this.packGrid.ReadOnly = true;
            this.packGrid.RowHeadersVisible = false;
            this.packGrid.Size = new System.Drawing.Size(784, 432);
            this.packGrid.TabIndex = 15;
            this.packGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.packStyle});
            this.packGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.packGrid_MouseDoubleClick);
            this.packGrid.VisibleChanged += new System.EventHandler(this.packGrid_VisibleChanged);
            this.packGrid.Resize += new System.EventHandler(this.packGrid_Resize);
            // 
            // packStyle
            // 
            this.packStyle.AlternatingBackColor = System.Drawing.Color.LightCyan;
            this.packStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.packStyle.DataGrid = this.packGrid;
            this.packStyle.HeaderFont = new System.Drawing.Font("Arial", 10F);
            this.packStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.packStyle.ReadOnly = true;
            this.packStyle.RowHeadersVisible = false;
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.okButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.okButton.Image = ((System.Drawing.Image)(resources.GetObject("okButton.Image")));
            this.okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(312, 0);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(256, 72);
            this.okButton.TabIndex = 12;
            this.okButton.TabStop = false;
            this.okButton.Text = "F3 - Принять";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // escButton
            // 
            this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.escButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.escButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.escButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.escButton.Image = ((System.Drawing.Image)(resources.GetObject("escButton.Image")));
            this.escButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.escButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.escButton.Location = new System.Drawing.Point(568, 0);
            this.escButton.Name = "escButton";
            this.escButton.Size = new System.Drawing.Size(232, 72);
            this.escButton.TabIndex = 11;
            this.escButton.TabStop = false;
            this.escButton.Text = "Esc - Отмена";
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // ReceiptItemPackForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.packNameLabel);
            this.Controls.Add(this.packGrid);
            this.Name = "ReceiptItemPack";
            this.Text = "ReceiptItemPack";
            this.FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(this.ReceiptItemPack_FormDeactivated);
            this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.ReceiptItemPack_FastKeyPressed);
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.ReceiptItemPack_ChildShowed);
            this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.ReceiptItemPack_FormActivated);
            this.ChildHided += new ChildBaseForm.ChildHideEventHandler(this.ReceiptItemPack_ChildHided);
            this.Controls.SetChildIndex(this.packGrid, 0);
            this.Controls.SetChildIndex(this.packNameLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.packGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
