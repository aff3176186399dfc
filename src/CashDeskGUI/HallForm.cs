/*
 * Draws the current restaurant hall as a floor plan and routes the user's hall actions to the
 * domain service. On load, each place of the current hall becomes a PictureBox with a centered
 * Label, and pressing a label opens that place. Each box paints a border whose pen the restaurant
 * picks per place, so the displayed status changes just by repainting. While the form is shown as
 * a child it listens for PlacesStatusChanged, moves the event onto the UI thread, and repaints the
 * boxes and caption; it stops listening when hidden. Buttons and fast keys call the same private
 * actions, and Init picks which buttons are visible from profile flags.
 */
namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using System.Drawing.Drawing2D;

	using QuaneRen.MP2003.Globals.CashDesk;
	using QuaneRen.MP2003.CashDesk.Globals.Forms;
	using QuaneRen.MP2003.CashDesk.Globals;
	using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;

	public class HallForm : ChildBaseForm
	{
		#region designer code
		private System.Windows.Forms.Panel extPanel;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton escButton;
		private System.Windows.Forms.Panel panel1;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton findPlaceButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton releaseBlockingPlaceButton;
		private System.Windows.Forms.Panel joinOrdersPanel;
		private System.Windows.Forms.Label label1;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton mainOrdersButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton findOrderButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton myPlaceButton;
		private QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton callWaiterButton;
		/// <summary>
		/// Holds one PictureBox per place; RefreshPlacesStatus walks its child controls.
		/// </summary>
		private MyPanel hallPanel;

		private void InitializeComponent()
		{ 
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HallForm));
			this.hallPanel = new MyPanel();
			this.joinOrdersPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.extPanel = new System.Windows.Forms.Panel();
			this.callWaiterButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.myPlaceButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.mainOrdersButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.releaseBlockingPlaceButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.findOrderButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.findPlaceButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.escButton = new QuaneRen.MP2003.CashDesk.Globals.Forms.FlatButton();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.captionPanel.SuspendLayout();
			this.hallPanel.SuspendLayout();
			this.joinOrdersPanel.SuspendLayout();
			this.extPanel.SuspendLayout();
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
			// bottomPanel
			// 
			resources.ApplyResources(this.bottomPanel, "bottomPanel");
			// 
			// infoPanel
			// 
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// hallPanel
			// 
			resources.ApplyResources(this.hallPanel, "hallPanel");
			this.hallPanel.Controls.Add(this.joinOrdersPanel);
			this.hallPanel.Name = "hallPanel";
			// 
			// joinOrdersPanel
			// 
			this.joinOrdersPanel.BackColor = System.Drawing.Color.Cornsilk;
			this.joinOrdersPanel.Controls.Add(this.label1);
			resources.ApplyResources(this.joinOrdersPanel, "joinOrdersPanel");
			this.joinOrdersPanel.Name = "joinOrdersPanel";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// extPanel
			// 
			this.extPanel.Controls.Add(this.callWaiterButton);
			this.extPanel.Controls.Add(this.myPlaceButton);
			this.extPanel.Controls.Add(this.mainOrdersButton);
			this.extPanel.Controls.Add(this.releaseBlockingPlaceButton);
			this.extPanel.Controls.Add(this.findOrderButton);
			this.extPanel.Controls.Add(this.findPlaceButton);
			this.extPanel.Controls.Add(this.escButton);
			this.extPanel.Controls.Add(this.panel1);
			resources.ApplyResources(this.extPanel, "extPanel");
			this.extPanel.Name = "extPanel";
			// 
			// callWaiterButton
			// 
			this.callWaiterButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.callWaiterButton, "callWaiterButton");
			this.callWaiterButton.Name = "callWaiterButton";
			this.callWaiterButton.TabStop = false;
			this.callWaiterButton.Click += new System.EventHandler(this.callWaiterButton_Click);
			// 
			// myPlaceButton
			// 
			this.myPlaceButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.myPlaceButton, "myPlaceButton");
			this.myPlaceButton.Name = "myPlaceButton";
			this.myPlaceButton.TabStop = false;
			this.myPlaceButton.Click += new System.EventHandler(this.myPlaceButton_Click);
			// 
			// mainOrdersButton
			// 
			this.mainOrdersButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.mainOrdersButton, "mainOrdersButton");
			this.mainOrdersButton.Name = "mainOrdersButton";
			this.mainOrdersButton.TabStop = false;
			this.mainOrdersButton.Click += new System.EventHandler(this.mainOrdersButton_Click);
			// 
			// releaseBlockingPlaceButton
			// 
			this.releaseBlockingPlaceButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.releaseBlockingPlaceButton, "releaseBlockingPlaceButton");
			this.releaseBlockingPlaceButton.Name = "releaseBlockingPlaceButton";
			this.releaseBlockingPlaceButton.TabStop = false;
			this.releaseBlockingPlaceButton.Click += new System.EventHandler(this.releaseBlockingPlaceButton_Click);
			// 
			// findOrderButton
			// 
			this.findOrderButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.findOrderButton, "findOrderButton");
			this.findOrderButton.Name = "findOrderButton";
			this.findOrderButton.TabStop = false;
			this.findOrderButton.Click += new System.EventHandler(this.findOrderButton_Click);
			// 
			// findPlaceButton
			// 
			this.findPlaceButton.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.findPlaceButton, "findPlaceButton");
			this.findPlaceButton.Name = "findPlaceButton";
			this.findPlaceButton.TabStop = false;
			this.findPlaceButton.Click += new System.EventHandler(this.findButton_Click);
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
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.hallPanel);
			this.Controls.Add(this.extPanel);
			this.Name = "HallForm";
			this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.HallForm_FastKeyPressed);
			this.Load += new System.EventHandler(this.HallForm_Load);
			this.ChildShowed += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildShowedEventHandler(this.HallForm_ChildShowed);
			this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.HallForm_FormActivated);
			this.ChildHided += new QuaneRen.MP2003.CashDesk.CashDeskGUI.ChildBaseForm.ChildHideEventHandler(this.HallForm_ChildHided);
			this.Controls.SetChildIndex(this.extPanel, 0);
			this.Controls.SetChildIndex(this.hallPanel, 0);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.captionPanel.ResumeLayout(false);
			this.hallPanel.ResumeLayout(false);
			this.joinOrdersPanel.ResumeLayout(false);
			this.extPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public HallForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs from HallForm_ChildShowed, so visibility and fast-key bindings are rebuilt every
		/// time the form is shown.
		/// </summary>
		private void Init()
		{
			CashProfile profile = CashProfile.GetUniqueInstance();

			// True only when SmallViewMode and OldStyledMode are set and TripodMode is not; with
			// all three set it is false because of TripodMode.
			bool smallViewMode = profile.Parameters[CashPvg.SmallViewMode] && 
				!profile.Parameters[CashPvg.TripodMode] &&
				profile.Parameters[CashPvg.OldStyledMode];

			if (smallViewMode)
			{
				escButton.Visible = false;
				findPlaceButton.Visible = false;
				findOrderButton.Visible = false;
				releaseBlockingPlaceButton.Visible = false;
				mainOrdersButton.Visible = false;

				InitFastButton(myPlaceButton, FastKeys.ShowMyPlace, false, false, true, true);
				// Esc is bound through the overload that takes no button, since escButton is
				// hidden in this mode.
				InitFastButton(FastKeys.Esc, false);
				InitFastButton(callWaiterButton, FastKeys.CallWaiter, false, false, true, true);
			}
			else
			{
				myPlaceButton.Visible = false;
				callWaiterButton.Visible = false;

				InitFastButton(escButton, FastKeys.Esc, false, false, true, true);
				InitFastButton(findPlaceButton, FastKeys.HallFind, false, false, true, true);
				InitFastButton(findOrderButton, FastKeys.OrderFind, false, false, true, true);
				InitFastButton(releaseBlockingPlaceButton, FastKeys.ReleaseBlockingPlace, false, false, true, true);
				InitFastButton(mainOrdersButton, FastKeys.ShowMyOrders, false, false, true, true);
			}
		
				// Called after all InitFastButton calls, so every binding made above is in place
				// first.
				RegisterFastKeys();
		}

		private void SetCaption()
		{
			CashProfile profile = CashProfile.GetUniqueInstance();

			// The text is reset to the hall name on each call, so the suffix added below appears
			// only once even though this runs on every activation and refresh.
			this.captionLabel.Text = domainService.Restaurant.CurrentHall.Name;
			if	(domainService.IsMovingOrder)
			{
				captionPanel.BackColor = profile.Colors[UserColors.MobileOrderCaptionBackColor];
				SetColtrolFontColor(captionPanel, profile.Colors[UserColors.MobileOrderCaptionForeColor]);
				this.captionLabel.Text += GetString(2648);
			}
			else
			{
				captionPanel.BackColor = profile.Colors[UserColors.CaptionBack];
				SetColtrolFontColor(captionPanel, profile.Colors[UserColors.CaptionFore]);
			}
		}

		/// <summary>
		/// Only PictureBox children are invalidated, so joinOrdersPanel is skipped; their Paint
		/// handler asks for the pen again, so new statuses show without rebuilding the boxes.
		/// </summary>
		private void RefreshPlacesStatus()
		{
			foreach	(Control control in hallPanel.Controls)
			{
				if (control is PictureBox)
				{
					((PictureBox)control).Invalidate();
				}
			}
			SetCaption();
		}

		private void ShowPlace(CashProfile.Place place)
		{
			domainService.ShowPlace(place);
		}

		private void ShowMyPlace()
		{
			domainService.ShowMyPlace();
		}

		private void AddPlace(CashProfile.Place place)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			// The shown name is the place name when PlaceNameIsName is set, otherwise the place
			// number.
			String placeName = profile.Parameters[CashPvg.PlaceNameIsName] ? place.Name	: place.PlaceNumber.ToString();

			PictureBox pictureBox = new PictureBox();
			pictureBox.BackColor = place.Color;
			pictureBox.Cursor = Cursors.Hand;
			pictureBox.Dock = DockStyle.None;
			pictureBox.Size = place.Size;
			pictureBox.Location = place.Location;
			pictureBox.Text = placeName;
			pictureBox.BackgroundImage = place.Picture;
			pictureBox.BackgroundImageLayout = ImageLayout.Stretch;
			// pictureBox_Paint reads the place back from this Tag.
			pictureBox.Tag = place;
			pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);

			// The region clips the box to the ellipse, so the corners outside it are neither drawn
			// nor clickable.
			if (place.ViewType == CashProfile.Place.PlaceViewType.Circle)
			{
				GraphicsPath graphPath = new GraphicsPath();
				graphPath.AddEllipse(new System.Drawing.Rectangle(new Point(0, 0), place.Size));
				pictureBox.Region = new Region(graphPath);
			}

			// The label fills the whole box and so receives the clicks, which is why MouseDown is
			// wired here and not on the box.
			Label label = new Label();
			label.BackColor = Color.Transparent;
			label.Cursor = Cursors.Hand;
			label.Dock = DockStyle.Fill;

			label.Tag = place;
			label.Text = placeName;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Font = new Font("Arial", place.FontSize, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point,	((Byte)(204)));
			label.ForeColor = place.FontColor;
			label.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_MouseDown);

			pictureBox.Controls.Add(label);
			hallPanel.Controls.Add(pictureBox);
		}

		/// <summary>
		/// IsOk is read as soon as ChildShow returns; the typed number is used as a place number
		/// only when the entry was confirmed.
		/// </summary>
		private void HallFind()
		{
			NumberKeyboardForm numberKeyboardForm = new NumberKeyboardForm();

			numberKeyboardForm.ChildShow(this.ChildInfo);

			if (numberKeyboardForm.IsOk)
			{
				domainService.ShowPlace(numberKeyboardForm.Number);
			}
		}

		/// <summary>
		/// Same input flow as HallFind, but the number is looked up as an order.
		/// </summary>
		private void OrderFind()
		{	
			NumberKeyboardForm numberKeyboardForm = new NumberKeyboardForm();

			numberKeyboardForm.ChildShow(this.ChildInfo);

			if (numberKeyboardForm.IsOk)
			{
				domainService.ShowOrder(numberKeyboardForm.Number);
			}
		}

		private void Cancel()
		{
			domainService.ExitHall();
		}	
	
		private void ReleaseBlockingPlace()
		{
			domainService.ReleaseBlockingPlace();
		}

		private void ShowMyOrders()
		{
			domainService.ShowMyOrders();
		}

		private void CallWaiter()
		{
			domainService.CallWaiter();		
		}

		#region Events

		private void HallForm_ChildShowed(object sender, EventArgs e)
		{
			// The handler is attached here and removed in ChildHided, so status events reach the
			// form only while it is shown.
			domainService.Restaurant.PlacesStatusChanged += new CashDeskDomainService.RestaurantManager.PlacesStatusChangedEventHandler(Restaurant_PlacesStatusChanged);
			Init();
		}

		private void HallForm_ChildHided(object sender, System.EventArgs e)
		{
			// Removing with a new delegate instance works because delegates compare equal by
			// target and method.
			domainService.Restaurant.PlacesStatusChanged -= new CashDeskDomainService.RestaurantManager.PlacesStatusChangedEventHandler(Restaurant_PlacesStatusChanged);
		}

		private void Restaurant_PlacesStatusChanged(object sender, EventArgs e)
		{
			// The event can come from another thread; Invoke runs the refresh on the UI thread and
			// blocks the raising thread until it finishes.
			if (this.InvokeRequired)
			{
				PlacesStatusChangedMessageDelegate dlgt =new PlacesStatusChangedMessageDelegate(PlacesStatusChangedMessage);
				this.Invoke(dlgt, new object[] { e });
			}
			else
				PlacesStatusChangedMessage(e);
		}


		private delegate void PlacesStatusChangedMessageDelegate(EventArgs e);
		public void PlacesStatusChangedMessage(EventArgs e)
		{
			RefreshPlacesStatus();
		}

		private void pictureBox_Paint(object sender, PaintEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();

			Control control = sender as Control;

			if (control != null && control.Tag != null)
			{
				CashProfile.Place place = control.Tag as CashProfile.Place;

				if (place != null)
				{
					Pen pen = domainService.Restaurant.GetPenByPlace(place);

					// The border is inset by half the pen width so the stroke stays inside the
					// box; for a full repaint of a 100x60 box with a 4-pixel pen, r is
					// (2,2,96,56).
					Rectangle r = new Rectangle((int)pen.Width / 2,
						(int)pen.Width / 2,
						(int)(e.ClipRectangle.Width - pen.Width), (int)
						(e.ClipRectangle.Height - pen.Width));

					if (place.ViewType == CashProfile.Place.PlaceViewType.Circle)
					{
						e.Graphics.DrawEllipse(pen, r);
					}	
					else
					{
						e.Graphics.DrawRectangle(pen, r);
					}
					// Draws a round backdrop behind the name unless FontBackColor is Transparent.
					if (place.FontBackColor != Color.Transparent)
					{
						String placeName = profile.Parameters[CashPvg.PlaceNameIsName] ? place.Name	: place.PlaceNumber.ToString();
						Size size = e.Graphics.MeasureString(placeName	, new Font("Arial", place.FontSize, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((Byte)(204)))).ToSize();
						
						// The circle's diameter is the larger text dimension; text 30x18 in a
						// 100x60 place gives 30 and a rectangle of (35,15,30,30).
						int returner = (size.Height > size.Width)? size.Height : size.Width;
						
						r = new Rectangle((int)((place.Size.Width - returner) / 2) , (int)((place.Size.Height - returner) / 2),returner , returner);

						e.Graphics.FillEllipse(new SolidBrush(place.FontBackColor), r);
					
					}
				}
			}
		}

		private void label_MouseDown(object sender, MouseEventArgs e)
		{
			Control control = sender as Control;
		
			// Ignores senders without a Place tag, so only place labels open a place.
			if (control != null && control.Tag != null)
			{
				CashProfile.Place place = control.Tag as CashProfile.Place;

				if (place != null)
				{
					ShowPlace(place);
				}
			}
		}

		/// <summary>
		/// Keys are checked in a fixed order; the first match runs its action, sets IsCommit and
		/// returns, so if two actions share a key the earlier one wins. Unmatched keys leave
		/// IsCommit untouched.
		/// </summary>
		private void HallForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();
			
			if (e.Key == profile.CashFastKeys[FastKeys.Esc].Key)
			{
				Cancel();
				e.IsCommit = true;
				return;
			}
			if (e.Key == profile.CashFastKeys[FastKeys.HallFind].Key)
			{
				HallFind();
				e.IsCommit = true;
				return;
			}
			if (e.Key == profile.CashFastKeys[FastKeys.OrderFind].Key)
			{
				OrderFind();
				e.IsCommit = true;
				return;
			}
			if (e.Key == profile.CashFastKeys[FastKeys.ReleaseBlockingPlace].Key)
			{
				ReleaseBlockingPlace();
				e.IsCommit = true;
				return;
			}
			if (e.Key == profile.CashFastKeys[FastKeys.ShowMyOrders].Key)
			{
				ShowMyOrders();
				e.IsCommit = true;
				return;
			}
			if (e.Key == profile.CashFastKeys[FastKeys.ShowMyPlace].Key)
			{
				ShowMyPlace();
				e.IsCommit = true;
				return;
			}
			if (e.Key == profile.CashFastKeys[FastKeys.CallWaiter].Key)
			{
				CallWaiter();
				e.IsCommit = true;
				return;
			}
		}


		#region Buttons

		private void findButton_Click(object sender, EventArgs e)
		{
			HallFind();
		}
		
		private void escButton_Click(object sender, EventArgs e)
		{
			Cancel();
		}

		/// <summary>
		/// Builds the place boxes once per Load from CurrentHall.Places; layout is suspended while
		/// they are added and resumed without forcing an immediate layout pass.
		/// </summary>
		private void HallForm_Load(object sender, EventArgs e)
		{
			CashProfile profile = CashProfile.GetUniqueInstance();

			hallPanel.SuspendLayout();

			hallPanel.BackColor = profile.Colors[UserColors.HallFormBack];
			hallPanel.BackgroundImage = domainService.Restaurant.CurrentHall.Picture;

			foreach	(CashProfile.Place place in domainService.Restaurant.CurrentHall.Places)
			{
				AddPlace(place);
			}
			
			hallPanel.ResumeLayout(false);
		}

		private void releaseBlockingPlaceButton_Click(object sender, System.EventArgs e)
		{
			ReleaseBlockingPlace();
		}

		/// <summary>
		/// Refreshing here keeps the caption colors and suffix in step with IsMovingOrder each time
		/// the form is activated.
		/// </summary>
		private void HallForm_FormActivated(object sender, System.EventArgs e)
		{
			SetCaption();
		}

		private void mainOrdersButton_Click(object sender, System.EventArgs e)
		{
			ShowMyOrders();
		}

		private void findOrderButton_Click(object sender, System.EventArgs e)
		{
			OrderFind();
		}

		private void myPlaceButton_Click(object sender, System.EventArgs e)
		{
			ShowMyPlace();
		}

		private void callWaiterButton_Click(object sender, System.EventArgs e)
		{
			CallWaiter();
		}
		#endregion
		#endregion

	}
}
