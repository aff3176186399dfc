/*
 * Looks up an article code or a discount card or coupon code and shows what is found in one of
 * four result panels: article, client, coupon or error. Codes come either from the input label,
 * searched with the configured F5 key, or from device manager messages, which may arrive in
 * pieces. The device messages are marshalled onto the UI thread. FindArticle fills the article
 * panel through the CurrentArticle property and SetArtInfo. FindDiscountCard tries a client lookup
 * first and falls back to a coupon lookup. Choosing another package in the bound combo box redraws
 * the article from the newly selected pack.
 */
namespace QuaneRen.MP2003.CashDesk
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaneRen.MP2003.CashDesk.CashDeskGUI;
	using QuaneRen.MP2003.CashDesk.Globals;
	using QuaneRen.MP2003.Globals.CashDesk;
	using QuaneRen.MP2003.CashDesk.Globals.Forms;
	using QuaneRen.MP2003.CashDesk.CashDeskSys;
	using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
	using QuaneRen.MP2003.Globals;
	using QuaneRen.MP2003.Globals.SyncConst;

	public class FindArticleExtForm : ChildBaseForm
	{
		private System.ComponentModel.IContainer components;
		protected FlatButton virtualKeyboard;
		protected System.Windows.Forms.Label label1;
		protected StringLabel artCodeLabel;
		protected FlatButton escButton;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel pnlArt;
		private System.Windows.Forms.Panel pnlClient;
		private System.Windows.Forms.Panel pnlError;
		private System.Windows.Forms.Label lblClntError;
		private System.Windows.Forms.Label lblArtError;
		private System.Windows.Forms.Panel pnlCoupon;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblArtDescription;
		private System.Windows.Forms.Label lblArtOffersCaption;
		private System.Windows.Forms.Label lblArtTax;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblArtMinPrice;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblArtPrice;
		private System.Windows.Forms.Label lblArtOffers;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.BindingSource packageSource;
		private CashComboBox packages;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel9;
		private System.Windows.Forms.Label lblArtUnitName;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label lblArtShortName;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Panel panel10;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel13;
		private System.Windows.Forms.Panel panel14;
		private System.Windows.Forms.Panel panel17;
		private System.Windows.Forms.Label lblClientBir;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Panel panel16;
		private System.Windows.Forms.Label lblClientGroup;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Panel panel15;
		private System.Windows.Forms.Label lblClientCardName;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Panel panel19;
		private System.Windows.Forms.Label lblClientBonusName;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Panel panel18;
		private System.Windows.Forms.Label lblClientDiscName;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label lblClientPayment;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Panel panel20;
		private System.Windows.Forms.Label lblClientBonusSum;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label lblClientSum;
		private System.Windows.Forms.Label label29;
		protected System.Windows.Forms.Label lblArtName;
		private System.Windows.Forms.Panel panel21;
		private System.Windows.Forms.Panel panel22;
		protected System.Windows.Forms.Label lblClientName;
		protected System.Windows.Forms.Label lblCouponName;
		private System.Windows.Forms.Panel panel24;
		private System.Windows.Forms.Panel panel23;
		private System.Windows.Forms.Panel panel25;
		protected System.Windows.Forms.Label lblArtDescription2;
		private System.Windows.Forms.Panel pnlErrorDesc;
		private System.Windows.Forms.Panel pnlErrorTitle;
		protected System.Windows.Forms.Label label8;
		/// <summary>
		/// Set to true on deactivation so that a device thread polling in
		/// deviceManager_ArticleMessage stops waiting for its posted call; breakDiscountMessage
		/// does the same for discount messages.
		/// </summary>
		private bool breakArticleMessage;
		private bool breakDiscountMessage;
		/// <summary>
		/// The device that sent the last article or card message; FindDiscountCard compares the
		/// two.
		/// </summary>
		private CashProfile.Device artDevice;
		private CashProfile.Device discountDevice;
		private System.Windows.Forms.Panel panelPicture;
		/// <summary>
		/// Side length in pixels of the square article picture, read once from the cash profile
		/// parameters.
		/// </summary>
		private int artPictureSize;
		private System.Windows.Forms.PictureBox pictureBoxImage;
		private System.Windows.Forms.Label lblArtPriceAdditionalCurrency;
		private System.Windows.Forms.Label lblArtPriceAdditionalCurrencyCaption;
		private bool artFound = false;
		/// <summary>
		/// A label that is never added to the form; it only buffers the card code, collecting
		/// pieces through AddString.
		/// </summary>
		private StringLabel discountCard = new StringLabel();
		private Article currentArticle = null;

		public FindArticleExtForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Read after InitializeComponent; InitFastButton uses it each time the form is shown.
			artPictureSize = domainService.CurrentCashProfile.Parameters.ArtPictureSize;
		}

		/// <summary>
		/// Runs on every ChildShowed, so each step here must be safe to repeat.
		/// </summary>
		private void InitFastButton()
		{
			InitFastButton(FastKeys.F5, false);
			InitFastButton(FastKeys.F6, false);
			InitFastButton(FastKeys.F7, false);
			InitFastButton(escButton, FastKeys.F8, false, false, true, true);
			RegisterFastKeys();
			// Removing the handler before adding it keeps exactly one CurrentChanged subscription,
			// however many times the form is shown.
			packageSource.CurrentChanged -= new EventHandler(packageSource_CurrentChanged);
			packageSource.CurrentChanged += new EventHandler(packageSource_CurrentChanged);
			// The panel is 4 px taller than the picture, so a size of 120 gives a 124 px panel and
			// a 120 x 120 picture; it stays hidden until SetArtInfo finds an image.
			panelPicture.Height = artPictureSize + 4;
			pictureBoxImage.Height = pictureBoxImage.Width = artPictureSize;
			panelPicture.Visible = false;
		}

		private void Exit()
		{
			domainService.HideFindArticleExt();
		}

		protected virtual void FindArticle()
		{
			// With no code there is nothing to search, and the panels on screen are left as they
			// are.
			if (artCodeLabel.Text == "")
			{
				return;
			}

			artFound = false;
			pnlArt.Visible = false;
			pnlClient.Visible = false;
			pnlError.Visible = false;
			pnlCoupon.Visible = false;
			
			pnlErrorTitle.Visible = false;
			pnlErrorDesc.Visible = true;

			// Cleared before the lookup so that, if FindArtExt throws,
			// packageSource_CurrentChanged finds no article and does nothing.
			CurrentArticle = null;

			try
			{
				// A failed lookup is signalled by an exception, whose message goes to the error
				// panel; the code text is then kept for another try.
				CurrentArticle = domainService.FindArtExt(artCodeLabel.Text);
				SetArtInfo();
				artFound = true;
				pnlArt.Visible = true;
				lblArtError.Text = String.Empty;
				// Clearing both buffers on success also makes the FindDiscountCard call that F5
				// makes right after this return early, so the article panel stays shown.
				artCodeLabel.Text = String.Empty;
				discountCard.Text = String.Empty;
			}
			catch (Exception e)
			{
				pnlError.Visible = true;
				lblArtError.Text = e.Message;
			}
		}

		/// <summary>
		/// Fills the article panel from CurrentArticle and its currently selected Pack; it runs
		/// after each lookup and on each package change, so the description, unit and picture
		/// follow the chosen pack.
		/// </summary>
		private void SetArtInfo()
		{
			if (CurrentArticle == null)
				return;
			lblArtName.Text = GetString(CashPhrase.m2782) + ' ' + CurrentArticle.ArticleName;    
			lblArtShortName.Text = CurrentArticle.ShortArticleName;
			lblArtDescription.Text = CurrentArticle.Pack.GetStringProperty(StrProperty.PropertyKey.ArticleDescription);
			lblArtDescription.Visible = !string.IsNullOrEmpty(lblArtDescription.Text);
			lblArtPrice.Text = CurrentArticle.Price.ToString();
			lblArtMinPrice.Text = CurrentArticle.MinPrice.ToString();
			// A tax rate of 20 is shown as "name (20%)".
			lblArtTax.Text = String.Format("{0} ({1}%)", CurrentArticle.TaxName, CurrentArticle.TaxRate);
			lblArtUnitName.Text = CurrentArticle.Pack.UnitName;
			lblArtDescription2.Text = String.Format("{0} {1}  {2} {3}",
					GetString(CashPhrase.m2786), CurrentArticle.ArticleCode,
					GetString(CashPhrase.m2785), CurrentArticle.Price);

			// When the additional currency is enabled, its price goes both into the summary line
			// and into its own caption and value pair; otherwise that pair is hidden.
			if (domainService.CurrentCashProfile.Parameters[CashPvg.enableAdditionalCurrency])
			{
				lblArtDescription2.Text += String.Format("  {0}: {1}", 
				    GetString(CashPhrase.m2905), CurrentArticle.PriceAdditionalCurrency);
				lblArtPriceAdditionalCurrencyCaption.Visible = true;
				lblArtPriceAdditionalCurrency.Visible = true;
				lblArtPriceAdditionalCurrencyCaption.Text = GetString(CashPhrase.m2905) + ":";
				lblArtPriceAdditionalCurrency.Text = CurrentArticle.PriceAdditionalCurrency.ToString();
			}
			else
			{
				lblArtPriceAdditionalCurrencyCaption.Visible = false;
				lblArtPriceAdditionalCurrency.Visible = false;
			}

			// Offer names are joined one per line with no trailing newline; offers A and B give
			// "A", a newline, then "B". An empty list hides both the label and its caption.
			string offers = String.Empty;

			foreach (DiscValues discount in CurrentArticle.Offers)
			{
				if (!String.IsNullOrEmpty(offers))
					offers += Environment.NewLine;
				offers += discount.OfferName;
			}
			lblArtOffers.Text = offers;
			lblArtOffers.Visible = !String.IsNullOrEmpty(offers);
			lblArtOffersCaption.Visible = !String.IsNullOrEmpty(offers);

			Image img = CurrentArticle.Pack.GetImage(BinaryProperty.PropertyKey.ArticlePicture);
			// The image is set to null when there is none, so an earlier article's picture is not
			// left behind in the hidden box.
			if (img !=null)
			{
				panelPicture.Visible = true; 
				pictureBoxImage.Image = img;
			}
			else
			{
				panelPicture.Visible = false;
				pictureBoxImage.Image = null;
			}
		}
		
		/// <summary>
		/// Setting a non-null article binds its Units list to packageSource and selects the entry
		/// whose PackId matches the article's current Pack. The field is assigned first, so any
		/// CurrentChanged raised by the binding already sees the new article. Setting null only
		/// stores it.
		/// </summary>
		private Article CurrentArticle
		{
			get
			{
				return currentArticle;
			}

			set
			{
				currentArticle = value;
				if (currentArticle != null)
				{
					int packId = currentArticle.Pack.PackId;
					packageSource.DataSource = currentArticle.Units;
					packages.DisplayMember = "PackName";
					packages.ValueMember = "PackId";
					packages.SelectedValue = packId;
				}
			}
		}
		
		/// <summary>
		/// Runs on combo selection and on F6/F7 position changes; it makes the selected package the
		/// article's Pack, then redraws.
		/// </summary>
		private void packageSource_CurrentChanged(object sender, EventArgs e)
		{
			if (CurrentArticle != null)
			{
				CurrentArticle.Pack = (Article.Package)packageSource.Current;
				SetArtInfo();
			}
		}

		/// <summary>
		/// Skipped when there is no card code, and also when the card came from the same device as
		/// an article that was just found.
		/// </summary>
		private void FindDiscountCard()
		{
			if (discountCard.Text == "")
			{
				return;
			}
			//Если артикул трекается на тож же девайсе, что и карта - не искать карту
			if ((artDevice == discountDevice)&&(artFound))
			{
				return;
			}
			pnlArt.Visible = false;
			pnlClient.Visible = false;
			pnlError.Visible = false;
			pnlCoupon.Visible = false;
			pnlErrorTitle.Visible = false;
			pnlErrorDesc.Visible = true;
			try
			{
				try 
				{
					// Any failure of the client lookup falls through to the coupon lookup.
					Client client = domainService.FindDiscountExt(discountCard.Text);
					SetClientInfo(client);
					pnlClient.Visible = true;
				}
				catch (Exception)
				{
					string couponName = domainService.FindCouponExt(discountCard.Text);
					// The bare throw rethrows the client lookup's exception when no coupon
					// matches, so the outer catch shows that message.
					if (couponName == null)
						throw;
					pnlCoupon.Visible = true;
					lblCouponName.Text = GetString(CashPhrase.m2784) + ' ' + couponName;
				}

				// Both buffers are cleared only after a client or coupon was found; on failure the
				// code is kept.
				lblClntError.Text = String.Empty;
				artCodeLabel.Text = String.Empty;
				discountCard.Text = String.Empty;
			}
			catch (Exception e)
			{
				pnlError.Visible = true;
				lblClntError.Text = e.Message;
			}
		}

		private void SetClientInfo(Client client)
		{
			// A birthday of 5 March 1980 shows as "05.03.1980"; no birthday shows as blank.
			lblClientBir.Text = client.ClientBirthday.HasValue ? client.ClientBirthday.Value.ToString("dd.MM.yyyy") : "";
			lblClientBonusName.Text = client.DiscountValue.BonusName;
			lblClientBonusSum.Text = client.ClientBonusSummaInAdditionalCur.ToString();      
			lblClientCardName.Text = client.CardName;
			lblClientDiscName.Text = client.DiscountValue.DiscName;
			lblClientGroup.Text = client.ClientGroupName;
			lblClientName.Text = GetString(CashPhrase.m2783) + ' ' + client.ClientName;
			lblClientSum.Text = client.ClientSumma.ToString();
			lblClientPayment.Text = (client.DCardIsPayment ? GetString(CashPhrase.m2742) : GetString(CashPhrase.m2743));
		}

		private void virtualKeyboard_Click(object sender, System.EventArgs e)
		{
			domainService.VirtualNumberKeyboard(0);
		}

		private void escButton_Click(object sender, System.EventArgs e)
		{
			Exit();	
		}

		private void FindArticleExtForm_FastKeyPressed(object sender, QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventArgs e)
		{
			// A key already handled elsewhere is ignored.
			if (e.IsCommit)
			{
				return;
			}
			// Keys are compared with the codes configured in the cash profile.
			CashProfile cashProfile = CashProfile.GetUniqueInstance();
			if (e.Key == cashProfile.CashFastKeys[FastKeys.F5].Key)
			{
				FindArticle();
				FindDiscountCard();
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.F8].Key)
			{
				// The first press clears any typed code; the form closes only when pressed with
				// empty input.
				if (artCodeLabel.Text != "")
				{
					artCodeLabel.Text = "";
					discountCard.Text = "";
				}
				else
				{
					Exit();
				}
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.F6].Key)
			{
				// F6 and F7 step the package selection forward and back, which raises
				// CurrentChanged and redraws the article.
				packageSource.Position++;
				e.IsCommit = true;
			}
			else if (e.Key == cashProfile.CashFastKeys[FastKeys.F7].Key)
			{
				packageSource.Position--;    
				e.IsCommit = true;
			}
			else
			{
				// Unhandled keys are left uncommitted so that other handlers can take them.
				e.IsCommit = false;
			}
		}

		private void FindArticleExtForm_ChildShowed(object sender, System.EventArgs e)
		{
			InitFastButton();
		}

		private void FindArticleExtForm_FormActivated(object sender, EventArgs e)
		{
			// Device messages reach this form only between activation and deactivation.
			deviceManager.ArticleMessage += new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
			deviceManager.DiscountMessage += new DeviceManager.DiscountMessageEventHandler(deviceManager_DiscountMessage);
		}

		private void FindArticleExtForm_FormDeactivated(object sender, EventArgs e)
		{
			deviceManager.ArticleMessage -= new DeviceManager.ArticleMessageEventHandler(deviceManager_ArticleMessage);
			deviceManager.DiscountMessage -= new DeviceManager.DiscountMessageEventHandler(deviceManager_DiscountMessage);
			// Releases any device thread still polling for a posted handler, since the form may
			// not run it soon.
			breakArticleMessage = true;
			breakDiscountMessage = true;
		}

		/// <summary>
		/// Обработка сообщения об артикуле
		/// </summary>
		public void ArticleMessage(DeviceManager.StringMessageEventArgs e)
		{
			// Pieces are appended to the code; a complete message replaces the code and starts the
			// lookup.
			artDevice = e.Device;
			if (e.PieceOfMessage)
			{
				artCodeLabel.AddString(e.Message);
			}
			else
			{
				artCodeLabel.Text = e.Message;
				FindArticle();
			}
		}

		/// <summary>
		/// Обработка сообщения карты скидок
		/// </summary>
		public void DiscountMessage(DeviceManager.StringMessageEventArgs e)
		{
			// Same flow as ArticleMessage, but for card codes and FindDiscountCard.
			discountDevice = e.Device;
			if (e.PieceOfMessage)
			{
				discountCard.AddString(e.Message);
			}
			else
			{
				discountCard.Text = e.Message;
				FindDiscountCard();
			}
		}

		/// <summary>
		/// Used to post the message handlers onto the UI thread from device threads.
		/// </summary>
		private delegate void ArticleMessageDelegate(DeviceManager.StringMessageEventArgs e);
		private delegate void DiscountMessageDelegate(DeviceManager.StringMessageEventArgs e);

		/// <summary>
		/// On a device thread the handler is posted with BeginInvoke, and the thread then polls
		/// every 20 ms until it has run. The thread blocks much as with Invoke, but deactivation
		/// can end the wait through breakArticleMessage. On the UI thread the handler is called
		/// directly.
		/// </summary>
		private void deviceManager_ArticleMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				ArticleMessageDelegate del = new ArticleMessageDelegate(ArticleMessage);
				// Reset before posting so that an earlier deactivation does not end this wait at
				// once.
				breakArticleMessage = false;
				IAsyncResult result = BeginInvoke(del, new object[]{e});
				while (!result.IsCompleted)
				{
					if (breakArticleMessage)
					{
						return;
					}
					System.Threading.Thread.Sleep(20);
				}
			}
			else
			{
				ArticleMessage(e);
			}
		}

		private void deviceManager_DiscountMessage(object sender, DeviceManager.StringMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				DiscountMessageDelegate del = new DiscountMessageDelegate(DiscountMessage);
				// Reset for the same reason as in deviceManager_ArticleMessage.
				breakDiscountMessage = false;
				IAsyncResult result = BeginInvoke(del, new object[]{e});
				while (!result.IsCompleted)
				{
					if (breakDiscountMessage)
					{
						return;
					}
					System.Threading.Thread.Sleep(20);
				}
			}
			else
			{
				DiscountMessage(e);
			}
		}

		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindArticleExtForm));
			this.virtualKeyboard = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.label1 = new System.Windows.Forms.Label();
			this.artCodeLabel = new QuaneRen.MP2003.CashDesk.Globals.Forms.StringLabel();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlArt = new System.Windows.Forms.Panel();
			this.panel21 = new System.Windows.Forms.Panel();
			this.panelPicture = new System.Windows.Forms.Panel();
			this.pictureBoxImage = new System.Windows.Forms.PictureBox();
			this.lblArtOffers = new System.Windows.Forms.Label();
			this.panel7 = new System.Windows.Forms.Panel();
			this.lblArtOffersCaption = new System.Windows.Forms.Label();
			this.panel10 = new System.Windows.Forms.Panel();
			this.label13 = new System.Windows.Forms.Label();
			this.lblArtShortName = new System.Windows.Forms.Label();
			this.panel25 = new System.Windows.Forms.Panel();
			this.lblArtDescription = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.panel8 = new System.Windows.Forms.Panel();
			this.lblArtTax = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.lblArtMinPrice = new System.Windows.Forms.Label();
			this.panel9 = new System.Windows.Forms.Panel();
			this.lblArtPrice = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.panel6 = new System.Windows.Forms.Panel();
			this.lblArtUnitName = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.packages = new QuaneRen.MP2003.CashDesk.Globals.Forms.CashComboBox();
			this.packageSource = new System.Windows.Forms.BindingSource(this.components);
			this.label10 = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.lblArtDescription2 = new System.Windows.Forms.Label();
			this.lblArtName = new System.Windows.Forms.Label();
			this.pnlClient = new System.Windows.Forms.Panel();
			this.panel22 = new System.Windows.Forms.Panel();
			this.panel24 = new System.Windows.Forms.Panel();
			this.lblClientPayment = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.panel23 = new System.Windows.Forms.Panel();
			this.label15 = new System.Windows.Forms.Label();
			this.lblClientCardName = new System.Windows.Forms.Label();
			this.panel20 = new System.Windows.Forms.Panel();
			this.label25 = new System.Windows.Forms.Label();
			this.lblClientBonusName = new System.Windows.Forms.Label();
			this.panel19 = new System.Windows.Forms.Panel();
			this.lblClientBir = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.panel18 = new System.Windows.Forms.Panel();
			this.lblClientBonusSum = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.panel17 = new System.Windows.Forms.Panel();
			this.label29 = new System.Windows.Forms.Label();
			this.lblClientSum = new System.Windows.Forms.Label();
			this.panel16 = new System.Windows.Forms.Panel();
			this.label23 = new System.Windows.Forms.Label();
			this.lblClientDiscName = new System.Windows.Forms.Label();
			this.panel15 = new System.Windows.Forms.Panel();
			this.label17 = new System.Windows.Forms.Label();
			this.lblClientGroup = new System.Windows.Forms.Label();
			this.panel14 = new System.Windows.Forms.Panel();
			this.lblClientName = new System.Windows.Forms.Label();
			this.pnlError = new System.Windows.Forms.Panel();
			this.pnlErrorDesc = new System.Windows.Forms.Panel();
			this.lblClntError = new System.Windows.Forms.Label();
			this.lblArtError = new System.Windows.Forms.Label();
			this.pnlErrorTitle = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.pnlCoupon = new System.Windows.Forms.Panel();
			this.panel13 = new System.Windows.Forms.Panel();
			this.lblCouponName = new System.Windows.Forms.Label();
			this.lblArtPriceAdditionalCurrency = new System.Windows.Forms.Label();
			this.lblArtPriceAdditionalCurrencyCaption = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.infoPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.pnlArt.SuspendLayout();
			this.panel21.SuspendLayout();
			this.panelPicture.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
			this.panel7.SuspendLayout();
			this.panel10.SuspendLayout();
			this.panel25.SuspendLayout();
			this.panel8.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel9.SuspendLayout();
			this.panel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.packageSource)).BeginInit();
			this.panel5.SuspendLayout();
			this.pnlClient.SuspendLayout();
			this.panel22.SuspendLayout();
			this.panel24.SuspendLayout();
			this.panel23.SuspendLayout();
			this.panel20.SuspendLayout();
			this.panel19.SuspendLayout();
			this.panel18.SuspendLayout();
			this.panel17.SuspendLayout();
			this.panel16.SuspendLayout();
			this.panel15.SuspendLayout();
			this.panel14.SuspendLayout();
			this.pnlError.SuspendLayout();
			this.pnlErrorDesc.SuspendLayout();
			this.pnlErrorTitle.SuspendLayout();
			this.pnlCoupon.SuspendLayout();
			this.panel13.SuspendLayout();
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
			// captionPanel
			// 
			resources.ApplyResources(this.captionPanel, "captionPanel");
			// 
			// infoPanel
			// 
			this.infoPanel.Controls.Add(this.escButton);
			// 
			// virtualKeyboard
			// 
			resources.ApplyResources(this.virtualKeyboard, "virtualKeyboard");
			this.virtualKeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
			this.virtualKeyboard.Name = "virtualKeyboard";
			this.virtualKeyboard.TabStop = false;
			this.virtualKeyboard.UseVisualStyleBackColor = true;
			this.virtualKeyboard.Click += new System.EventHandler(this.virtualKeyboard_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// artCodeLabel
			// 
			resources.ApplyResources(this.artCodeLabel, "artCodeLabel");
			this.artCodeLabel.BackColor = System.Drawing.Color.White;
			this.artCodeLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.artCodeLabel.Name = "artCodeLabel";
			// 
			// escButton
			// 
			this.escButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.escButton, "escButton");
			this.escButton.Name = "escButton";
			this.escButton.TabStop = false;
			this.escButton.Click += new System.EventHandler(this.escButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.virtualKeyboard);
			this.panel1.Controls.Add(this.artCodeLabel);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// pnlArt
			// 
			this.pnlArt.Controls.Add(this.panel21);
			this.pnlArt.Controls.Add(this.panel5);
			resources.ApplyResources(this.pnlArt, "pnlArt");
			this.pnlArt.Name = "pnlArt";
			// 
			// panel21
			// 
			this.panel21.Controls.Add(this.panelPicture);
			this.panel21.Controls.Add(this.lblArtOffers);
			this.panel21.Controls.Add(this.panel7);
			this.panel21.Controls.Add(this.panel10);
			this.panel21.Controls.Add(this.panel25);
			this.panel21.Controls.Add(this.panel8);
			this.panel21.Controls.Add(this.panel4);
			this.panel21.Controls.Add(this.panel9);
			this.panel21.Controls.Add(this.panel6);
			resources.ApplyResources(this.panel21, "panel21");
			this.panel21.Name = "panel21";
			// 
			// panelPicture
			// 
			this.panelPicture.Controls.Add(this.pictureBoxImage);
			resources.ApplyResources(this.panelPicture, "panelPicture");
			this.panelPicture.Name = "panelPicture";
			// 
			// pictureBoxImage
			// 
			this.pictureBoxImage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(201)))));
			resources.ApplyResources(this.pictureBoxImage, "pictureBoxImage");
			this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxImage.Name = "pictureBoxImage";
			this.pictureBoxImage.TabStop = false;
			// 
			// lblArtOffers
			// 
			resources.ApplyResources(this.lblArtOffers, "lblArtOffers");
			this.lblArtOffers.Name = "lblArtOffers";
			// 
			// panel7
			// 
			this.panel7.Controls.Add(this.lblArtOffersCaption);
			resources.ApplyResources(this.panel7, "panel7");
			this.panel7.Name = "panel7";
			// 
			// lblArtOffersCaption
			// 
			resources.ApplyResources(this.lblArtOffersCaption, "lblArtOffersCaption");
			this.lblArtOffersCaption.Name = "lblArtOffersCaption";
			// 
			// panel10
			// 
			this.panel10.Controls.Add(this.label13);
			this.panel10.Controls.Add(this.lblArtShortName);
			resources.ApplyResources(this.panel10, "panel10");
			this.panel10.Name = "panel10";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// lblArtShortName
			// 
			resources.ApplyResources(this.lblArtShortName, "lblArtShortName");
			this.lblArtShortName.Name = "lblArtShortName";
			// 
			// panel25
			// 
			this.panel25.Controls.Add(this.lblArtDescription);
			this.panel25.Controls.Add(this.label4);
			resources.ApplyResources(this.panel25, "panel25");
			this.panel25.Name = "panel25";
			// 
			// lblArtDescription
			// 
			resources.ApplyResources(this.lblArtDescription, "lblArtDescription");
			this.lblArtDescription.Name = "lblArtDescription";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// panel8
			// 
			this.panel8.Controls.Add(this.lblArtTax);
			this.panel8.Controls.Add(this.label7);
			resources.ApplyResources(this.panel8, "panel8");
			this.panel8.Name = "panel8";
			// 
			// lblArtTax
			// 
			resources.ApplyResources(this.lblArtTax, "lblArtTax");
			this.lblArtTax.Name = "lblArtTax";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.label5);
			this.panel4.Controls.Add(this.lblArtMinPrice);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// lblArtMinPrice
			// 
			resources.ApplyResources(this.lblArtMinPrice, "lblArtMinPrice");
			this.lblArtMinPrice.Name = "lblArtMinPrice";
			// 
			// panel9
			// 
			this.panel9.Controls.Add(this.lblArtPriceAdditionalCurrency);
			this.panel9.Controls.Add(this.lblArtPriceAdditionalCurrencyCaption);
			this.panel9.Controls.Add(this.lblArtPrice);
			this.panel9.Controls.Add(this.label2);
			resources.ApplyResources(this.panel9, "panel9");
			this.panel9.Name = "panel9";
			// 
			// lblArtPrice
			// 
			resources.ApplyResources(this.lblArtPrice, "lblArtPrice");
			this.lblArtPrice.Name = "lblArtPrice";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.lblArtUnitName);
			this.panel6.Controls.Add(this.label3);
			this.panel6.Controls.Add(this.packages);
			this.panel6.Controls.Add(this.label10);
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Name = "panel6";
			// 
			// lblArtUnitName
			// 
			resources.ApplyResources(this.lblArtUnitName, "lblArtUnitName");
			this.lblArtUnitName.Name = "lblArtUnitName";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// packages
			// 
			this.packages.DataSource = this.packageSource;
			this.packages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.packages, "packages");
			this.packages.FormattingEnabled = true;
			this.packages.Name = "packages";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.lblArtDescription2);
			this.panel5.Controls.Add(this.lblArtName);
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// lblArtDescription2
			// 
			resources.ApplyResources(this.lblArtDescription2, "lblArtDescription2");
			this.lblArtDescription2.BackColor = System.Drawing.Color.Black;
			this.lblArtDescription2.ForeColor = System.Drawing.Color.White;
			this.lblArtDescription2.Name = "lblArtDescription2";
			// 
			// lblArtName
			// 
			resources.ApplyResources(this.lblArtName, "lblArtName");
			this.lblArtName.BackColor = System.Drawing.Color.Black;
			this.lblArtName.ForeColor = System.Drawing.Color.White;
			this.lblArtName.Name = "lblArtName";
			// 
			// pnlClient
			// 
			this.pnlClient.Controls.Add(this.panel22);
			this.pnlClient.Controls.Add(this.panel14);
			resources.ApplyResources(this.pnlClient, "pnlClient");
			this.pnlClient.Name = "pnlClient";
			// 
			// panel22
			// 
			this.panel22.Controls.Add(this.panel24);
			this.panel22.Controls.Add(this.panel23);
			this.panel22.Controls.Add(this.panel20);
			this.panel22.Controls.Add(this.panel19);
			this.panel22.Controls.Add(this.panel18);
			this.panel22.Controls.Add(this.panel17);
			this.panel22.Controls.Add(this.panel16);
			this.panel22.Controls.Add(this.panel15);
			resources.ApplyResources(this.panel22, "panel22");
			this.panel22.Name = "panel22";
			// 
			// panel24
			// 
			this.panel24.Controls.Add(this.lblClientPayment);
			this.panel24.Controls.Add(this.label21);
			resources.ApplyResources(this.panel24, "panel24");
			this.panel24.Name = "panel24";
			// 
			// lblClientPayment
			// 
			resources.ApplyResources(this.lblClientPayment, "lblClientPayment");
			this.lblClientPayment.Name = "lblClientPayment";
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// panel23
			// 
			this.panel23.Controls.Add(this.label15);
			this.panel23.Controls.Add(this.lblClientCardName);
			resources.ApplyResources(this.panel23, "panel23");
			this.panel23.Name = "panel23";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// lblClientCardName
			// 
			resources.ApplyResources(this.lblClientCardName, "lblClientCardName");
			this.lblClientCardName.Name = "lblClientCardName";
			// 
			// panel20
			// 
			this.panel20.Controls.Add(this.label25);
			this.panel20.Controls.Add(this.lblClientBonusName);
			resources.ApplyResources(this.panel20, "panel20");
			this.panel20.Name = "panel20";
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// lblClientBonusName
			// 
			resources.ApplyResources(this.lblClientBonusName, "lblClientBonusName");
			this.lblClientBonusName.Name = "lblClientBonusName";
			// 
			// panel19
			// 
			this.panel19.Controls.Add(this.lblClientBir);
			this.panel19.Controls.Add(this.label19);
			resources.ApplyResources(this.panel19, "panel19");
			this.panel19.Name = "panel19";
			// 
			// lblClientBir
			// 
			resources.ApplyResources(this.lblClientBir, "lblClientBir");
			this.lblClientBir.Name = "lblClientBir";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// panel18
			// 
			this.panel18.Controls.Add(this.lblClientBonusSum);
			this.panel18.Controls.Add(this.label27);
			resources.ApplyResources(this.panel18, "panel18");
			this.panel18.Name = "panel18";
			// 
			// lblClientBonusSum
			// 
			resources.ApplyResources(this.lblClientBonusSum, "lblClientBonusSum");
			this.lblClientBonusSum.Name = "lblClientBonusSum";
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.Name = "label27";
			// 
			// panel17
			// 
			this.panel17.Controls.Add(this.label29);
			this.panel17.Controls.Add(this.lblClientSum);
			resources.ApplyResources(this.panel17, "panel17");
			this.panel17.Name = "panel17";
			// 
			// label29
			// 
			resources.ApplyResources(this.label29, "label29");
			this.label29.Name = "label29";
			// 
			// lblClientSum
			// 
			resources.ApplyResources(this.lblClientSum, "lblClientSum");
			this.lblClientSum.Name = "lblClientSum";
			// 
			// panel16
			// 
			this.panel16.Controls.Add(this.label23);
			this.panel16.Controls.Add(this.lblClientDiscName);
			resources.ApplyResources(this.panel16, "panel16");
			this.panel16.Name = "panel16";
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// lblClientDiscName
			// 
			resources.ApplyResources(this.lblClientDiscName, "lblClientDiscName");
			this.lblClientDiscName.Name = "lblClientDiscName";
			// 
			// panel15
			// 
			this.panel15.Controls.Add(this.label17);
			this.panel15.Controls.Add(this.lblClientGroup);
			resources.ApplyResources(this.panel15, "panel15");
			this.panel15.Name = "panel15";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// lblClientGroup
			// 
			resources.ApplyResources(this.lblClientGroup, "lblClientGroup");
			this.lblClientGroup.Name = "lblClientGroup";
			// 
			// panel14
			// 
			this.panel14.Controls.Add(this.lblClientName);
			resources.ApplyResources(this.panel14, "panel14");
			this.panel14.Name = "panel14";
			// 
			// lblClientName
			// 
			resources.ApplyResources(this.lblClientName, "lblClientName");
			this.lblClientName.BackColor = System.Drawing.Color.Black;
			this.lblClientName.ForeColor = System.Drawing.Color.White;
			this.lblClientName.Name = "lblClientName";
			// 
			// pnlError
			// 
			this.pnlError.Controls.Add(this.pnlErrorDesc);
			this.pnlError.Controls.Add(this.pnlErrorTitle);
			resources.ApplyResources(this.pnlError, "pnlError");
			this.pnlError.Name = "pnlError";
			// 
			// pnlErrorDesc
			// 
			this.pnlErrorDesc.Controls.Add(this.lblClntError);
			this.pnlErrorDesc.Controls.Add(this.lblArtError);
			resources.ApplyResources(this.pnlErrorDesc, "pnlErrorDesc");
			this.pnlErrorDesc.Name = "pnlErrorDesc";
			// 
			// lblClntError
			// 
			this.lblClntError.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.lblClntError, "lblClntError");
			this.lblClntError.ForeColor = System.Drawing.Color.White;
			this.lblClntError.Name = "lblClntError";
			// 
			// lblArtError
			// 
			this.lblArtError.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.lblArtError, "lblArtError");
			this.lblArtError.ForeColor = System.Drawing.Color.White;
			this.lblArtError.Name = "lblArtError";
			// 
			// pnlErrorTitle
			// 
			this.pnlErrorTitle.Controls.Add(this.label8);
			resources.ApplyResources(this.pnlErrorTitle, "pnlErrorTitle");
			this.pnlErrorTitle.Name = "pnlErrorTitle";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.BackColor = System.Drawing.Color.Black;
			this.label8.ForeColor = System.Drawing.Color.White;
			this.label8.Name = "label8";
			// 
			// pnlCoupon
			// 
			this.pnlCoupon.Controls.Add(this.panel13);
			resources.ApplyResources(this.pnlCoupon, "pnlCoupon");
			this.pnlCoupon.Name = "pnlCoupon";
			// 
			// panel13
			// 
			this.panel13.Controls.Add(this.lblCouponName);
			resources.ApplyResources(this.panel13, "panel13");
			this.panel13.Name = "panel13";
			// 
			// lblCouponName
			// 
			resources.ApplyResources(this.lblCouponName, "lblCouponName");
			this.lblCouponName.BackColor = System.Drawing.Color.Black;
			this.lblCouponName.ForeColor = System.Drawing.Color.White;
			this.lblCouponName.Name = "lblCouponName";
			// 
			// lblArtPriceAdditionalCurrency
			// 
			resources.ApplyResources(this.lblArtPriceAdditionalCurrency, "lblArtPriceAdditionalCurrency");
			this.lblArtPriceAdditionalCurrency.Name = "lblArtPriceAdditionalCurrency";
			// 
			// lblArtPriceAdditionalCurrencyCaption
			// 
			resources.ApplyResources(this.lblArtPriceAdditionalCurrencyCaption, "lblArtPriceAdditionalCurrencyCaption");
			this.lblArtPriceAdditionalCurrencyCaption.Name = "lblArtPriceAdditionalCurrencyCaption";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlArt);
			this.Controls.Add(this.pnlError);
			this.Controls.Add(this.pnlClient);
			this.Controls.Add(this.pnlCoupon);
			this.Controls.Add(this.panel1);
			this.Name = "FindArticleExtForm";
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.FindArticleExtForm_ChildShowed);
			this.FastKeyPressed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FastKeyPressedEventHandler(this.FindArticleExtForm_FastKeyPressed);
			this.FormActivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormActivatedEventHandler(this.FindArticleExtForm_FormActivated);
			this.FormDeactivated += new QuaneRen.MP2003.CashDesk.CashDeskGUI.CashDeskBaseForm.FormDeactivatedEventHandler(this.FindArticleExtForm_FormDeactivated);
			this.Controls.SetChildIndex(this.captionPanel, 0);
			this.Controls.SetChildIndex(this.infoPanel, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.pnlCoupon, 0);
			this.Controls.SetChildIndex(this.pnlClient, 0);
			this.Controls.SetChildIndex(this.pnlError, 0);
			this.Controls.SetChildIndex(this.pnlArt, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.infoPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.pnlArt.ResumeLayout(false);
			this.panel21.ResumeLayout(false);
			this.panel21.PerformLayout();
			this.panelPicture.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
			this.panel7.ResumeLayout(false);
			this.panel7.PerformLayout();
			this.panel10.ResumeLayout(false);
			this.panel10.PerformLayout();
			this.panel25.ResumeLayout(false);
			this.panel25.PerformLayout();
			this.panel8.ResumeLayout(false);
			this.panel8.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel9.ResumeLayout(false);
			this.panel9.PerformLayout();
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.packageSource)).EndInit();
			this.panel5.ResumeLayout(false);
			this.pnlClient.ResumeLayout(false);
			this.panel22.ResumeLayout(false);
			this.panel24.ResumeLayout(false);
			this.panel24.PerformLayout();
			this.panel23.ResumeLayout(false);
			this.panel23.PerformLayout();
			this.panel20.ResumeLayout(false);
			this.panel20.PerformLayout();
			this.panel19.ResumeLayout(false);
			this.panel19.PerformLayout();
			this.panel18.ResumeLayout(false);
			this.panel18.PerformLayout();
			this.panel17.ResumeLayout(false);
			this.panel17.PerformLayout();
			this.panel16.ResumeLayout(false);
			this.panel16.PerformLayout();
			this.panel15.ResumeLayout(false);
			this.panel15.PerformLayout();
			this.panel14.ResumeLayout(false);
			this.pnlError.ResumeLayout(false);
			this.pnlErrorDesc.ResumeLayout(false);
			this.pnlErrorTitle.ResumeLayout(false);
			this.pnlCoupon.ResumeLayout(false);
			this.panel13.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
