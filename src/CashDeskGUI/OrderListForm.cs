/*
 * Shows restaurant orders in a read-only grid and lets the operator continue one, cancel, or start
 * a new order by buttons, configured fast keys or a double-click. Init runs each time the child
 * form is shown: it registers the fast keys, rebuilds the column styles and clears isOk. The
 * Orders setter binds an order array, and ResizeGrid stretches one column so the columns fill the
 * grid; it runs again on resize, activation and show. OK sets isOk before hiding, so the Order
 * getter returns the current row only after OK was chosen during that showing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.Globals.DataGridStyles;
using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI {
	/// <summary>
	/// Диалог отображения текущих заказов.
	/// </summary>
	public class OrderListForm : QuaneRen.MP2003.CashDesk.CashDeskGUI.DialogBoxBaseForm {
		/// <summary>
		/// Таблица заказов из БД.
		/// </summary>
		protected CashDataGrid ordersDataGrid;
		/// <summary>
		/// На экране предыдущей формы была нажата клавиша OK
		/// </summary>
		private bool isOk;
		/// <summary>
		/// Стиль таблицы для показа заказов
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle ordersStyle;

		#region Recource components
		private System.ComponentModel.IContainer components = null;

		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;

		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton newOrderButton;
		#endregion

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		public OrderListForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Инициализация формы
		/// </summary>
		protected virtual void Init() {
			// The step keys get no button; FastKeyPressed moves the grid's CurrencyManager
			// position when they are pressed.
			InitFastButton(FastKeys.decrementOrder, false);
			InitFastButton(FastKeys.incrementOrder, false);
			InitFastButton(okButton, FastKeys.orderListOK, false, false, true, true);
			InitFastButton(escButton, FastKeys.orderListCancel, false, false, true, true);
			InitFastButton(newOrderButton, FastKeys.newOrder, false, false, true, true);
			RegisterFastKeys();

			InitGrid();

			// Resetting on every showing makes Order return null unless OK is chosen again, even
			// if an earlier showing ended with OK.
			isOk = false;
		}

		/// <summary>
		/// Инициализация грида
		/// </summary>
		private void InitGrid() {
			// Получить доступ к данным программы
			CashProfile cp = CashProfile.GetUniqueInstance();

			// Настроить визуальное представление
			this.ordersStyle.MappingName = "RestaurantReceipt[]";
			// Clearing is needed because InitGrid runs from both Init and the Orders setter;
			// without it each call would append another six columns.
			this.ordersStyle.GridColumnStyles.Clear();

			// No width is set here, so this column keeps its default width until ResizeGrid widens
			// it.
			ColoredTextBoxColumn col1 = new ColoredTextBoxColumn();
			col1.HeaderText = GetString(2744);
			col1.MappingName = "CashierName";
			col1.ShowSelect = true;
			col1.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn1_NeedBackground);

			ColoredTextBoxColumn col2 = new ColoredTextBoxColumn();
			col2.HeaderText = GetString(2724);
			int? temp;
			temp = cp.Parameters.GetNumberParameter(CashPvg.pvgGuestCountWidth);
			// A null parameter means no width is configured, so the fixed default of 70 is used;
			// the same pattern follows for each column.
			col2.Width = temp != null ? temp.Value : 70;
			col2.MappingName = "GuestCount";
			col2.ShowSelect = true;
			col2.Alignment = HorizontalAlignment.Right;
			col2.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn1_NeedBackground);

			ColoredTextBoxColumn col3 = new ColoredTextBoxColumn();
			col3.HeaderText = GetString(2725);
			temp = cp.Parameters.GetNumberParameter(CashPvg.pvgReceiptSumWidth);
			col3.Width = temp != null ? temp.Value : 110;
			col3.MappingName = "ReceiptSum";
			col3.ShowSelect = true;
			col3.Alignment = HorizontalAlignment.Right;
			col3.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn1_NeedBackground);

			ColoredTextBoxColumn col4 = new ColoredTextBoxColumn();
			col4.HeaderText = GetString(2729);
			temp = cp.Parameters.GetNumberParameter(CashPvg.pvgOrderNumberWidth);
			col4.Width = temp != null ? temp.Value : 75;
			col4.MappingName = "OrderNumber";
			col4.ShowSelect = true;
			col4.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn1_NeedBackground);

			ColoredTextBoxColumn col5 = new ColoredTextBoxColumn();
			col5.HeaderText = GetString(2730);
			temp = cp.Parameters.GetNumberParameter(CashPvg.pvgOpenTimeWidth);
			col5.Width = temp != null ? temp.Value : 190;
			col5.MappingName = "OpenTime";
			col5.ShowSelect = true;
			col5.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn1_NeedBackground);

			ColoredTextBoxColumn col6 = new ColoredTextBoxColumn();
			col6.HeaderText = GetString(2731);
			temp = cp.Parameters.GetNumberParameter(CashPvg.pvgPrintWidth);
			col6.Width = temp != null ? temp.Value : 65;
			col6.MappingName = "PrintOrderFlagDescription";
			col6.ShowSelect = true;
			col6.NeedBackground += new ColoredTextBoxColumn.NeedBackgroundEventHandler(coloredColumn1_NeedBackground);

			// This order sets the display order: order number, open time, cashier, print flag,
			// guests, sum. The cashier name column therefore sits at index 2, which is the column
			// ResizeGrid() stretches.
			this.ordersStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[]{col4, col5, col1, col6, col2, col3});

			ResizeGrid();
		}

		/// <summary>
		/// Index 2 is the cashier name column in the order set by InitGrid.
		/// </summary>
		private void ResizeGrid() {
			ResizeGrid(2);
		}

		protected void ResizeGrid(int columnNumber) {
			// With nothing bound, the grid is left as it is; the Orders setter calls this again
			// after binding.
			if(this.ordersDataGrid.DataSource == null)
				return;

			// Компенсировать полосу прокрутки
			int compensate = 0;
			// The grid's vertical scroll bar is found among its child controls. If it is hidden,
			// the loop stops with compensate at 0. If it is shown, it is recolored and doubled in
			// width, and that width is held back from the columns.
			foreach(System.Windows.Forms.Control c in this.ordersDataGrid.Controls) {
				VScrollBar s = c as VScrollBar;
				if(s != null) {
					if(!s.Visible)
						break;

					s.BackColor = this.ordersStyle.HeaderBackColor;
					s.Width = SystemInformation.VerticalScrollBarWidth * 2;
					compensate = s.Width;
					break;
				}
			}

			// Изменить ширину одной колонки так, чтобы общая ширина была ровно в ширину таблицы
			int allColumnsWidth = 0;
			foreach(DataGridColumnStyle dc in this.ordersStyle.GridColumnStyles) {
				allColumnsWidth += dc.Width;
			}
			// The column grows by the unused width and shrinks if that width is negative. Example:
			// grid 600, columns sum 560, scroll bar 34 gives 600 - 560 - 34 - 4 = 2, so the column
			// gains 2. After one call the total equals the usable width, so later calls at the
			// same size add 0.
			this.ordersStyle.GridColumnStyles[columnNumber].Width += this.ordersDataGrid.Width - allColumnsWidth - compensate - 4; // 4 - рамка вдоль таблицы
		}

		/// <summary>
		/// Продолжить заказ
		/// </summary>
		private void OrderListOK() {
			// isOk must be set before hiding, so a caller reading Order after the dialog closes
			// gets the selected row.
			isOk = true;
			ChildHide();
		}
		
		/// <summary>
		/// Начать новый заказ
		/// </summary>
		private void NewOrder() {
			isOk = false;
			ChildHide();
			// isOk stays false, so Order returns null after a new order is started from this
			// dialog.
			domainService.NewOrder();
		}

		/// <summary>
		/// Отменить заказ
		/// </summary>
		private void OrderListCancel() {
			isOk = false;
			ChildHide();
		}

		/// <summary>
		/// Получить выбранный в гриде заказ
		/// </summary>
		/// <value>выбранный клиентом в таблице заказ</value>
		/// <remarks>
		/// Свойство будет иметь не нулевое значение, только если до него 
		/// произошло выполнение функции OK.
		/// В противном случае свойство возвращает null.
		/// </remarks>
		public RestaurantReceipt Order {
			get {
				if(isOk) {
					// Position is -1 when the bound list is empty, and then null is returned even
					// after OK.
					CurrencyManager cm = (CurrencyManager)this.BindingContext[this.ordersDataGrid.DataSource];
					if(cm.Position != -1) {
						return (RestaurantReceipt)cm.Current;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Установить значения заказов в таблице
		/// </summary>
		/// <remarks>
		/// Свойство должно быть установлено до того как будет
		/// показан диалог.
		/// </remarks>
		public RestaurantReceipt[] Orders {
			set {
				InitGrid();
				// InitGrid runs first so the column styles exist when the array is bound.
				// ResizeGrid must come after binding because it returns early while DataSource is
				// null.
				this.ordersDataGrid.DataSource = value;
				ResizeGrid();
			}
		}

		/// <summary>
		/// Дочерняя форма стала видимой
		/// </summary>
		/// <param name="sender">Объект, от которого пришло событие</param>
		/// <param name="e">Параметры события</param>
		private void MyOrdersForm_ChildShowed(object sender, EventArgs e) {
			// Инициализация формы
			Init();
		}

		/// <summary>
		/// Обработка нажатия горячей клавиши
		/// </summary>
		/// <param name="sender">Класс, инициировавший событие (объект, от которого пришло событие)</param>
		/// <param name="e">параметры события</param>
		private void MyOrdersForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e) {
			// Получить доступ к данным программы
			CashProfile cp = CashProfile.GetUniqueInstance();

			// Each configured key is compared in turn, and the first match handles the press and
			// returns. A key that matches none leaves e unchanged.
			if(e.Key == cp.CashFastKeys[FastKeys.decrementOrder].Key) {
				CurrencyManager cm = (System.Windows.Forms.CurrencyManager)this.BindingContext[this.ordersDataGrid.DataSource];
				// The up and down keys move the grid selection through the CurrencyManager, the
				// same position that Order reads.
				cm.Position --;
				e.IsCommit = true;
				return;
			}

			if(e.Key == cp.CashFastKeys[FastKeys.incrementOrder].Key) {
				CurrencyManager cm = (System.Windows.Forms.CurrencyManager)this.BindingContext[this.ordersDataGrid.DataSource];
				cm.Position ++;
				e.IsCommit = true;
				return;
			}

			if(e.Key == cp.CashFastKeys[FastKeys.orderListOK].Key) {
				OrderListOK();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cp.CashFastKeys[FastKeys.orderListCancel].Key) {
				OrderListCancel();
				e.IsCommit = true;
				return;
			}

			if(e.Key == cp.CashFastKeys[FastKeys.newOrder].Key) {
				NewOrder();
				e.IsCommit = true;
				return;
			}
		}

		/// <summary>
		/// Событие нажание кнопки ОК
		/// </summary>
		/// <param name="sender">объект</param>
		/// <param name="e">событие</param>
		private void okButton_Click(object sender, System.EventArgs e) {
			OrderListOK();
		}

		/// <summary>
		/// Событие нажание кнопки ESC
		/// </summary>
		/// <param name="sender">объект</param>
		/// <param name="e">событие</param>
		private void escButton_Click(object sender, System.EventArgs e) {
			OrderListCancel();
		}

		/// <summary>
		/// Перерисовать грид
		/// </summary>
		/// <param name="sender">объект</param>
		/// <param name="e">событие</param>
		private void ordersDataGrid_Resize(object sender, System.EventArgs e) {
			// Resize, Activated and Shown all recompute the stretched column, because the grid
			// width and the scroll bar's visibility can change between these events.
			ResizeGrid();
		}
	
		/// <summary>
		/// Форма стала активной
		/// </summary>
		/// <param name="sender">Объект, от которого пришло событие</param>
		/// <param name="e">Параметры события</param>
		private void MyOrdersForm_Activated(object sender, System.EventArgs e) {
			ResizeGrid();
		}

		/// <summary>
		/// A double-click on the grid confirms the current row, just as the OK button does.
		/// </summary>
		private void ordersDataGrid_DoubleClick(object sender, System.EventArgs e) {
			OrderListOK();
		}

		private void MyOrdersForm_Shown(object sender, System.EventArgs e) {
			ResizeGrid();
		}

		private void newOrderButton_Click(object sender, System.EventArgs e) {
			NewOrder();
		}

		private void coloredColumn1_NeedBackground(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e) {
			// Получить общее доступ для всего программы профайл кассы
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			CurrencyManager cm = (System.Windows.Forms.CurrencyManager)this.BindingContext[this.ordersDataGrid.DataSource];
			// e.RowNum indexes the bound list directly, so the row and the order line up only
			// while sorting is off, as InitializeComponent sets it.
			RestaurantReceipt ordr = (RestaurantReceipt)cm.List[e.RowNum];

			// Если кассир заказа не соответствует текущему кассиру
			if(cashProfile.Cashier.CashierId != ordr.CashierId) {
				// Orders of another cashier are tinted; when the cashier id matches, Brush is left
				// unset and the row keeps the style's normal colors.
				e.Brush = new SolidBrush(Color.LemonChiffon);
			}
		}

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Designer components are disposed only on an explicit Dispose; the base form releases
			// its own resources in both cases.
			if( disposing ) {
				if( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Код, автоматически созданный конструктором форм Windows
		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderListForm));
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.ordersDataGrid = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashDataGrid();
			this.ordersStyle = new System.Windows.Forms.DataGridTableStyle();
			this.newOrderButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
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
			this.infoPanel.Controls.Add(this.newOrderButton);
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
			this.ordersDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {this.ordersStyle});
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
			// newOrderButton
			// 
			this.newOrderButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.newOrderButton, "newOrderButton");
			this.newOrderButton.Name = "newOrderButton";
			this.newOrderButton.TabStop = false;
			this.newOrderButton.UseVisualStyleBackColor = true;
			this.newOrderButton.Click += new System.EventHandler(this.newOrderButton_Click);
			// 
			// OrderListForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ordersDataGrid);
			this.Name = "OrderListForm";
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
	}
}
