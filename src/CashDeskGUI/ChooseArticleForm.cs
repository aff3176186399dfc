/*
 * Shows a read-only grid of articles sorted by name, from which the cashier confirms one with
 * Enter, a double-click or the OK button, or cancels with Esc. The caller assigns Articles, which
 * rebuilds the columns, sorts a copy and binds it. After the form hides, Article returns the row
 * at the grid's current position, but only if the last confirm passed its permission check.
 * Confirm and cancel raise before and after events, or a cancel-reason event when permission is
 * missing, in which case the form stays open. ResizeGrid stretches the first column so the columns
 * fill the grid width.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.Globals.DataGridStyles;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
    /// Форма выбора товара
	/// </summary>
    public class ChooseArticleForm : DialogBoxBaseForm
	{
        // идентификаторы строк
        private const int ArticleNameCaptionId = 2195;
        private const int BarcodeCaptionId = 2310;
        private const int PriceCaptionId = 2196;
        private const int NeededSumCaptionId = 2905;
        private const int NotPrivilegedMessageId = 17;

        /// <summary>
        /// Set to true only by a permitted confirm, and reset by Init and by a permitted cancel;
        /// the Article getter returns nothing unless it is true.
        /// </summary>
        private bool _isOk;
        private List<Article> _articles;

        #region Controls
        private System.ComponentModel.IContainer components;
        private FlatButton escButton;
        private FlatButton okButton;
        protected CashDataGrid ordersDataGrid;
        private DataGridTableStyle ordersStyle;
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
		public ChooseArticleForm()
		{
			// Only creates controls and wires handlers here; grid columns are built later by Init
			// or the Articles setter.
			InitializeComponent();
		}

        /// <summary>
        /// Инициализация формы
        /// </summary>
        protected virtual void Init()
        {
            // инициализирую клавиши быстрого доступа
            InitFastButton(FastKeys.Up, false);
            // Up and Down are registered without buttons; the FastKeyPressed handler moves the
            // grid position for them.
            InitFastButton(FastKeys.Down, false);
            InitFastButton(okButton, FastKeys.Enter, false, false, true, true);
            InitFastButton(escButton, FastKeys.Esc, false, false, true, true);

            // регистрирую
            RegisterFastKeys();
            
            // Safe to repeat after the Articles setter has already built the columns, because
            // InitGrid clears the column styles before adding new ones.
            InitGrid();

            // инициализирую входные параметры
            _isOk = false;
        }

        /// <summary>
        /// Иницилизация грида
        /// </summary>
        private void InitGrid()
        {
            // Column widths come from profile parameters, with 200, 200 and 100 used when a
            // parameter is absent; the name column keeps its default width until ResizeGrid
            // adjusts it.
            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            // устанавливаю правила отображения для списка товаров
            ordersStyle.MappingName = typeof(Article[]).Name;
            // Without this clear, every Init or Articles assignment would append another set of
            // columns.
            ordersStyle.GridColumnStyles.Clear();

            // колонка наименование
            ColoredTextBoxColumn nameCol = new ColoredTextBoxColumn {HeaderText = GetString(ArticleNameCaptionId), MappingName = "ArticleName", ShowSelect = true};

            // колонка штрих-код
            ColoredTextBoxColumn barcodeCol = new ColoredTextBoxColumn
                                                  {
                                                      HeaderText = GetString(BarcodeCaptionId),
                                                      Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ART_COLUMN_WIDTH_MEASURE) ?? 200,
                                                      MappingName = "PackName",
                                                      ShowSelect = true
                                                  };

            // колонка текущей цены
            ColoredTextBoxColumn priceCol = new ColoredTextBoxColumn
                                                {
                                                    HeaderText = GetString(PriceCaptionId),
                                                    Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ART_COLUMN_WIDTH_PRICE) ?? 200,
                                                    MappingName = "Price", ShowSelect = true,
                                                    Alignment = HorizontalAlignment.Right
                                                };

            // колонка трубуемой в МУ суммы для добавления
            ColoredTextBoxColumn secondPriceCol = new ColoredTextBoxColumn
                                                {
                                                    HeaderText = GetString(NeededSumCaptionId),
                                                    Width = cashProfile.Parameters.GetNumberParameter(CashPvg.ART_COLUMN_WIDTH_PRICE_MU) ?? 100,
                                                    MappingName = "PriceAdditionalCurrency",
                                                    ShowSelect = true,
                                                    Alignment = HorizontalAlignment.Right
                                                };

            // A configured width of 0 hides the column visually, but the column is still added if
            // the currency-column parameter is on.
            if (secondPriceCol.Width == 0)
                // Если ширина столбца неуказана, то заголовок столбца убираю
                secondPriceCol.HeaderText = String.Empty;

            // With the currency parameter on, the order is name, barcode, second price, price;
            // otherwise the second-price column is left out.
            ordersStyle.GridColumnStyles.AddRange(cashProfile.Parameters[CashPvg.ART_COLUMN_SHOW_CURRENCY_COLUMN] ? new[] { nameCol, barcodeCol, secondPriceCol, priceCol } : new DataGridColumnStyle[] { nameCol, barcodeCol, priceCol });

            // Does nothing when no data is bound yet.
            ResizeGrid();
        }

        /// <summary>
        /// Изменить размер грида товаров таким образом, что бы не было горизонтального скролла
        /// </summary>
		protected void ResizeGrid()
		{
			// Nothing is bound before Articles is set, so there is no layout to fit.
			if (ordersDataGrid.DataSource == null)
				return;

			int scrollBarWidth = 0;
			// Only the first vertical scroll bar found counts; when it is hidden, no width is
			// reserved for it.
			foreach (Control ctrl in ordersDataGrid.Controls)
			{
				var scrollBar = ctrl as VScrollBar;

				if (scrollBar != null)
				{
					if (!scrollBar.Visible)
						break;

					scrollBar.BackColor = ordersStyle.HeaderBackColor;

					// The scroll bar is widened to twice the system width, and that widened value
					// is what gets reserved.
					scrollBar.Width = SystemInformation.VerticalScrollBarWidth * 2;
					scrollBarWidth = scrollBar.Width;
					break;
				}
			}

			// The sum includes the first column itself, so a repeated call with unchanged sizes
			// adds zero.
			int gridColWidth = 0;
			foreach (DataGridColumnStyle colStyle in ordersStyle.GridColumnStyles)
			{
				gridColWidth += colStyle.Width;
			}
			// Example: grid 800 wide, columns summing to 500 and a visible 34-wide scroll bar give
			// the first column 800-500-34-4 = 262 extra; if the columns are wider than the grid,
			// the result is negative and the first column shrinks.
			ordersStyle.GridColumnStyles[0].Width += ordersDataGrid.Width - gridColWidth - scrollBarWidth - 4;
		}

        /// <summary>
        /// подтвердить выбор товара
        /// </summary>
        private void ChooseArticleOk()
        {
            // The same table is passed to the before, cancel-reason and after events of one
            // attempt.
            var args = new Hashtable();
            // событие перед подтверждением выбора товара
            EventCenter.SendEvent(CashDeskEvents.ChooseArticleForm_BeforeOk, args);
            // On refusal, _isOk and the form stay as they are, so the cashier can try again or
            // cancel.
            if (!domainService.CheckPermission(CashierPermissions.CHOOSE_ARTICLE_OK))
            {
                // если отсутствует право на подтверждение выбора товара
                //      сообщаю, что нельзя выбрать товар
                args.Add(CashDeskEventInfo.CancelReason, GetString(NotPrivilegedMessageId));
                EventCenter.SendEvent(CashDeskEvents.ChooseArticleForm_CancelOk, args);
                return;
            }
            // Set before hiding, so Article already returns the selection once the form is closed.
            _isOk = true;
            
            ChildHide();

            // событие после подтверждения выбора товара
            EventCenter.SendEvent(CashDeskEvents.ChooseArticleForm_AfterOk, args);
        }

        /// <summary>
        /// отменить выбор товара
        /// </summary>
        private void ChooseArticleCancel()
        {
            var args = new Hashtable();
            // событие перед отменой выбора товара
            EventCenter.SendEvent(CashDeskEvents.ChooseArticleForm_BeforeCancel, args);
            if (!domainService.CheckPermission(CashierPermissions.CHOOSE_ARTICLE_CANCEL))
            {
                // если отсутствует право на отмену выбора товара
                //      сообщаю, что нельзя отменить выбор
                args.Add(CashDeskEventInfo.CancelReason, GetString(NotPrivilegedMessageId));
                EventCenter.SendEvent(CashDeskEvents.ChooseArticleForm_CancelCancel, args);
                return;
            }
            // Clearing the flag makes Article return null even if an earlier confirm had
            // succeeded.
            _isOk = false;
            
            ChildHide();

            // событие после отмены выбора товара
            EventCenter.SendEvent(CashDeskEvents.ChooseArticleForm_AfterCancel, args);
        }

        /// <summary>
        /// Выбранный товар
        /// </summary>
        public Article Article
        {
            get
            {
                if (_isOk)
                {
                    // The currency manager for the bound array tracks the highlighted row; its
                    // Position is -1 when the list is empty.
                    var cm = (CurrencyManager) BindingContext[ordersDataGrid.DataSource];
                    if (cm.Position != -1) return (Article)cm.Current;
                }
                return null;
            }
        }

        /// <summary>
        /// Товары
        /// </summary>
        public Article[] Articles
        {
            set
            {
                // Columns are rebuilt before binding so the table style exists when the data
                // arrives.
                InitGrid();
                // Sorting a copy leaves the caller's array in its original order.
                var tmp = new List<Article>(value);
                tmp.Sort(CompareArticle);
                _articles = tmp;
                // Bound as an array so its type name matches the table style's MappingName of
                // Article[].
                ordersDataGrid.DataSource = tmp.ToArray();
                ResizeGrid();
            }
        }

        /// <summary>
        /// Null entries sort first: (null, article) gives -1, (null, null) gives 0, and two
        /// articles are ordered by String.Compare on ArticleName.
        /// </summary>
        private int CompareArticle(Article x, Article y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            return y != null ? String.Compare(x.ArticleName, y.ArticleName) : 1;
        }

        /// <summary>
        /// Событие при показе формы
        /// </summary>
        private void MyOrdersForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Событие при нажатии быстрых клавиш
        /// </summary>
        private void MyOrdersForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            CashProfile cashProf = CashProfile.GetUniqueInstance();
            // Keys are compared with those configured in the cash profile, so remapping them there
            // changes which keystrokes act; unmatched keys leave IsCommit untouched.
            if (e.Key == cashProf.CashFastKeys[FastKeys.Up].Key)
            {
                var cm = (CurrencyManager) BindingContext[ordersDataGrid.DataSource];
                // Moves the highlighted row up by one; Down below moves it down by one in the same
                // way.
                cm.Position--;
                e.IsCommit = true;
            }
            else if (e.Key == cashProf.CashFastKeys[FastKeys.Down].Key)
            {
                var cm = (CurrencyManager) BindingContext[ordersDataGrid.DataSource];
                cm.Position++;
                e.IsCommit = true;
            }
            else if (e.Key == cashProf.CashFastKeys[FastKeys.Enter].Key)
            {
                // Enter runs the same permission-checked path as the OK button and a double-click.
                ChooseArticleOk();
                e.IsCommit = true;
            }
            else if (e.Key == cashProf.CashFastKeys[FastKeys.Esc].Key)
            {
                ChooseArticleCancel();
                e.IsCommit = true;
            }
        }

        /// <summary>
        /// Событие при нажатии кнопки 'Enter'
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            ChooseArticleOk();
        }

        /// <summary>
        /// Событие при нажатии кнопки отмена
        /// </summary>
        private void escButton_Click(object sender, EventArgs e)
        {
            ChooseArticleCancel();
        }

        /// <summary>
        /// Событие при изменении размеров грида с товарами
        /// </summary>
        private void ordersDataGrid_Resize(object sender, EventArgs e)
        {
            // Resizing the grid changes the width the columns must fill.
            ResizeGrid();
        }

        /// <summary>
        /// Событие при активации окна
        /// </summary>
        private void MyOrdersForm_Activated(object sender, EventArgs e)
        {
            // Recomputed on activation because scroll bar visibility or grid size may have changed
            // while the form was inactive.
            ResizeGrid();
        }

        /// <summary>
        /// Событие при даблклике по гриду с товарами
        /// </summary>
        private void ordersDataGrid_DoubleClick(object sender, EventArgs e)
        {
            // Confirms whichever row is current, with the same permission check as Enter.
            ChooseArticleOk();
        }

        private void MyOrdersForm_Shown(object sender, EventArgs e)
        {
            // The first layout pass after showing gives the final grid width, so the columns are
            // fitted again.
            ResizeGrid();
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds ordersStyle to the grid's TableStyles, so it applies whenever the bound data's type
        /// name matches its MappingName, and wires every handler this form relies on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseArticleForm));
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
            this.ordersDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.ordersDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ordersDataGrid.CaptionVisible = false;
            this.ordersDataGrid.DataMember = "";
            this.ordersDataGrid.FlatMode = true;
            this.ordersDataGrid.HeaderBackColor = System.Drawing.Color.FromArgb(208, 208, 201);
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
            this.ordersStyle.HeaderBackColor = System.Drawing.Color.FromArgb(208, 208, 201);
            this.ordersStyle.HeaderForeColor = System.Drawing.Color.Black;
            this.ordersStyle.ReadOnly = true;
            this.ordersStyle.RowHeadersVisible = false;
            // 
            // ChooseArticleForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ordersDataGrid);
            this.Name = "ChooseArticleForm";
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
    }
}
