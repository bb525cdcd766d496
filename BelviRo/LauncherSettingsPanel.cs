using System;
using System.Drawing;
using System.Windows.Forms;
using ShellCommon;
using ShellCommonUI;
using ShellUtilities;

namespace BelviRo
{
    /// <summary>
    /// Panel over the whole shell to edit a launcher's name, image, description and program.
    /// </summary>
    class LauncherSettingsPanel : Panel
    {
        /// <summary>
        /// Event publisher for alerting that the settings were written back to the launcher
        /// </summary>
        public event EventHandler launcherSettingsSubmitted;

        /// <summary>
        /// Event publisher for alerting that the settings were cancelled, with nothing changed
        /// </summary>
        public event EventHandler launcherSettingsCancelled;

        //The edited launcher and the controls of the panel
        private AppLauncherConfig launcherConfig;
        private Font settingNameFont;
        private SubmitCancelBannerPanel bannerPanel;
        private TextSettingPanel appNameSettingPanel;
        private TextSettingPanel appImageSettingPanel;
        private TextSettingPanel appDescriptionSettingPanel;
        private TextSettingPanel launcherActionSettingPanel;

        /// <summary>
        /// Constructor for the LauncherSettingsPanel class
        /// </summary>
        /// <param name="config">the configuration of the launcher settings panel</param>
        /// <param name="launcherConfig">the launcher to edit</param>
        /// <param name="panelSize">the size of the shell</param>
        public LauncherSettingsPanel(LauncherSettingsPanelConfig config, AppLauncherConfig launcherConfig, Size panelSize)
        {
            this.launcherConfig = launcherConfig;
            this.Location = new Point(0, 0);
            this.Size = panelSize;
            this.BackColor = Color.Black;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            // The panel owns this image and disposes it in Dispose.
            this.BackgroundImage = ImageUtils.loadImageFromFile(config.settingBackgroundsImagePath);

            //the submit and cancel banner at the top
            int bannerHeight = panelSize.Height / 7;
            // The banner takes one seventh of the height, for example 1050 / 7 = 150.
            this.bannerPanel = new SubmitCancelBannerPanel(new Size(panelSize.Width, bannerHeight), config.bannerImagePath, config.cancelButtonImagePath, config.submitButtonImagePath);
            this.bannerPanel.submitButtonClicked += new EventHandler(submitButtonClick);
            this.bannerPanel.cancelButtonClicked += new EventHandler(cancelButtonClick);
            this.Controls.Add(this.bannerPanel);

            //the four settings under the banner, one under the other
            this.settingNameFont = new Font(new SegoeUILightFont().getFontFamily(), config.settingNameFontEmSize);
            // The setting panels are half the width and one fifth of the height under the banner.
            // For example, (1050 - 150) / 5 = 180, which leaves room for four rows and their
            // spacing.
            Size settingPanelSize = new Size(panelSize.Width / 2, (panelSize.Height - bannerHeight) / 5);
            this.appNameSettingPanel = addSettingPanel(0, settingPanelSize, config.appNameBannerImagePath, "App Name", launcherConfig.appName);
            this.appImageSettingPanel = addSettingPanel(1, settingPanelSize, config.appImageBannerImagePath, "App Image", launcherConfig.appImagePath);
            this.appDescriptionSettingPanel = addSettingPanel(2, settingPanelSize, config.appDescriptionBannerImagePath, "App Description", launcherConfig.appDescription);
            // executeProcessActionConfig must be non-null, including on a new AppLauncherConfig.
            this.launcherActionSettingPanel = addSettingPanel(3, settingPanelSize, config.launcherActionBannerImagePath, "Launcher Action", launcherConfig.executeProcessActionConfig.appExecPath);
        }

        /// <summary>
        /// Creates a text setting panel and adds it in the given row under the banner
        /// </summary>
        private TextSettingPanel addSettingPanel(int row, Size settingPanelSize, string backgroundImagePath, string settingName, string settingValue)
        {
            // All four panels share one font, which is disposed once in Dispose.
            TextSettingPanel settingPanel = new TextSettingPanel(settingPanelSize, backgroundImagePath, settingName, settingNameFont, settingValue);
            int spacing = settingPanelSize.Height / 5;
            settingPanel.Location = new Point((this.Width - settingPanelSize.Width) / 2,
                this.bannerPanel.Height + spacing + row * (settingPanelSize.Height + spacing));
            this.Controls.Add(settingPanel);
            return settingPanel;
        }

        /// <summary>
        /// Writes the four values back to the launcher, then alerts the shell
        /// </summary>
        private void submitButtonClick(object sender, EventArgs e)
        {
            launcherConfig.appName = appNameSettingPanel.getCurrentValue();
            launcherConfig.appImagePath = appImageSettingPanel.getCurrentValue();
            launcherConfig.appDescription = appDescriptionSettingPanel.getCurrentValue();
            launcherConfig.executeProcessActionConfig.appExecPath = launcherActionSettingPanel.getCurrentValue();
            // An empty program path leaves launcherClickAction as it was. Any other value makes
            // the launcher run that program.
            if (launcherConfig.executeProcessActionConfig.appExecPath != string.Empty)
            {
                launcherConfig.launcherClickAction = ShellAction.EXECUTE_PROCESS;
            }
            // The event is raised without a null check, so a handler must be attached before the
            // user can submit.
            launcherSettingsSubmitted(this, null);
        }

        /// <summary>
        /// Alerts the shell that the settings were cancelled
        /// </summary>
        private void cancelButtonClick(object sender, EventArgs e)
        {
            launcherSettingsCancelled(this, null);
        }

        /// <summary>
        /// Overriden dispose method
        /// </summary>
        /// <param name="disposing">flag for disposing or not</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //Remove and dispose of the banner and the setting panels, then the font and the background
                this.bannerPanel.submitButtonClicked -= new EventHandler(submitButtonClick);
                this.bannerPanel.cancelButtonClicked -= new EventHandler(cancelButtonClick);
                this.Controls.Clear();
                this.bannerPanel.Dispose();
                this.appNameSettingPanel.Dispose();
                this.appImageSettingPanel.Dispose();
                this.appDescriptionSettingPanel.Dispose();
                this.launcherActionSettingPanel.Dispose();
                this.settingNameFont.Dispose();
                this.BackgroundImage.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
