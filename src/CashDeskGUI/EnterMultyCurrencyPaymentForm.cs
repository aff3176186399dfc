/*
 * Lets a cashier settle one amount across several currencies, with one designer panel per
 * configured currency and at most six panels. Amounts typed on the device keyboard go into the
 * selected panel's receipt label, and Enter records them. Recorded amounts are kept per currency
 * in two tables, one for money taken and one for change handed out, and every total is recomputed
 * from those tables by chaining conversions through each currency's rate. Init must run first, and
 * it does so when the form is shown, because it binds currencies to panels and sets the base
 * currency that the totals read. After each Enter, RefreshData redraws all panels, blocks the ones
 * already used in cash mode and moves the selection. The dialog closes once nothing remains,
 * nothing was entered, or the payment is non-cash, and the caller then reads IsOk and the
 * per-currency sums.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuaneRen.Devices.Printers;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.Domain.Receipt;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using Money = QuaneRen.Globals.Units.Money;
using FastKeys = QuaneRen.MP2003.Globals.CashDesk.FastKeys;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public partial class EnterMultyCurrencyPaymentForm : DialogBoxBaseForm
    {
        /// <summary>
        /// Amount due in the base currency. Every remaining and paid total is derived from it,
        /// together with the two sum tables.
        /// </summary>
        private readonly decimal _sumToPayment;

        /// <summary>
        /// Money taken per currency, in that currency's own units. FormEnter adds to an existing
        /// entry, so several entries in one currency add up.
        /// </summary>
        private readonly Dictionary<PrinterCurrency, decimal> _enterSum = 
            new Dictionary<PrinterCurrency, decimal>();
        /// <summary>
        /// Change handed out per currency, in that currency's units. FormEnter only fills it while
        /// the remaining total is negative.
        /// </summary>
        private readonly Dictionary<PrinterCurrency, decimal> _deliverySum = 
            new Dictionary<PrinterCurrency, decimal>();
        /// <summary>
        /// Maps each configured currency to the panel that shows it, in the order of the profile's
        /// PrinterCurrency list. Navigation and RefreshData walk this map in its enumeration order.
        /// </summary>
        private readonly Dictionary<PrinterCurrency, Panel> _panels = 
            new Dictionary<PrinterCurrency, Panel>();

        private Panel _currentPanel;
        /// <summary>
        /// Set in Init from the profile's CurrencyId. The totals use its MinBanknote when they
        /// convert back to base units, so they need Init to have run once any sum is nonzero.
        /// </summary>
        private PrinterCurrency _baseCurrency;
        private bool isFirstEnter = true;

        /// <summary>
        /// Chooses between two behaviours. Cash payments allow change and block only the panels
        /// already used; non-cash payments lock every panel after the first entry and close the
        /// dialog after each Enter.
        /// </summary>
        private bool IsCash { get; set; }

        /// <summary>
        /// Read only in FormEnter: a cash Sell receipt is the one case where the amount entered may
        /// exceed what remains.
        /// </summary>
        private readonly ReceiptType _receiptType;

        public EnterMultyCurrencyPaymentForm(decimal sumToPayment, bool isCash, ReceiptType receiptType)
        {
            // IsCash and the receipt type are stored before InitializeComponent. The panel count
            // and the sums stay empty until Init runs on ChildShowed.
            IsCash = isCash;
            _receiptType = receiptType;
            InitializeComponent();
            // All six panels start hidden. Init shows only those bound to a configured currency.
            currencyPanel1.Visible = false;
            currencyPanel2.Visible = false;
            currencyPanel3.Visible = false;
            currencyPanel4.Visible = false;
            currencyPanel5.Visible = false;
            currencyPanel6.Visible = false;
            topButtonPanel.Visible = false;
            // Shrinks the dialog by 45 pixels for each panel left unused. For example, with 4
            // currencies the height drops by (6 - 4) * 45 = 90.
            Size = new Size(Size.Width, Size.Height - (6 - CashProfile.GetUniqueInstance().PrinterCurrency.Count) * 45);
            _sumToPayment = sumToPayment;

        }

        /// <summary>
        /// Looks up the amount taken in the currency with this Id by scanning the keys. The
        /// currency must have an entry, because a miss leaves Find with null for the dictionary
        /// index.
        /// </summary>
        public decimal GetSumEnter(int currencyId)
        {
            return _enterSum[_enterSum.Keys.ToList().Find(o => o.Id == currencyId)];
        }

        /// <summary>
        /// Same lookup as GetSumEnter, but on the change table, so the currency must have received
        /// change.
        /// </summary>
        public decimal GetDeliverySumEnter(int currencyId)
        {
            return _deliverySum[_deliverySum.Keys.ToList().Find(o => o.Id == currencyId)];
        }

        /// <summary>
        /// Builds an Id-keyed copy of the amounts taken and leaves out zero entries, so the caller
        /// only sees currencies that were actually used.
        /// </summary>
        public Dictionary<int, decimal> GetSummsEnter()
        {
            Dictionary<int, decimal> result = new Dictionary<int, decimal>();
            foreach (KeyValuePair<PrinterCurrency, decimal> pair in _enterSum)
            {
                if (pair.Value != decimal.Zero)
                {
                    result.Add(pair.Key.Id, pair.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Id-keyed copy of the change given, leaving out zeros as GetSummsEnter does.
        /// </summary>
        public Dictionary<int, decimal> GetDeliverySummsEnter()
        {
            Dictionary<int, decimal> result = new Dictionary<int, decimal>();
            foreach (KeyValuePair<PrinterCurrency, decimal> pair in _deliverySum)
            {
                if (pair.Value != decimal.Zero)
                {
                    result.Add(pair.Key.Id, pair.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Amount still due, in base units. A negative value means change is owed.
        /// </summary>
        public decimal CurentSumToPayment
        {
            get
            {
                // Each nonzero entry converts the running total into that currency, rounds it to
                // the currency's MinBanknote, takes off the amount, converts back and rounds to
                // the base MinBanknote. For example, 1000 due, 30 taken at rate 25: 1000 / 25 =
                // 40, then 40 - 30 = 10, then 10 * 25 = 250, if the rounding leaves these whole
                // values as they are.
                decimal result = _sumToPayment;
                foreach (KeyValuePair<PrinterCurrency, decimal> pair in _enterSum)
                {
                    if (pair.Value != decimal.Zero)
                    {
                        result = Money.RoundDecimal((Money.RoundDecimal(result / pair.Key.Rate, pair.Key.MinBanknote) - pair.Value) * pair.Key.Rate, _baseCurrency.MinBanknote);
                    }
                }
                // Change given is added back after all payments, since handing out change cuts
                // what is overpaid. For example, -250 with 250 given at rate 1 gives (-250 + 250)
                // * 1 = 0.
                foreach (KeyValuePair<PrinterCurrency, decimal> pair in _deliverySum)
                {
                    if (pair.Value != decimal.Zero)
                    {
                        result = Money.RoundDecimal((Money.RoundDecimal(result / pair.Key.Rate, pair.Key.MinBanknote) + pair.Value) * pair.Key.Rate, _baseCurrency.MinBanknote);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Amount covered so far, in base units, computed by the same chain as CurentSumToPayment
        /// and then subtracted from the amount due. With the 1000-due example that leaves 250
        /// remaining, so it returns 750.
        /// </summary>
        public decimal CurentSumPayment
        {
            get
            {
                decimal sumBase = _sumToPayment;
                foreach (KeyValuePair<PrinterCurrency, decimal> pair in _enterSum)
                {
                    if (pair.Value != decimal.Zero)
                    {
                        sumBase = Money.RoundDecimal((Money.RoundDecimal(sumBase / pair.Key.Rate, pair.Key.MinBanknote) - pair.Value) * pair.Key.Rate, _baseCurrency.MinBanknote);
                    }
                }

                foreach (KeyValuePair<PrinterCurrency, decimal> pair in _deliverySum)
                {
                    if (pair.Value != decimal.Zero)
                    {
                        sumBase = Money.RoundDecimal((Money.RoundDecimal(sumBase / pair.Key.Rate, pair.Key.MinBanknote) + pair.Value) * pair.Key.Rate, _baseCurrency.MinBanknote);
                    }
                }

                return _sumToPayment - sumBase;
            }
        }

        private bool _isSelect = true;

        /// <summary>
        /// Runs each time the child form is shown and resets all state from the profile, so a
        /// reused dialog starts empty.
        /// </summary>
        private void Init()
        {
            InitFastButton(cancelButton, FastKeys.CANCEL, false, false, true, true);
            InitFastButton(enterButton, FastKeys.ENTER, false, false, true, true);
            InitFastButton(FastKeys.PREV_ROW, false);
            InitFastButton(FastKeys.NEXT_ROW, false);
            RegisterFastKeys();
            // Cleared so that a form closed with neither Enter nor Cancel does not report success.
            _isOk = false;

            CashProfile profile = CashProfile.GetUniqueInstance();

            _baseCurrency = profile.PrinterCurrency.Find(o => o.Id == profile.CurrencyId);

            _panels.Clear();
            _enterSum.Clear();
            _deliverySum.Clear();

            // Binds currencies to panels by their position in the profile. The switch has no case
            // past 6, so from the seventh currency on no panel is bound and the currency is
            // skipped.
            int i = 1;
            foreach (PrinterCurrency currency in profile.PrinterCurrency)
            {
                Panel panel = null;
                switch (i)
                {
                    case 1:
                        panel = currencyPanel1;
                        break;
                    case 2:
                        panel = currencyPanel2;
                        break;
                    case 3:
                        panel = currencyPanel3;
                        break;
                    case 4:
                        panel = currencyPanel4;
                        break;
                    case 5:
                        panel = currencyPanel5;
                        break;
                    case 6:
                        panel = currencyPanel6;
                        break;
                }
                if (panel != null)
                {
                    _panels.Add(currency, panel);
                    panel.Visible = true;
                }
                i++;
            }
            // Fills in the panels before the first selection, so that SelectPanel can copy the
            // just-computed rest sum into the receipt label.
            RefreshPaymentForm();
            if (_panels.Count > 0)
            {
                // The first panel is always bound when any currency exists, because binding starts
                // at position 1.
                SelectPanel(currencyPanel1);
            }
        }

        /// <summary>
        /// Moves to the next enabled panel after the current one, without wrapping. If the current
        /// panel is last or all later panels are disabled, the selection stays. When nothing is
        /// selected, it picks the first enabled panel.
        /// </summary>
        private void NextPanel()
        {
            // flag turns true once the current panel has been passed. From then on the first
            // enabled panel wins.
            bool flag = _currentPanel == null;
            foreach (Panel panel in _panels.Values)
            {
                if (flag)
                {
                    if (!panel.Enabled)
                        continue;
                    SelectPanel(panel);
                    return;
                }
                if (_currentPanel == panel)
                    flag = true;
            }
        }

        /// <summary>
        /// Mirror of NextPanel: it walks the map backwards and picks the nearest enabled panel
        /// before the current one, again without wrapping.
        /// </summary>
        private void PreviousPanel()
        {
            bool flag = _currentPanel == null;
            List<Panel> panels = new List<Panel>(_panels.Values);
            for (int i = panels.Count - 1; i >= 0; i--)
            {
                Panel panel = panels[i];
                if (flag)
                {
                    if (panel.Enabled)
                    {
                        SelectPanel(panel);
                        return;
                    }
                }
                else
                {
                    if (_currentPanel == panel)
                        flag = true;
                }
            }
        }

        /// <summary>
        /// Highlights a single panel and prefills its receipt label. Every label is first set back
        /// to regular and every picture hidden, so only the chosen panel shows as active.
        /// </summary>
        private void SelectPanel(Panel panel)
        {
            _currentPanel = panel;
            currencyInfoLabel1.Font = new Font(currencyInfoLabel1.Font, FontStyle.Regular);
            currencyInfoLabel2.Font = new Font(currencyInfoLabel2.Font, FontStyle.Regular);
            currencyInfoLabel3.Font = new Font(currencyInfoLabel3.Font, FontStyle.Regular);
            currencyInfoLabel4.Font = new Font(currencyInfoLabel4.Font, FontStyle.Regular);
            currencyInfoLabel5.Font = new Font(currencyInfoLabel5.Font, FontStyle.Regular);
            currencyInfoLabel6.Font = new Font(currencyInfoLabel6.Font, FontStyle.Regular);
            restSumLabel1.Font = new Font(restSumLabel1.Font, FontStyle.Regular);
            restSumLabel2.Font = new Font(restSumLabel2.Font, FontStyle.Regular);
            restSumLabel3.Font = new Font(restSumLabel3.Font, FontStyle.Regular);
            restSumLabel4.Font = new Font(restSumLabel4.Font, FontStyle.Regular);
            restSumLabel5.Font = new Font(restSumLabel5.Font, FontStyle.Regular);
            restSumLabel6.Font = new Font(restSumLabel6.Font, FontStyle.Regular);
            receiptSumLabel1.Font = new Font(receiptSumLabel1.Font, FontStyle.Regular);
            receiptSumLabel2.Font = new Font(receiptSumLabel2.Font, FontStyle.Regular);
            receiptSumLabel3.Font = new Font(receiptSumLabel3.Font, FontStyle.Regular);
            receiptSumLabel4.Font = new Font(receiptSumLabel4.Font, FontStyle.Regular);
            receiptSumLabel5.Font = new Font(receiptSumLabel5.Font, FontStyle.Regular);
            receiptSumLabel6.Font = new Font(receiptSumLabel6.Font, FontStyle.Regular);

            currencyPicture1.Visible = false;
            currencyPicture2.Visible = false;
            currencyPicture3.Visible = false;
            currencyPicture4.Visible = false;
            currencyPicture5.Visible = false;
            currencyPicture6.Visible = false;
            // In the chosen panel the receipt label takes the absolute rest sum, so confirming
            // without typing pays or returns exactly what is left; for example, a rest of -5
            // prefills 5. Unblocked labels in the other panels are zeroed, while blocked ones keep
            // their recorded amounts.
            if (panel == currencyPanel1)
            {
                currencyInfoLabel1.Font = new Font(currencyInfoLabel1.Font, FontStyle.Underline | FontStyle.Bold);
                restSumLabel1.Font = new Font(restSumLabel1.Font, FontStyle.Bold);
                receiptSumLabel1.Font = new Font(receiptSumLabel1.Font, FontStyle.Bold);
                currencyPicture1.Visible = true;
                if (!receiptSumLabel1.IsBlockSum)
                {
                    receiptSumLabel1.DecimalValue = Math.Abs(restSumLabel1.DecimalValue);
                }
                if (!receiptSumLabel2.IsBlockSum)
                {
                    receiptSumLabel2.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel3.IsBlockSum)
                {
                    receiptSumLabel3.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel4.IsBlockSum)
                {
                    receiptSumLabel4.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel5.IsBlockSum)
                {
                    receiptSumLabel5.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel6.IsBlockSum)
                {
                    receiptSumLabel6.DecimalValue = decimal.Zero;
                }
            }
            else if (panel == currencyPanel2)
            {
                currencyInfoLabel2.Font = new Font(currencyInfoLabel2.Font, FontStyle.Underline | FontStyle.Bold);
                restSumLabel2.Font = new Font(restSumLabel2.Font, FontStyle.Bold);
                receiptSumLabel2.Font = new Font(receiptSumLabel2.Font, FontStyle.Bold);
                currencyPicture2.Visible = true;
                if (!receiptSumLabel2.IsBlockSum)
                {
                    receiptSumLabel2.DecimalValue = Math.Abs(restSumLabel2.DecimalValue);
                }
                if (!receiptSumLabel1.IsBlockSum)
                {
                    receiptSumLabel1.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel3.IsBlockSum)
                {
                    receiptSumLabel3.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel4.IsBlockSum)
                {
                    receiptSumLabel4.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel5.IsBlockSum)
                {
                    receiptSumLabel5.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel6.IsBlockSum)
                {
                    receiptSumLabel6.DecimalValue = decimal.Zero;
                }
            }
            else if (panel == currencyPanel3)
            {
                currencyInfoLabel3.Font = new Font(currencyInfoLabel3.Font, FontStyle.Underline | FontStyle.Bold);
                restSumLabel3.Font = new Font(restSumLabel3.Font, FontStyle.Bold);
                receiptSumLabel3.Font = new Font(receiptSumLabel3.Font, FontStyle.Bold);
                currencyPicture3.Visible = true;
                if (!receiptSumLabel3.IsBlockSum)
                {
                    receiptSumLabel3.DecimalValue = Math.Abs(restSumLabel3.DecimalValue);
                }
                if (!receiptSumLabel1.IsBlockSum)
                {
                    receiptSumLabel1.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel2.IsBlockSum)
                {
                    receiptSumLabel2.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel4.IsBlockSum)
                {
                    receiptSumLabel4.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel5.IsBlockSum)
                {
                    receiptSumLabel5.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel6.IsBlockSum)
                {
                    receiptSumLabel6.DecimalValue = decimal.Zero;
                }
            }
            else if (panel == currencyPanel4)
            {
                currencyInfoLabel4.Font = new Font(currencyInfoLabel4.Font, FontStyle.Underline | FontStyle.Bold);
                restSumLabel4.Font = new Font(restSumLabel4.Font, FontStyle.Bold);
                receiptSumLabel4.Font = new Font(receiptSumLabel4.Font, FontStyle.Bold);
                currencyPicture4.Visible = true;
                if (!receiptSumLabel4.IsBlockSum)
                {
                    receiptSumLabel4.DecimalValue = Math.Abs(restSumLabel4.DecimalValue);
                }
                if (!receiptSumLabel1.IsBlockSum)
                {
                    receiptSumLabel1.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel2.IsBlockSum)
                {
                    receiptSumLabel2.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel3.IsBlockSum)
                {
                    receiptSumLabel3.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel5.IsBlockSum)
                {
                    receiptSumLabel5.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel6.IsBlockSum)
                {
                    receiptSumLabel6.DecimalValue = decimal.Zero;
                }
            }
            else if (panel == currencyPanel5)
            {
                currencyInfoLabel5.Font = new Font(currencyInfoLabel5.Font, FontStyle.Underline | FontStyle.Bold);
                restSumLabel5.Font = new Font(restSumLabel5.Font, FontStyle.Bold);
                receiptSumLabel5.Font = new Font(receiptSumLabel5.Font, FontStyle.Bold);
                currencyPicture5.Visible = true;
                if (!receiptSumLabel5.IsBlockSum)
                {
                    receiptSumLabel5.DecimalValue = Math.Abs(restSumLabel5.DecimalValue);
                }
                if (!receiptSumLabel1.IsBlockSum)
                {
                    receiptSumLabel1.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel3.IsBlockSum)
                {
                    receiptSumLabel3.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel4.IsBlockSum)
                {
                    receiptSumLabel4.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel2.IsBlockSum)
                {
                    receiptSumLabel2.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel6.IsBlockSum)
                {
                    receiptSumLabel6.DecimalValue = decimal.Zero;
                }
            }
            else if (panel == currencyPanel6)
            {
                currencyInfoLabel6.Font = new Font(currencyInfoLabel6.Font, FontStyle.Underline | FontStyle.Bold);
                restSumLabel6.Font = new Font(restSumLabel6.Font, FontStyle.Bold);
                receiptSumLabel6.Font = new Font(receiptSumLabel6.Font, FontStyle.Bold);
                currencyPicture6.Visible = true;
                if (!receiptSumLabel6.IsBlockSum)
                {
                    receiptSumLabel6.DecimalValue = Math.Abs(restSumLabel6.DecimalValue);
                }
                if (!receiptSumLabel1.IsBlockSum)
                {
                    receiptSumLabel1.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel3.IsBlockSum)
                {
                    receiptSumLabel3.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel4.IsBlockSum)
                {
                    receiptSumLabel4.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel5.IsBlockSum)
                {
                    receiptSumLabel5.DecimalValue = decimal.Zero;
                }
                if (!receiptSumLabel2.IsBlockSum)
                {
                    receiptSumLabel2.DecimalValue = decimal.Zero;
                }
            }
            _isSelect = true;
        }

        public void RefreshPaymentForm()
        {
            RefreshData();
        }

        /// <summary>
        /// Redraws every bound panel from the current remaining total and the sum tables, then
        /// fixes the selection. FormEnter calls it after each recorded amount.
        /// </summary>
        private void RefreshData()
        {
            decimal sumToPayment = CurentSumToPayment;

            int sign = 1;

            // Zero counts as still due. A negative total with non-cash payment matches neither
            // branch, which leaves the captions as they were and sign at 1.
            if (sumToPayment >= decimal.Zero)
            {
                labelSum.Text = CashDeskSysStrings.GetString(85);
                captionLabel.Text = CashDeskSysStrings.GetString(IsCash ? 118 : 122);
                labelToPayment.Text = CashDeskSysStrings.GetString(123);
                sign = 1;
            }
            //Сдача
            else if (sumToPayment < decimal.Zero && IsCash)
            {
                labelSum.Text = CashDeskSysStrings.GetString(86);
                captionLabel.Text = CashDeskSysStrings.GetString(119);
                labelToPayment.Text = CashDeskSysStrings.GetString(124);
                sign = -1;
            }

            // Each pair is first matched to the labels and the keyboard button of its panel. An
            // unmatched pair is skipped.
            foreach (KeyValuePair<PrinterCurrency, Panel> pair in _panels)
            {
                Label currencyCode = null;
                DecimalLabel restSum = null;
                DecimalLabel receiptSum = null;
                FlatButton keyboard = null;
                if (pair.Value == currencyPanel1)
                {
                    currencyCode = currencyInfoLabel1;
                    restSum = restSumLabel1;
                    receiptSum = receiptSumLabel1;
                    keyboard = virtualKeyboard1;
                }
                else if (pair.Value == currencyPanel2)
                {
                    currencyCode = currencyInfoLabel2;
                    restSum = restSumLabel2;
                    receiptSum = receiptSumLabel2;
                    keyboard = virtualKeyboard2;
                }
                else if (pair.Value == currencyPanel3)
                {
                    currencyCode = currencyInfoLabel3;
                    restSum = restSumLabel3;
                    receiptSum = receiptSumLabel3;
                    keyboard = virtualKeyboard3;
                }
                else if (pair.Value == currencyPanel4)
                {
                    currencyCode = currencyInfoLabel4;
                    restSum = restSumLabel4;
                    receiptSum = receiptSumLabel4;
                    keyboard = virtualKeyboard4;
                }
                else if (pair.Value == currencyPanel5)
                {
                    currencyCode = currencyInfoLabel5;
                    restSum = restSumLabel5;
                    receiptSum = receiptSumLabel5;
                    keyboard = virtualKeyboard5;
                }
                else if (pair.Value == currencyPanel6)
                {
                    currencyCode = currencyInfoLabel6;
                    restSum = restSumLabel6;
                    receiptSum = receiptSumLabel6;
                    keyboard = virtualKeyboard6;
                }

                if (currencyCode != null &&
                    restSum != null &&
                    receiptSum != null && 
                    keyboard != null)
                {
                    // The panel is re-enabled on every refresh, and the branches below disable it
                    // again if it was already used.
                    pair.Value.Enabled = true;

                    restSum.MinMoney = pair.Key.MinBanknote;
                    restSum.DecimalPlace = (int)pair.Key.DecimalPlace;
                    receiptSum.MinMoney = pair.Key.MinBanknote;
                    receiptSum.DecimalPlace = (int)pair.Key.DecimalPlace;

                    currencyCode.Text = pair.Key.Code;
                    // Shows what is left converted into this currency, with sign -1 in change
                    // mode. For example, 250 remaining at rate 25 shows 10, and -250 at rate 25
                    // shows -10.
                    restSum.DecimalValue = Money.RoundDecimal(Math.Abs(sumToPayment / pair.Key.Rate), pair.Key.MinBanknote) * sign;
                    receiptSum.DecimalValue = decimal.Zero;

                    if (IsCash)
                    {
                        // Only cash unblocks here. For non-cash, a receipt label stays blocked
                        // once the branch below has blocked it.
                        receiptSum.IsBlockSum = false;
                        keyboard.Enabled = true;
                    }

                    // Recorded payments are shown back only while something is still due. At
                    // exactly zero, and in change mode, the panel shows 0 unless it gave change.
                    if (sumToPayment > decimal.Zero &&
                        _enterSum.ContainsKey(pair.Key))
                    {
                        receiptSum.DecimalValue = _enterSum[pair.Key];
                        if (_enterSum[pair.Key] != decimal.Zero)
                        {
                            if (IsCash)
                            {
                                receiptSum.IsBlockSum = true;
                                keyboard.Enabled = false;
                                pair.Value.Enabled = false;
                            }
                            else
                            {
                                // Non-cash takes a single entry: every label, button and panel is
                                // locked. The break stops the loop, so later panels are not
                                // refreshed on this pass.
                                receiptSumLabel1.IsBlockSum = true;
                                receiptSumLabel2.IsBlockSum = true;
                                receiptSumLabel3.IsBlockSum = true;
                                receiptSumLabel4.IsBlockSum = true;
                                receiptSumLabel5.IsBlockSum = true;
                                receiptSumLabel6.IsBlockSum = true;
                                virtualKeyboard1.Enabled = false;
                                virtualKeyboard2.Enabled = false;
                                virtualKeyboard3.Enabled = false;
                                virtualKeyboard4.Enabled = false;
                                virtualKeyboard5.Enabled = false;
                                virtualKeyboard6.Enabled = false;
                                currencyPanel1.Enabled = false;
                                currencyPanel2.Enabled = false;
                                currencyPanel3.Enabled = false;
                                currencyPanel4.Enabled = false;
                                currencyPanel5.Enabled = false;
                                currencyPanel6.Enabled = false;
                                break;
                            }
                        }
                    }
                    else if (IsCash && _deliverySum.ContainsKey(pair.Key))
                    {
                        receiptSum.DecimalValue = _deliverySum[pair.Key];
                        if (_deliverySum[pair.Key] != decimal.Zero)
                        {
                            receiptSum.IsBlockSum = true;
                            keyboard.Enabled = false;
                            pair.Value.Enabled = false;
                        }
                    }
                }
            }

            // If the selected panel was just disabled, the selection moves forward first and then
            // backward when nothing ahead is enabled. An enabled selection is reselected so its
            // highlight and prefill match the new totals.
            if (_currentPanel != null &&
                !_currentPanel.Enabled)
            {
                Panel panel2 = _currentPanel;
                NextPanel();
                if (panel2 == _currentPanel)
                {
                    PreviousPanel();
                }
            }
            else if (_currentPanel != null &&
                     _currentPanel.Enabled)
            {
                SelectPanel(_currentPanel);
            }
        }

        private bool _isOk;

        public bool IsOk
        {
            get { return _isOk; }
        }

        public string FormCaption
        {
            get { return captionLabel.Text; }
            // Keeps the caption to at most 30 characters.
            set { captionLabel.Text = value.Length > 30 ? value.Substring(0, 30) : value; }
        }

        /// <summary>
        /// _isOk is set before hiding so that the caller sees the result once ChildHide returns
        /// control.
        /// </summary>
        private void FormOk()
        {
            _isOk = true;
            ChildHide();
        }

        private void FormCancel()
        {
            _isOk = false;
            ChildHide();
        }

        /// <summary>
        /// Records the selected panel's receipt amount as a payment or as change, depending on the
        /// sign of the remaining total. It then redraws and closes the dialog when the payment is
        /// finished.
        /// </summary>
        private void FormEnter()
        {
            decimal enterSumCurrency = 0;
            if (_currentPanel != null && _currentPanel.Enabled)
            {
                // If no bound panel matches the current one, this new instance is kept, and the Id
                // check below rejects it when its Id is below 1.
                PrinterCurrency currency = new PrinterCurrency();
                foreach (KeyValuePair<PrinterCurrency, Panel> pair in _panels)
                {
                    if (pair.Value == _currentPanel)
                    {
                        currency = pair.Key;
                        break;
                    }
                }

                if (currency.Id < 1)
                {
                    domainService.ShowDomainMessage(MessageType.Error, CashDeskSysStrings.GetString(1209));
                    return;
                }

                // Despite the name, this is the remaining total expressed in the selected
                // currency. For example, 1000 base at rate 25 gives 40.
                var sumBase = Money.RoundDecimal((CurentSumToPayment) / currency.Rate, currency.MinBanknote);

                if (_currentPanel == currencyPanel1)
                {
                    enterSumCurrency = receiptSumLabel1.DecimalValue;
                }
                else if (_currentPanel == currencyPanel2)
                {
                    enterSumCurrency = receiptSumLabel2.DecimalValue;
                }
                else if (_currentPanel == currencyPanel3)
                {
                    enterSumCurrency = receiptSumLabel3.DecimalValue;
                }
                else if (_currentPanel == currencyPanel4)
                {
                    enterSumCurrency = receiptSumLabel4.DecimalValue;
                }
                else if (_currentPanel == currencyPanel5)
                {
                    enterSumCurrency = receiptSumLabel5.DecimalValue;
                }
                else if (_currentPanel == currencyPanel6)
                {
                    enterSumCurrency = receiptSumLabel6.DecimalValue;
                }

                //Если сумма к оплате больше нуля и внесено денег больше нуля.
                if (sumBase > decimal.Zero && enterSumCurrency > decimal.Zero)
                {
                    // Overpaying is refused except for a cash Sell receipt, where the excess
                    // becomes change. For example, paying 50 against 40 leaves (40 - 50) * 25 =
                    // -250 to return.
                    if (sumBase < enterSumCurrency && (!IsCash || _receiptType != ReceiptType.Sell))
                    {
                        domainService.ShowDomainMessage(MessageType.Error,
                                                        CashDeskSysStrings.GetString(1210));
                        return;
                    }
                    // An exact payment asks for confirmation. Declining returns before the amount
                    // is recorded, so the entry has no effect.
                    if (sumBase == enterSumCurrency)
                    {
                        if (!domainService.ShowDomainMessage(MessageType.Question, "Закрыть чек?"))
                        {
                            return;
                        }
                    }
                    if (_enterSum.ContainsKey(currency))
                    {
                        _enterSum[currency] += enterSumCurrency;
                    }
                    else
                    {
                        _enterSum.Add(currency, enterSumCurrency);
                    }
                }
                    //Если сумма к оплате меньше нуля - нужно выдавать сдачу и внесено денег больше нуля.
                else if (sumBase < decimal.Zero && enterSumCurrency > decimal.Zero)
                {
                    // In change mode sumBase is negative, and the change given may not exceed the
                    // amount owed. For example, -10 owed allows at most 10.
                    if (enterSumCurrency > -sumBase)
                    {
                        domainService.ShowDomainMessage(MessageType.Error,
                                                        CashDeskSysStrings.GetString(1211));
                        return;
                    }
                    if (-sumBase == enterSumCurrency)
                    {
                        if (!domainService.ShowDomainMessage(MessageType.Question, "Закрыть чек?"))
                        {
                            return;
                        }
                    }
                    if (_deliverySum.ContainsKey(currency))
                    {
                        _deliverySum[currency] += enterSumCurrency;
                    }
                    else
                    {
                        _deliverySum.Add(currency, enterSumCurrency);
                    }
                }
            }
            // Runs even when nothing was recorded, so panels and captions always reflect the
            // tables.
            RefreshData();

            // The dialog closes when the balance is exactly zero, when Enter was pressed with zero
            // typed (or with no usable panel), or after any non-cash Enter. A cash overpayment
            // therefore keeps the dialog open to take change.
            if (CurentSumToPayment == decimal.Zero || 
                enterSumCurrency == decimal.Zero || 
                !IsCash)
            {
                FormOk();
            }
        }
        #region FormEvents

        /// <summary>
        /// Lets the device keyboard handler marshal a message onto the form's UI thread through
        /// Invoke.
        /// </summary>
        private delegate void KeyBoardMessageDelegate(DeviceManager.StringMessageEventArgs e);

        private void Form_ChildShowed(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// The keyboard subscription lasts only while the form is active, and Deactivated removes
        /// it, so typed input goes only to the form in front.
        /// </summary>
        private void Form_FormActivated(object sender, EventArgs e)
        {
            deviceManager.KeyBoardMessage +=
                deviceManager_KeyBoardMessage;
        }

        private void Form_FormDeactivated(object sender, EventArgs e)
        {
            deviceManager.KeyBoardMessage -= 
                deviceManager_KeyBoardMessage;
        }

        /// <summary>
        /// Compares the pressed key with the profile's fast-key bindings. IsCommit is set only for
        /// the four keys handled here, and other keys are left alone.
        /// </summary>
        private void Form_FastKeyPressed(object sender, CashDeskBaseForm.FastKeyPressedEventArgs e)
        {
            CashProfile profile = CashProfile.GetUniqueInstance();

            if (e.Key == profile.CashFastKeys[FastKeys.CANCEL].Key)
            {
                FormCancel();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.ENTER].Key)
            {
                FormEnter();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.PREV_ROW].Key)
            {
                PreviousPanel();
                e.IsCommit = true;
            }
            else if (e.Key == profile.CashFastKeys[FastKeys.NEXT_ROW].Key)
            {
                NextPanel();
                e.IsCommit = true;
            }
        }

        #endregion

        private void cancelButton_Click(object sender, EventArgs e)
        {
            FormCancel();
        }
        private void enterButton_Click(object sender, EventArgs e)
        {
            FormEnter();
        }

        #region KeyBoardMessage()

        /// <summary>
        /// Writes device keyboard input into the selected panel's receipt label. A message that is
        /// not a piece clears the label first and so replaces the value, while pieces are appended
        /// through AddString.
        /// </summary>
        private void KeyBoardMessage(DeviceManager.StringMessageEventArgs e)
        {
            if (_currentPanel == currencyPanel1)
            {
                if (!e.PieceOfMessage)
                {
                    receiptSumLabel1.DecimalValue = decimal.Zero;
                }
                receiptSumLabel1.AddString(e.Message);
            }
            if (_currentPanel == currencyPanel2)
            {
                if (!e.PieceOfMessage)
                {
                    receiptSumLabel2.DecimalValue = decimal.Zero;
                }
                receiptSumLabel2.AddString(e.Message);
            }
            if (_currentPanel == currencyPanel3)
            {
                if (!e.PieceOfMessage)
                {
                    receiptSumLabel3.DecimalValue = decimal.Zero;
                }
                receiptSumLabel3.AddString(e.Message);
            }
            if (_currentPanel == currencyPanel4)
            {
                if (!e.PieceOfMessage)
                {
                    receiptSumLabel4.DecimalValue = decimal.Zero;
                }
                receiptSumLabel4.AddString(e.Message);
            }
            if (_currentPanel == currencyPanel5)
            {
                if (!e.PieceOfMessage)
                {
                    receiptSumLabel5.DecimalValue = decimal.Zero;
                }
                receiptSumLabel5.AddString(e.Message);
            }
            if (_currentPanel == currencyPanel6)
            {
                if (!e.PieceOfMessage)
                {
                    receiptSumLabel6.DecimalValue = decimal.Zero;
                }
                receiptSumLabel6.AddString(e.Message);
            }
            _isSelect = false;
        }

        /// <summary>
        /// Keyboard events may arrive off the UI thread. Invoke runs KeyBoardMessage on the form's
        /// thread and waits for it before returning.
        /// </summary>
        private void deviceManager_KeyBoardMessage(object sender, DeviceManager.StringMessageEventArgs e)
        {
            if (InvokeRequired)
            {
                KeyBoardMessageDelegate d = KeyBoardMessage;
                Invoke(d, new object[] { e });
                return;
            }
            KeyBoardMessage(e);
        }

        #endregion KeyBoardMessage

        /// <summary>
        /// Opens the on-screen decimal keyboard with the current currency's MinBanknote and decimal
        /// places. With no current panel bound, the values of a new PrinterCurrency are passed.
        /// </summary>
        private void virtualKeyboard_Click(object sender, EventArgs e)
        {
            PrinterCurrency printerCurrency = new PrinterCurrency();
            foreach (KeyValuePair<PrinterCurrency, Panel> pair in _panels)
            {
                if (pair.Value == _currentPanel)
                {
                    printerCurrency = pair.Key;
                    break;
                }
            }
            domainService.VirtualDecimalKeyboard(decimal.Zero, printerCurrency.MinBanknote, (int)printerCurrency.DecimalPlace);
        }

        /// <summary>
        /// Every control in a currency panel routes MouseDown here. A click on a bound panel
        /// selects it directly, and a click on a child control selects its parent panel.
        /// </summary>
        private void form_MouseDown(object sender, MouseEventArgs e)
        {
            Panel panel = sender as Panel;
            if (panel != null)
            {
                if (_panels.ContainsValue(panel))
                {
                    SelectPanel((Panel)sender);
                    return;
                }
            }
            Control control = sender as Control;
            if (control == null)
                return;
            Panel panel1 = control.Parent as Panel;
            if (panel1 != null)
            {
                SelectPanel(panel1);
            }
        }
    }
}
