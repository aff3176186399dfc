/*
 * Refund dialog for one marked receipt item. RefreshData stores the item and quantity and prompts
 * for the first code. Scanner strings and the Ok key both go to AcceptCode, which checks the code
 * against the profile's SI or UKZ pattern and writes it into item.Si or item.Ukz. Once no more
 * codes are needed, AcceptCode sets item.SelectedCount and hides the form. Esc clears both codes
 * on the item. The scanner handler is attached only while the form is active.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using static QuaneRen.MP2003.CashDesk.CashDeskSys.DeviceManager;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	/// <summary>
	/// Возврат маркированного товара: кассир сканирует коды маркировки позиции (СИ, УКЗ),
	/// после чего позиция выбрана для возврата в заданном количестве
	/// </summary>
	public class RefundItemInfoForm : ChildBaseForm
	{
		private Label articleLabel;
		private Label countLabel;
		private Label infoLabel;
		private StringLabel codeLabel;
		private FlatButton okButton;
		private FlatButton escButton;

		/// <summary>
		/// The caller's item is changed directly: Si, Ukz and SelectedCount are written into it.
		/// </summary>
		private Receipt.OfflineReceiptItem item;
		private Quantity count;

		public RefundItemInfoForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(RefundItemInfoForm));
			articleLabel = new Label();
			countLabel = new Label();
			infoLabel = new Label();
			codeLabel = new StringLabel();
			okButton = new FlatButton();
			escButton = new FlatButton();
			SuspendLayout();
			resources.ApplyResources(captionLabel, "captionLabel");
			infoPanel.Controls.Add(okButton);
			infoPanel.Controls.Add(escButton);
			resources.ApplyResources(articleLabel, "articleLabel");
			articleLabel.Name = "articleLabel";
			resources.ApplyResources(countLabel, "countLabel");
			countLabel.Name = "countLabel";
			resources.ApplyResources(infoLabel, "infoLabel");
			infoLabel.Name = "infoLabel";
			resources.ApplyResources(codeLabel, "codeLabel");
			codeLabel.BackColor = System.Drawing.Color.White;
			codeLabel.BorderStyle = BorderStyle.FixedSingle;
			codeLabel.Name = "codeLabel";
			resources.ApplyResources(okButton, "okButton");
			okButton.Name = "okButton";
			okButton.TabStop = false;
			okButton.Click += new EventHandler(okButton_Click);
			resources.ApplyResources(escButton, "escButton");
			escButton.Name = "escButton";
			escButton.TabStop = false;
			escButton.Click += new EventHandler(escButton_Click);
			resources.ApplyResources(this, "$this");
			Controls.Add(articleLabel);
			Controls.Add(countLabel);
			Controls.Add(infoLabel);
			Controls.Add(codeLabel);
			Name = "RefundItemInfoForm";
			ChildShowed += new ChildShowedEventHandler(RefundItemInfoForm_ChildShowed);
			FormActivated += new FormActivatedEventHandler(RefundItemInfoForm_FormActivated);
			FormDeactivated += new FormDeactivatedEventHandler(RefundItemInfoForm_FormDeactivated);
			FastKeyPressed += new FastKeyPressedEventHandler(RefundItemInfoForm_FastKeyPressed);
			ResumeLayout(false);
		}

		/// <summary>
		/// Позиция и количество, которое возвращается по кодам маркировки
		/// </summary>
		public void RefreshData(Receipt.OfflineReceiptItem item, Quantity count)
		{
			this.item = item;
			this.count = count;
			articleLabel.Text = item.ArticleName;
			countLabel.Text = "Количество: " + count + " " + item.UnitName;
			codeLabel.Text = "";
			// RefreshData must run before any code is accepted, because NeedSi and AcceptCode read
			// item.
			ShowStep();
		}

		/// <summary>
		/// Код, который надо отсканировать: СИ, пока его нет, затем УКЗ
		/// </summary>
		private bool NeedSi
		{
			// For an item with IsNeedSi and Si null this is true. Once Si is set it turns false,
			// and the prompt switches to UKZ.
			get { return (item.IsNeedSi || item.IsNeedSiOrUkz) && item.Si == null; }
		}

		private void ShowStep()
		{
			infoLabel.Text = NeedSi ? "Отсканируйте код маркировки (СИ)" : "Отсканируйте учётно-контрольный знак (УКЗ)";
		}

		private void Init()
		{
			InitFastButton(okButton, FastKeys.Ok, false, false, true, true);
			InitFastButton(escButton, FastKeys.Esc, false, false, true, true);
			RegisterFastKeys();
		}

		/// <summary>
		/// Принять отсканированный код; когда кодов достаточно, позиция выбрана
		/// </summary>
		private void AcceptCode()
		{
			string code = codeLabel.Text;
			codeLabel.Text = "";
			// Pressing Ok with nothing typed is ignored without an error message.
			if (code == "")
				return;
			// код не по шаблону СИ (УКЗ) не принимается, как в карточке позиции при продаже; товару «СИ или УКЗ» подходит и УКЗ
			CashProfile.CashParameters parameters = domainService.CurrentCashProfile.Parameters;
			// With no SiRegex, ?. yields null, the comparison is false, and the code is never
			// taken as SI.
			bool isSi = NeedSi && parameters.SiRegex?.IsMatch(code) == true;
			// Rejects a code that is not SI when an SI is still required and UKZ is not allowed
			// instead. It also rejects one that fails the UKZ pattern or meets no UKZ pattern.
			// Example: an SI-only item with a code not matching SiRegex gives isSi false, and
			// NeedSi && !IsNeedSiOrUkz is true, so the error is shown.
			if (!isSi && ((NeedSi && !item.IsNeedSiOrUkz) || parameters.UkzRegex?.IsMatch(code) != true))
			{
				domainService.ShowDomainMessage(MessageType.Error, "Отсканирован неверный код!");
				return;
			}
			if (isSi)
			{
				// An SI already recorded in the refund receipt is refused, so one mark cannot be
				// refunded twice in it.
				if (domainService.Market.RefundReceipt.ContainsRefundSi(code))
				{
					domainService.ShowDomainMessage(MessageType.Error, "СИ уже было отсканировано в данном чеке!");
					return;
				}
				item.Si = code;
			}
			else
				item.Ukz = code;
			// The item still needs a UKZ, so the form stays open and prompts again. NeedSi is now
			// false, so the next scan is checked as UKZ.
			if (item.IsNeedUkz && item.Ukz == null)
			{
				ShowStep();
				return;
			}
			item.SelectedCount = count;
			ChildHide();
		}

		private void Cancel()
		{
			// Also clears a code accepted in an earlier step. SelectedCount is left as it was.
			item.Si = null;
			item.Ukz = null;
			ChildHide();
		}

		private void RefundItemInfoForm_ChildShowed(object sender, EventArgs e)
		{
			Init();
		}

		private void RefundItemInfoForm_FormActivated(object sender, EventArgs e)
		{
			deviceManager.ArticleMessage += new ArticleMessageEventHandler(deviceManager_ArticleMessage);
		}

		private void RefundItemInfoForm_FormDeactivated(object sender, EventArgs e)
		{
			deviceManager.ArticleMessage -= new ArticleMessageEventHandler(deviceManager_ArticleMessage);
		}

		private void RefundItemInfoForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			if (e.Key == cashProfile.CashFastKeys[FastKeys.Ok].Key)
			{
				AcceptCode();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.Esc].Key)
			{
				Cancel();
				e.IsCommit = true;
			}
		}

		/// <summary>
		/// Набранные символы дополняют код; строка сканера целиком - код
		/// </summary>
		private void ArticleMessage(StringMessageEventArgs e)
		{
			if (e.PieceOfMessage)
			{
				codeLabel.AddString(e.Message);
				return;
			}
			// A whole scanner string replaces the field and is accepted at once; single characters
			// wait for Ok.
			codeLabel.Text = e.Message;
			AcceptCode();
		}

		private delegate void ArticleMessageDelegate(StringMessageEventArgs e);

		private void deviceManager_ArticleMessage(object sender, StringMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new ArticleMessageDelegate(ArticleMessage), new object[] { e });
				return;
			}
			ArticleMessage(e);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			AcceptCode();
		}

		private void escButton_Click(object sender, EventArgs e)
		{
			Cancel();
		}
	}
}
