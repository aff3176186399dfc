/*
 * Lets the cashier browse article groups as a grid of touch buttons and add an article to the
 * current receipt by clicking it. On each showing, Init reads button and font settings, sizes the
 * buttons to fill grpTree, and rebuilds the grid from domainService.CurrentGroups and
 * CurrentArticles. While the form is visible it listens to ChooseArtGrpTreeChanged and rebuilds on
 * every change; it stops listening when hidden. Group clicks, root and parent navigation change
 * the service's current group. Article clicks add the article's pack id to CurrentReceipt. The
 * on-screen buttons and their fast keys lead to the same actions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.MP2003.CashDesk.CashDeskSys.Domain;
using QuaneRen.MP2003.CashDesk.Globals;
using static QuaneRen.MP2003.CashDesk.Globals.CashProfile;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using QuaneRen.MP2003.Globals.CashDesk;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.Globals;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    public class ChooseFullArticleForm : ChildBaseForm
    {
        #region Components

        private FlatButton escButton;
        private Panel findPanel;
        private QuaneRen.MP2003.CashDesk.Restaurant.CashDeskFlowLayoutPanel grpTree;
        private FlatButton flatButton3;
        private Panel panel8;
        private Panel scrollPanel;
        private FlatButton grpTreeDownButton;
        private FlatButton grpTreeUpButton;
        private Panel panel6;
        private Panel panel5;
        private FlatButton parentGrpButton;
        private FlatButton rootGrpButton;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFullArticleForm));
            this.escButton = new FlatButton();
            this.findPanel = new Panel();
            this.grpTree = new QuaneRen.MP2003.CashDesk.Restaurant.CashDeskFlowLayoutPanel();
            this.flatButton3 = new FlatButton();
            this.panel8 = new Panel();
            this.scrollPanel = new Panel();
            this.grpTreeDownButton = new FlatButton();
            this.grpTreeUpButton = new FlatButton();
            this.panel6 = new Panel();
            this.panel5 = new Panel();
            this.parentGrpButton = new FlatButton();
            this.rootGrpButton = new FlatButton();
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
            this.captionPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.findPanel.SuspendLayout();
            this.grpTree.SuspendLayout();
            this.scrollPanel.SuspendLayout();
            this.panel5.SuspendLayout();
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
            this.infoPanel.Controls.Add(this.escButton);
            resources.ApplyResources(this.infoPanel, "infoPanel");
            // 
            // escButton
            // 
            this.escButton.Cursor = Cursors.Hand;
            resources.ApplyResources(this.escButton, "escButton");
            this.escButton.Name = "escButton";
            this.escButton.TabStop = false;
            this.escButton.Click += new System.EventHandler(this.escButton_Click);
            // 
            // findPanel
            // 
            resources.ApplyResources(this.findPanel, "findPanel");
            this.findPanel.BorderStyle = BorderStyle.FixedSingle;
            this.findPanel.Controls.Add(this.grpTree);
            this.findPanel.Controls.Add(this.panel8);
            this.findPanel.Controls.Add(this.scrollPanel);
            this.findPanel.Controls.Add(this.panel6);
            this.findPanel.Controls.Add(this.panel5);
            this.findPanel.Name = "findPanel";
            // 
            // grpTree
            // 
            this.grpTree.Controls.Add(this.flatButton3);
            resources.ApplyResources(this.grpTree, "grpTree");
            this.grpTree.Name = "grpTree";
            this.grpTree.ScrollSize = 56;
            // 
            // flatButton3
            // 
            this.flatButton3.BackColor = Color.Transparent;
            resources.ApplyResources(this.flatButton3, "flatButton3");
            this.flatButton3.Cursor = Cursors.Hand;
            this.flatButton3.FlatAppearance.BorderColor = Color.Black;
            this.flatButton3.FlatAppearance.BorderSize = 2;
            this.flatButton3.ForeColor = Color.Black;
            this.flatButton3.Name = "flatButton3";
            this.flatButton3.TabStop = false;
            this.flatButton3.UseCompatibleTextRendering = true;
            this.flatButton3.UseVisualStyleBackColor = false;
            // 
            // panel8
            // 
            this.panel8.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // scrollPanel
            // 
            this.scrollPanel.Controls.Add(this.grpTreeDownButton);
            this.scrollPanel.Controls.Add(this.grpTreeUpButton);
            resources.ApplyResources(this.scrollPanel, "scrollPanel");
            this.scrollPanel.Name = "scrollPanel";
            // 
            // grpTreeDownButton
            // 
            this.grpTreeDownButton.Cursor = Cursors.Hand;
            resources.ApplyResources(this.grpTreeDownButton, "grpTreeDownButton");
            this.grpTreeDownButton.Name = "grpTreeDownButton";
            this.grpTreeDownButton.TabStop = false;
            this.grpTreeDownButton.UseVisualStyleBackColor = true;
            this.grpTreeDownButton.Click += new System.EventHandler(this.grpTreeDownButton_Click);
            // 
            // grpTreeUpButton
            // 
            this.grpTreeUpButton.Cursor = Cursors.Hand;
            resources.ApplyResources(this.grpTreeUpButton, "grpTreeUpButton");
            this.grpTreeUpButton.Name = "grpTreeUpButton";
            this.grpTreeUpButton.TabStop = false;
            this.grpTreeUpButton.UseVisualStyleBackColor = true;
            this.grpTreeUpButton.Click += new System.EventHandler(this.grpTreeUpButton_Click);
            // 
            // panel6
            // 
            this.panel6.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.parentGrpButton);
            this.panel5.Controls.Add(this.rootGrpButton);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // parentGrpButton
            // 
            this.parentGrpButton.Cursor = Cursors.Hand;
            resources.ApplyResources(this.parentGrpButton, "parentGrpButton");
            this.parentGrpButton.Name = "parentGrpButton";
            this.parentGrpButton.TabStop = false;
            this.parentGrpButton.UseVisualStyleBackColor = true;
            this.parentGrpButton.Click += new System.EventHandler(this.parentGrpButton_Click);
            // 
            // rootGrpButton
            // 
            this.rootGrpButton.Cursor = Cursors.Hand;
            resources.ApplyResources(this.rootGrpButton, "rootGrpButton");
            this.rootGrpButton.Name = "rootGrpButton";
            this.rootGrpButton.TabStop = false;
            this.rootGrpButton.UseVisualStyleBackColor = true;
            this.rootGrpButton.Click += new System.EventHandler(this.rootGrpButton_Click);
            // 
            // ChooseFullArticleForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.findPanel);
            this.Name = "ChooseFullArticleForm";
            this.ChildHided += new ChildBaseForm.ChildHideEventHandler(this.FindArticleForm_ChildHided);
            this.ChildShowed += new ChildBaseForm.ChildShowedEventHandler(this.FindArticleForm_ChildShowed);
            this.FastKeyPressed += new CashDeskBaseForm.FastKeyPressedEventHandler(this.FindArticleForm_FastKeyPressed);
            this.FormActivated += new CashDeskBaseForm.FormActivatedEventHandler(this.FindArticleForm_FormActivated);
            this.FormDeactivated += new CashDeskBaseForm.FormDeactivatedEventHandler(this.FindArticleForm_FormDeactivated);
            this.Resize += new System.EventHandler(this.ChooseFullArticleForm_Resize);
            this.Controls.SetChildIndex(this.captionPanel, 0);
            this.Controls.SetChildIndex(this.infoPanel, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.findPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
            this.captionPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.findPanel.ResumeLayout(false);
            this.grpTree.ResumeLayout(false);
            this.scrollPanel.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Default minimum button width and height in pixels. The constructor replaces them when
        /// the profile holds a value.
        /// </summary>
        private int buttonMinX = 127;
        private int buttonMinY = 92;
        /// <summary>
        /// Pixel font sizes for group captions and article captions. The article price label uses
        /// the group size.
        /// </summary>
        private int fontGroupSize = 12;
        private int fontArtSize = 11;
        /// <summary>
        /// First ScannerKeyboard input device from the profile, passed to AddReceiptItem. It stays
        /// null if the profile has no such device.
        /// </summary>
        private Device device;
        /// <summary>
        /// Receipt item that was current at the last rebuild, captured only when the receipt is
        /// open and has items.
        /// </summary>
        private CashDeskSys.Domain.Receipt.ReceiptItem previousReceiptItem;
        #region Constructors

        /// <summary>
        /// Loads profile overrides. Each number parameter is applied only when it has a value, so a
        /// missing setting keeps the field default.
        /// </summary>
        public ChooseFullArticleForm()
        {
            InitializeComponent();
            CashProfile p = CashProfile.GetUniqueInstance();
            if ((p.Parameters.GetNumberParameter(CashPvg.ButtonMinY)).HasValue)
                buttonMinY = p.Parameters.GetNumberParameter(CashPvg.ButtonMinY).Value;
            if ((p.Parameters.GetNumberParameter(CashPvg.ButtonMinX)).HasValue)
                buttonMinX = p.Parameters.GetNumberParameter(CashPvg.ButtonMinX).Value;

            if ((p.Parameters.GetNumberParameter(CashPvg.FontGroupSize)).HasValue)
                fontGroupSize = p.Parameters.GetNumberParameter(CashPvg.FontGroupSize).Value;
            if ((p.Parameters.GetNumberParameter(CashPvg.FontArtSize)).HasValue)
                fontArtSize = p.Parameters.GetNumberParameter(CashPvg.FontArtSize).Value;

            // The loop breaks on the first match, so only one scanner-keyboard device is ever
            // used.
            foreach(Device d in p.Subsystems.GetDevices(Const.Subsystems.InputDevices))
            {
                if(d.DeviceType == QuaneRen.Devices.DeviceType.ScannerKeyboard)
                {
                    this.device = d;
                    break;
                }
            }
            // Chooses which article name ShowArt puts on the buttons.
            _isAddPackName = p.Parameters[CashPvg.IsAddPackNameInChooseArticleForms];
        }
        #endregion
        #region Properties
        private CashDeskSys.Domain.Receipt CurrentReceipt
        {
            get
            {
                return domainService.Slots.CurrentReceipt;
            }
        }
        #endregion

        #region Common functions

        /// <summary>
        /// Runs on every ChildShowed, so fast keys are registered again and the view starts again
        /// each time the form opens.
        /// </summary>
        private void Init()
        {
            InitFastButton(escButton, FastKeys.FindArticleExit, false, false, true, true);
            InitFastButton(grpTreeUpButton, FastKeys.FindArticleGrpTreeUp, false, false, false, false);
            InitFastButton(grpTreeDownButton, FastKeys.FindArticleGrpTreeDown, false, false, false, false);
            InitFastButton(rootGrpButton, FastKeys.FindArticleRootGrp, false, false, false, false);
            InitFastButton(parentGrpButton, FastKeys.FindArticleParentGrp, false, false, false, false);

            // Null selects the root group, so browsing always starts from the top.
            domainService.CurrentChooseArtGroup = null;

            // _buttonSize must be computed before ShowGrpTree, because ShowGrp and ShowArt size
            // every button from it. The scroll step is one button height plus the same 6 pixel gap
            // that ButtonSize reserves, so one scroll moves one row.
            _buttonSize = this.ButtonSize;
            grpTree.ScrollSize = _buttonSize.Height + 6;

            ShowGrpTree();

            RegisterFastKeys();
        }

        private void ArticleClose()
        {
            this.ChildHide();
        }

        #endregion

        #region Events

        private void FindArticleForm_FormActivated(object sender, EventArgs e)
        {
        }

        private void FindArticleForm_FormDeactivated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Compares the key with the profile's fast-key table. IsCommit is set true only when one
        /// of the five actions ran and false otherwise. If two actions share a key, the first
        /// branch wins.
        /// </summary>
        private void FindArticleForm_FastKeyPressed(object sender, FastKeyPressedEventArgs e)
        {
            CashProfile p = QuaneRen.MP2003.CashDesk.Globals.CashProfile.GetUniqueInstance();
            if (e.Key == p.CashFastKeys[FastKeys.FindArticleExit].Key)
            {
                ArticleClose();
                e.IsCommit = true;
            }
            else if (e.Key == p.CashFastKeys[FastKeys.FindArticleGrpTreeUp].Key)
            {
                UpGrpTree();
                e.IsCommit = true;
            }
            else if (e.Key == p.CashFastKeys[FastKeys.FindArticleGrpTreeDown].Key)
            {
                BootomGrpTree();
                e.IsCommit = true;
            }
            else if (e.Key == p.CashFastKeys[FastKeys.FindArticleRootGrp].Key)
            {
                GoRootGrp();
                e.IsCommit = true;
            }
            else if (e.Key == p.CashFastKeys[FastKeys.FindArticleParentGrp].Key)
            {
                GoParentGrp();
                e.IsCommit = true;
            }
            else
                e.IsCommit = false;
        }

        /// <summary>
        /// Removal matches on target and method, so this new delegate instance removes the handler
        /// added in ChildShowed.
        /// </summary>
        private void FindArticleForm_ChildHided(object sender, EventArgs e)
        {
            domainService.ChooseArtGrpTreeChanged -= new CashDeskDomainService.ChooseArtGrpTreeChangedEventHandler(this.GrpTreeChanged);
        }

        /// <summary>
        /// Init runs before the handler is attached. Any change event raised by its reset of
        /// CurrentChooseArtGroup therefore does not reach this form, and Init rebuilds the grid
        /// itself.
        /// </summary>
        private void FindArticleForm_ChildShowed(object sender, EventArgs e)
        {
            Init();
            domainService.ChooseArtGrpTreeChanged += new CashDeskDomainService.ChooseArtGrpTreeChangedEventHandler(this.GrpTreeChanged);
        }

        private void escButton_Click(object sender, EventArgs e)
        {
            ArticleClose();
        }

        private void rootGrpButton_Click(object sender, EventArgs e)
        {
            GoRootGrp();
        }

        private void parentGrpButton_Click(object sender, EventArgs e)
        {
            GoParentGrp();
        }

        private void grpTreeUpButton_Click(object sender, EventArgs e)
        {
            UpGrpTree();
        }

        private void grpTreeDownButton_Click(object sender, EventArgs e)
        {
            BootomGrpTree();
        }
        #endregion

        #region Grp tree functions

        private void GrpTreeChanged(object sender, EventArgs e)
        {
            ShowGrpTree();
        }

        /// <summary>
        /// Rebuilds the whole grid from the service's current groups and articles. Groups are added
        /// first, so folder buttons always come before article buttons in the flow.
        /// </summary>
        private void ShowGrpTree()
        {
            if (CurrentReceipt.IsOpen)
            {
                if((CurrentReceipt.ReceiptItems.Length != 0))
                    previousReceiptItem = CurrentReceipt.CurrentReceiptItem;
            }
            grpTree.SuspendLayout();
            // Runs backwards because disposing a child removes it from the collection, which would
            // shift the indexes of a forward loop. Clear then empties anything that is left.
            for (int i = grpTree.Controls.Count - 1; i >= 0; i--)
            {
                grpTree.Controls[i].Dispose();
            }
            grpTree.Controls.Clear();

            GrpInfo[] groups = domainService.CurrentGroups;

            ShowGrp(groups);

            ArtFullScoInfo[] articles = domainService.CurrentArticles;

            ShowArt(articles);

            grpTree.ResumeLayout();
        }

        /// <summary>
        /// Creates one folder-style button per group, tagged with its GrpInfo so
        /// grpButton_MouseClick can read it back.
        /// </summary>
        private void ShowGrp(GrpInfo[] groups)
        {
            foreach (GrpInfo group in groups)
            {
                FlatButton b = new FlatButton();
                if (group.GrpImage != null)
                {   
                    #region Ratio
                    int width = group.GrpImage.Width;
                    int height = group.GrpImage.Height;

                    // Limits the image to the button width and to its height minus 50 pixels,
                    // leaving room for the caption at the bottom.
                    int heightTemp = _buttonSize.Height- 50;
                    int widthTemp = _buttonSize.Width;
                    if (group.GrpImage.Width > widthTemp)
                    {
                        width = widthTemp;
                    }

                    if (group.GrpImage.Height > heightTemp)
                    {
                        height = heightTemp;
                    }


                    // Each ratio is how much an axis must shrink. Dividing both sides by the
                    // larger ratio keeps the aspect. Example: a 200x100 image in a 133x48 box
                    // gives wRatio about 1.50 and hRatio about 2.08, so the image becomes 96x48.
                    // An image that already fits has both ratios equal to 1 and keeps its size.
                    decimal wRatio = (decimal)group.GrpImage.Width / (decimal)width;
                    decimal hRatio = (decimal)group.GrpImage.Height / (decimal)height;

                    if (wRatio > hRatio)
                    {
                        width = (int)((decimal)group.GrpImage.Width / wRatio);
                        height = (int)((decimal)group.GrpImage.Height / wRatio);
                    }
                    else if (wRatio < hRatio)
                    {
                        width = (int)((decimal)group.GrpImage.Width / hRatio);
                        height = (int)((decimal)group.GrpImage.Height / hRatio);
                    }
                    #endregion
                    b.Image = new Bitmap(group.GrpImage, new Size(
                        width, height));
                }
                b.Text = group.GrpName;
                b.Tag = group;
                b.ImageAlign = ContentAlignment.TopCenter;
                b.BackColor = Color.Transparent;
                b.TextImageRelation = TextImageRelation.Overlay;
                b.MouseClick += new MouseEventHandler(grpButton_MouseClick);
                b.UseCompatibleTextRendering = true;
                b.UseVisualStyleBackColor = false;
                b.Cursor = Cursors.Hand;
                b.FlatStyle = FlatStyle.Popup;
                b.Font = new Font("Arial", fontGroupSize, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0xCC)));
                b.TextAlign = ContentAlignment.BottomCenter;
                b.FlatAppearance.BorderSize = 2;
                b.Size = _buttonSize;
                b.TabIndex = 0;
                b.TabStop = false;
                // Each group button gets the folder picture from an embedded resource, drawn
                // unscaled behind the group image.
                b.BackgroundImage = Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("QuaneRen.MP2003.CashDesk.Resources.folder_24.png"));
                b.BackgroundImageLayout = ImageLayout.None;
                b.Padding = new Padding(0);

                this.grpTree.Controls.Add(b);
            }
        }

        /// <summary>
        /// Creates one button per article, showing the scaled image, the name and a price label
        /// placed inside the button.
        /// </summary>
        private void ShowArt(ArtFullScoInfo[] articles)
        {
            DateTime now = DateTime.Now;
            foreach (ArtFullScoInfo art in articles)
            {
                Label priceLabel = new Label();
                // The price uses the group font size, not the article size.
                priceLabel.Font = new Font("Arial", fontGroupSize, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0xCC)));
                priceLabel.AutoSize = true;
                priceLabel.BackColor = Color.Transparent;
                priceLabel.Text = art.Price.ToString();
                priceLabel.TextAlign = ContentAlignment.TopLeft;
                priceLabel.UseCompatibleTextRendering = true;

                FlatButton b = new FlatButton();
                if (art.ArtImage != null)
                {
                    #region Ratio
                    Image image = art.ArtImage;
                    Size size = image.Size;
                    int width = size.Width;
                    int height = size.Height;

					int heightTemp = _buttonSize.Height - 50;
                    int widthTemp = _buttonSize.Width;
                    if (size.Width > widthTemp)
                    {
                        width = widthTemp;
                    }

                    if (size.Height > heightTemp)
                    {
                        height = heightTemp;
                    }

 
                    decimal wRatio = (decimal)size.Width / (decimal)width;
                    decimal hRatio = (decimal)size.Height / (decimal)height;

                    if (wRatio > hRatio)
                    {
                        width = (int)((decimal)size.Width / wRatio);
                        height = (int)((decimal)size.Height / wRatio);
                    }
                    else if (wRatio < hRatio)
                    {
                        width = (int)((decimal)size.Width / hRatio);
                        height = (int)((decimal)size.Height / hRatio);
                    }

                    // A scaled copy is made only when both sides changed. Otherwise the article's
                    // own Image object is put on the button. Example: a 120x40 image in a 133x48
                    // box keeps ratios of 1 and is reused as is.
                    if (width != size.Width && height != size.Height)
                    {
                        b.Image = new Bitmap(image, new Size(width, height));
                    }
                    else
                    {
                        b.Image = image;
                    }
                    #endregion
                }
                // The choice depends on the profile flag read in the constructor.
                b.Text = _isAddPackName ? art.ArticleName : art.ArtName;
                b.Tag = art;
                b.ImageAlign = ContentAlignment.TopCenter;
                b.BackColor = Color.White;
                b.TextImageRelation = TextImageRelation.Overlay;
                // The button's Tag carries the article, which artButton_MouseClick reads back.
                b.MouseClick += new MouseEventHandler(artButton_MouseClick);
                b.UseCompatibleTextRendering = true;
                b.Cursor = Cursors.Hand;
                b.FlatStyle = FlatStyle.Popup;
                b.Font = new Font("Arial", fontArtSize, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0xCC)));
                b.TextAlign = ContentAlignment.BottomCenter;
                b.FlatAppearance.BorderSize = 1;
                b.Size = _buttonSize;
                b.TabIndex = 0;
                b.TabStop = false;
                b.Padding = new Padding(0);
                b.Controls.Add(priceLabel);
                this.grpTree.Controls.Add(b);
            }
        }
        /// <summary>
        /// Fits as many columns and rows of the minimum size, plus a 6 pixel gap, as grpTree
        /// allows. The leftover pixels are then shared out across them with integer division.
        /// </summary>
        private Size ButtonSize
        {
            get
            {
                int W = grpTree.Width;
                int addW = 6;
                // Example: a width of 800 with buttonMinX 127 gives 800 / 133 = 6 columns and 2
                // spare pixels, and 2 / 6 = 0, so buttons are 127 wide. A height of 500 with
                // buttonMinY 92 gives 5 rows and 10 spare pixels, so buttons are 92 + 2 = 94 high.
                int rowW = W / (buttonMinX + addW);
                int addWidth = W - rowW * (buttonMinX + addW);

                int H = grpTree.Height;
                int addH = 6;
                int rowH = H / (buttonMinY + addH);
                int addHeight = H - rowH * (buttonMinY + addH);


                return new Size(buttonMinX + addWidth / rowW, buttonMinY + addHeight / rowH);
            }
        }
        private System.Drawing.Size _buttonSize;
        private bool _isAddPackName;

        /// <summary>
        /// Clearing the current group returns to the root. The grid refreshes through
        /// ChooseArtGrpTreeChanged if the service raises it.
        /// </summary>
        private void GoRootGrp()
        {
            domainService.CurrentChooseArtGroup = null;
        }

        private void GoParentGrp()
        {
            domainService.GoParentGrp();
        }

        /// <summary>
        /// The up action calls grpTree.ScrollDown and the down action calls ScrollUp. What each
        /// direction does is defined by CashDeskFlowLayoutPanel.
        /// </summary>
        private void UpGrpTree()
        {
            this.grpTree.ScrollDown();
        }

        private void BootomGrpTree()
        {
            this.grpTree.ScrollUp();
        }

        #endregion


        /// <summary>
        /// Reads the button's Tag as ArtInfo and adds the item by its pack id as a database code
        /// lookup, using the scanner-keyboard device. If the cast gives null, the click does
        /// nothing.
        /// </summary>
        private void artButton_MouseClick(object sender, MouseEventArgs e)
        {
            Control c = sender as Control;
            if(c != null)
            {
                ArtInfo	artInfo = c.Tag as ArtInfo;
                if (artInfo != null)
                {
                    CashProfile p = QuaneRen.MP2003.CashDesk.Globals.CashProfile.GetUniqueInstance();
                    if(CurrentReceipt.AddReceiptItem(artInfo.PackId.ToString(), device, ArticleInputType.FindInDbByCode, false, true))
                    {
                        // After a successful add, the form closes when the profile asks for it or
                        // when the new current item's quantity type is not Integer. Otherwise it
                        // stays open for further picks.
                        if (p.Parameters[CashPvg.IsCloseFormAfterDrag] || (CurrentReceipt.CurrentReceiptItem.Count.Type != Quantity.QuantityTypes.Integer))
                            this.ArticleClose();                    
                    }
                }
            }
        }
        
        /// <summary>
        /// Makes the clicked group the service's current group. The rebuild then comes from the
        /// change event, not from this handler.
        /// </summary>
        private void grpButton_MouseClick(object sender, MouseEventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                GrpInfo grpInfo = c.Tag as GrpInfo;
                if (grpInfo != null)
                {
                    domainService.CurrentChooseArtGroup = grpInfo;
                }
            }
        }

        /// <summary>
        /// Only writes the new height and width to the console. Button sizes are not recalculated
        /// here; that happens only in Init.
        /// </summary>
        private void ChooseFullArticleForm_Resize(object sender, EventArgs e)
        {
            Console.WriteLine(String.Format("{0} {1}",this.Height,this.Width));
        }

    }
}
