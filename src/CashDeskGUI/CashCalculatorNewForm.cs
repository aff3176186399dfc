/*
 * Counts cash by denomination. The constructor builds one MoneyCounterPanel row for each banknote,
 * ruble coin and kopeck coin in two columns and links the rows for arrow-key moves. Each time the
 * form is shown, Init binds the fast keys, selects the first banknote row and totals the rows.
 * Each row's ChangeQuantityValue event calls CalculateSum. While the form is active, text from the
 * cash desk keyboard goes into the selected row. Clear empties every row, but only after the
 * cashier confirms through a MessageForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Калькулятор наличных: число купюр и монет каждого достоинства (строки MoneyCounterPanel) и общая сумма
	/// </summary>
	public class CashCalculatorNewForm : DialogBoxBaseForm
	{
		/// <summary>
		/// Достоинства купюр в рублях
		/// </summary>
		private static readonly uint[] Banknotes = { 5000, 2000, 1000, 500, 200, 100, 50, 10 };
		/// <summary>
		/// Достоинства монет в рублях
		/// </summary>
		private static readonly uint[] Coins = { 10, 5, 2, 1 };
		/// <summary>
		/// Достоинства монет в копейках
		/// </summary>
		private static readonly uint[] Kopecks = { 50, 10, 5, 1 };

		private const int RowHeight = 43;

		private FlatButton clearButton;
		private FlatButton escButton;
		private Label sumCaptionLabel;
		private MoneyLabel sumLabel;
		private Label banknotesLabel;
		private Label coinsLabel;
		private Label kopecksLabel;

		/// <summary>
		/// The banknote column holds 8 rows. The coin column holds the 4 ruble coins followed by
		/// the 4 kopeck coins, which also makes 8 rows, and Link pairs the two columns row by row.
		/// </summary>
		private readonly List<MoneyCounterPanel> banknotePanels = new List<MoneyCounterPanel>();
		private readonly List<MoneyCounterPanel> coinPanels = new List<MoneyCounterPanel>();
		private MoneyCounterPanel currentPanel;

		public CashCalculatorNewForm()
		{
			InitializeComponent();
			int y = banknotesLabel.Bottom;
			foreach (uint banknote in Banknotes)
				banknotePanels.Add(AddCounter(banknote, 100, banknotesLabel.Left, ref y));
			y = coinsLabel.Bottom;
			foreach (uint coin in Coins)
				coinPanels.Add(AddCounter(coin, 100, coinsLabel.Left, ref y));
			// The kopeck heading moves down to sit under the last ruble coin row. With four coins,
			// it lands at coinsLabel.Bottom + 4 × 43, which is coinsLabel.Bottom + 172.
			kopecksLabel.Top = y;
			y = kopecksLabel.Bottom;
			foreach (uint kopeck in Kopecks)
				coinPanels.Add(AddCounter(kopeck, 1, kopecksLabel.Left, ref y));
			// Two calls are needed because Link sets links only on the rows of its first list. It
			// picks left or right by comparing each row's Left with the other column's position.
			Link(banknotePanels, coinPanels);
			Link(coinPanels, banknotePanels);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashCalculatorNewForm));
			this.clearButton = new FlatButton();
			this.escButton = new FlatButton();
			this.sumCaptionLabel = new Label();
			this.sumLabel = new MoneyLabel();
			this.banknotesLabel = new Label();
			this.coinsLabel = new Label();
			this.kopecksLabel = new Label();
			this.infoPanel.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.captionLabel, "captionLabel");
			this.infoPanel.Controls.Add(this.escButton);
			this.infoPanel.Controls.Add(this.clearButton);
			resources.ApplyResources(this.clearButton, "clearButton");
			this.clearButton.Name = "clearButton";
			this.clearButton.Click += new EventHandler(this.clearButton_Click);
			resources.ApplyResources(this.escButton, "escButton");
			this.escButton.Name = "escButton";
			this.escButton.Click += new EventHandler(this.escButton_Click);
			resources.ApplyResources(this.sumCaptionLabel, "sumCaptionLabel");
			this.sumCaptionLabel.Name = "sumCaptionLabel";
			resources.ApplyResources(this.sumLabel, "sumLabel");
			this.sumLabel.BackColor = Color.White;
			this.sumLabel.BorderStyle = BorderStyle.FixedSingle;
			this.sumLabel.Name = "sumLabel";
			resources.ApplyResources(this.banknotesLabel, "banknotesLabel");
			this.banknotesLabel.Name = "banknotesLabel";
			resources.ApplyResources(this.coinsLabel, "coinsLabel");
			this.coinsLabel.Name = "coinsLabel";
			resources.ApplyResources(this.kopecksLabel, "kopecksLabel");
			this.kopecksLabel.Name = "kopecksLabel";
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.sumCaptionLabel);
			this.Controls.Add(this.sumLabel);
			this.Controls.Add(this.banknotesLabel);
			this.Controls.Add(this.coinsLabel);
			this.Controls.Add(this.kopecksLabel);
			this.Name = "CashCalculatorNewForm";
			this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.CashCalculatorNewForm_ChildShowed);
			this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.CashCalculatorNewForm_FastKeyPressed);
			this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.CashCalculatorNewForm_FormActivated);
			this.FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(this.CashCalculatorNewForm_FormDeactivated);
			this.infoPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Строка достоинства: bondValue единиц по multiplicationFactor копеек
		/// </summary>
		private MoneyCounterPanel AddCounter(uint bondValue, int multiplicationFactor, int x, ref int y)
		{
			MoneyCounterPanel panel = new MoneyCounterPanel();
			panel.BondValue = bondValue;
			panel.MultiplicationFactor = multiplicationFactor;
			panel.CaptionWidth = 80;
			panel.Location = new Point(x, y);
			panel.AddString("", true);
			panel.IsSelected = false;
			panel.ChangeQuantityValue += delegate { CalculateSum(); };
			// The delegate captures this row, so a mouse click selects exactly the row that was
			// clicked.
			panel.SelectPanelMouseDown += delegate { SelectPanel(panel); };
			Controls.Add(panel);
			y += RowHeight;
			return panel;
		}

		/// <summary>
		/// Переходы вверх и вниз по столбцу и в соседний столбец
		/// </summary>
		private static void Link(List<MoneyCounterPanel> column, List<MoneyCounterPanel> other)
		{
			for (int i = 0; i < column.Count; i++)
			{
				// The top and bottom rows of a column get null neighbours.
				column[i].UpPanel = i > 0 ? column[i - 1] : null;
				column[i].DownPanel = i < column.Count - 1 ? column[i + 1] : null;
				if (column[i].Left < other[0].Left)
					column[i].RightPanel = other[Math.Min(i, other.Count - 1)];
				else
					column[i].LeftPanel = other[Math.Min(i, other.Count - 1)];
			}
		}

		private void Init()
		{
			InitFastButton(FastKeys.CashCalculatorUp, false);
			InitFastButton(FastKeys.CashCalculatorDown, false);
			InitFastButton(FastKeys.CashCalculatorLeft, false);
			InitFastButton(FastKeys.CashCalculatorRight, false);
			InitFastButton(clearButton, FastKeys.CashCalculatorClear, false, false, true, true);
			InitFastButton(escButton, FastKeys.CashCalculatorCancel, false, false, true, true);
			RegisterFastKeys();
			// The rows must already exist and be linked. The fast-key handler dereferences
			// currentPanel, so a row must be selected here before any arrow key arrives.
			SelectPanel(banknotePanels[0]);
			CalculateSum();
		}

		private void SelectPanel(MoneyCounterPanel panel)
		{
			// Null comes from moving past the end of a column, and in that case the current row
			// stays selected.
			if (panel == null)
				return;
			if (currentPanel != null)
				currentPanel.IsSelected = false;
			currentPanel = panel;
			currentPanel.IsSelected = true;
		}

		/// <summary>
		/// Итог: сумма всех строк
		/// </summary>
		private void CalculateSum()
		{
			Money sum = new Money(0);
			foreach (MoneyCounterPanel panel in banknotePanels)
				sum += panel.MoneyValue;
			foreach (MoneyCounterPanel panel in coinPanels)
				sum += panel.MoneyValue;
			sumLabel.MoneyValue = sum;
		}

		/// <summary>
		/// Очистить все строки (после подтверждения)
		/// </summary>
		private void Clear()
		{
			MessageForm messageForm = new MessageForm();
			// If the cashier declines, every count is left as it is. The question form is closed
			// right after its answer is read.
			bool isCommitQuestion = messageForm.ShowQuestion(GetString(42));
			messageForm.Close();
			if (!isCommitQuestion)
				return;
			foreach (MoneyCounterPanel panel in banknotePanels)
				panel.AddString("", true);
			foreach (MoneyCounterPanel panel in coinPanels)
				panel.AddString("", true);
		}

		private void CashCalculatorNewForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void CashCalculatorNewForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			// IsCommit is set first and cleared in the final else. As a result, only the six bound
			// keys are marked as handled.
			e.IsCommit = true;
			if (e.Key == profile.CashFastKeys[FastKeys.CashCalculatorUp].Key)
				SelectPanel((MoneyCounterPanel)currentPanel.UpPanel);
			else if (e.Key == profile.CashFastKeys[FastKeys.CashCalculatorDown].Key)
				SelectPanel((MoneyCounterPanel)currentPanel.DownPanel);
			else if (e.Key == profile.CashFastKeys[FastKeys.CashCalculatorLeft].Key)
				SelectPanel((MoneyCounterPanel)currentPanel.LeftPanel);
			else if (e.Key == profile.CashFastKeys[FastKeys.CashCalculatorRight].Key)
				SelectPanel((MoneyCounterPanel)currentPanel.RightPanel);
			else if (e.Key == profile.CashFastKeys[FastKeys.CashCalculatorClear].Key)
				Clear();
			else if (e.Key == profile.CashFastKeys[FastKeys.CashCalculatorCancel].Key)
				ChildHide();
			else
				e.IsCommit = false;
		}

		private void CashCalculatorNewForm_FormActivated(object sender, EventArgs e)
		{
			// Keyboard text reaches this form only while it is active, because FormDeactivated
			// removes this same handler.
			deviceManager.KeyBoardMessage += new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		private void CashCalculatorNewForm_FormDeactivated(object sender, EventArgs e)
		{
			deviceManager.KeyBoardMessage -= new DeviceManager.KeyBoardMessageEventHandler(deviceManager_KeyBoardMessage);
		}

		/// <summary>
		/// Набранное число - количество купюр или монет выбранной строки
		/// </summary>
		private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			if (currentPanel != null)
				currentPanel.AddString(e.Message, !e.PieceOfMessage);
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			Clear();
		}

		private void escButton_Click(object sender, EventArgs e)
		{
			ChildHide();
		}
	}
}
