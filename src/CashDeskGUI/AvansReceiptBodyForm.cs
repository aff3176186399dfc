/*
 * Shows the item lines of the current advance receipt in a read-only grid, and lets the cashier
 * accept, cancel or print the receipt and change which quantities are selected. When the base form
 * raises ChildShowed, Init registers the fast keys, builds the grid columns and binds the grid
 * through UpdateBody. Each command reaches one private method, from either its button or its
 * mapped fast key. Commands that change items first update domainService.Market.AvansReceipt and
 * then call UpdateBody, which rebinds RefundReceiptItems and keeps the selected row. Grid resizes
 * stretch the article name column so the columns fill the grid width.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.Globals.DataGridStyles;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// A child form that works on the advance receipt held by domainService.Market; it holds no
    /// item data of its own and rereads the receipt on every refresh.
    /// </summary>
    public class AvansReceiptBodyForm : ChildBaseForm
    {
        /// <summary>
        /// The OK, Esc and Print buttons sit in the inherited infoPanel; the item buttons sit in
        /// panel1.
        /// </summary>
        private FlatButton okButton;
        private DataGridTableStyle receiptBodyStyle;
        private CashDataGrid receiptBodyGrid;
        private System.Windows.Forms.Label artInfoLabel;
        private System.Windows.Forms.Label ArtNameLabel;
        private Panel panel1;
        private FlatButton setCountButton;
        private FlatButton clearItemsButton;
        private FlatButton addItemsButton;
        private Panel panel2;
        private FlatButton btnPrint;
        private FlatButton escButton;
        /// <summary>
        /// Size, position and text come from the form's resource file through ApplyResources.
        /// Layout is suspended while the controls are added and resumed at the end. Each button's
        /// Click and the grid's Resize are wired here to the handlers at the bottom of the class.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AvansReceiptBodyForm));
            this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.receiptBodyStyle = new System.Windows.Forms.DataGridTableStyle();
            this.receiptBodyGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
            this.artInfoLabel = new System.Windows.Forms.Label();
            this.ArtNameLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.setCountButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.clearItemsButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.addItemsButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnPrint = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).BeginInit();
            this.panel1.SuspendLayout();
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
            this.infoPanel.Controls.Add(this.btnPrint);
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
            // receiptBodyStyle
            // 
            this.receiptBodyStyle.AllowSorting = false;
            this.receiptBodyStyle.DataGrid = this.receiptBodyGrid;
            resources.ApplyResources(this.receiptBodyStyle, "receiptBodyStyle");
            this.receiptBodyStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.receiptBodyStyle.ReadOnly = true;
            this.receiptBodyStyle.RowHeadersVisible = false;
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
            this.receiptBodyGrid.Resize += new System.EventHandler(this.receiptBodyGrid_Resize);
            // 
            // artInfoLabel
            // 
            resources.ApplyResources(this.artInfoLabel, "artInfoLabel");
            this.artInfoLabel.BackColor = System.Drawing.Color.Black;
            this.artInfoLabel.ForeColor = System.Drawing.Color.White;
            this.artInfoLabel.Name = "artInfoLabel";
            // 
            // ArtNameLabel
            // 
            resources.ApplyResources(this.ArtNameLabel, "ArtNameLabel");
            this.ArtNameLabel.BackColor = System.Drawing.Color.Black;
            this.ArtNameLabel.ForeColor = System.Drawing.Color.White;
            this.ArtNameLabel.Name = "ArtNameLabel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.setCountButton);
            this.panel1.Controls.Add(this.clearItemsButton);
            this.panel1.Controls.Add(this.addItemsButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // setCountButton
            // 
            this.setCountButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.setCountButton, "setCountButton");
            this.setCountButton.Name = "setCountButton";
            this.setCountButton.TabStop = false;
            this.setCountButton.Click += new System.EventHandler(this.setCountButton_Click);
            // 
            // clearItemsButton
            // 
            this.clearItemsButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.clearItemsButton, "clearItemsButton");
            this.clearItemsButton.Name = "clearItemsButton";
            this.clearItemsButton.TabStop = false;
            this.clearItemsButton.Click += new System.EventHandler(this.clearItemsButton_Click);
            // 
            // addItemsButton
            // 
            this.addItemsButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.addItemsButton, "addItemsButton");
            this.addItemsButton.Name = "addItemsButton";
            this.addItemsButton.TabStop = false;
            this.addItemsButton.Click += new System.EventHandler(this.addItemsButton_Click);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnPrint
            // 
            this.btnPrint.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.TabStop = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // AvansReceiptBodyForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.artInfoLabel);
            this.Controls.Add(this.ArtNameLabel);
            this.Controls.Add(this.receiptBodyGrid);
            this.Name = "AvansReceiptBodyForm";
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.AvansReceiptBodyForm_FastKeyPressed);
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.AvansReceiptBodyForm_ChildShowed);
            this.Controls.SetChildIndex(this.receiptBodyGrid, 0);
            this.Controls.SetChildIndex(this.ArtNameLabel, 0);
            this.Controls.SetChildIndex(this.artInfoLabel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.receiptBodyGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only creates the controls; the grid and its data are set up later, each time ChildShowed
        /// fires.
        /// </summary>
        public AvansReceiptBodyForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the grid's columns from scratch, so running it again does not duplicate them.
        /// Colors and most column widths come from the shared CashProfile.
        /// </summary>
        private void InitGrid()
        {
            // The same profile instance also supplies the fast key mapping in the key handler.
            CashProfile profile = CashProfile.GetUniqueInstance();
            //
            // Colors
            //
            receiptBodyStyle.HeaderBackColor = profile.Colors[QuaneRen.MP2003.Globals.CashDesk.UserColors.DataGridHead];
            receiptBodyStyle.HeaderForeColor = profile.Colors[QuaneRen.MP2003.Globals.CashDesk.UserColors.DataGridHeadText];
            receiptBodyGrid.BackgroundColor = profile.Colors[QuaneRen.MP2003.Globals.CashDesk.UserColors.DataGridBackground];
            //
            // Bind
            //
            receiptBodyStyle.MappingName = "OfflineReceiptItem[]";

            //
            // TableStyle of the Grid
            //
            receiptBodyStyle.GridColumnStyles.Clear();
            // Article Name
            ColoredTextBoxColumn columnArticleName = new ColoredTextBoxColumn();
            // Header texts are looked up by numeric id through GetString. The article name column
            // has no width of its own, because ResizeGrid sizes it.
            columnArticleName.HeaderText = GetString(2195);
            columnArticleName.MappingName = "ArticleName";
            columnArticleName.ShowSelect = true;
            // Article artPrice
            ColoredTextBoxColumn columnPrice = new ColoredTextBoxColumn();
            columnPrice.HeaderText = GetString(2196);
            columnPrice.MappingName = "Price";
            columnPrice.ShowSelect = true;
            columnPrice.Alignment = HorizontalAlignment.Right;
            // A missing profile parameter comes back as null and falls back to the literal. For
            // example, with no PriceLength set, the price column is 90 pixels wide.
            columnPrice.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.PriceLength) ?? 90);
            // Count
            ColoredTextBoxColumn columnSelectedCount = new ColoredTextBoxColumn();
            columnSelectedCount.HeaderText = GetString(2197);
            columnSelectedCount.MappingName = "SelectedCount";
            columnSelectedCount.ShowSelect = true;
            columnSelectedCount.Alignment = HorizontalAlignment.Right;
            columnSelectedCount.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.QuantityLength) ?? 70);
            // TotalCost
            ColoredTextBoxColumn columnTotalCost = new ColoredTextBoxColumn();
            columnTotalCost.HeaderText = GetString(2198);
            columnTotalCost.MappingName = "TotalCost";
            columnTotalCost.ShowSelect = true;
            columnTotalCost.Alignment = HorizontalAlignment.Right;
            columnTotalCost.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.TotalCostLength) ?? 90);

            // BarCode
            ColoredTextBoxColumn columnBarCode = new ColoredTextBoxColumn();
            columnBarCode.HeaderText = GetString(2199);
            columnBarCode.MappingName = "BarCode";
            columnBarCode.ShowSelect = true;
            columnBarCode.Alignment = HorizontalAlignment.Left;
            columnBarCode.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.BarCodeLength) ?? 140);
            // ArticleCode
            ColoredTextBoxColumn columnArticleCode = new ColoredTextBoxColumn();
            columnArticleCode.HeaderText = GetString(2200);
            columnArticleCode.MappingName = "ArticleCode";
            columnArticleCode.ShowSelect = true;
            columnArticleCode.Alignment = HorizontalAlignment.Left;
            columnArticleCode.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.ArtCodeLength) ?? 70);
            // ArticleUnit
            ColoredTextBoxColumn columnArticleUnit = new ColoredTextBoxColumn();
            columnArticleUnit.HeaderText = GetString(2201);
            columnArticleUnit.MappingName = "UnitName";
            columnArticleUnit.ShowSelect = true;
            columnArticleUnit.Alignment = HorizontalAlignment.Center;
            columnArticleUnit.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.UnitLength) ?? 70);
            // Discount
            ColoredTextBoxColumn columnTotalDiscount = new ColoredTextBoxColumn();
            columnTotalDiscount.HeaderText = GetString(2289);
            columnTotalDiscount.MappingName = "TotalDiscountSum";
            columnTotalDiscount.ShowSelect = true;
            columnTotalDiscount.Alignment = HorizontalAlignment.Right;
            columnTotalDiscount.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.DiscountLength) ?? 80);
            // AvansOutCount
            ColoredTextBoxColumn columnAvansOutCount = new ColoredTextBoxColumn();
            columnAvansOutCount.HeaderText = GetString(2793);
            columnAvansOutCount.MappingName = "AvansOutCount";
            columnAvansOutCount.ShowSelect = true;
            columnAvansOutCount.Alignment = HorizontalAlignment.Right;
            columnAvansOutCount.Width = (profile.Parameters.GetNumberParameter(QuaneRen.MP2003.Globals.CashDesk.CashPvg.AvansOutCountLength) ?? 70);

            // The order of this array sets both the display order and the indexes. Index 2 is the
            // article name column, and ResizeGrid depends on that.
            receiptBodyStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[]
				{columnBarCode,columnArticleCode,columnArticleName,columnPrice,columnSelectedCount,columnAvansOutCount,columnArticleUnit,columnTotalDiscount,columnTotalCost});
        }

        /// <summary>
        /// Sets the article name column so that all columns together fill the grid's inner width.
        /// </summary>
        private void ResizeGrid()
        {
            // Nothing is sized until UpdateBody has bound the data, including resizes raised while
            // the form is still being built.
            if (receiptBodyGrid.DataSource == null) return;

            int scrollWidth = 0;
            // The grid's vertical scrollbar is one of its child controls. Its width is subtracted
            // only while it is visible.
            foreach (Control c in receiptBodyGrid.Controls)
            {
                VScrollBar sb = c as VScrollBar;
                if (sb != null)
                {
                    // The search stops at the first VScrollBar, whether or not it is visible.
                    if (!sb.Visible) break;
                    scrollWidth = sb.Width;
                    break;
                }
            }

            int totalWidth = 0;
            foreach (DataGridColumnStyle style in receiptBodyStyle.GridColumnStyles)
            {
                totalWidth += style.Width;
            }
            // The width gap, less the scrollbar and 4 pixels for borders, is added to the name
            // column and may be negative. For example, a 700 pixel grid with 640 pixels of columns
            // and a 17 pixel scrollbar gives 700 - 640 - 17 - 4 = 39 extra pixels.
            receiptBodyStyle.GridColumnStyles[2].Width += receiptBodyGrid.Width - totalWidth - scrollWidth - 4;
        }

        /// <summary>
        /// Runs each time the form is shown. The columns are built before UpdateBody binds data, so
        /// the table style is already in place when the grid picks its columns.
        /// </summary>
        private void Init()
        {
            InitFastButton(okButton, QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonOkPay, false, false, true, true);
            InitFastButton(escButton, QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonEscPay, false, false, true, true);
            InitFastButton(btnPrint, QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonPrintAvansOutReceipt, false, false, true, true);
            // These keys have no button; they are registered only so that the key handler receives
            // them.
            InitFastButton(QuaneRen.MP2003.Globals.CashDesk.FastKeys.GoToPreviousItem, false);
            InitFastButton(QuaneRen.MP2003.Globals.CashDesk.FastKeys.GoToNextItem, false);
            InitFastButton(clearItemsButton, QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonClearOfflineReceiptItems, false, false, true, true);
            InitFastButton(addItemsButton, QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonAddAllOfflineReceiptItems, false, false, true, true);
            InitFastButton(setCountButton, QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonSetOfflineReceiptItemCount, false, false, true, true);
            InitFastButton(QuaneRen.MP2003.Globals.CashDesk.FastKeys.Up, false);
            InitFastButton(QuaneRen.MP2003.Globals.CashDesk.FastKeys.Down, false);

            RegisterFastKeys();

            InitGrid();

            UpdateBody();

            // The bindings are cleared first because Init runs on every show, and binding the same
            // property twice throws. ArtNameLabel follows the current grid row, because it uses
            // the form's BindingContext with the same data source.
            ArtNameLabel.DataBindings.Clear();
            ArtNameLabel.DataBindings.Add("Text", receiptBodyGrid.DataSource, "ArticleName");

            artInfoLabel.DataBindings.Clear();
            artInfoLabel.Text = "";
        }

        /// <summary>
        /// Hides the form when there is no advance receipt. Otherwise it rebinds the grid to the
        /// receipt's current item list.
        /// </summary>
        private void UpdateBody()
        {
            if (domainService.Market.AvansReceipt == null)
            {
                ChildHide();
                return;
            }

            if (receiptBodyGrid.DataSource == null)
            {
                receiptBodyGrid.DataSource = domainService.Market.AvansReceipt.RefundReceiptItems;
            }
            else
            {
                // Assigning a new DataSource resets the current row. The old position is saved and
                // restored, so the cursor stays on the same row, for example row 3, after the
                // counts change.
                CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
                int position = cm.Position;
                receiptBodyGrid.DataSource = domainService.Market.AvansReceipt.RefundReceiptItems;
                this.BindingContext[receiptBodyGrid.DataSource].Position = position;
            }
        }

        /// <summary>
        /// Opens the accept form as a child of this one. After it returns, UpdateBody rereads the
        /// receipt and hides this form if the receipt is gone.
        /// </summary>
        private void AvansReceiptBodyOk()
        {
            AvansAcceptForm avansAcceptForm = new AvansAcceptForm();
            avansAcceptForm.ChildShow(ChildInfo);
            UpdateBody();
        }

        private void AvansReceiptBodyCancel()
        {
            // The domain service handles cancelling; this form makes no refresh of its own here.
            domainService.AvansReceiptBodyCancel();            
        }

        /// <summary>
        /// Clears the item selection on the receipt, then refreshes the grid so the new values
        /// show.
        /// </summary>
        private void AvansReceiptClearItems()
        {
            domainService.Market.AvansReceipt.ClearRefundItems();
            UpdateBody();
        }

        /// <summary>
        /// Sets every item to its maximum through the receipt, then refreshes the grid.
        /// </summary>
        private void AvansReceiptAddItems()
        {
            domainService.Market.AvansReceipt.SetMaxAllRefundItems();
            UpdateBody();
        }

        /// <summary>
        /// Edits the selected quantity of the current row with a quantity keyboard.
        /// </summary>
        private void AvansReceiptSetCount()
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
            // Position is -1 when the list is empty, so nothing is edited.
            if (cm.Position != -1)
            {
                OfflineReceiptItem receiptItem = (OfflineReceiptItem)cm.Current;
                // Items whose Count equals the empty quantity cannot be edited.
                if (receiptItem.Count == receiptItem.Count.EmptyQuantity)
                    return;

                QuantityKeyboardForm form = new QuantityKeyboardForm();
                // The keyboard opens on the existing selection, or on the full count when nothing
                // is selected yet. MaxCount limits the entry to the item's Count.
                form.Count = (receiptItem.SelectedCount.IsEmpty ? receiptItem.Count : receiptItem.SelectedCount);
                form.MaxCount = receiptItem.Count;
                form.ChildShow(ChildInfo);
                // The item is written and the grid refreshed only when the cashier confirms and
                // the value really changed. The keyboard form is closed in every case.
                if (form.IsOk)
                {
                    if (receiptItem.SelectedCount != form.Count)
                    {
                        receiptItem.SelectedCount = form.Count;
                        UpdateBody();
                    }
                }
                form.Close();
            }
        }

        private void Print()
        {
            // The form's window handle is passed to the domain service's print call.
            domainService.PrintAvansOutReceipt(this.Handle);
        }

        #region " Event Handlers "

        private void AvansReceiptBodyForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Compares the pressed key with the key that CashProfile maps to each command, and acts on
        /// the first match. Setting IsCommit marks the key as handled; keys that match nothing
        /// leave it untouched.
        /// </summary>
        private void AvansReceiptBodyForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();
            if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonOkPay].Key)
            {
                AvansReceiptBodyOk();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonEscPay].Key)
            {
                AvansReceiptBodyCancel();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.GoToPreviousItem].Key)
            {
                // Moving the CurrencyManager position also moves the grid row and the bound name
                // label.
                CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
                cm.Position--;
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.GoToNextItem].Key)
            {
                CurrencyManager cm = (CurrencyManager)this.BindingContext[receiptBodyGrid.DataSource];
                cm.Position++;
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonClearOfflineReceiptItems].Key)
            {
                AvansReceiptClearItems();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonAddAllOfflineReceiptItems].Key)
            {
                AvansReceiptAddItems();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonSetOfflineReceiptItemCount].Key)
            {
                AvansReceiptSetCount();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[QuaneRen.MP2003.Globals.CashDesk.FastKeys.ButtonPrintAvansOutReceipt].Key)
            {
                Print();
                e.IsCommit = true;
            }
        }

        #endregion
        /// <summary>
        /// The buttons run the same private methods as their fast keys, so both paths behave the
        /// same.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            AvansReceiptBodyOk();
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            AvansReceiptBodyCancel();
        }

        private void addItemsButton_Click(object sender, EventArgs e)
        {
            AvansReceiptAddItems();
        }

        private void clearItemsButton_Click(object sender, EventArgs e)
        {
            AvansReceiptClearItems();
        }

        private void setCountButton_Click(object sender, EventArgs e)
        {
            AvansReceiptSetCount();
        }

        /// <summary>
        /// The name column is refit each time the grid changes size.
        /// </summary>
        private void receiptBodyGrid_Resize(object sender, EventArgs e)
        {
            ResizeGrid();
        }

        /// <summary>
        /// Has the same effect as the print fast key.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            Print();
        }
    }
}
