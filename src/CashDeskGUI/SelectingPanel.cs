using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.Globals.Forms;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Выбираемая строка экрана: слева метка выбора, соседние строки для перехода клавишами,
	/// события нажатия мышью и двойного щелчка по строке или её элементам
	/// </summary>
	public class SelectingPanel : Panel
	{
		public delegate void SelectPanelDoubleClickEventHandler(object sender, EventArgs e);
		public delegate void SelectPanelMouseDownEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Двойной щелчок по строке
		/// </summary>
		public event SelectPanelDoubleClickEventHandler SelectPanelDoubleClick;

		/// <summary>
		/// Нажатие мышью на строку
		/// </summary>
		public event SelectPanelMouseDownEventHandler SelectPanelMouseDown;

		/// <summary>
		/// Нажатие кнопки экранной клавиатуры строки
		/// </summary>
		public event EventHandler VirtualKeyboardClick;

		/// <summary>
		/// Панель метки выбора (слева)
		/// </summary>
		protected Panel pnlPicture;

		/// <summary>
		/// Метка выбора: видна, когда строка выбрана
		/// </summary>
		protected PictureBox selectPicture;

		private Label descriptionLabel;
		private object value;

		public SelectingPanel()
		{
			pnlPicture = new Panel();
			selectPicture = new PictureBox();
			pnlPicture.Dock = DockStyle.Left;
			pnlPicture.Width = 12;
			selectPicture.Dock = DockStyle.Fill;
			selectPicture.BackColor = SystemColors.Highlight;
			selectPicture.Visible = false;
			pnlPicture.Controls.Add(selectPicture);
			Controls.Add(pnlPicture);
			Size = new Size(400, 40);
		}

		public SelectingPanel UpPanel { get; set; }
		public SelectingPanel DownPanel { get; set; }
		public SelectingPanel LeftPanel { get; set; }
		public SelectingPanel RightPanel { get; set; }

		/// <summary>
		/// Строка выбрана (видна метка выбора)
		/// </summary>
		public bool IsSelect
		{
			get { return selectPicture.Visible; }
			set { selectPicture.Visible = value; }
		}

		/// <summary>
		/// Название строки
		/// </summary>
		public string Description
		{
			get { return descriptionLabel == null ? "" : descriptionLabel.Text; }
			set
			{
				if (descriptionLabel == null)
					InitRow(null, false);
				descriptionLabel.Text = value;
			}
		}

		/// <summary>
		/// Значение строки
		/// </summary>
		public virtual object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Значение строки текстом
		/// </summary>
		public virtual string StringValue
		{
			get { return Value == null ? "" : Value.ToString(); }
			set { Value = value; }
		}

		/// <summary>
		/// Добавить набранные символы; строка без поля ввода их не принимает
		/// </summary>
		public virtual void AddString(string text)
		{
		}

		/// <summary>
		/// Разметка строки параметра: поле ввода справа, кнопка экранной клавиатуры, название на остальном месте
		/// </summary>
		/// <param name="input">поле значения (null - без поля)</param>
		/// <param name="keyboardButton">показать кнопку экранной клавиатуры</param>
		protected void InitRow(Control input, bool keyboardButton)
		{
			descriptionLabel = new Label();
			descriptionLabel.Dock = DockStyle.Fill;
			descriptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			Controls.Add(descriptionLabel);
			descriptionLabel.BringToFront();
			if (input != null)
			{
				input.Dock = DockStyle.Right;
				input.Width = 250;
				Controls.Add(input);
			}
			if (keyboardButton)
			{
				FlatButton button = new FlatButton();
				button.Text = "...";
				button.Dock = DockStyle.Right;
				button.Width = 40;
				button.Click += delegate { OnVirtualKeyboardClick(); };
				Controls.Add(button);
			}
		}

		protected virtual void OnSelectPanelMouseDown()
		{
			if (SelectPanelMouseDown != null)
				SelectPanelMouseDown(this, EventArgs.Empty);
		}

		protected virtual void OnSelectPanelDoubleClick()
		{
			if (SelectPanelDoubleClick != null)
				SelectPanelDoubleClick(this, EventArgs.Empty);
		}

		protected virtual void OnVirtualKeyboardClick()
		{
			if (VirtualKeyboardClick != null)
				VirtualKeyboardClick(this, EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			OnSelectPanelMouseDown();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			OnSelectPanelDoubleClick();
		}

		/// <summary>
		/// Нажатие и двойной щелчок по элементу строки (кроме кнопок) относятся к строке
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is ButtonBase)
				return;
			e.Control.MouseDown += delegate { OnSelectPanelMouseDown(); };
			e.Control.DoubleClick += delegate { OnSelectPanelDoubleClick(); };
		}
	}
}
