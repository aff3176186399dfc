using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Строка ввода курса одной валюты: код, название и курс
	/// </summary>
	public class CurrencyRatePanel : SelectingPanel
	{
		private readonly Label codeLabel = new Label();
		private readonly DecimalLabel rateLabel = new DecimalLabel();

		/// <summary>
		/// Щелчок по строке
		/// </summary>
		public event EventHandler SelectPanel;

		public CurrencyRatePanel()
		{
			Font = new Font("Arial", 14F);
			rateLabel.DecimalPlace = 4;
			rateLabel.BackColor = Color.White;
			rateLabel.BorderStyle = BorderStyle.FixedSingle;
			rateLabel.TextAlign = ContentAlignment.MiddleRight;
			InitRow(rateLabel, false);
			codeLabel.Dock = DockStyle.Left;
			codeLabel.Width = 80;
			codeLabel.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(codeLabel);
			pnlPicture.SendToBack();
		}

		/// <summary>
		/// Буквенный код валюты
		/// </summary>
		public string CurrencyCode
		{
			get { return codeLabel.Text; }
			set { codeLabel.Text = value; }
		}

		/// <summary>
		/// Курс
		/// </summary>
		public decimal RateValue
		{
			get { return rateLabel.DecimalValue; }
			set { rateLabel.DecimalValue = value; }
		}

		/// <summary>
		/// Строка выбрана: ввод курса идёт в неё
		/// </summary>
		public bool IsSelected
		{
			get { return IsSelect; }
			set
			{
				IsSelect = value;
				Font = new Font(Font, value ? FontStyle.Bold : FontStyle.Regular);
			}
		}

		/// <summary>
		/// Добавить набранные символы курса
		/// </summary>
		public override void AddString(string text)
		{
			rateLabel.AddString(text);
		}

		protected override void OnSelectPanelMouseDown()
		{
			base.OnSelectPanelMouseDown();
			if (SelectPanel != null)
				SelectPanel(this, EventArgs.Empty);
		}
	}
}
