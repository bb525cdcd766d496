using System;
using System.Drawing;
using System.Windows.Forms;
using ShellCommon;
using ShellCommonUI;

namespace BelviRo
{
    /// <summary>
    /// A full-screen black panel that its own timer hides and disposes after a fixed time, so it
    /// cannot be shown again once that happens.
    /// </summary>
    class SplashPanel : Panel
    {
        //Font and controls of the splash panel, the AnimatedImagePanel is the spinning circle
        private static SegoeUILightFont segoeUILightFont = new SegoeUILightFont();
        private AnimatedImagePanel waitSpinner;
        private Timer splashTimer;
        private Label belviroSiteLabel;
        private Label nonComercialUseLabel;
        private Label versionLabel;

        //settup background color, size and splash timer
        public SplashPanel()
        {
            this.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.BackColor = Color.Black;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "splashPanel";
            this.Size = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, 
                System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            this.TabIndex = 1;
            // Stays hidden until initialize() adds the controls and starts the timer.
            this.Visible = false;

            // A Windows Forms timer ticks on the UI thread, so splashTimerEvent can hide and
            // dispose the panel directly.
            this.splashTimer = new Timer();
            this.splashTimer.Interval = 5580; //show the splash for about 5.5 seconds
            this.splashTimer.Tick += new EventHandler(splashTimerEvent);
        }

        //adds the labels and the wait spinner to the panel.
        public void initialize()
        {
            //add a label showing the version of the release
            this.versionLabel = new Label();
            this.versionLabel.Font = new Font(segoeUILightFont.getFontFamily(),32);
            this.versionLabel.Text = ShellConstants.SHELL_VERSION;

            this.versionLabel.Size = new Size(this.Width, 100);
            this.versionLabel.Location = new System.Drawing.Point(0, 0);
            this.versionLabel.ForeColor = Color.MediumTurquoise;
            this.versionLabel.BackColor = Color.Black;
            this.versionLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.versionLabel.Padding = new Padding(0, 0, 0, 0);
            this.Controls.Add(this.versionLabel);

            //add a label with the usage notice of the release
            this.nonComercialUseLabel = new Label();
            this.nonComercialUseLabel.Font = new Font(segoeUILightFont.getFontFamily(), 18);
            this.nonComercialUseLabel.Text = ShellConstants.SHELL_DISCLAIMER;
            // Three quarters of the width, centred: at 1920 wide the label is 1440 wide at X 240.
            // The Y value centres its 100 pixel height vertically.
            this.nonComercialUseLabel.Size = new Size(this.Width - this.Width/4, 100);
            this.nonComercialUseLabel.Location = new System.Drawing.Point(this.Width/8,this.Height / 2 - 50);
            this.nonComercialUseLabel.ForeColor = Color.White;
            this.nonComercialUseLabel.BackColor = Color.Black;
            this.nonComercialUseLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.nonComercialUseLabel.Padding = new Padding(0, 0, 0, 0);
            this.Controls.Add(this.nonComercialUseLabel);

            //add in the spinner
            this.waitSpinner = new AnimatedImagePanel("C:\\BelviRo\\themes\\default\\navigation\\waitSpinner.gif", new Size(150, 150));
            // A centred 150 pixel square whose bottom edge, at Height - 50, meets the top of the
            // site label below it.
            this.waitSpinner.Location = new System.Drawing.Point((this.Width - 150) / 2, this.Height - 200);
            this.Controls.Add(waitSpinner);

            //add a label showing the site address
            this.belviroSiteLabel = new Label();
            this.belviroSiteLabel.Font = new Font(segoeUILightFont.getFontFamily(), 14);
            this.belviroSiteLabel.Text = "http://www.shell-vendor.example";
            this.belviroSiteLabel.Size = new Size(300, 50);
            this.belviroSiteLabel.Location = new System.Drawing.Point((this.Width-300)/2, this.Height -50);
            this.belviroSiteLabel.ForeColor = Color.White;
            this.belviroSiteLabel.BackColor = Color.Black;
            this.belviroSiteLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.belviroSiteLabel.Padding = new Padding(0, 0, 0, 0);
            this.Controls.Add(this.belviroSiteLabel);

            //start the animations and timers
            this.Visible = true;
            // Dispose dereferences the controls created above, so initialize() must run before the
            // panel is disposed.
            this.splashTimer.Start();
        }

        private void splashTimerEvent(object sender, EventArgs e)
        {
            // Stopped first so that no further tick reaches a disposed panel.
            this.splashTimer.Stop();
            this.Visible = false;
            this.Dispose(); //cleanup
        }

        /// <summary>
        /// method to cleanup all resources of the splash panel
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Controls.Clear detaches the children, so the Dispose calls below are the only ones.
            // Otherwise base.Dispose would also dispose them as child controls.
            if (disposing)
            {
                //Clear all controls in the splash panel
                this.Controls.Clear();

                //Dispose of the timer, the labels and the spinner
                this.splashTimer.Dispose();
                this.belviroSiteLabel.Dispose();
                this.nonComercialUseLabel.Dispose();
                this.versionLabel.Dispose();
                this.waitSpinner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
