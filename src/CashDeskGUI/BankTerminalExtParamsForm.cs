/*
 * Collects extra values for bank terminal transaction parameters before the terminal call goes
 * ahead. Assigning BankTerminalExtParameters builds one editable panel for each parameter that
 * needs filling, links the panels into an up/down chain and selects the first. The operator moves
 * through the chain with fast keys or the mouse, and enters text with the virtual keyboard or
 * through device manager messages, which reach the selected panel only while the form is active.
 * Confirming copies each panel's text back into its parameter object and hides the form;
 * cancelling hides it and leaves the parameters as they were.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.MP2003.Globals.CashDesk;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.Devices.BankTerminals;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    /// Форма ввода дополнительных параметров для банковского терминала
    /// </summary>
    public class BankTerminalExtParamsForm : DialogBoxBaseForm
    {
        #region Делегаты

            /// <summary>
            /// Matches the signature of KeyBoardMessage so that a device manager event raised on
            /// another thread can be passed to Invoke.
            /// </summary>
            private delegate void KeyBoardMessageDelegate(QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager.StringMessageEventArgs e);

        #endregion

        #region Поля

            private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton okButton;
            private Panel pnlParameters;
            private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
            /// <summary>
            /// Panel that receives keyboard input and is the starting point for up/down navigation;
            /// null until the first panel is added.
            /// </summary>
            private StringParamPanel currentPanel;
            /// <summary>
            /// Outcome of the dialog that callers read through IsOk after the form is hidden.
            /// </summary>
            private bool isOk;
            /// <summary>
            /// The array given by the caller; its items are updated in place when the dialog is
            /// confirmed.
            /// </summary>
            private TransactionInfoParameter[] bankTerminalExtParameters;
            /// <summary>
            /// Panels in the order they were added, which is also their order on screen and in the
            /// up/down chain.
            /// </summary>
            private List<StringParamPanel> paramPanels = new List<StringParamPanel>();

        #endregion

        #region Конструктор

            public BankTerminalExtParamsForm()
            {
                InitializeComponent();
            }

        #endregion

        #region Свойства

            public TransactionInfoParameter[] BankTerminalExtParameters
            {
                set 
                {
                    bankTerminalExtParameters = value;

                    // Suspending layout lets all the panels be added without a relayout after each
                    // one.
                    pnlParameters.SuspendLayout();

                    foreach (TransactionInfoParameter item in value)
                    {
                        // Parameters that do not need filling get no panel and keep their current
                        // values.
                        if (item.NeedFill)
                            AddParameter(item);
                    }

                    pnlParameters.ResumeLayout(false);
                }
            }

            public bool IsOk
            {
                get { return isOk; }
                // Setting the result drives the whole close sequence: on true the entered values
                // are written to the parameters first, and in both cases the form is then hidden.
                private set
                {
                    isOk = value;
                    if (value)
                        SetBankTerminalExtParameters();
                    ChildHide();
                }
            }

            private StringParamPanel CurrentPanel
            {
                get { return currentPanel; }
                // Clears the selection mark on the previous panel before marking the new one, so
                // that only one panel is highlighted at a time.
                set
                {
                    if (currentPanel != null)
                    {
                        currentPanel.IsSelect = false;
                    }

                    currentPanel = value;
                    currentPanel.IsSelect = true;
                }
            }

        #endregion

        #region Методы

            /// <summary>
            /// Иницализация компонентов
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BankTerminalExtParamsForm));
                this.okButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
                this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
                this.pnlParameters = new System.Windows.Forms.Panel();
                ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
                this.captionPanel.SuspendLayout();
                this.infoPanel.SuspendLayout();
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
                this.infoPanel.Controls.Add(this.okButton);
                this.infoPanel.Controls.Add(this.escButton);
                resources.ApplyResources(this.infoPanel, "infoPanel");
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
                // pnlParameters
                // 
                resources.ApplyResources(this.pnlParameters, "pnlParameters");
                this.pnlParameters.Name = "pnlParameters";
                // 
                // BankTerminalExtParamsForm
                // 
                resources.ApplyResources(this, "$this");
                this.Controls.Add(this.pnlParameters);
                this.Name = "BankTerminalExtParamsForm";
                this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.BankTerminalExtParamsForm_FormDeactivated);
                this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.BankTerminalExtParamsForm_FastKeyPressed);
                this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.BankTerminalExtParamsForm_ChildShowed);
                this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.BankTerminalExtParamsForm_FormActivated);
                this.Controls.SetChildIndex(this.pnlParameters, 0);
                ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
                this.captionPanel.ResumeLayout(false);
                this.infoPanel.ResumeLayout(false);
                this.ResumeLayout(false);

            }

            /// <summary>
            /// Инициализация формы
            /// </summary>
            private void Init()
            {
                // Binds the OK and cancel buttons to their fast keys; the navigation keys are set
                // up without buttons and are handled in BankTerminalExtParamsForm_FastKeyPressed.
                InitFastButton(okButton, FastKeys.Ok, false, false, true, true);
                InitFastButton(escButton, FastKeys.ExtParamsEsc, false, false, true, true);

                InitFastButton(FastKeys.InsertParam, false);
                InitFastButton(FastKeys.Delete, false);

                // Registration has to come after every InitFastButton call so that the keys set up
                // above are included.
                this.RegisterFastKeys();
            }

            /// <summary>
            /// Принять данные
            /// </summary>
            private void Accept()
            {
                this.IsOk = true;
            }

            /// <summary>
            /// Отказаться от ввода данных
            /// </summary>
            private void Cancel()
            {
                this.IsOk = false;
            }

            /// <summary>
            /// Перейти к предыдущему поля для ввода
            /// </summary>
            private void PreviousParameter()
            {
                // Stays on the same panel at the top of the chain because UpPanel is null there.
                if (CurrentPanel != null && CurrentPanel.UpPanel != null)
                    CurrentPanel = (StringParamPanel)CurrentPanel.UpPanel;
            }

            /// <summary>
            /// Перейти к следующему полю
            /// </summary>
            private void NextParameter()
            {
                // For example, with panels A and C where A.DownPanel is C, the first call moves
                // from A to C and later calls leave C selected because its DownPanel is null.
                if (CurrentPanel != null && CurrentPanel.DownPanel != null)
                    CurrentPanel = (StringParamPanel)CurrentPanel.DownPanel;
            }

            /// <summary>
            /// Установка заполненных параметров
            /// </summary>
            private void SetBankTerminalExtParameters()
            {
                if (bankTerminalExtParameters == null)
                    return;

                foreach (TransactionInfoParameter item in bankTerminalExtParameters)
                {
                    if (item.NeedFill)
                    {
                        foreach (StringParamPanel panel in paramPanels)
                        {
                            // Matches panels to parameters by reference, using the object stored
                            // in Tag by AddParameter, so two parameters with equal contents still
                            // map to their own panels.
                            if ((object)panel.Tag == (object)item)
                            {
                                // Takes the text of the first matching panel only; any parameter
                                // without a panel keeps its old Value.
                                item.Value = panel.StringValue;
                                break;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Добавление параметра
            /// </summary>
            /// <param name="parameter">Параметр</param>
            private void AddParameter(TransactionInfoParameter parameter)
            {
                // Builds the chain as panels arrive: each new panel points up to the previous last
                // panel, and that panel points down to it.
                StringParamPanel newPanel = new StringParamPanel();

                if (paramPanels.Count > 0)
                {
                    newPanel.UpPanel = paramPanels[paramPanels.Count - 1];
                    paramPanels[paramPanels.Count - 1].DownPanel = newPanel;
                }
                else
                    this.CurrentPanel = newPanel;

                newPanel.IsPasswordType = parameter.IsPassword;
                newPanel.Description = parameter.Description;
                // A null Value is shown as an empty field.
                newPanel.StringValue = parameter.Value ?? string.Empty;
                newPanel.Dock = DockStyle.Top;
                // Stores the parameter itself so that SetBankTerminalExtParameters can find it
                // again by reference.
                newPanel.Tag = parameter;

                newPanel.SelectPanelDoubleClick += stringParamPanel_SelectPanelDoubleClick;
                newPanel.SelectPanelMouseDown += stringParamPanel_SelectPanelMouseDown;
                newPanel.VirtualKeyboardClick += stringParamPanel_VirtualKeyboardClick;

                pnlParameters.Controls.Add(newPanel);
                // Docked controls are laid out starting from the end of the collection, so moving
                // each new panel to index 0 places it below the earlier ones and keeps screen
                // order equal to insertion order.
                pnlParameters.Controls.SetChildIndex(newPanel, 0);

                paramPanels.Add(newPanel);
            }

        #endregion

        #region Обработчики

            /// <summary>
            /// Обработчик события VirtualKeyboardClick панели параметра
            /// </summary>
            private void stringParamPanel_VirtualKeyboardClick(object sender, EventArgs e)
            {
                StringParamPanel currentParameter = sender as StringParamPanel;

                if (currentParameter == null)
                    return;

                // Selects the clicked panel before the keyboard opens, so the text that comes back
                // goes into this field.
                CurrentPanel = currentParameter;

                TransactionInfoParameter parameter = currentParameter.Tag as TransactionInfoParameter;

                // Opens the virtual keyboard in password mode only for password parameters; a
                // panel whose Tag is not a parameter gets normal mode.
                domainService.VirtualKeyboard(parameter != null && parameter.IsPassword);
            }

            /// <summary>
            /// Обработчик события MouseDown панели параметра
            /// </summary>
            private void stringParamPanel_SelectPanelMouseDown(object sender, EventArgs e)
            {
                StringParamPanel currentParameter = sender as StringParamPanel;

                if (currentParameter == null)
                    return;

                CurrentPanel = currentParameter;
            }

            /// <summary>
            /// Обработчик события DoubleClick панели параметра
            /// </summary>
            private void stringParamPanel_SelectPanelDoubleClick(object sender, EventArgs e)
            {
                StringParamPanel currentParameter = sender as StringParamPanel;

                if (currentParameter == null)
                    return;

                CurrentPanel = currentParameter;
                TransactionInfoParameter parameter = currentParameter.Tag as TransactionInfoParameter;
                domainService.VirtualKeyboard(parameter != null && parameter.IsPassword);
            }

            /// <summary>
            /// Обработчик события ChildShowed
            /// </summary>
            private void BankTerminalExtParamsForm_ChildShowed(object sender, EventArgs e)
            {
                // Fast keys are set up when the child form is shown, not in the constructor.
                Init();
            }

            /// <summary>
            /// Обработчик события Click кнопки подтверждения
            /// </summary>
            private void okButton_Click(object sender, EventArgs e)
            {
                Accept();
            }

            /// <summary>
            /// Обработчик события Click кнопки отказа
            /// </summary>
            private void escButton_Click(object sender, EventArgs e)
            {
                Cancel();
            }

            /// <summary>
            /// Обработчик события FastKeyPressed
            /// </summary>
            private void BankTerminalExtParamsForm_FastKeyPressed(object sender, 
                CashDeskBaseForm.FastKeyPressedEventArgs e)
            {
                CashProfile prf = CashProfile.GetUniqueInstance();

                // Keys are compared with the profile's current bindings on each press, so changes
                // to the bindings apply without rebuilding the form.
                if (e.Key == prf.CashFastKeys[FastKeys.Ok].Key)
                {
                    Accept();
                    // Marking the key as committed reports that this form has handled it.
                    e.IsCommit = true;
                }
                else if (e.Key == prf.CashFastKeys[FastKeys.ExtParamsEsc].Key)
                {
                    Cancel();
                    e.IsCommit = true;
                }
                else if (e.Key == prf.CashFastKeys[FastKeys.InsertParam].Key)
                {
                    // InsertParam moves down the chain and Delete moves up it; keys not listed
                    // here are left uncommitted.
                    NextParameter();
                    e.IsCommit = true;
                }
                else if (e.Key == prf.CashFastKeys[FastKeys.Delete].Key)
                {
                    PreviousParameter();
                    e.IsCommit = true;
                }
            }

            /// <summary>
            /// Обработчик события KeyBoardMessage
            /// </summary>
            private void KeyBoardMessage(StringMessageEventArgs e)
            {
                if (CurrentPanel == null)
                    return;

                // Partial messages are appended to the current text, while a complete message
                // replaces it.
                if (e.PieceOfMessage)
                    CurrentPanel.AddString(e.Message);
                else
                    CurrentPanel.StringValue = e.Message;
            }

            /// <summary>
            /// Обработчик события KeyBoardMessage
            /// </summary>
            private void deviceManager_KeyBoardMessage(object sender, StringMessageEventArgs e)
            {
                //Установка нужного потока
                if (this.InvokeRequired)
                {
                    KeyBoardMessageDelegate dlg = new KeyBoardMessageDelegate(KeyBoardMessage);
                    // Invoke blocks the device thread until the panel has been updated on the UI
                    // thread.
                    this.Invoke(dlg, new object[] { e });
                }
                else
                    KeyBoardMessage(e);            
            }

            /// <summary>
            /// Обработчик события FormActivated
            /// </summary>
            private void BankTerminalExtParamsForm_FormActivated(object sender, EventArgs e)
            {
                // Device manager input is taken only while the form is active; the handler is
                // removed again in FormDeactivated so that another form does not get the same text
                // in its fields.
                deviceManager.ArticleMessage += deviceManager_KeyBoardMessage;
            }

            /// <summary>
            /// Обработчик события FormDeactivated
            /// </summary>
            private void BankTerminalExtParamsForm_FormDeactivated(object sender, EventArgs e)
            {
                deviceManager.ArticleMessage -= deviceManager_KeyBoardMessage;
            }

        #endregion

    }
}
