/*
 * Lets the cashier search articles by name and add a chosen package to the current receipt. When
 * the child form is shown, Init registers the fast keys, builds the grid columns and binds the
 * grid to the table returned by domainService.BeginFindArt; hiding the form calls EndFindArt.
 * While the form is active it listens for device keyboard messages, puts their text into the
 * search label and passes it to domainService.FindArt. Fast keys or buttons move the current row
 * through the CurrencyManager, or confirm or cancel. The device field carries the sender of the
 * last message through to AddReceiptItem.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using QuaneRen.Globals;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.CashDesk.Globals.Const;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using FindArtTable = QuaneRen.MP2003.CashDesk.Globals.Const.Tables.FindArt;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI {
    /// <summary>
    /// Поиск артикулов
    /// </summary>
    public class FindArticleForm : ChildBaseForm {
        private FlatButton okButton;
        private CashDataGrid articleGrid;
        private StringLabel artNameLabel;
        private Label label1;
        private DataGridTableStyle artStyle;
        private FlatButton escButton;
        /// <summary>
        /// Device that sent the last keyboard message; it stays null until a message arrives and is
        /// passed to AddReceiptItem together with the package id.
        /// </summary>
        private CashProfile.Device device;
        private FlatButton virtualKeyboard;

        #region InitializeComponent

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindArticleForm));
            this.okButton = new FlatButton();
            this.escButton = new FlatButton();
            this.articleGrid = new CashDataGrid();
            this.artStyle = new System.Windows.Forms.DataGridTableStyle();
            this.artNameLabel = new StringLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.virtualKeyboard = new FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.articleGrid)).BeginInit();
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
            // articleGrid
            // 
            this.articleGrid.AllowNavigation = false;
            this.articleGrid.AllowSorting = false;
            resources.ApplyResources(this.articleGrid, "articleGrid");
            this.articleGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.articleGrid.CaptionVisible = false;
            this.articleGrid.DataMember = "";
            this.articleGrid.FlatMode = true;
            this.articleGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.articleGrid.Name = "articleGrid";
            this.articleGrid.ParentRowsVisible = false;
            this.articleGrid.ReadOnly = true;
            this.articleGrid.RowHeadersVisible = false;
            this.articleGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.artStyle});
            this.articleGrid.VisibleChanged += new System.EventHandler(this.articleGrid_VisibleChanged);
            this.articleGrid.Resize += new System.EventHandler(this.articleGrid_Resize);
            // 
            // artStyle
            // 
            resources.ApplyResources(this.artStyle, "artStyle");
            this.artStyle.DataGrid = this.articleGrid;
            // 
            // artNameLabel
            // 
            resources.ApplyResources(this.artNameLabel, "artNameLabel");
            this.artNameLabel.BackColor = System.Drawing.Color.White;
            this.artNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.artNameLabel.Name = "artNameLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.virtualKeyboard);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.artNameLabel);
            this.Controls.Add(this.articleGrid);
            this.Name = "FindArticleForm";
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.FindArticleForm_FormDeactivated);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.FindArticleForm_FastKeyPressed);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.FindArticleForm_ChildShowed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.FindArticleForm_FormActivated);
            this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.FindArticleForm_ChildHided);
            this.Controls.SetChildIndex(this.articleGrid, 0);
            this.Controls.SetChildIndex(this.artNameLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.virtualKeyboard, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.articleGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Only builds the controls; data binding and fast keys are set up in Init each time the
        /// child form is shown.
        /// </summary>
        public FindArticleForm()
            : base() {
            InitializeComponent();
        }

        #region init grid
        /// <summary>
        /// Инициализация грида
        /// </summary>
        private void InitGrid() {
            CashProfile profile = CashProfile.GetUniqueInstance();
            artStyle.HeaderBackColor = profile.Colors[UserColors.HeadBkgr];
            artStyle.HeaderForeColor = profile.Colors[UserColors.HeadFrgr];
            articleGrid.BackgroundColor = profile.Colors[UserColors.RecptBkgr];

            // The style only applies if MappingName equals the name of the bound table; otherwise
            // the DataGrid falls back to its default columns.
            artStyle.MappingName = FindArtTable.TableName;
            artStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn articleCode = new ColoredTextBoxColumn();
            articleCode.HeaderText = sysMgr.GetString(ListTitles.Articul);
            articleCode.MappingName = FindArtTable.ArtCode;
            articleCode.ShowSelect = true;
            articleCode.Alignment = HorizontalAlignment.Left;
            int? tmp = profile.Parameters.GetNumberParameter(CashPvg.WIDTH_FINDARTC_ARTICUL);
            // A missing profile parameter falls back to a fixed width: 70 here, 120 for the
            // package name, 90 for both price columns.
            articleCode.Width = tmp.HasValue ? tmp.Value : 70;

            // No width is set here, because ResizeGrid stretches column index 1, which is always
            // this column, to fill the remaining grid width.
            ColoredTextBoxColumn artName = new ColoredTextBoxColumn();
            artName.HeaderText = sysMgr.GetString("ArticlieName");
            artName.MappingName = FindArtTable.ArtName;
            artName.ShowSelect = true;

            ColoredTextBoxColumn packName = new ColoredTextBoxColumn();
            packName.HeaderText = sysMgr.GetString("PackageName");
            packName.MappingName = FindArtTable.PackName;
            packName.ShowSelect = true;
            packName.Alignment = HorizontalAlignment.Left;
            tmp = profile.Parameters.GetNumberParameter(CashPvg.WIDTH_FINDARTC_NAME);
            packName.Width = tmp.HasValue ? tmp.Value : 120;

            MoneyColumn packPrice = new MoneyColumn();
            packPrice.HeaderText = sysMgr.GetString("PackagePrice");
            packPrice.MappingName = FindArtTable.PackPrice;
            packPrice.ShowSelect = true;
            packPrice.Alignment = HorizontalAlignment.Right;
            tmp = profile.Parameters.GetNumberParameter(CashPvg.WIDTH_FINDARTC_PRICE);
            packPrice.Width = tmp.HasValue ? tmp.Value : 90;

            MoneyColumn packPriceAdditionalCurrency = new MoneyColumn();
            packPriceAdditionalCurrency.HeaderText = sysMgr.GetString("PackagePriceAdditionalCurrency");
            packPriceAdditionalCurrency.MappingName = FindArtTable.PackPriceAdditionalCurrency;
            packPriceAdditionalCurrency.ShowSelect = true;
            packPriceAdditionalCurrency.Alignment = HorizontalAlignment.Right;
            tmp = profile.Parameters.GetNumberParameter(CashPvg.WIDTH_FINDARTC_COURRENCY);
            // A configured width of 0 hides the additional-currency column, and its header is
            // cleared so no caption text is drawn.
            packPriceAdditionalCurrency.Width = tmp.GetValueOrDefault(90);
            if (packPriceAdditionalCurrency.Width == 0) {
                packPriceAdditionalCurrency.HeaderText = string.Empty;
            }

            // IsReg decides whether the additional-currency price column is shown; in both layouts
            // artName stays at index 1, which ResizeGrid depends on.
            artStyle.GridColumnStyles.AddRange(profile.Parameters[CashPvg.IsReg] ? new DataGridColumnStyle[] {
				articleCode, artName, packName, packPriceAdditionalCurrency, packPrice} :
                new DataGridColumnStyle[] { articleCode, artName, packName, packPrice });
            // On the first show DataSource is still null, so this returns at once; Init calls
            // ResizeGrid again after binding.
            ResizeGrid();
        }

        /// <summary>
        /// Resize grid's columns </summary>
        private void ResizeGrid() {
            if (articleGrid.DataSource == null) {
                return;
            }
            int vScrollSize = 0;
            // Looks for the grid's vertical scrollbar among its child controls and counts its
            // width only while it is visible, so hidden scrollbars take no space.
            foreach (Control c in articleGrid.Controls) {
                VScrollBar sb = c as VScrollBar;
                if (sb != null) {
                    if (!sb.Visible) {
                        break;
                    }
                    vScrollSize = sb.Width;
                    break;
                }
            }
            int width = 0;
            foreach (DataGridColumnStyle col in artStyle.GridColumnStyles) {
                width += col.Width;
            }
            // The sum includes artName's own current width, so repeated calls settle on the same
            // result. Example: grid 500 wide, visible scrollbar 17, all columns summing to 380
            // gives artName 500-380-17-4 = 99 pixels more; a negative result shrinks it.
            artStyle.GridColumnStyles[1].Width += articleGrid.Width - width - vScrollSize - 4;
        }

        #endregion

        #region Init

        private void Init() {

            // OK and Cancel are tied to on-screen buttons, while Next and Previous have keys only;
            // RegisterFastKeys comes after all four are set.
            InitFastButton(okButton, FastKeys.FindArtOk, false, false, true, true);
            InitFastButton(escButton, FastKeys.FindArtCancel, false, false, true, true);
            InitFastButton(FastKeys.FindArtNext, false);
            InitFastButton(FastKeys.FindArtPrevious, false);
            RegisterFastKeys();

            artNameLabel.Text = "";
            InitGrid();
            // Rebinds on every show to the table from BeginFindArt, which is paired with
            // EndFindArt in the ChildHided handler.
            articleGrid.DataSource = domainService.BeginFindArt();
            ResizeGrid();
        }
        #endregion


        #region логика поведения

        /// <summary>
        /// Выбор строки </summary>
        private void ArticleOk() {
            // The form's BindingContext gives the CurrencyManager behind the grid; Position is -1
            // when the list is empty, and then nothing is added.
            CurrencyManager cm = (CurrencyManager)BindingContext[articleGrid.DataSource];
            if (cm.Position != -1) {
                // The package id is read from the current row before the form is hidden. The item
                // is then added as a free-search input and the receipt body is refreshed.
                string packId = ((FindArtDataSet.FINDARTRow)((DataRowView)cm.Current).Row).PACKID.ToString();
                ChildHide();
                domainService.Slots.CurrentReceipt.AddReceiptItem(packId, device, ArticleInputType.FreeSearch, false, true);
                domainService.RefreshReceiptBody();
            }
        }

        /// <summary>
        /// выход без выбора строки </summary>
        private void ArticleCancel() {
            ChildHide();
        }

        /// <summary>
        /// Перемещение курсора вниз</summary>
        private void ArticleNext() {
            CurrencyManager cm = (CurrencyManager)BindingContext[articleGrid.DataSource];
            // CurrencyManager clamps Position to the first and last rows, so pressing past either
            // end leaves the selection where it is.
            cm.Position++;
        }

        /// <summary>
        /// Перемещение курсора вверх</summary>
        private void ArticlePrevious() {
            CurrencyManager cm = (CurrencyManager)BindingContext[articleGrid.DataSource];
            cm.Position--;
        }

        /// <summary>
        /// поиск артикулов по имени</summary>
        private void FindArt() {
            // The whole label text is the query, and columns are re-fitted afterwards because the
            // row count may change scrollbar visibility.
            domainService.FindArt(artNameLabel.Text);
            ResizeGrid();
        }


        /// <summary>
        /// Обработка нажатия быстрых клавиш </summary>
        private void FindArticleForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e) {
            CashProfile profile = CashProfile.GetUniqueInstance();
            // Each branch compares the pressed key with the key configured in the profile and sets
            // IsCommit only when it handles the key; unmatched keys leave e unchanged.
            if (e.Key == profile.CashFastKeys[FastKeys.FindArtOk].Key) {
                ArticleOk();
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.FindArtCancel].Key) {
                ArticleCancel();
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.FindArtNext].Key) {
                ArticleNext();
                e.IsCommit = true;
                return;
            }
            if (e.Key == profile.CashFastKeys[FastKeys.FindArtPrevious].Key) {
                ArticlePrevious();
                e.IsCommit = true;
                return;
            }
        }

        #endregion

        /// <summary>
        /// Инициализация формы при отображении</summary>
        private void FindArticleForm_ChildShowed(object sender, EventArgs e) {
            Init();
        }

        private void okButton_Click(object sender, System.EventArgs e) {
            ArticleOk();
        }

        private void escButton_Click(object sender, System.EventArgs e) {
            ArticleCancel();
        }

        #region resize grid

        private void articleGrid_Resize(object sender, System.EventArgs e) {
            ResizeGrid();
        }

        private void articleGrid_VisibleChanged(object sender, System.EventArgs e) {
            ResizeGrid();
        }
        #endregion

        private void FindArticleForm_FormActivated(object sender, System.EventArgs e) {
            // Subscribes only while the form is active, so keyboard input does not reach an
            // inactive form; Deactivated removes the handler, which works with a new delegate
            // because delegates compare by target and method.
            deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private void FindArticleForm_FormDeactivated(object sender, System.EventArgs e) {
            deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
        }

        private void FindArticleForm_ChildHided(object sender, System.EventArgs e) {
            domainService.EndFindArt();
        }

        private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e) {
            // Device messages may come from a non-UI thread; Invoke runs KeyBoardMessage on the
            // form's thread and waits for it to finish.
            if (InvokeRequired) {
                KeyBoardMessageDelegate md = new KeyBoardMessageDelegate(KeyBoardMessage);
                Invoke(md, e);
            }
            else {
                KeyBoardMessage(e);
            }
        }

        private delegate void KeyBoardMessageDelegate(DeviceManager.StringMessageEventArgs e);

        private void KeyBoardMessage(DeviceManager.StringMessageEventArgs e) {
            device = e.Device;
            // A partial message is appended to the label text and a full message replaces it;
            // either way a new search runs at once with the resulting text.
            if (e.PieceOfMessage) {
                artNameLabel.AddString(e.Message);
            }
            else {
                artNameLabel.Text = e.Message;
            }
            FindArt();
        }

        private void virtualKeyboard_Click(object sender, EventArgs e) {
            domainService.VirtualKeyboard(false);
        }
    }
}
