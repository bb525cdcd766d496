using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ShellCommon;
using ShellUtilities;

namespace BelviRo
{
    /// <summary>
    /// The shell's main window: a borderless form over the whole working area that holds the splash panel,
    /// the background panel with its app launchers, the menus, the moving app cover and the launcher settings.
    /// </summary>
    class ShellForm : Form
    {
        //The one instance of the shell's form
        private static ShellForm instance;

        //Configuration and panels of the shell
        private ShellConfig shellConfig;
        private BackgroundPanel backgroundPanel;
        private ShellMenuPanel shellMenuPanel;
        private MovingAppCoverPanel movingAppCoverPanel;
        private LauncherSettingsPanel launcherSettingsPanel;

        //State of the press on a launcher (or on the empty desktop when pressedLauncher is null)
        private Timer appSelectHoldTimer;
        private PictureBox pressedLauncher;
        private Point mouseDownLocation;
        private bool appSelectHeld;
        private bool appMoving;

        //The launcher that was last held or clicked, null after a press on the empty desktop, and the launcher being edited
        private AppLauncherConfig selectedLauncherConfig;
        private AppLauncherConfig editedLauncherConfig;

        /// <summary>
        /// Getter for the one instance of the shell's form, created on the first call
        /// </summary>
        /// <returns>the shell's form</returns>
        public static ShellForm getInstance()
        {
            if (instance == null)
            {
                // The first call comes from Main, so the form is created on the UI thread.
                instance = new ShellForm();
            }
            return instance;
        }

        /// <summary>
        /// Constructor for the ShellForm class: reads the config and shows the splash over the shell
        /// </summary>
        private ShellForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            // The form covers the working area, not the whole screen.
            this.Bounds = Screen.PrimaryScreen.WorkingArea;
            this.BackColor = Color.Black;
            this.Name = "shellForm";
            this.Text = "BelviRo";

            // Directories are checked before the config file in them is read.
            DirectoryStructureUtils.validateDirectories();
            shellConfig = ConfigurationFileUtils.deserializeCarShellConfig();

            this.appSelectHoldTimer = new Timer();
            this.appSelectHoldTimer.Tick += new EventHandler(appSelectHoldTimerEvent);

            //the splash is added first so that it stays on top of the shell until it disposes itself
            SplashPanel splashPanel = new SplashPanel();
            this.Controls.Add(splashPanel);
            splashPanel.initialize();

            initializeShell();
        }

        /// <summary>
        /// Reads the config again and rebuilds the background and the launchers, on the form's thread
        /// </summary>
        public void reinitalizeShell()
        {
            if (this.InvokeRequired)
            {
                // Calls from another thread are marshaled here and wait until the rebuild
                // finishes.
                this.Invoke(new MethodInvoker(reinitalizeShell));
                return;
            }
            shellConfig = ConfigurationFileUtils.deserializeCarShellConfig();
            rebuildShell();
        }

        /// <summary>
        /// Creates the background panel of the config with one launcher per app launcher config, in rows from the top left
        /// </summary>
        private void initializeShell()
        {
            backgroundPanel = new BackgroundPanel(shellConfig.backgroundConfig);
            backgroundPanel.MouseDown += new MouseEventHandler(shellMouseDown);
            backgroundPanel.MouseUp += new MouseEventHandler(shellMouseUp);

            int launcherSize = shellConfig.appImagePixelSize;
            int launcherSpacing = launcherSize / 4;
            // For example, (1920 - 32) / (128 + 32) = 11 launchers per row. Max keeps at least one
            // column, so the modulo and division below never use zero.
            int launchersPerRow = Math.Max(1, (backgroundPanel.Width - launcherSpacing) / (launcherSize + launcherSpacing));
            for (int index = 0; index < shellConfig.appLauncherConfigs.Count; index++)
            {
                AppLauncherConfig launcherConfig = shellConfig.appLauncherConfigs[index];
                Image appImage = ImageUtils.loadImageFromFile(launcherConfig.appImagePath);

                PictureBox launcher = new PictureBox();
                launcher.Size = new Size(launcherSize, launcherSize);
                // Index 12 at 11 per row lands in column 1, row 1, at (32 + 160, 32 + 160) = (192,
                // 192).
                launcher.Location = new Point(launcherSpacing + (index % launchersPerRow) * (launcherSize + launcherSpacing),
                    launcherSpacing + (index / launchersPerRow) * (launcherSize + launcherSpacing));
                launcher.BackColor = Color.Transparent;
                launcher.Image = ImageUtils.scaleImage(appImage, launcherSize, launcherSize);
                // Tag holds the launcher's config, which is read on press and on drop.
                launcher.Tag = launcherConfig;
                // Launchers share the background panel's handlers, and sender tells them apart.
                launcher.MouseDown += new MouseEventHandler(shellMouseDown);
                launcher.MouseMove += new MouseEventHandler(launcherMouseMove);
                launcher.MouseUp += new MouseEventHandler(shellMouseUp);
                appImage.Dispose();

                backgroundPanel.Controls.Add(launcher);
            }

            //added last, so it lies under the splash panel and the menus
            this.Controls.Add(backgroundPanel);
        }

        /// <summary>
        /// Removes the background panel and its launchers, then creates them again from the config
        /// </summary>
        private void rebuildShell()
        {
            this.Controls.Remove(backgroundPanel);
            // Launcher images are disposed explicitly before the panel and its PictureBoxes go.
            foreach (Control launcher in backgroundPanel.Controls)
            {
                ((PictureBox)launcher).Image.Dispose();
            }
            backgroundPanel.Dispose();
            initializeShell();
        }

        /// <summary>
        /// Mouse down on a launcher or on the empty desktop: starts the press and hold timer
        /// </summary>
        private void shellMouseDown(object sender, MouseEventArgs e)
        {
            // A press on the background panel gives null here, which marks a desktop press.
            pressedLauncher = sender as PictureBox;
            selectedLauncherConfig = pressedLauncher == null ? null : (AppLauncherConfig)pressedLauncher.Tag;
            // This point is relative to the pressed control, not the form.
            mouseDownLocation = e.Location;
            appSelectHeld = false;
            appMoving = false;

            // The hold time is re-read from the config on every press.
            appSelectHoldTimer.Interval = shellConfig.appSelectHoldTimeMs;
            appSelectHoldTimer.Start();
        }

        /// <summary>
        /// The press lasted appSelectHoldTimeMs: it is a hold, not a click
        /// </summary>
        private void appSelectHoldTimerEvent(object sender, EventArgs e)
        {
            appSelectHoldTimer.Stop();
            appSelectHeld = true;
        }

        /// <summary>
        /// Mouse move on a launcher: a held launcher moved past appMovingTolerance starts moving with the mouse
        /// </summary>
        private void launcherMouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored unless this launcher is the one currently pressed; mouse up clears
            // it.
            if (pressedLauncher != sender)
            {
                return;
            }
            // The hold must have finished, and the mouse must pass the tolerance on either axis.
            // With a tolerance of 10, an 11 pixel move starts the drag.
            if (!appMoving && appSelectHeld
                && (Math.Abs(e.X - mouseDownLocation.X) > shellConfig.appMovingTolerance || Math.Abs(e.Y - mouseDownLocation.Y) > shellConfig.appMovingTolerance))
            {
                appMoving = true;

                //capture the screen without the launcher, which then moves over the capture
                pressedLauncher.Visible = false;
                // Update paints now, so the capture below no longer shows the hidden launcher.
                backgroundPanel.Update();
                movingAppCoverPanel = new MovingAppCoverPanel(shellConfig.appMovingPanelConfig);
                movingAppCoverPanel.initialize(pressedLauncher.Location, mouseDownLocation, ImageUtils.screenCapture(), pressedLauncher.Image);
                this.Controls.Add(movingAppCoverPanel);
                movingAppCoverPanel.BringToFront();
                movingAppCoverPanel.Visible = true;
            }
            if (appMoving)
            {
                movingAppCoverPanel.moveAppIcon(getLauncherMouseLocation());
            }
        }

        /// <summary>
        /// Getter for the mouse point relative to the pressed launcher's picture box, read from the cursor:
        /// under Mono the events' points are relative to the moving app cover once it shows
        /// </summary>
        /// <returns>the mouse point relative to the pressed launcher</returns>
        private Point getLauncherMouseLocation()
        {
            return pressedLauncher.PointToClient(Control.MousePosition);
        }

        /// <summary>
        /// Mouse up on a launcher or on the empty desktop: ends a click, a hold or a move
        /// </summary>
        private void shellMouseUp(object sender, MouseEventArgs e)
        {
            appSelectHoldTimer.Stop();
            // mouseDownLocation is relative to sender, so it goes to screen and then to form
            // coordinates.
            Point formLocation = this.PointToClient(((Control)sender).PointToScreen(mouseDownLocation));

            // A move wins over a hold, and a hold wins over a click.
            if (appMoving)
            {
                dropMovingApp(getLauncherMouseLocation());
            }
            else if (appSelectHeld)
            {
                // A hold on the desktop opens the off-app menu; a hold on a launcher opens the
                // on-app menu.
                openShellMenu(pressedLauncher == null ? shellConfig.offAppHoldDownMenuPanelConfig : shellConfig.onAppHoldDownMenuPanelConfig, formLocation);
            }
            else if (pressedLauncher != null)
            {
                launcherClick(selectedLauncherConfig, formLocation);
            }
            // Clearing this makes later moves be ignored until the next press.
            pressedLauncher = null;
        }

        /// <summary>
        /// Runs the click action of a launcher
        /// </summary>
        /// <param name="launcherConfig">the clicked launcher</param>
        /// <param name="location">the point pressed, in the form's coordinates</param>
        private void launcherClick(AppLauncherConfig launcherConfig, Point location)
        {
            switch (launcherConfig.launcherClickAction)
            {
                case ShellAction.EXECUTE_PROCESS:
                    Process appProcess = new Process();
                    appProcess.StartInfo.FileName = launcherConfig.executeProcessActionConfig.appExecPath;
                    appProcess.StartInfo.Arguments = launcherConfig.executeProcessActionConfig.appArgs;
                    try
                    {
                        appProcess.Start();
                    }
                    catch (System.ComponentModel.Win32Exception) //Not a valid executable configured
                    {
                        MessageBox.Show("Menu launcher does not execute a valid operation", "Menu Launcher Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case ShellAction.OPEN_SHELL_MENU:
                    openShellMenu(launcherConfig.menuPanelActionConfig, location);
                    break;
                case ShellAction.EDIT_LAUNCHER:
                    // This edits selectedLauncherConfig, which is the launcher just clicked.
                    openLauncherSettings(this, null);
                    break;
                default: //NOT_DEFINED
                    break;
            }
        }

        /// <summary>
        /// Drops the moving launcher: on the trash banner it is deleted, on another launcher it takes that one's place
        /// </summary>
        /// <param name="mouseLocation">the mouse point relative to the moving launcher's picture box</param>
        private void dropMovingApp(Point mouseLocation)
        {
            AppLauncherConfig movingAppConfig = (AppLauncherConfig)pressedLauncher.Tag;
            // A drop on the trash deletes the launcher even if it also lies over another launcher.
            if (movingAppCoverPanel.isMovingAppInTrash(mouseLocation))
            {
                shellConfig.appLauncherConfigs.Remove(movingAppConfig);
            }
            else
            {
                foreach (Control launcher in backgroundPanel.Controls)
                {
                    if (launcher != pressedLauncher && launcher.Bounds.Contains(movingAppCoverPanel.getMovingAppLocation()))
                    {
                        // The target index is read before the removal. Moving A onto C in
                        // [A,B,C,D] gives [B,C,A,D]. Moving D onto B gives [A,D,B,C].
                        int targetIndex = shellConfig.appLauncherConfigs.IndexOf((AppLauncherConfig)launcher.Tag);
                        shellConfig.appLauncherConfigs.Remove(movingAppConfig);
                        shellConfig.appLauncherConfigs.Insert(targetIndex, movingAppConfig);
                        break;
                    }
                }
            }

            appMoving = false;
            movingAppCoverPanel.Visible = false;
            this.Controls.Remove(movingAppCoverPanel);
            movingAppCoverPanel.Dispose();
            // The new order is saved before rebuilding. The rebuild disposes pressedLauncher,
            // which shellMouseUp clears right after.
            ConfigurationFileUtils.serializeCarShellConfig(shellConfig);
            rebuildShell();
        }

        /// <summary>
        /// Opens a menu on top of the shell at the given point, moved back onto the screen where it would pass its edge
        /// </summary>
        /// <param name="menuConfig">the configuration of the menu</param>
        /// <param name="location">the point pressed, in the form's coordinates</param>
        private void openShellMenu(ShellMenuPanelConfig menuConfig, Point location)
        {
            shellMenuPanel = new ShellMenuPanel(menuConfig, ImageUtils.screenCaptureShaded(128), shellConfig.shellMenuWidth);
            shellMenuPanel.menuClosedEvent += new EventHandler(shellMenuClosed);
            shellMenuPanel.editLauncher += new EventHandler(openLauncherSettings);

            // The menu shifts left by its overflow. For example, X 1800 with a 300 pixel menu on a
            // 1920 wide area moves it to 1620; a menu that fits is not moved.
            location.X -= Math.Max(0, location.X + shellMenuPanel.getMenuWidth() - Screen.PrimaryScreen.WorkingArea.Width);
            location.Y -= Math.Max(0, location.Y + shellMenuPanel.getMenuHeight() - Screen.PrimaryScreen.WorkingArea.Height);
            shellMenuPanel.setMenuLocation(location);

            this.Controls.Add(shellMenuPanel);
            shellMenuPanel.BringToFront();
        }

        /// <summary>
        /// The menu closed: remove and dispose it
        /// </summary>
        private void shellMenuClosed(object sender, EventArgs e)
        {
            ShellMenuPanel closedMenuPanel = (ShellMenuPanel)sender;
            this.Controls.Remove(closedMenuPanel);
            closedMenuPanel.Dispose();
        }

        /// <summary>
        /// Opens the launcher settings of the launcher last held or clicked, or of a new launcher after a hold on the desktop
        /// </summary>
        private void openLauncherSettings(object sender, EventArgs e)
        {
            // After a desktop press this is a new launcher. It joins the list only when submitted.
            editedLauncherConfig = selectedLauncherConfig ?? new AppLauncherConfig();
            launcherSettingsPanel = new LauncherSettingsPanel(shellConfig.launcherSettingsPanelConfig, editedLauncherConfig, this.ClientSize);
            launcherSettingsPanel.launcherSettingsSubmitted += new EventHandler(launcherSettingsSubmitted);
            launcherSettingsPanel.launcherSettingsCancelled += new EventHandler(closeLauncherSettings);
            this.Controls.Add(launcherSettingsPanel);
            launcherSettingsPanel.BringToFront();
        }

        /// <summary>
        /// The launcher settings were written back to their launcher: save the config and rebuild the shell
        /// </summary>
        private void launcherSettingsSubmitted(object sender, EventArgs e)
        {
            // An edited existing launcher is already in the list, so it is not added twice.
            if (!shellConfig.appLauncherConfigs.Contains(editedLauncherConfig))
            {
                shellConfig.appLauncherConfigs.Add(editedLauncherConfig);
            }
            ConfigurationFileUtils.serializeCarShellConfig(shellConfig);
            // The settings panel is removed before the rebuild replaces the background panel.
            closeLauncherSettings(sender, e);
            rebuildShell();
        }

        /// <summary>
        /// Removes and disposes the launcher settings panel
        /// </summary>
        private void closeLauncherSettings(object sender, EventArgs e)
        {
            this.Controls.Remove(launcherSettingsPanel);
            launcherSettingsPanel.Dispose();
        }

        /// <summary>
        /// Overriden dispose method
        /// </summary>
        /// <param name="disposing">flag for disposing or not</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not a child control, so base.Dispose does not dispose it.
                this.appSelectHoldTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
