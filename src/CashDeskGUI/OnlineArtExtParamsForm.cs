/*
 * Builds a dialog that shows one editable panel for each online-article transaction parameter,
 * lets the cashier move between the panels with fast keys or the mouse, and on acceptance writes
 * the entered values back into the same parameter objects. Assigning OnlineArticleExtParameters
 * creates the panels and chains each to its neighbours. CurrentPanel tracks the selected panel,
 * and Accept or Cancel sets IsOk, which copies values back only when true and then hides the form.
 * While the form is active it subscribes to the device manager's article messages and feeds their
 * text into the current panel, switching to the UI thread when needed.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI 
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using QuaneRen.MP2003.CashDesk.Globals;
    using QuaneRen.MP2003.CashDesk.Globals.Forms;
    using QuaneRen.MP2003.CashDesk.Globals.OnlineArticleServices;
    using QuaneRen.MP2003.CashDesk.CashDeskSys;
    using QuaneRen.MP2003.Globals.CashDesk;    
    using QuaneRen.Globals.Units;
    using QuaneRen.Devices.Printers;

    public class OnlineArtExtParamsForm : DialogBoxBaseForm
    {
        private FlatButton okButton;
        private Panel pnlParameters;
        private FlatButton escButton;
        /// <summary>
        /// Panels in the order their parameters were added, so a panel's index here equals its
        /// parameter's position in the assigned array.
        /// </summary>
        private List<SelectingPanel> paramPanels = new List<SelectingPanel>();
        /// <summary>
        /// Backing field for CurrentPanel; stays null until a panel whose parameter has NeedFill is
        /// selected.
        /// </summary>
        private SelectingPanel currentPanel;
        private Label lblShowParameters;
        private bool isOk;
        /// <summary>
        /// The array given to the setter; SetOnlineArticleExtParameters writes into its elements,
        /// so the caller sees the entered values through its own references.
        /// </summary>
        private OnlineArticleTransactionParameter[] onlineArticleExtParameters;
        /// <summary>
        /// Index of a panel that was only scrolled into view by PreviousParameter or NextParameter,
        /// without changing the selection; it is reset to null whenever CurrentPanel changes, so
        /// scrolling starts again from the selected panel.
        /// </summary>
        private int? oldSelectIndex;
        public OnlineArtExtParamsForm()
        {
	        this.InitializeComponent();
        }

        private void Init()
        {
            this.InitFastButton(this.okButton, FastKeys.SymbolEnter, false, false, true, true);
            this.InitFastButton(this.escButton, FastKeys.SymbolEsc, false, false, true, true);

	        // Next, Prev, Increment and Decrement are registered without buttons and are handled
	        // only in OnlineArtExtParamsForm_FastKeyPressed.
	        this.InitFastButton(FastKeys.SymbolNext, false);
            this.InitFastButton(FastKeys.SymbolPrev, false);
            this.InitFastButton(FastKeys.IncrementNumeric, false);
            this.InitFastButton(FastKeys.DecrementNumeric, false);

            this.RegisterFastKeys();
        }

        /// <summary>
        /// Установить параметры товара
        /// </summary>
        public OnlineArticleTransactionParameter[] OnlineArticleExtParameters
        {
            set
            {
                // Panels are appended to any already in paramPanels and nothing is removed, so the
                // property is meant to be assigned once; a null array throws in the foreach.
                // Layout is suspended so the docked panels are arranged in one pass.
                this.onlineArticleExtParameters = value;
                this.pnlParameters.SuspendLayout();
                foreach (OnlineArticleTransactionParameter param in value)
                    this.AddParameter(param);
                this.pnlParameters.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Принял значения формы или нет
        /// </summary>
        public bool IsOk
        {
            get
            {
                return isOk;
            }

            private set
            {
                // The dialog ends either way: true copies panel values into the parameters before
                // ChildHide, and false leaves the parameters untouched.
                this.isOk = value;
                if (value)
                    this.SetOnlineArticleExtParameters();
                this.ChildHide();
            }
        }

        /// <summary>
        /// Текущая панель параметра
        /// </summary>
        private SelectingPanel CurrentPanel
        {
            get
            {
                return this.currentPanel;
            }

            set
            {
                // Assigning null throws at IsSelect, so callers pass only real panels.
                if (this.currentPanel != null)
	                this.currentPanel.IsSelect = false;

                this.currentPanel = value;
                this.currentPanel.IsSelect = true;
                this.pnlParameters.ScrollControlIntoView(this.currentPanel);

                this.oldSelectIndex = null;
            }
        }

        private void Accept()
        {
            this.IsOk = true;
        }

        private void Cancel()
        {
            this.IsOk = false;
        }

        private void PreviousParameter()
        {
            // If the current panel has a linked neighbour above, the selection moves to it.
            if (this.CurrentPanel != null && this.CurrentPanel.UpPanel != null)
            {
                this.CurrentPanel = this.CurrentPanel.UpPanel;
            }
            else
            {
                if (this.CurrentPanel != null)
                {
                    // Otherwise only the view scrolls, from the last scrolled index or the
                    // selected panel's index. For example, from index 2 it scrolls to 1 and stores
                    // 1, and a second press goes to 0. If FindIndex returns -1, the test below
                    // fails and nothing happens.
                    int index = this.oldSelectIndex != null ? this.oldSelectIndex.Value : this.paramPanels.FindIndex(p => p == this.CurrentPanel);
                    if (index > 0)
                    {
                        index--;
                        this.oldSelectIndex = index;
                        this.pnlParameters.ScrollControlIntoView(this.paramPanels[index]);
                    }
                }
            }
        }

        private void NextParameter()
        {
            if (this.CurrentPanel != null && this.CurrentPanel.DownPanel != null)
            {
                this.CurrentPanel = this.CurrentPanel.DownPanel;
            }
            else
            {
                if (this.CurrentPanel != null)
                {
                    // Same as PreviousParameter but downwards; note that a -1 from FindIndex
                    // passes the test below and scrolls to panel 0.
                    int index = this.oldSelectIndex != null ? this.oldSelectIndex.Value : this.paramPanels.FindIndex(p => p == this.CurrentPanel);
                    if (index < this.paramPanels.Count - 1)
                    {
                        index++;
                        this.oldSelectIndex = index;
                        this.pnlParameters.ScrollControlIntoView(this.paramPanels[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Only parameters with NeedFill are written, because their panels are the only ones that
        /// can be edited. Each parameter is matched to its panel by reference through Tag, and the
        /// inner loop stops at the first match.
        /// </summary>
        private void SetOnlineArticleExtParameters()
        {
            if (this.onlineArticleExtParameters == null)
                return;

            foreach (OnlineArticleTransactionParameter param in onlineArticleExtParameters)
            {
                if(param.NeedFill)
                {
	                foreach (SelectingPanel panel in this.paramPanels)
	                {
	                    if ((OnlineArticleTransactionParameter)panel.Tag == param)
	                    {
	                        if (panel is NumberParamPanel)
	                        {
	  							object obj = panel.Value;
	                            if (obj is Quantity)
	                            {
	                                // Piece quantities keep Amount as it is; any other type is
	                                // divided by 1000, so an Amount of 2500 gives 2.5. A number
	                                // panel whose Value is not a Quantity leaves param.Value
	                                // unchanged.
	                                Quantity quantity = (Quantity)obj;
	                                // по типу ЕИ необходимо определять вид
	                                // если ЕИ - штучная, значит полностью очищается дробная часть
	                                param.Value = quantity.Type == Quantity.QuantityTypes.Pieces ? (Decimal)quantity.Amount : (Decimal)quantity.Amount / 1000;
	                            }
	                        }
	                        else if(panel is DateParamPanel)
	                        {
	  							object obj = panel.Value;
                                if(obj is DateTime)
                                {
                                    DateTime dt = (DateTime)obj;
                                    // DateTime.MinValue is the marker AddParameter uses for an
                                    // empty date, so it maps back to null.
                                    if (dt == DateTime.MinValue)
	                                    param.Value = null;
                                    else
                                        param.Value = panel.Value;   
                                }
                                else
	                                param.Value = null;   
	                        }
	                        else
	                        {
	                            // Label, list and string panels pass their value through as it is.
	                            param.Value = panel.Value;
	                        }
	
	                        break;
	                    }
	                }
                }
            }
        }

        
        /// <summary>
        /// Applies layout from resources and wires the handlers: ChildShowed runs Init, and
        /// FormActivated and FormDeactivated attach and detach the device-message handler.
        /// </summary>
        private void InitializeComponent()
        {
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineArtExtParamsForm));
	        this.okButton = new FlatButton();
	        this.escButton = new FlatButton();
	        this.pnlParameters = new Panel();
	        this.lblShowParameters = new Label();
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
	        // lblShowParameters
	        // 
	        resources.ApplyResources(this.lblShowParameters, "lblShowParameters");
	        this.lblShowParameters.Name = "lblShowParameters";
	        // 
	        // OnlineArtExtParamsForm
	        // 
	        resources.ApplyResources(this, "$this");
	        this.Controls.Add(this.pnlParameters);
	        this.Controls.Add(this.lblShowParameters);
	        this.Name = "OnlineArtExtParamsForm";
	        this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.OnlineArtExtParamsForm_ChildShowed);
	        this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.OnlineArtExtParamsForm_FastKeyPressed);
	        this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.OnlineArtExtParamsForm_FormActivated);
	        this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.OnlineArtExtParamsForm_FormDeactivated);
	        this.Controls.SetChildIndex(this.bottomBoxPanel, 0);
	        this.Controls.SetChildIndex(this.captionPanel, 0);
	        this.Controls.SetChildIndex(this.infoPanel, 0);
	        this.Controls.SetChildIndex(this.bottomPanel, 0);
	        this.Controls.SetChildIndex(this.lblShowParameters, 0);
	        this.Controls.SetChildIndex(this.pnlParameters, 0);
	        ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
	        this.captionPanel.ResumeLayout(false);
	        this.infoPanel.ResumeLayout(false);
	        this.ResumeLayout(false);
	        this.PerformLayout();

        }

        private void AddParameter(OnlineArticleTransactionParameter parameter)
        {
            SelectingPanel panel;
            // The panel type is chosen by DataType, and any type not listed falls through to
            // StringParamPanel.
            if (parameter.DataType == ParameterDataType.Date)
            {
                panel = new DateParamPanel();

                object obj = parameter.Value;
                // A value that is not a DateTime, including null, shows as an empty text with the
                // MinValue marker that SetOnlineArticleExtParameters turns back into null.
                if(obj is DateTime)
                {
                    DateTime dt = (DateTime)obj;
                    panel.Value = dt;
                }
                else
                {
                    panel.Value = DateTime.MinValue;
                    panel.StringValue = String.Empty;
                }					
            }
            else if (parameter.DataType == ParameterDataType.LabelField)
                panel = new LabelParamPanel();
            else if (parameter.DataType == ParameterDataType.ListValue)
            {
                SelectedParamPanel derivedPanel = new SelectedParamPanel();
                derivedPanel.DataSource = parameter.Values;
                derivedPanel.Value = parameter.Value;
                panel = derivedPanel;
            }
            else if (parameter.DataType == ParameterDataType.Number)
            {
                panel = new NumberParamPanel();
                panel.StringValue = String.Empty;
                object obj = parameter.Value;
                // Only a boxed decimal is used; any other value, such as an int or null, starts
                // the panel at a zero Unspecified quantity.
                if (obj is decimal)
                {
                    Decimal dec = (Decimal)obj;
	                panel.Value = new Quantity(dec, Quantity.QuantityTypes.Unspecified);
                }
                else
                {
                    panel.Value = new Quantity(0, Quantity.QuantityTypes.Unspecified);
                }
            }
            else
            {
                panel = new StringParamPanel();
                panel.Value = parameter.Value;
            }

            // Links the new panel below the previous one, forming the chain that PreviousParameter
            // and NextParameter follow.
            if (this.paramPanels.Count > 0)
            {
                panel.UpPanel = this.paramPanels[this.paramPanels.Count - 1];
                this.paramPanels[this.paramPanels.Count - 1].DownPanel = panel;
            }
            else
            {
                // The first panel becomes current only if it is fillable. A later panel with
                // IsSelected and NeedFill takes over the selection, and the last such panel wins.
                if (parameter.NeedFill)
                    this.CurrentPanel = panel;
            }

            if (parameter.IsSelected && parameter.NeedFill)
                this.CurrentPanel = panel;

            panel.Description = parameter.Description;
            panel.Dock = DockStyle.Top;
            panel.Tag = parameter;
            // Disabled panels ignore the mouse and keyboard handlers below, which check Enabled.
            panel.Enabled = parameter.NeedFill;
            
            panel.SelectPanelDoubleClick += new SelectingPanel.SelectPanelDoubleClickEventHandler(this.stringParamPanel_SelectPanelDoubleClick);
            panel.SelectPanelMouseDown += new SelectingPanel.SelectPanelMouseDownEventHandler(this.stringParamPanel_SelectPanelMouseDown);
            panel.VirtualKeyboardClick += new EventHandler(this.stringParamPanel_VirtualKeyboardClick);

            this.pnlParameters.Controls.Add(panel);
            // Windows Forms docks controls from the highest child index to the lowest, so putting
            // each new Top-docked panel at index 0 places it below the earlier ones and keeps the
            // array order on screen.
            this.pnlParameters.Controls.SetChildIndex(panel, 0);

            this.paramPanels.Add(panel);
        }



        private void stringParamPanel_VirtualKeyboardClick(object sender, EventArgs e)
        {
            SelectingPanel panel = sender as SelectingPanel;

            // Selects the panel and opens the virtual keyboard for it; disabled panels are
            // ignored.
            if (panel == null || !panel.Enabled)
                return;

            this.CurrentPanel = panel;
            this.domainService.VirtualKeyboard(false);
        }

        private void stringParamPanel_SelectPanelMouseDown(object sender, EventArgs e)
        {
            SelectingPanel panel = sender as SelectingPanel;

            if (panel == null || !panel.Enabled)
                return;

            this.CurrentPanel = panel;
        }

        private void stringParamPanel_SelectPanelDoubleClick(object sender, EventArgs e)
        {
            SelectingPanel panel = sender as SelectingPanel;

            if (panel == null || !panel.Enabled)
                return;

            this.CurrentPanel = panel;
            this.domainService.VirtualKeyboard(false);
        }

        private void OnlineArtExtParamsForm_ChildShowed(object sender, EventArgs e)
        {
            this.Init();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.Accept();
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            this.Cancel();
        }

        private void OnlineArtExtParamsForm_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            // Keys are compared with those configured in the CashProfile singleton, and IsCommit
            // marks a key as handled.
            CashProfile cashprofile = CashProfile.GetUniqueInstance();

            if (e.Key == cashprofile.CashFastKeys[FastKeys.SymbolEnter].Key)
            {
                this.Accept();
                e.IsCommit = true;
            }
            else if (e.Key == cashprofile.CashFastKeys[FastKeys.SymbolEsc].Key)
            {
                this.Cancel();
                e.IsCommit = true;
            }
            else if (e.Key == cashprofile.CashFastKeys[FastKeys.SymbolNext].Key)
            {
                this.NextParameter();
                e.IsCommit = true;
            }
            else if (e.Key == cashprofile.CashFastKeys[FastKeys.SymbolPrev].Key)
            {
                this.PreviousParameter();
                e.IsCommit = true;
            }
            else if (e.Key == cashprofile.CashFastKeys[FastKeys.IncrementNumeric].Key)
            {
                // Increment and decrement step through values only on a list panel, but the key is
                // consumed in every case.
                SelectedParamPanel selectPanel = this.CurrentPanel as SelectedParamPanel;
                if (selectPanel != null)
                    selectPanel.NextValue();
                e.IsCommit = true;
            }
            else if (e.Key == cashprofile.CashFastKeys[FastKeys.DecrementNumeric].Key)
            {
                SelectedParamPanel selectPanel = this.CurrentPanel as SelectedParamPanel;
                if (selectPanel != null)
                    selectPanel.PreviousValue();
                e.IsCommit = true;
            }
        }

        /// <summary>
        /// Text from a device goes to the current panel: partial messages are appended and a
        /// complete one replaces the text. If no panel is selected, the text is dropped.
        /// </summary>
        private void ArticleMessage(CashDeskSys.DeviceManager.StringMessageEventArgs e)
        {
            if (this.CurrentPanel != null)
            {
                if (e.PieceOfMessage)
                {
                    this.CurrentPanel.AddString(e.Message);
                }
                else
                {
                    this.CurrentPanel.StringValue = e.Message;
                }

                // For parameters marked IndicatorOut, the text is echoed on the customer indicator
                // and the primary printer's display line. Printer errors are caught so that input
                // can go on.
                if (((OnlineArticleTransactionParameter)this.CurrentPanel.Tag).IndicatorOut)
                {
                    this.deviceManager.IndicatorManager.Clear();
                    this.deviceManager.IndicatorManager.ShowMessage(this.CurrentPanel.StringValue, 0);

                    try
                    {
                        this.deviceManager.PrintManager.PrimaryPrinter.ShowDisplayLine(this.CurrentPanel.StringValue, DisplayLineType.PhoneLine);
                        this.deviceManager.PrintManager.PrimaryPrinter.ShowDisplayLine(String.Empty, DisplayLineType.RetailLine);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void deviceManager_ArticleMessage(object sender, CashDeskSys.DeviceManager.StringMessageEventArgs e)
        {
            // Device events may arrive on another thread; Invoke runs the update on the UI thread
            // and waits for it.
            if(this.InvokeRequired)
	            this.Invoke(new ArticleMessageDelegate(this.ArticleMessage), new object[] { e });
            else	
	            this.ArticleMessage(e);
        }

        private void OnlineArtExtParamsForm_FormActivated(object sender, EventArgs e)
        {
            // The handler is attached only while the form is active, so device input reaches this
            // dialog only when it is in front.
            this.deviceManager.ArticleMessage += new CashDeskSys.DeviceManager.ArticleMessageEventHandler(this.deviceManager_ArticleMessage);
        }

        private void OnlineArtExtParamsForm_FormDeactivated(object sender, EventArgs e)
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // one added on activation.
            this.deviceManager.ArticleMessage -= new CashDeskSys.DeviceManager.ArticleMessageEventHandler(this.deviceManager_ArticleMessage);
        }

        private delegate void ArticleMessageDelegate(CashDeskSys.DeviceManager.StringMessageEventArgs e);
    }
}
