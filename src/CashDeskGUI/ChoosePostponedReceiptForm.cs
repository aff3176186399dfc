/*
 * Shows postponed receipts in a three-column grid and lets the cashier reopen one, either by
 * selecting it or from scanned or typed input. The list arrives through the PostponedReceipts
 * setter, which rebuilds the column style, binds the array and keeps the first array it receives
 * as the unfiltered source. While the form is active, device article messages are forwarded to the
 * UI thread. A whole scan from a device other than the barcode keyboard loads a receipt by barcode
 * directly; other input builds up text in barcodeLabel and narrows the grid by prefix.
 */
using System;
using System.Windows.Forms;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.Globals.DataGridStyles;
using System.Collections.Generic;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI {
    public class ChoosePostponedReceiptForm : ChildBaseForm {
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid receiptDataGrid;
        private System.Windows.Forms.DataGridTableStyle receiptStyle;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton virtualKeyboard;
        private System.Windows.Forms.Label label1;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel barcodeLabel;
        private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;

        public ChoosePostponedReceiptForm() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChoosePostponedReceiptForm));
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.receiptStyle = new System.Windows.Forms.DataGridTableStyle();
            this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.label1 = new System.Windows.Forms.Label();
            this.barcodeLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.receiptDataGrid)).BeginInit();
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
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.escButton);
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
            // receiptDataGrid
            // 
            this.receiptDataGrid.AllowNavigation = false;
            this.receiptDataGrid.AllowSorting = false;
            resources.ApplyResources(this.receiptDataGrid, "receiptDataGrid");
            this.receiptDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.receiptDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.receiptDataGrid.CaptionVisible = false;
            this.receiptDataGrid.DataMember = "";
            this.receiptDataGrid.FlatMode = true;
            this.receiptDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.receiptDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptDataGrid.Name = "receiptDataGrid";
            this.receiptDataGrid.ParentRowsVisible = false;
            this.receiptDataGrid.ReadOnly = true;
            this.receiptDataGrid.RowHeadersVisible = false;
            this.receiptDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.receiptStyle});
            this.receiptDataGrid.Resize += new System.EventHandler(this.receiptDataGrid_Resize);
            // 
            // receiptStyle
            // 
            this.receiptStyle.AllowSorting = false;
            this.receiptStyle.DataGrid = this.receiptDataGrid;
            resources.ApplyResources(this.receiptStyle, "receiptStyle");
            this.receiptStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptStyle.ReadOnly = true;
            this.receiptStyle.RowHeadersVisible = false;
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // barcodeLabel
            // 
            resources.ApplyResources(this.barcodeLabel, "barcodeLabel");
            this.barcodeLabel.BackColor = System.Drawing.Color.White;
            this.barcodeLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.barcodeLabel.Name = "barcodeLabel";
            // 
            // ChoosePostponedReceiptForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.barcodeLabel);
            this.Controls.Add(this.receiptDataGrid);
            this.Name = "ChoosePostponedReceiptForm";
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.ChoosePostponedReceiptForm_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.ChoosePostponedReceiptForm_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.ChoosePostponedReceiptForm_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.ChoosePostponedReceiptForm_FormDeactivated);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.receiptDataGrid, 0);
            this.Controls.SetChildIndex(this.barcodeLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.receiptDataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// This runs on every ChildShowed. Clearing the label makes the next search start from
        /// empty text, and the data itself arrives only through PostponedReceipts.
        /// </summary>
        private void Init() {
            InitFastButton(FastKeys.PostponedReceiptArrowUp, false);
            InitFastButton(FastKeys.PostponedReceiptArrowDown, false);
            InitFastButton(okButton, FastKeys.PostponedReceiptEnter, false, false, true, true);
            InitFastButton(escButton, FastKeys.PostponedReceiptEsc, false, false, true, true);
            RegisterFastKeys();
            barcodeLabel.Text = "";
            InitGrid();
        }

        private void InitGrid() {
            CashProfile profile = CashProfile.GetUniqueInstance();
            // This setting decides whether input is matched against cashier names or barcodes.
            // When it is true, even a whole scan only filters the list.
            _isFindFromCashierName = profile.Parameters[CashPvg.CashierNameBarcode];

            receiptStyle.HeaderBackColor = profile.Colors[UserColors.PostponedReceiptHeaderBackColor];
            receiptStyle.HeaderForeColor = profile.Colors[UserColors.PostponedReceiptHeaderForeColor];

            receiptStyle.MappingName = "PostponedReceipt[]";
            receiptStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn timeColumn = new ColoredTextBoxColumn();
            timeColumn.HeaderText = GetString(2391);
            timeColumn.MappingName = "ReceiptTime";
            timeColumn.ShowSelect = true;
            // Both width parameters are optional: a missing value falls back to 170 for the time
            // column and 70 for the barcode column. The cashier column gets no width here because
            // ResizeGrid gives it the remaining space.
            System.Nullable<int> width = profile.Parameters.GetNumberParameter(CashPvg.PostponedReceiptTimeColumnWidth);
            timeColumn.Width = width.HasValue ? width.Value : 170;

            ColoredTextBoxColumn barcodeColumn = new ColoredTextBoxColumn();
            barcodeColumn.HeaderText = GetString(2392);
            barcodeColumn.MappingName = "SystemID";
            barcodeColumn.ShowSelect = true;
            width = profile.Parameters.GetNumberParameter(CashPvg.PostponedReceiptBarcodeColumnWidth);
            barcodeColumn.Width = width.HasValue ? width.Value : 70;

            ColoredTextBoxColumn cashierNameColumn = new ColoredTextBoxColumn();
            cashierNameColumn.HeaderText = GetString(2390);
            cashierNameColumn.MappingName = "CashierName";
            cashierNameColumn.ShowSelect = true;

            receiptStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                                                                                                      timeColumn,
                                                                                                      barcodeColumn,
                                                                                                      cashierNameColumn});
            ResizeGrid();
        }

        private void ResizeGrid() {
            if (receiptStyle.GridColumnStyles.Count == 0) return;
            int vwidth = 0;
            // Only the first vertical scroll bar among the grid's child controls is checked. Its
            // width is reserved when it is visible; otherwise nothing is reserved.
            foreach (System.Windows.Forms.Control c in receiptDataGrid.Controls)
                if (c is System.Windows.Forms.VScrollBar) {
                    if (!((System.Windows.Forms.VScrollBar)c).Visible) break;
                    vwidth = ((System.Windows.Forms.VScrollBar)c).Width;
                    break;
                }
            int width = 0;
            foreach (System.Windows.Forms.DataGridColumnStyle c in receiptStyle.GridColumnStyles)
                width += c.Width;
            // The third column absorbs the leftover width, so its previous width cancels out. For
            // example, a 500-pixel grid with 170 and 70 columns and a visible 17-pixel scroll bar
            // gives it 500 - 240 - 17 - 4 = 239. Index 2 relies on InitGrid adding exactly three
            // columns.
            receiptStyle.GridColumnStyles[2].Width += receiptDataGrid.Width - width - vwidth - 4;
        }

        public CashDeskDomainService.PostponedReceipt[] PostponedReceipts {
            set {
                // Every assignment, including each filtered result from FindReceipt, re-reads the
                // profile settings and rebuilds the three columns.
                InitGrid();
                receiptDataGrid.DataSource = value;
                // Only the first array assigned is kept. Later assignments from FindReceipt are
                // subsets of it and do not replace the list that filtering starts from.
                if (_originalPostponedReceipts == null)
                    _originalPostponedReceipts = value;
                ResizeGrid();
            }
        }

        private void ReceiptOk() {
            CurrencyManager manager = (CurrencyManager)this.BindingContext[receiptDataGrid.DataSource];
            if (manager.Position != -1)
                domainService.LoadPostponedReceipt((CashDeskDomainService.PostponedReceipt)manager.Current);
        }

        private void ReceiptCancel() {
            domainService.CancelChoosePostponedReceipt();
        }

        private void receiptDataGrid_Resize(object sender, EventArgs e) {
            ResizeGrid();
        }

        private void ChoosePostponedReceiptForm_ChildShowed(object sender, EventArgs e) {
            Init();
        }

        private void ChoosePostponedReceiptForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e) {
            #region
            CashProfile profile = CashProfile.GetUniqueInstance();
            if (e.Key == profile.CashFastKeys[FastKeys.PostponedReceiptArrowUp].Key) {
                //Check ArrowUp
                CurrencyManager manager = (CurrencyManager)this.BindingContext[receiptDataGrid.DataSource];
                manager.Position--;
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.PostponedReceiptArrowDown].Key) {
                //Check ArrowDown
                CurrencyManager manager = (CurrencyManager)this.BindingContext[receiptDataGrid.DataSource];
                manager.Position++;
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.PostponedReceiptEnter].Key) {
                //Check Enter
                ReceiptOk();
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.PostponedReceiptEsc].Key) {
                //Check Esc
                ReceiptCancel();
                e.IsCommit = true;
            }

            #endregion
        }


        private void okButton_Click(object sender, EventArgs e) {
            ReceiptOk();
        }

        private void escButton_Click(object sender, EventArgs e) {
            ReceiptCancel();
        }

        private void ChoosePostponedReceiptForm_FormActivated(object sender, EventArgs e) {
            // Scans reach this form only while it is active. Removal with a new delegate works
            // because delegates compare equal by target and method.
            deviceManager.ArticleMessage += new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
        }

        private void ChoosePostponedReceiptForm_FormDeactivated(object sender, EventArgs e) {
            deviceManager.ArticleMessage -= new QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
        }

        private void FindReceipt() {
            List<CashDeskDomainService.PostponedReceipt> pr = new List<CashDeskDomainService.PostponedReceipt>(_originalPostponedReceipts);
            // Keeps the receipts whose cashier name or barcode (chosen by the setting) begins with
            // the label text, using an ordinal, case-sensitive match. An empty label keeps every
            // receipt.
            PostponedReceipts = pr.FindAll(r => (_isFindFromCashierName
                                                                                                   ? r.CashierName
                                                                                                   : r.Barcode).IndexOf(
                                                       barcodeLabel.Text, StringComparison.Ordinal) == 0).ToArray();
        }

        public void ArticleMessage(DeviceManager.StringMessageEventArgs e) {
            // A whole message from a non-keyboard device in barcode mode loads directly from the
            // currently bound, possibly filtered, array. In every other case, pieces are appended
            // or whole messages replace the text, and the list is then filtered.
            if ((!e.PieceOfMessage)
                && (e.Device.DeviceType != QuaneRen.Devices.DeviceType.BarcodeKeyboard)
                && !_isFindFromCashierName) {
                barcodeLabel.Text = e.Message;
                domainService.LoadPostponedReceiptByBarcode((CashDeskDomainService.PostponedReceipt[])receiptDataGrid.DataSource, e.Message);
            }
            else {
                if (e.PieceOfMessage)
                    barcodeLabel.AddString(e.Message);
                else
                    barcodeLabel.Text = e.Message;
                FindReceipt();
            }
        }

        private delegate void ArticleMessageDelegate(DeviceManager.StringMessageEventArgs e);
        private CashDeskDomainService.PostponedReceipt[] _originalPostponedReceipts;
        private bool _isFindFromCashierName;

        /// <summary>
        /// BeginInvoke queues ArticleMessage on the form's UI thread without waiting, since that
        /// method updates controls and rebinds the grid.
        /// </summary>
        private void deviceManager_ArticleMessage(object sender, DeviceManager.StringMessageEventArgs e) {
            ArticleMessageDelegate d = ArticleMessage;
            BeginInvoke(d, new object[] { e });
        }

        private void virtualKeyboard_Click(object sender, EventArgs e) {
            domainService.VirtualKeyboard(false);
        }

    }
}
