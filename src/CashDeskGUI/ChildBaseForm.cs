/*
 * A base class for child forms opened on top of an owner form. ChildShow sends a show event, takes
 * size, position, owner and level from MPFormInfo, shows the window unless the GUI is hidden in
 * the tray, and fits the top button panel to its visible buttons. ChildHide reverses this: it
 * hides any nested child first, unregisters fast keys, reactivates the owner, hides itself, sends
 * a hide event and detaches from the owner. ChildSize and ChildLocation describe the area given to
 * a child of this form. Subclasses hook in through the ChildShowed and ChildHided events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.Globals;
using QuaneRen.MP2003.CashDesk.CashDeskSys;
using QuaneRen.MP2003.Globals.CashDesk;


namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
	public class ChildBaseForm : CashDeskBaseForm
	{
        protected System.Windows.Forms.Label levelIcon;
		protected System.Windows.Forms.Label captionLabel;
        protected System.Windows.Forms.PictureBox formIcon;

        public ChildBaseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#region InitializeComponent
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChildBaseForm));
			this.formIcon = new System.Windows.Forms.PictureBox();
			this.levelIcon = new System.Windows.Forms.Label();
			this.captionLabel = new System.Windows.Forms.Label();
			this.captionPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// captionPanel
			// 
			this.captionPanel.Controls.Add(this.captionLabel);
			this.captionPanel.Controls.Add(this.formIcon);
			this.captionPanel.Controls.Add(this.levelIcon);
			resources.ApplyResources(this.captionPanel, "captionPanel");
			// 
			// bottomPanel
			// 
			resources.ApplyResources(this.bottomPanel, "bottomPanel");
			// 
			// infoPanel
			// 
			resources.ApplyResources(this.infoPanel, "infoPanel");
			// 
			// formIcon
			// 
			resources.ApplyResources(this.formIcon, "formIcon");
			this.formIcon.Name = "formIcon";
			this.formIcon.TabStop = false;
			// 
			// levelIcon
			// 
			resources.ApplyResources(this.levelIcon, "levelIcon");
			this.levelIcon.Name = "levelIcon";
			// 
			// captionLabel
			// 
			resources.ApplyResources(this.captionLabel, "captionLabel");
			this.captionLabel.Name = "captionLabel";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "ChildBaseForm";
			this.ShowInTaskbar = false;
			this.captionPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.formIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set true at the end of ChildShow and false at the end of ChildHide.
		/// </summary>
		private bool isShowed;

		public bool IsShowed
		{
			get { return isShowed; }
			protected set { isShowed = value; }
		}

        public virtual void ChildShow(MPFormInfo info)
        {
            // The EventCenter show event goes out before InitAfterChildShow, and so before
            // ChildShowed handlers run.
            this.SendShowEvent();
            this.InitAfterChildShow(info);

            if (!GuiEnviromentService.HideInTray)
            {
                this.Show();
            }

            // Only visible controls count; for example, visible buttons of 80 and 60 pixels give a
            // 140-pixel panel.
            int newTopButtonPanelWidth = 0;
            foreach (Control ctrl in this.topButtonPanel.Controls)
            {
                if (ctrl.Visible)
                {
                    newTopButtonPanelWidth += ctrl.Width;
                }
            }
            this.topButtonPanel.Width = newTopButtonPanelWidth;

            this.IsShowed = true;
        }
        protected virtual void InitAfterChildShow(MPFormInfo info)
        {
            this.Size = info.ChildSize;
            this.Location = info.ChildLocation;
            this.Owner = info.Owner;
            // A child is one level deeper than its owner. The level icon widens with the level
            // (height 20, level 3 gives 60×20) unless NO_ICON_IN_CAPTION keeps it square.
            this.CurrentLevel = info.Level + 1;
            this.OwnerForm = info.Owner;
            this.IsTopForm = true;

            CashProfile cashProfile = CashProfile.GetUniqueInstance();
            
            if (cashProfile.Parameters[CashPvg.NO_ICON_IN_CAPTION])
            {
                levelIcon.Size = new System.Drawing.Size(
                    levelIcon.Size.Height,
                    levelIcon.Size.Height);
            }
            else
            {
                levelIcon.Size = new System.Drawing.Size(
                    levelIcon.Size.Height * CurrentLevel,
                    levelIcon.Size.Height);
            }


            // ChildHide uses this link to hide nested children first, and clears it at the end.
            this.OwnerForm.ChildForm = this;

            // Raised last, so handlers (CashIOForm's Init, for example) see the size, owner and
            // level already set.
            this.OnChildShowed();
        }
        /// <summary>
        /// Unless the caption icon is hidden, a child's height leaves out the caption panel plus a
        /// 1-pixel line; for example, height 600 with a 40-pixel caption gives 559.
        /// </summary>
        protected override Size ChildSize
        {
            get
            {
                CashProfile cashProfile = CashProfile.GetUniqueInstance();
                
                if (cashProfile.Parameters[CashPvg.NO_ICON_IN_CAPTION])
                {
                    return new Size(
                        this.Width,
                        this.Height);
                }

                return new Size(
                        this.Width,
                        this.Height - captionPanel.Height - 1);
            }
        }
        /// <summary>
        /// Mirrors ChildSize: X is always 0, and Y moves down by the caption height plus 1 unless
        /// NO_ICON_IN_CAPTION is set.
        /// </summary>
        protected override Point ChildLocation
        {
            get
            {
                CashProfile cashProfile = CashProfile.GetUniqueInstance();

                if (cashProfile.Parameters[CashPvg.NO_ICON_IN_CAPTION])
                {
                    return new Point(
                        0,
                        this.Location.Y);
                }

                return new Point(
                        0,
                        this.Location.Y + captionPanel.Height + 1);
            }
        }

        public delegate void ChildHideEventHandler(object sender, EventArgs e);
        public event ChildHideEventHandler ChildHided;
        protected virtual void OnChildHided()
        {
            if (ChildHided != null) ChildHided(this, EventArgs.Empty);
        }

        public delegate void ChildShowedEventHandler(object sender, EventArgs e);
        public event ChildShowedEventHandler ChildShowed;
        public virtual void OnChildShowed()
        {
            if (ChildShowed != null) ChildShowed(this, EventArgs.Empty);
        }

        public virtual void ChildHide()
        {
            this.isHiding = true;

            // Fast-key leave is signalled for F1 and F27 before anything is torn down.
            OnFastKeyLeave(this, CashProfile.GetUniqueInstance().CashFastKeys[FastKeys.F1]);
            OnFastKeyLeave(this, CashProfile.GetUniqueInstance().CashFastKeys[FastKeys.F27]);

            // Recursion hides the innermost child first, so the chain unwinds from the deepest
            // form up.
            ChildBaseForm childForm = (this.childForm as ChildBaseForm);
            if (childForm != null)
            {
                childForm.ChildHide();
            }
            this.IsTopForm = false;
            this.UnRegisterFastKeys();
            if (OwnerForm != null)
            {
                // The owner is activated before this form hides, so focus returns to it.
                OwnerForm.Activate();
            }
            this.Hide();

            this.SendHideEvent();

            // ChildHided is raised while OwnerForm is still set; the owner link is cleared only
            // afterwards.
            this.OnChildHided();

            if (this.OwnerForm != null)
            {
                OwnerForm.ChildForm = null;
                this.OwnerForm = null;
            }
            this.isHiding = false;

            this.IsShowed = false;
        }

        protected void SendShowEvent()
        {
            Hashtable eventInfo = new Hashtable();

            eventInfo.Add(CashDeskEventInfo.FORM_NAME,
                this.GetType().Name);
            eventInfo.Add(CashDeskEventInfo.EXTRA_DATA,
                this.GetExtDataForShowEvent());
            EventCenter.SendEvent(CashDeskEvents.ON_DEFAULT_CHILD_FORM_SHOW, eventInfo);
        }
        /// <summary>
        /// Subclasses override this to attach extra data to the show event; the default is an empty
        /// dictionary.
        /// </summary>
        protected virtual Dictionary<int, string> GetExtDataForShowEvent()
        {
            return new Dictionary<int, string>();
        }
        protected void SendHideEvent()
        {
            Hashtable eventInfo = new Hashtable();

            eventInfo.Add(CashDeskEventInfo.FORM_NAME,
                this.GetType().Name);
            EventCenter.SendEvent(CashDeskEvents.ON_DEFAULT_CHILD_FORM_HIDE, eventInfo);
        }

	}
}
