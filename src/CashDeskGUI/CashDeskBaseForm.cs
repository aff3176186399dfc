namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Layout;
	using System.Globalization;

	using QuaneRen.MP2003.CashDesk.CashDeskSys;
	using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
	using QuaneRen.MP2003.CashDesk.Globals;
	using QuaneRen.MP2003.CashDesk.Globals.Forms;

	using Userform = QuaneRen.MP2003.Globals.CashDesk.UserColors;

	/// <summary>
	/// BaseForm for cashdesk forms
	/// </summary>
	public class CashDeskBaseForm : LocalizableForm
	{
		#region struct MPFormInfo
		/// <summary>
		/// Form info
		/// </summary>
		public struct MPFormInfo
		{
			/// <summary>
			/// Immutable snapshot of where and at what level a child form should be placed.
			/// </summary>
			private Point childLocation;
			private Size childSize;
			private int level;
			private CashDeskBaseForm owner;
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="childLocation"></param>
			/// <param name="childSize"></param>
			/// <param name="level"></param>
			/// <param name="owner"></param>
			public MPFormInfo(Point childLocation, Size childSize, int level, CashDeskBaseForm owner)
			{
				this.childLocation = childLocation;
				this.childSize = childSize;
				this.level = level;
				this.owner = owner;
			}
			/// <summary>
			/// Child location
			/// </summary>
			public Point ChildLocation
			{
				get {return childLocation;}
			}
			/// <summary>
			/// Child size
			/// </summary>
			public Size ChildSize
			{
				get {return childSize;}
			}
			/// <summary>
			/// Form level
			/// </summary>
			public int Level
			{
				get {return level;}
			}
			/// <summary>
			/// Form owner
			/// </summary>
			public CashDeskBaseForm Owner
			{
				get {return owner;}
			}
		}
		#endregion
		#region FastKeyPressedEventArgs
		/// <summary>
		/// обработчик события нажатия быстрой клавиши
		/// </summary>
		public class FastKeyPressedEventArgs : System.EventArgs
		{
			private Keys				key;
			private	bool				isCommit;
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="key"></param>
			public FastKeyPressedEventArgs(Keys key)
			{
				this.key				= key;
			}
			/// <summary>
			/// Нажатая клавиша
			/// </summary>
			public Keys Key
			{
				get {return key;}
			}
			/// <summary>
			/// Обработан ли ввод
			/// </summary>
			public bool IsCommit
			{
				get {return isCommit;}
				set {isCommit = value;}
			}
		}
		#endregion
		#region FastKeyEventArgs
		/// <summary>
		/// аргументы событий при передаче быстрой клавиши
		/// </summary>
		public class FastKeyEventArgs :System.EventArgs
		{
			CashProfile.FastKey key;
			/// <summary>
			/// конструктор
			/// </summary>
			/// <param name="key"></param>
			public FastKeyEventArgs(CashProfile.FastKey key)
			{
				this.key = key;
			}
			/// <summary>
			/// передаваемая быстрая клавиша
			/// </summary>
			public CashProfile.FastKey Key
			{
				get{return key;}
			}
		}
		#endregion
		#region Delegates
		/// <summary>
		/// обработчик события смены языка системы
		/// </summary>
		public delegate void AppInputLanguageChangedEventHandler(object sender, InputLanguageChangedEventArgs e);
		/// <summary>
		/// обработчк события получения по периферийному устройству
		/// </summary>
		public delegate void FastKeyEnterEventHandler(object sender, FastKeyEventArgs e);
		/// <summary>
		/// обработчк события получения по периферийному устройству
		/// </summary>
		public delegate void FastKeyLeaveEventHandler(object sender, FastKeyEventArgs e);
		/// <summary>
		/// обработчик события нажатия быстрой клавиши
		/// </summary>
		public delegate void FastKeyPressedEventHandler(object sender, FastKeyPressedEventArgs e);
		/// <summary>
		/// обработчик события активации формы
		/// </summary>
		public delegate void FormActivatedEventHandler(object sender, System.EventArgs e);
		/// <summary>
		/// обработчик события дактивации формы
		/// </summary>
		public delegate void FormDeactivatedEventHandler(object sender, System.EventArgs e);
		
		#endregion

		#region Controls declaration
		/// <summary>
		/// Системная панель формы
		/// </summary>
		protected System.Windows.Forms.Panel captionPanel;
		/// <summary>
		/// панель для вывода сообщений пользователю, подсказок в текущей ситуации, строки документа, подытога, итога, то есть любой информации
		/// </summary>
		protected System.Windows.Forms.Panel bottomPanel;
		/// <summary>
		/// панель верхней строки состояния
		/// </summary>
		private System.Windows.Forms.Panel topPanel;
		/// <summary>
		/// Панель кнопки работы (если она предусмотрена)
		/// </summary>
		protected System.Windows.Forms.Panel topButtonPanel;
		/// <summary>
		/// Панель отступа справа
		/// </summary>
		protected System.Windows.Forms.Panel rightIndentPanel;
		/// <summary>
		/// инфо панель
		/// </summary>
		protected System.Windows.Forms.Panel infoPanel;
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CashDeskBaseForm));
			this.captionPanel = new System.Windows.Forms.Panel();
			this.topButtonPanel = new System.Windows.Forms.Panel();
			this.infoPanel = new System.Windows.Forms.Panel();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.topPanel = new System.Windows.Forms.Panel();
			this.rightIndentPanel = new System.Windows.Forms.Panel();
			this.captionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// captionPanel
			// 
			this.captionPanel.Controls.Add(this.topButtonPanel);
			this.captionPanel.Controls.Add(this.rightIndentPanel);
			resources.ApplyResources(this.captionPanel, "captionPanel");
			this.captionPanel.Name = "captionPanel";
			// 
			// topButtonPanel
			// 
			resources.ApplyResources(this.topButtonPanel, "topButtonPanel");
			this.topButtonPanel.Name = "topButtonPanel";
			// 
			// infoPanel
			// 
			resources.ApplyResources(this.infoPanel, "infoPanel");
			this.infoPanel.Name = "infoPanel";
			// 
			// bottomPanel
			// 
			this.bottomPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.bottomPanel, "bottomPanel");
			this.bottomPanel.Name = "bottomPanel";
			// 
			// topPanel
			// 
			this.topPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.topPanel, "topPanel");
			this.topPanel.Name = "topPanel";
			// 
			// rightIndentPanel
			// 
			resources.ApplyResources(this.rightIndentPanel, "rightIndentPanel");
			this.rightIndentPanel.Name = "rightIndentPanel";
			// 
			// CashDeskBaseForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.topPanel);
			this.Controls.Add(this.bottomPanel);
			this.Controls.Add(this.infoPanel);
			this.Controls.Add(this.captionPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "CashDeskBaseForm";
			this.captionPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Fields declaration
		/// <summary>
		/// Менеджер устройств
		/// </summary>
		protected QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager deviceManager;
		private int currentLevel;
		/// <summary>
		/// признак того, является ли форма в данный момент верхней формой
		/// </summary>
		protected bool isTopForm;
		/// <summary>
		/// признак того является ли форма скрытой
		/// </summary>
		protected bool isHiding;
		/// <summary>
		/// признак того, является ли форма главной формой кассового экрана
		/// </summary>
		protected bool isMainForm;
		/// <summary>
		/// признак модальности формы
		/// </summary>
		protected bool isModal;
		private bool isNeedClose;
		/// <summary>
		/// Если true - блокирует обработку быстрых клавиш
		/// </summary>
		protected bool blockFastKey;
		/// <summary>
		/// Родительская форма
		/// </summary>
		protected CashDeskBaseForm ownerForm;
		/// <summary>
		/// Форма-потомок
		/// </summary>
		protected CashDeskBaseForm childForm;
		/// <summary>
		/// Доменный сервис кассы
		/// </summary>
		protected CashDeskDomainService domainService;

		#endregion


		#region Properties
		/// <summary>
		/// Родительская форма
		/// </summary>
		protected CashDeskBaseForm OwnerForm
		{
			get { return ownerForm; }
			set { ownerForm = value; }
		}

		/// <summary>
		/// Поиск основной формы в иерархии создания кассового экрана
		/// </summary>
		protected CashDeskBaseForm RootForm
		{
			// Walks the owner chain to the top. The chain must not contain a cycle, or this never
			// returns.
			get
			{
				CashDeskBaseForm form = this;
				while (form.OwnerForm != null) {
					form = form.OwnerForm;
				}
				return form;
			}
		}

		public CashDeskBaseForm ChildForm
		{
			get { return childForm; }
			set	{
				childForm = value;
				// Attaching a child makes this form non-top; clearing it makes the form top again.
				// Both fire the activation events and re-register keys.
				this.IsTopForm= childForm==null;
			}
		}


		/// <summary>
		/// Установка состояния новой формы как были все формы.
		/// </summary>
		internal void SetFormStateFromTray()
		{
			// Recurses down the child chain, so one call on the root affects the whole stack.
			this.Visible = true;
			if (this.ChildForm != null) {
				this.ChildForm.SetFormStateFromTray();
			}
		}

		/// <summary>
		/// Установка состояний формы как будто мы свернули все формы вниз.
		/// </summary>
		internal void SetFormStateToTray()
		{
			this.Visible = false;
			if (this.ChildForm != null) {
				this.ChildForm.SetFormStateToTray();
			} 
		}

		/// <summary>
		/// список текущей верхней формы действующих быстрых клавиш
		/// </summary>
		protected ArrayList						currentFastKeys							= new ArrayList();
		/// <summary>
		/// список пермаментно действующих быстрых клавиш
		/// </summary>
		protected ArrayList						permanentFastKeys						= new ArrayList();
		/// <summary>
		/// список временно действующих быстрых клавиш
		/// </summary>
		protected ArrayList						temporaryFastKeys						= new ArrayList();
		/// <summary>
		/// список кнопок для подсвечивания
		/// </summary>
		protected Hashtable					fastButtons								= new Hashtable();
		/// <summary>
		/// Доступность быстрых клавиш для данной формы
		/// </summary>
		protected bool							fastKeyEnabled							= true;
		#endregion

		#region Constructor
		/// <summary>
		/// Конструктор
		/// </summary>
		public CashDeskBaseForm()
		{
			// Handlers are attached before InitializeComponent. Colours are applied after it,
			// because the panels exist only from then on.
			domainService							= CashDeskDomainService.GetUniqueInstance();
			deviceManager							= QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.GetUniqueInstance();
			CashProfile		cashProfile			= CashProfile.GetUniqueInstance();

			this.deviceManager.KeyDown			      += this.manager_KeyDown;
			this.Closed								+= new System.EventHandler(this.CashDeskBaseForm_Closed);
			this.InputLanguageChanged				+= new InputLanguageChangedEventHandler(this.CashDeskBaseForm_InputLanguageChanged);
			this.FormClosing						+= new FormClosingEventHandler(CashDeskBaseForm_FormClosing);

			// Lets the form see keys before its controls do.
			this.KeyPreview							= true;
			this.ControlBox							= false;

			InitializeComponent();
			//установка заголовка
			captionPanel.BackColor					= cashProfile.Colors[Userform.CashDeskButton];
			this.BackColor							= cashProfile.Colors[Userform.CashDeskWindow];
			SetColtrolFontColor(this, cashProfile.Colors[Userform.TextString]);
			SetColtrolFontColor(captionPanel, cashProfile.Colors[Userform.CashDeskButtonText]);
			topButtonPanel.Visible					= !cashProfile.Parameters[QuaneRen.MP2003.Globals.CashDesk.CashPvg.NotShowTopButtonPanel];
			if (cashProfile.Parameters[QuaneRen.MP2003.Globals.CashDesk.CashPvg.IsTouchScreen])
				rightIndentPanel.Width				= cashProfile.Parameters.RightIndentForTouchScreen;

		}
		#endregion

		/// <summary>
		/// Закрытие формы.
		/// </summary>
		public new void Close()
		{
			// Lets FormClosing tell this call apart from a user close, such as the window close
			// command. User closes are cancelled unless this flag is set.
			this.isNeedClose = true;

			((Form)this).Close();
		}

		private void CashDeskBaseForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			e.Cancel = e.CloseReason == CloseReason.UserClosing && !this.isNeedClose;
		}

		/// <summary>
		/// Информация о дочерней форме
		/// </summary>
		public MPFormInfo ChildInfo
		{
			get
			{
				if (ChildForm != null) {
					// Always answers for the deepest child, so a new form is placed relative to
					// the current top form and that form becomes its owner.
					return ChildForm.ChildInfo;
				}
				return new MPFormInfo(ChildLocation, ChildSize, CurrentLevel, this);
			}
		}

		/// <summary>
		/// вернуть или задать признак является ли форма верхней текущей формой
		/// </summary>
		public bool IsTopForm
		{
			get { return isTopForm; }
			set {
				// True whenever the value changes. Activation events fire only then, but keys are
				// re-registered on every set.
				bool firstTime = (isTopForm != value);
				isTopForm = value;
				if (firstTime) {
					if (isTopForm) OnFormActivated();
					else OnFormDeactivated();
				}
				RegisterFastKeys();
			}
		}

		/// <summary>
		/// инициализация быстрых кнопок
		/// </summary>
		/// <param name="button"></param>
		/// <param name="key"></param>
		/// <param name="permanent"></param>
		/// <param name="resize"></param>
		/// <param name="addDescription"></param>
		/// <param name="addShortDescription"></param>
		protected void InitFastButton(FlatButton button, CashProfile.FastKey key, bool permanent, bool resize, bool addDescription, bool addShortDescription)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			// The first button registered for a key is kept. Later calls with another button only
			// relabel and rewire that button.
			if (!fastButtons.ContainsKey(key))
				fastButtons.Add(key, button);
			// The label is rebuilt as short description, " - ", then description. Example: "F2"
			// and "Search" give "F2 - Search".
			button.Text					= "";
			if (addShortDescription)
				button.Text				= key.ShortDescription;
			button.Tag					= key;

			// Removing the handlers before adding them keeps repeated initialisation from
			// subscribing twice.
			button.MouseLeave		-= new EventHandler(button_MouseLeave);
			button.MouseMove			-= new MouseEventHandler(button_MouseMove);

			button.MouseLeave		+= new EventHandler(button_MouseLeave);
			button.MouseMove			+= new MouseEventHandler(button_MouseMove);

			if (addDescription && addShortDescription)
				button.Text  += " - ";
			if (addDescription)
				button.Text  += key.Description;



			if (resize)
			{
				Graphics graph		= button.CreateGraphics();
				Size graphSize		= graph.MeasureString(button.Text, button.Font).ToSize();
				// Example: height 30 and text width 60 give 94 before the touch-screen extra.
				button.Width		= button.Height + graphSize.Width + 4;

				if (cashProfile.Parameters[QuaneRen.MP2003.Globals.CashDesk.CashPvg.IsTouchScreen])
					button.Width	+= cashProfile.Parameters.ExtButtonWidthForTouchScreen;
				graph.Dispose();
			}
			if (permanent)
			{
				if (!permanentFastKeys.Contains(key))
					permanentFastKeys.Add(key);
			}
			else
			{
				if (!temporaryFastKeys.Contains(key))
					temporaryFastKeys.Add(key);
			}
		}
		/// <summary>
		/// инициализация быстрых кнопок без кнопки
		/// </summary>
		/// <param name="key"></param>
		/// <param name="permanent"></param>
		protected void InitFastButton(CashProfile.FastKey key, bool permanent)
		{
			if (permanent)
			{
				if (!permanentFastKeys.Contains(key))
					permanentFastKeys.Add(key);
			}
			else
			{
				if (!temporaryFastKeys.Contains(key))
					temporaryFastKeys.Add(key);
			}
		}

		/// <summary>
		/// инициализация быстрых кнопок
		/// </summary>
		/// <param name="button"></param>
		/// <param name="fastKey"></param>
		/// <param name="permanent"></param>
		/// <param name="resize"></param>
		/// <param name="addDescription"></param>
		/// <param name="addShortDescription"></param>
		protected void InitFastButton(FlatButton button, QuaneRen.MP2003.Globals.CashDesk.FastKeys fastKey, bool permanent, bool resize, bool addDescription, bool addShortDescription)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			CashProfile.FastKey key = cashProfile.CashFastKeys[fastKey];
			InitFastButton(button, key, permanent, resize, addDescription, addShortDescription);
		}
		/// <summary>
		/// инииализация быстрых кнопок без кнопки
		/// </summary>
		/// <param name="fastKey"></param>
		/// <param name="permanent"></param>
		protected void InitFastButton(QuaneRen.MP2003.Globals.CashDesk.FastKeys fastKey, bool permanent)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			CashProfile.FastKey key = cashProfile.CashFastKeys[fastKey];
			InitFastButton(key, permanent);
		}

		/// <summary>
		/// инициализация быстрой кнопки
		/// </summary>
		/// <param name="button"></param>
		/// <param name="fastKey"></param>
		/// <param name="permanent"></param>
		protected void InitFastButton(QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton button, QuaneRen.MP2003.Globals.CashDesk.FastKeys fastKey, bool permanent)
		{
			InitFastButton(button, fastKey,permanent, true, false, true);
		}

		/// <summary>
		/// Очистить список быстрых клавиш
		/// </summary>
		protected void ClearFastKeys()
		{
			permanentFastKeys.Clear();
			temporaryFastKeys.Clear();
		}

		/// <summary>
		/// Регистрация списка быстрых клавиш на текущей форме
		/// </summary>
		protected void RegisterFastKeys()
		{
			CashProfile cashProfile		= CashProfile.GetUniqueInstance();
			// Releases the previously registered keys from the shared profile first, so keys from
			// an earlier state do not stay current.
			UnRegisterFastKeys();
			currentFastKeys.Clear();
			currentFastKeys.AddRange(permanentFastKeys);
			// Temporary keys count only while this form is on top. Permanent keys stay active
			// under a child.
			if (IsTopForm)
				currentFastKeys.AddRange(temporaryFastKeys);
			foreach (CashProfile.FastKey key in currentFastKeys)
			{
				cashProfile.CashFastKeys.AddCurrentFastKey(key.FastKeyValue);
				FlatButton button		= (FlatButton)fastButtons[key];
				// Only keys in the current set have enabled buttons. UnRegisterFastKeys disables
				// them again.
				if (button != null)
					button.Enabled		= true;
			}
		}
		/// <summary>
		/// Удаление списка быстрых клавиш на текущей форме
		/// </summary>
		protected void UnRegisterFastKeys()
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			// currentFastKeys is left as is here. RegisterFastKeys rebuilds it.
			foreach (CashProfile.FastKey key in currentFastKeys)
			{
				cashProfile.CashFastKeys.RemoveCurrentFastKey(key.FastKeyValue);
				FlatButton button		= (FlatButton)fastButtons[key];
				if (button != null)
					button.Enabled		= false;
			}
		}
		/// <summary>
		/// убрать из списоков посоянных и временных, список кнопок
		/// </summary>
		/// <param name="fastKey"></param>
		protected void ClearFastKey(QuaneRen.MP2003.Globals.CashDesk.FastKeys fastKey)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			CashProfile.FastKey key=cashProfile.CashFastKeys[fastKey];
			cashProfile.CashFastKeys.RemoveCurrentFastKey(key.FastKeyValue);
			if (permanentFastKeys.Contains(key))
				permanentFastKeys.Remove(key);
			if (temporaryFastKeys.Contains(key))
				temporaryFastKeys.Remove(key);
			if (fastButtons.ContainsKey(key))
				fastButtons.Remove(key);
		}
		/// <summary>
		/// вернуть  или задать доступность быстрых клавиш на форме
		/// </summary>
		protected bool FastKeyEnabled
		{
			get {return fastKeyEnabled; }
			set
			{
				fastKeyEnabled				= value;
				if (fastKeyEnabled)
					RegisterFastKeys();
				else
					UnRegisterFastKeys();
				// Applies the same setting to the whole child chain.
				if (childForm != null)
					childForm.FastKeyEnabled= fastKeyEnabled;
			}
		}

		protected void SetColtrolFontColor(Control control, Color color)
		{
			control.ForeColor = color;
			foreach (Control cntrl in control.Controls)
			{
				SetColtrolFontColor(cntrl, color);
			}
		}

		/// <summary>
		/// Размер для дочерней формы
		/// </summary>
		protected virtual Size ChildSize
		{
			get
			{
				// Example: height 768, info panel 60, caption 40 gives a child height of 666.
				return new Size(Width, Height - infoPanel.Height - captionPanel.Height -2);
			}
		}


		/// <summary>
		/// Расположение для дочерней формы
		/// </summary>
		protected virtual Point ChildLocation
		{
			get
			{
				return new Point(0, Location.Y + captionPanel.Height+1);
			}
		}

		/// <summary>
		/// Уровень формы
		/// </summary>
		protected int CurrentLevel
		{
			get { return currentLevel; }
			set { currentLevel = value; }
		}


		/// <summary>
		/// вызывается в обработчике события onkeydown базовых объектов
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Keys are forwarded only when this form is active, or when no form is active and this
			// is level 0, or when it is the top form. base.OnKeyDown is not called, so the form's
			// own KeyDown event does not fire.
			if ((Form.ActiveForm == this)||
				((Form.ActiveForm == null) && (CurrentLevel == 0)||
				 this.IsTopForm))
			{
				// Cleared before every forwarded key, so a commit left over from an earlier key is
				// never reported.
				DeviceManager.GetUniqueInstance().FastKeyCommited=false;
				this.deviceManager.OnFormKeyDown(e);
			}

		}

		/// <summary>
		/// вызывается в обработчике события onkeypress базовых объектов
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			// Every character goes to the device manager, whichever form is active.
			deviceManager.OnKeyPress(e.KeyChar);
		}

		/// <summary>
		/// обработка быстрых клавиш
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <param name="fastKeyCommited"></param>
		public virtual bool FastKeyDown(object sender, System.Windows.Forms.KeyEventArgs e, out bool fastKeyCommited)
		{
      bool result = false;
      fastKeyCommited = false;
      // A form with fast keys disabled reports the key as handled and passes it to no child.
      if (!FastKeyEnabled)
        return true;

      // The deepest child sees the key first. This form handles it only if the child did not.
      if (ChildForm != null)
      {
        result = ChildForm.FastKeyDown(sender, e, out fastKeyCommited);
      }

      //преобразование исходного кода клавиши в стандартный
      Keys key = e.KeyData;
        
      // Keypad digits and keypad plus and minus are mapped to their main-keyboard codes, so one
      // fast key matches both. KeyData includes modifiers, so a modified keypad key is not mapped.
      switch (key)
      {
          case Keys.NumPad0:
              key = Keys.D0;
              break;
          case Keys.NumPad1:
              key = Keys.D1;
              break;
          case Keys.NumPad2:
              key = Keys.D2;
              break;
          case Keys.NumPad3:
              key = Keys.D3;
              break;
          case Keys.NumPad4:
              key = Keys.D4;
              break;
          case Keys.NumPad5:
              key = Keys.D5;
              break;
          case Keys.NumPad6:
              key = Keys.D6;
              break;
          case Keys.NumPad7:
              key = Keys.D7;
              break;
          case Keys.NumPad8:
              key = Keys.D8;
              break;
          case Keys.NumPad9:
              key = Keys.D9;
              break;
          case Keys.Add:
              key = Keys.Oemplus;
              break;
          case Keys.Subtract:
              key = Keys.OemMinus;
              break;
      }

			bool found = false;
			foreach (CashProfile.FastKey fK in currentFastKeys)
			{
				if (fK.Key == key)
				{
					found = true;
					break;
				}
			}

			if (!result && found)
			{
				DeviceManager.GetUniqueInstance().FastKeyCommited=true;
        fastKeyCommited = OnFastKeyPressed(key);
			}
			// blockFastKey always reports the key as consumed, whatever happened.
			if (blockFastKey)
			{
				return true;
			}
			// A modal form always reports the key as handled, so it never reaches owner forms.
			return isModal || result || fastKeyCommited;
		}

		/// <summary>
		/// клавиша нажата на главной форме кассового экрана
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void manager_KeyDown(object sender, DeviceManager.KeyDownEventArgs e)
		{
			// Only the main form takes device key events. Other forms receive them through the
			// ChildForm recursion in FastKeyDown.
			if (!isMainForm)
				return;
			bool fastKeyCommited;
			FastKeyDown(sender, e, out fastKeyCommited);
			e.FastKeyCommited		= fastKeyCommited;
		}

		/// <summary>
		/// обработчик события нажатия быстрой клавиши, возникающее только на корневых формах взаимодействующих устройств
		/// </summary>
		public event FastKeyPressedEventHandler FastKeyPressed;
		/// <summary>
		/// обработчик события нажатия быстрой клавиши, возникающее только на корневых формах взаимодействующих устройств
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		protected virtual bool OnFastKeyPressed(Keys key)
		{
			FastKeyPressedEventArgs args=new FastKeyPressedEventArgs(key);
			if (FastKeyPressed!=null)
				FastKeyPressed(this, args);
			// The key counts as committed only if a handler set IsCommit.
			return args.IsCommit;
		}
		/// <summary>
		/// обработчк события получения по периферийному устройству
		/// </summary>
		public event FastKeyEnterEventHandler FastKeyEnter;
		/// <summary>
		/// обработчк события получения по периферийному устройству
		/// </summary>
		/// <param name="key"></param>
		protected virtual void OnFastKeyEnter(object sender, CashProfile.FastKey key)
		{
			FastKeyEventArgs args=new FastKeyEventArgs(key);
			if (FastKeyEnter!=null)
				FastKeyEnter(sender, args);
			if (OwnerForm != null)
			{
				// Bubbles up the owner chain, keeping the original sender.
				OwnerForm.OnFastKeyEnter(sender, key);
			}
		}
		/// <summary>
		/// обработчк события с периферийного устройства
		/// </summary>
		public event FastKeyLeaveEventHandler FastKeyLeave;
		/// <summary>
		/// обработчк события с периферийного устройства
		/// </summary>
		/// <param name="key"></param>
		protected virtual void OnFastKeyLeave(object sender, CashProfile.FastKey key)
		{
			FastKeyEventArgs args=new FastKeyEventArgs(key);
			if (FastKeyLeave!=null)
				FastKeyLeave(sender, args);
			if (OwnerForm != null)
			{
				OwnerForm.OnFastKeyLeave(sender, key);
			}
		}

		/// <summary>
		/// событие выбора базового объекта
		/// </summary>
		public event FormActivatedEventHandler FormActivated;
		protected virtual void OnFormActivated()
		{
			// Suppressed while the form is hiding. Deactivation is always raised.
			if (!isHiding && FormActivated != null)
				FormActivated(this, EventArgs.Empty);
		}
		/// <summary>
		/// событие потери фокуса базового объекта
		/// </summary>
		public event FormDeactivatedEventHandler		FormDeactivated;
		protected virtual void OnFormDeactivated()
		{
			if (FormDeactivated != null)
				FormDeactivated(this, EventArgs.Empty);
		}

		private void CashDeskBaseForm_Closed(object sender, System.EventArgs e)
		{
			// The device manager is a shared instance whose event would keep this form reachable
			// and keep calling it, so the handler is detached on close and on dispose.
			this.deviceManager.KeyDown -= this.manager_KeyDown;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				this.deviceManager.KeyDown -= this.manager_KeyDown;
			}
			base.Dispose( disposing );
		}

		#region Обработчики событий
		private void button_MouseLeave(object sender, EventArgs e)
		{
			Button button=sender as Button;
			if (button==null)
				return;
			CashProfile.FastKey key=button.Tag as CashProfile.FastKey;
			if (key==null)
				return;
			OnFastKeyLeave(this, key);
		}
		/// <summary>
		/// обработчк события движения мыши на кнопки на форме
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_MouseMove(object sender, MouseEventArgs e)
		{
			Button button=sender as Button;
			if (button==null)
				return;
			CashProfile.FastKey key=button.Tag as CashProfile.FastKey;
			if (key==null)
				return;
			OnFastKeyEnter(this, key);
		}

		/// <summary>
		/// Скрывает текущую форму кассового экрана.
		/// </summary>
		public void HideCashDeskForm()
		{
			if (ChildForm != null)
			{
				// Children are hidden before their owner and shown before it too.
				ChildForm.HideCashDeskForm();
			}
			Hide();
		}

		/// <summary>
		/// Показывает текущую форму кассового экрана.
		/// </summary>
		public void ShowCashDeskForm()
		{
			if (ChildForm != null)
				ChildForm.ShowCashDeskForm();
			Show();
		}

		/// <summary>
		/// сообщает о том что изменился ввод с клавиатуры
		/// </summary>
		public event AppInputLanguageChangedEventHandler		AppInputLanguageChanged;
		/// <summary>
		/// вызывается при изменении ввода с клавиатуры
		/// </summary>
		/// <param name="e">
		/// The CultureInfo culture, which receives the new culture and the
		/// IntPtr handle, which contains the keyboard input handle 
		/// </param>
		protected virtual void OnAppInputLanguageChanged(InputLanguageChangedEventArgs e)
		{
			if (AppInputLanguageChanged != null)
				AppInputLanguageChanged(this, e);
			if (OwnerForm != null)
			{
				OwnerForm.OnAppInputLanguageChanged(e);
			}
		}


		private void CashDeskBaseForm_InputLanguageChanged(object sender, InputLanguageChangedEventArgs e)
		{
			OnAppInputLanguageChanged(e);
		}

		protected void DoInGuidThread(MethodInvoker method)
		{
			// Runs at once on the UI thread. From any other thread it is queued and returns before
			// the method has run.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(method);
			}
			else
			{
				method();
			}
		}


		#endregion
	}
}
