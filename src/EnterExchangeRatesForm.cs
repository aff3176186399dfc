/*
 * Lets the operator enter exchange rates for every currency except the cash profile's own
 * currency, with one panel per currency stacked in the form. Each time the child form is shown,
 * Init rebuilds the panels from domainService.AllCurrencies, scaling each rate by 10 or 100 for
 * currencies listed in the profile parameters, and selects the first panel. While the form is
 * active, strings from deviceManager go into the selected panel, and the R and T fast keys move
 * the selection. F10 or OK scales the values back and passes them to AddExchangeRates, while F11
 * or Cancel only hides the form.
 */
namespace QuaneRen.MP2003.CashDesk
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using CashDeskGUI;
    using CashDeskSys;
    using Globals;
    using CurrencyInfo = Globals.CashProfile.CurrencyInfo;
    using Globals.Forms;
    using MP2003.Globals.CashDesk;

    public class EnterExchangeRatesForm : CashDeskGUI.ChildBaseForm
    {
        private IContainer components;
        private FlatButton cancelButton;
        private FlatButton okButton;
        /// <summary>
        /// Keys are the domain currency objects themselves, and EnterExchangeRates overwrites their
        /// Rate in place. NextPanel, PreviousPanel and SelectedPanel all walk the panels in this
        /// dictionary's enumeration order.
        /// </summary>
        private readonly Dictionary<CurrencyInfo, CurrencyRatePanel> _panels = new Dictionary<CurrencyInfo, CurrencyRatePanel>();

        public EnterExchangeRatesForm()
        {
            InitializeComponent();
        }

        private void Init()
        {
            var cashProfile = CashProfile.GetUniqueInstance();
            ClearFastKeys();
            InitFastButton(FastKeys.R, false);
            InitFastButton(FastKeys.T, false);
            InitFastButton(cancelButton, FastKeys.F11, false, false, true, true);
            InitFastButton(okButton, FastKeys.F10, false, false, true, true);
            RegisterFastKeys();


            // Panels from an earlier showing are unhooked, removed and disposed first, so
            // reopening the form neither stacks duplicate panels nor leaves SelectPanel handlers
            // behind.
            foreach (var oldPanel in _panels.Values)
            {
                oldPanel.SelectPanel -= SelectedPanel;
                Controls.Remove(oldPanel);
                oldPanel.Dispose();
            }
            _panels.Clear();
            CurrencyRatePanel firstPanel = null;
            foreach (var currencyInfo in domainService.AllCurrencies)
            {
                if (currencyInfo.Id == cashProfile.CurrencyId)
                {
                    continue;
                }

                // CurrencyPer10 is checked first, so an Id in both lists gets 10. For example, a
                // per-100 currency with Rate 0.25 is shown as 25 with a "per 100" suffix.
                var multiplier = cashProfile.Parameters.CurrencyPer10.Contains(currencyInfo.Id)
                                         ? 10
                                         : cashProfile.Parameters.CurrencyPer100.Contains(currencyInfo.Id)
                                               ? 100
                                               : 1;

                var description = multiplier > 1
                                  ? string.Format("(за {0})", multiplier)
                                  : string.Empty;

                // Panels sit 44 pixels apart from y = 40, so the third panel (Count 2) is at y =
                // 128, and the height of 43 leaves a one-pixel gap.
                var panel = new CurrencyRatePanel
                {
                    CurrencyCode = currencyInfo.Abbreviature,
                    Description = string.Format("{0} {1} {2}", currencyInfo.Name, currencyInfo.Id, description),
                    RateValue = currencyInfo.Rate * multiplier,
                    IsSelected = false,
                    Size = new Size(Width - 10, 43),
                    Location = new Point(3, 40 + _panels.Count * 44)
                };
                panel.SelectPanel += SelectedPanel;
                _panels.Add(currencyInfo, panel);
                if (firstPanel == null)
                {
                    firstPanel = panel;
                }
                Controls.Add(panel);
            }

            // firstPanel stays null when no currency other than the profile's own exists, and then
            // nothing is selected.
            if (firstPanel != null)
            {
                firstPanel.IsSelected = true;
            }
        }

        private void EnterExchangeRatesForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        private void Exit()
        {
            ChildHide();
        }

        /// <summary>
        /// Applies the same multiplier rule as Init in reverse. A per-100 panel showing 25 is
        /// stored as Rate 0.25, which returns the value to a per-unit rate.
        /// </summary>
        private void EnterExchangeRates()
        {
            var cashProfile = CashProfile.GetUniqueInstance();
            var currencies = new List<CurrencyInfo>();
            foreach (var panel in _panels)
            {
                var multiplier = cashProfile.Parameters.CurrencyPer10.Contains(panel.Key.Id)
                                         ? 10
                                         : cashProfile.Parameters.CurrencyPer100.Contains(panel.Key.Id)
                                               ? 100
                                               : 1;

                panel.Key.Rate = panel.Value.RateValue / multiplier;
                currencies.Add(panel.Key);
            }

            try
            {
                // The finally block hides the form even when AddExchangeRates throws, and the
                // exception still propagates to the caller.
                domainService.AddExchangeRates(currencies);
            }
            finally
            {
                Exit();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Exit();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            EnterExchangeRates();
        }

        private void EnterExchangeRatesForm_ChildHided(object sender, EventArgs e)
        {
            domainService.EnterExchangeRatesEnded();
        }

        private void EnterExchangeRatesForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            var cashProfile = CashProfile.GetUniqueInstance();

            // Incoming keys are compared against the profile's CashFastKeys mapping, not against
            // fixed key codes. R steps forward and T steps back through the panels.
            if (e.Key == cashProfile.CashFastKeys[FastKeys.F10].Key)
            {
                EnterExchangeRates();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.F11].Key)
            {
                Exit();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.T].Key)
            {
                PreviousPanel();
                e.IsCommit = true;
            }
            else if (e.Key == cashProfile.CashFastKeys[FastKeys.R].Key)
            {
                NextPanel();
                e.IsCommit = true;
            }
        }

        private void EnterExchangeRatesForm_FormActivated(object sender, EventArgs e)
        {
            // Device input is subscribed on activation and unsubscribed on deactivation, so sums
            // reach this form only while it is active and handlers do not accumulate.
            deviceManager.SumEnterMessage += deviceManager_SumEnterMessage;
        }

        private void EnterExchangeRatesForm_FormDeactivated(object sender, EventArgs e)
        {
            deviceManager.SumEnterMessage -= deviceManager_SumEnterMessage;
        }

        private void deviceManager_SumEnterMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            // The device event may arrive off the UI thread, so Invoke marshals the update
            // synchronously onto the form's thread before the panels are touched.
            if (InvokeRequired)
            {
                Invoke(new SumEnterMessageDelegate(SumEnterMessage), new object[] { e });
            }
            else
            {
                SumEnterMessage(e);
            }
        }

        private delegate void SumEnterMessageDelegate(DeviceManager.StringMessageEventArgs e);


        private void SumEnterMessage(DeviceManager.StringMessageEventArgs e)
        {
            foreach (var panel in _panels)
            {
                if (panel.Value.IsSelected)
                {
                    // A message that is not a piece starts a new value, so RateValue is reset to 0
                    // before appending. Pieces append to what is already there.
                    if (!e.PieceOfMessage)
                    {
                        panel.Value.RateValue = 0;
                    }
                    panel.Value.AddString(e.Message);
                }
            }
        }

        /// <summary>
        /// Moves the selection to the panel after the selected one. On the last panel the loop ends
        /// without a change, so there is no wrap-around, and with no panel selected nothing
        /// happens.
        /// </summary>
        private void NextPanel()
        {
            CurrencyRatePanel prev = null;
            foreach (var panel in _panels)
            {
                // Если предыдущий выбран
                if (prev != null && prev.IsSelected)
                {
                    panel.Value.IsSelected = true;
                    prev.IsSelected = false;
                    return;
                }
                prev = panel.Value;
            }
        }

        /// <summary>
        /// The prev != null check skips the first panel, so pressing back on the first panel leaves
        /// the selection where it is.
        /// </summary>
        private void PreviousPanel()
        {
            CurrencyRatePanel prev = null;
            foreach (var panel in _panels)
            {
                if (prev != null && panel.Value.IsSelected)
                {
                    panel.Value.IsSelected = false;
                    prev.IsSelected = true;
                    return;
                }
                prev = panel.Value;
            }
        }

        /// <summary>
        /// Handles SelectPanel from a panel by clearing the first selected panel and selecting the
        /// sender. If the sender is already selected, or no panel is selected at all, the method
        /// returns without changing anything.
        /// </summary>
        private void SelectedPanel(object sender, EventArgs eventArgs)
        {
            var panel = sender as CurrencyRatePanel;
            if (panel != null)
            {
                foreach (var panelDic in _panels)
                {
                    if (panelDic.Value.IsSelected)
                    {
                        if (ReferenceEquals(panelDic.Value, panel))
                        {
                            return;
                        }
                        panelDic.Value.IsSelected = false;
                        panel.IsSelected = true;
                        return;
                    }
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EnterExchangeRatesForm));
            this.cancelButton = new FlatButton();
            this.okButton = new FlatButton();
            ((ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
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
            this.infoPanel.Controls.Add(this.okButton);
            this.infoPanel.Controls.Add(this.cancelButton);
            // 
            // cancelButton
            // 
            this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabStop = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.TabStop = false;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // EnterExchangeRatesForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "EnterExchangeRatesForm";
            this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.EnterExchangeRatesForm_ChildHided);
            this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.EnterExchangeRatesForm_ChildShowed);
            this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.EnterExchangeRatesForm_FastKeyPressed);
            this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.EnterExchangeRatesForm_FormActivated);
            this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.EnterExchangeRatesForm_FormDeactivated);
            ((ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
