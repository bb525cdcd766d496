using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ShellCommon;
using ShellCommonUI;
using ShellUtilities;
using Xunit;

namespace BelviRo.Tests
{
    public class ShellTests
    {
        /// <summary>
        /// Builds a menu item whose action runs a process with the given path and arguments.
        /// </summary>
        static ShellMenuItemConfig item(ShellAction action, string execPath = "", string args = "")
        {
            return new ShellMenuItemConfig { menuItemAction = action, executeProcessActionConfig = new ExecuteProcessConfig { appExecPath = execPath, appArgs = args } };
        }

        static ShellMenuPanelConfig menu(params ShellMenuItemConfig[] items)
        {
            // A scroll rate of 50 is why each scroll button click below moves the menu by 50.
            ShellMenuPanelConfig menuConfig = new ShellMenuPanelConfig { menuItemAspectRatio = 0.25, menuItemPadding = 5, menuScrollBarWidth = 40, menuScrollRate = 50 };
            menuConfig.menuItemConfigs.AddRange(items);
            return menuConfig;
        }

        static AppLauncherConfig launcher(string name, ShellAction action, string execPath = "", string args = "")
        {
            return new AppLauncherConfig
            {
                appName = name,
                appImagePath = Ui.image(name + ".png", Color.Orange),
                launcherClickAction = action,
                executeProcessActionConfig = new ExecuteProcessConfig { appExecPath = execPath, appArgs = args }
            };
        }

        /// <summary>Writes the config and starts the shell as Program.Main does, shown on the screen.</summary>
        static ShellForm start(params AppLauncherConfig[] launchers)
        {
            // A hold time of 100 ms sits between click, which does not pump, and hold or drag,
            // which pump for 300 ms.
            ShellConfig config = new ShellConfig { appSelectHoldTimeMs = 100 };
            config.backgroundConfig.rgbConfig = new RGBConfig(10, 20, 30);
            config.appLauncherConfigs.AddRange(launchers);
            // The menu a hold on a launcher opens has one item. The desktop menu has two, and its
            // item 0 touches "offApp".
            config.onAppHoldDownMenuPanelConfig = menu(item(ShellAction.EDIT_LAUNCHER));
            config.offAppHoldDownMenuPanelConfig = menu(item(ShellAction.EXECUTE_PROCESS, "/usr/bin/touch", "offApp"), item(ShellAction.EDIT_LAUNCHER));
            ConfigurationFileUtils.serializeCarShellConfig(config);

            // Ui.run disposes the forms of earlier tests, but this static field outlives them.
            // Clearing it makes getInstance build a form from the config written above.
            typeof(ShellForm).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ShellForm shell = ShellForm.getInstance();
            shell.Show();
            // Lets the shown form handle its pending layout and paint messages before the test
            // looks at it.
            Ui.pump(100);
            return shell;
        }

        static List<PictureBox> launchers(ShellForm shell)
        {
            return Ui.field<Panel>(shell, "backgroundPanel").Controls.Cast<PictureBox>().ToList();
        }

        static List<string> savedNames()
        {
            return ConfigurationFileUtils.deserializeCarShellConfig().appLauncherConfigs.Select(l => l.appName).ToList();
        }

        static void click(Control control)
        {
            // Up follows down with no pumping, so the press is shorter than the hold time and
            // counts as a click.
            Ui.raise(control, "MouseDown", Ui.mouse(new Point(10, 10)));
            Ui.raise(control, "MouseUp", Ui.mouse(new Point(10, 10)));
        }

        static void hold(Control control, Point location)
        {
            Ui.raise(control, "MouseDown", Ui.mouse(location));
            // 300 ms is longer than the 100 ms hold time, so the press counts as press and hold.
            Ui.pump(300);
            Ui.raise(control, "MouseUp", Ui.mouse(location));
        }

        /// <summary>Holds a launcher, moves the mouse to a point of the screen and releases it there.</summary>
        static void drag(PictureBox launcher, Point screenTarget)
        {
            // The real cursor is moved along with the event locations, so both agree on where the
            // press and the drop happen.
            Point pressed = new Point(50, 50);
            Cursor.Position = launcher.PointToScreen(pressed);
            Ui.raise(launcher, "MouseDown", Ui.mouse(pressed));
            Ui.pump(300);
            Cursor.Position = screenTarget;
            Ui.raise(launcher, "MouseMove", Ui.mouse(launcher.PointToClient(screenTarget)));
            Ui.raise(launcher, "MouseUp", Ui.mouse(launcher.PointToClient(screenTarget)));
        }

        static T onTop<T>(ShellForm shell) where T : Control
        {
            // Index 0 is the front of the z-order. The result is null when that control is not a
            // T.
            return shell.Controls[0] as T;
        }

        static List<Control> menuItems(Control menuPanel)
        {
            // Menu items are the controls of the menu's single TableLayoutPanel, in item order.
            return menuPanel.Controls.OfType<TableLayoutPanel>().Single().Controls.Cast<Control>().ToList();
        }

        static List<TextBox> settingBoxes(Control settingsPanel)
        {
            // One box per text setting, in control order. The tests read index 0 as the launcher
            // name and index 3 as the executable path.
            return settingsPanel.Controls.OfType<TextSettingPanel>().Select(p => p.Controls.OfType<TextBox>().Single()).ToList();
        }

        [Fact]
        public void startShowsTheSplashOverTheBackgroundAndOneLauncherPerConfigInRows()
        {
            Ui.run(() =>
            {
                ShellForm shell = start(launcher("first", ShellAction.NOT_DEFINED), launcher("second", ShellAction.NOT_DEFINED));

                Assert.IsType<SplashPanel>(shell.Controls[0]);
                Panel background = Ui.field<Panel>(shell, "backgroundPanel");
                Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), background.BackColor.ToArgb());
                List<PictureBox> shown = launchers(shell);
                Assert.Equal(new[] { "first", "second" }, shown.Select(l => ((AppLauncherConfig)l.Tag).appName));
                // The 64 by 64 file is shown at 100 by 100.
                Assert.Equal(new Size(100, 100), shown[0].Image.Size);
                // Same top and the second launcher to the right of the first means both sit in one
                // row.
                Assert.Equal(shown[0].Top, shown[1].Top);
                Assert.True(shown[1].Left > shown[0].Right);
                Assert.Equal(Color.Orange.ToArgb(), ((Bitmap)shown[0].Image).GetPixel(50, 50).ToArgb());
            });
        }

        [Fact]
        public void aClickOnALauncherRunsItsAction()
        {
            Ui.run(() =>
            {
                ShellForm shell = start(launcher("run", ShellAction.EXECUTE_PROCESS, "/usr/bin/touch", "launched"),
                    launcher("menu", ShellAction.OPEN_SHELL_MENU), launcher("edit", ShellAction.EDIT_LAUNCHER), launcher("none", ShellAction.NOT_DEFINED));
                List<PictureBox> shown = launchers(shell);

                click(shown[0]);
                // The process runs on its own, so the test pumps until touch has created the file
                // in the test folder.
                Assert.True(Ui.pumpUntil(() => File.Exists("launched")));

                int controlCount = shell.Controls.Count;
                // A launcher with no defined action adds no control.
                click(shown[3]);
                Assert.Equal(controlCount, shell.Controls.Count);

                click(shown[1]);
                Assert.NotNull(onTop<ShellMenuPanel>(shell));

                click(shown[2]);
                LauncherSettingsPanel settings = onTop<LauncherSettingsPanel>(shell);
                Assert.Equal("edit", settingBoxes(settings)[0].Text);
            });
        }

        [Fact]
        public void aLauncherOfAProgramThatDoesNotExistShowsTheMessage()
        {
            Ui.run(() =>
            {
                ShellForm shell = start(launcher("broken", ShellAction.EXECUTE_PROCESS, "/no/such/program"));
                string caption = null;
                // The error message is modal, so click does not return while it is open. This
                // timer ticks inside the message's own loop, records its caption and closes it.
                Timer closeMessage = new Timer { Interval = 200 };
                closeMessage.Tick += (sender, e) =>
                {
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != shell);
                    if (message != null)
                    {
                        caption = message.Text;
                        message.Close();
                    }
                };
                closeMessage.Start();

                click(launchers(shell)[0]);
                closeMessage.Stop();

                Assert.Equal("Menu Launcher Error", caption);
            });
        }
        [Fact]
        public void aMenuItemRunsItsActionAndAClickOffTheMenuClosesIt()
        {
            Ui.run(() =>
            {
                AppLauncherConfig menuLauncher = launcher("menu", ShellAction.OPEN_SHELL_MENU);
                menuLauncher.menuPanelActionConfig = menu(item(ShellAction.EXECUTE_PROCESS, "/usr/bin/touch", "fromMenu"), item(ShellAction.NOT_DEFINED), item(ShellAction.EDIT_LAUNCHER));
                ShellForm shell = start(menuLauncher);
                PictureBox shown = launchers(shell)[0];

                click(shown);
                ShellMenuPanel menuPanel = onTop<ShellMenuPanel>(shell);
                Assert.Equal(3, menuItems(menuPanel).Count);
                // The menu opens at the point of the click, in shell coordinates.
                Assert.Equal(shell.PointToClient(shown.PointToScreen(new Point(10, 10))), menuItems(menuPanel)[0].Parent.Location);
                Ui.raise(menuItems(menuPanel)[0], "Click", EventArgs.Empty);
                Assert.True(Ui.pumpUntil(() => File.Exists("fromMenu")));
                Assert.True(menuPanel.IsDisposed);
                Assert.DoesNotContain(menuPanel, shell.Controls.Cast<Control>());

                click(shown);
                menuPanel = onTop<ShellMenuPanel>(shell);
                // Item 1 has no defined action, yet clicking it still closes the menu.
                Ui.raise(menuItems(menuPanel)[1], "Click", EventArgs.Empty);
                Assert.True(menuPanel.IsDisposed);

                click(shown);
                menuPanel = onTop<ShellMenuPanel>(shell);
                // A click on the menu panel away from its items at (900, 700) closes the menu.
                Ui.raise(menuPanel, "MouseClick", Ui.mouse(new Point(900, 700)));
                Assert.True(menuPanel.IsDisposed);

                click(shown);
                // The edit item opens the settings of the launcher the menu was opened from.
                Ui.raise(menuItems(onTop<ShellMenuPanel>(shell))[2], "Click", EventArgs.Empty);
                Assert.Equal("menu", settingBoxes(onTop<LauncherSettingsPanel>(shell))[0].Text);
            });
        }

        [Fact]
        public void aMenuTallerThanTheScreenScrollsWithItsButtons()
        {
            Ui.run(() =>
            {
                AppLauncherConfig menuLauncher = launcher("menu", ShellAction.OPEN_SHELL_MENU);
                // Twenty items make the menu taller than the working area.
                menuLauncher.menuPanelActionConfig = menu(Enumerable.Range(0, 20).Select(i => item(ShellAction.NOT_DEFINED)).ToArray());
                ShellForm shell = start(menuLauncher);

                click(launchers(shell)[0]);
                ShellMenuPanel menuPanel = onTop<ShellMenuPanel>(shell);
                Control table = menuItems(menuPanel)[0].Parent;
                Assert.Equal(0, table.Top);
                ShellMenuPanelScrollBar scrollBar = menuPanel.Controls.OfType<ShellMenuPanelScrollBar>().Single();
                Ui.raise(scrollBar.menuScrollBarDownPictureBox, "Click", EventArgs.Empty);
                Assert.Equal(-50, table.Top);
                // After these 21 down clicks in all, the bottom of the menu stays at the bottom of
                // the working area instead of moving further. One up click then lowers it by 50
                // again.
                for (int i = 0; i < 20; i++)
                {
                    Ui.raise(scrollBar.menuScrollBarDownPictureBox, "Click", EventArgs.Empty);
                }
                Assert.Equal(Screen.PrimaryScreen.WorkingArea.Height, table.Bottom);
                Ui.raise(scrollBar.menuScrollBarUpPictureBox, "Click", EventArgs.Empty);
                Assert.Equal(Screen.PrimaryScreen.WorkingArea.Height + 50, table.Bottom);
            });
        }

        [Fact]
        public void pressAndHoldOpensTheOnAppMenuOnALauncherAndTheOffAppMenuOnTheDesktop()
        {
            Ui.run(() =>
            {
                ShellForm shell = start(launcher("held", ShellAction.EXECUTE_PROCESS, "/usr/bin/touch", "clicked"));

                // Holding opens the on-app menu and does not run the launcher's own action.
                hold(launchers(shell)[0], new Point(10, 10));
                ShellMenuPanel menuPanel = onTop<ShellMenuPanel>(shell);
                Assert.Single(menuItems(menuPanel));
                Assert.False(File.Exists("clicked"));
                Ui.raise(menuPanel, "MouseClick", Ui.mouse(new Point(900, 700)));

                Rectangle screen = Screen.PrimaryScreen.WorkingArea;
                // A hold near the bottom-right corner opens the off-app menu moved inside the
                // working area, flush with its right and bottom edges.
                hold(Ui.field<Panel>(shell, "backgroundPanel"), new Point(screen.Width - 5, screen.Height - 5));
                menuPanel = onTop<ShellMenuPanel>(shell);
                Assert.Equal(2, menuItems(menuPanel).Count);
                Assert.Equal(new Point(screen.Width - menuPanel.getMenuWidth(), screen.Height - menuPanel.getMenuHeight()), menuItems(menuPanel)[0].Parent.Location);
                Ui.raise(menuItems(menuPanel)[0], "Click", EventArgs.Empty);
                Assert.True(Ui.pumpUntil(() => File.Exists("offApp")));
            });
        }

        [Fact]
        public void aDraggedLauncherTakesThePlaceItIsDroppedOnOrIsDeletedOnTheTrashBanner()
        {
            Ui.run(() =>
            {
                ShellForm shell = start(launcher("a", ShellAction.NOT_DEFINED), launcher("b", ShellAction.NOT_DEFINED), launcher("c", ShellAction.NOT_DEFINED));

                List<PictureBox> shown = launchers(shell);
                // Dropping c on a puts c first and shifts the rest, both in the saved file and on
                // screen. The moving cover panel is removed afterwards.
                drag(shown[2], shown[0].PointToScreen(new Point(50, 50)));
                Assert.Equal(new[] { "c", "a", "b" }, savedNames());
                Assert.Equal(new[] { "c", "a", "b" }, launchers(shell).Select(l => ((AppLauncherConfig)l.Tag).appName));
                Assert.DoesNotContain(shell.Controls.Cast<Control>(), c => c is MovingAppCoverPanel);

                // A drop at (600, 400) leaves the order as it was.
                drag(launchers(shell)[0], new Point(600, 400));
                Assert.Equal(new[] { "c", "a", "b" }, savedNames());

                // A drop 10 pixels above the bottom of the working area, on the trash banner,
                // deletes the launcher from the file and the screen.
                drag(launchers(shell)[1], new Point(600, Screen.PrimaryScreen.WorkingArea.Height - 10));
                Assert.Equal(new[] { "c", "b" }, savedNames());
                Assert.Equal(2, launchers(shell).Count);
            });
        }

        [Fact]
        public void launcherSettingsSubmitSavesTheEditedOrNewLauncherAndCancelChangesNothing()
        {
            Ui.run(() =>
            {
                ShellForm shell = start(launcher("old", ShellAction.NOT_DEFINED));

                hold(launchers(shell)[0], new Point(10, 10));
                Ui.raise(menuItems(onTop<ShellMenuPanel>(shell))[0], "Click", EventArgs.Empty);
                LauncherSettingsPanel settings = onTop<LauncherSettingsPanel>(shell);
                settingBoxes(settings)[0].Text = "cancelled";
                // Cancel disposes the panel and changes neither the file nor the launcher's Tag.
                Ui.raise(settings.Controls.OfType<SubmitCancelBannerPanel>().Single().Controls[0], "Click", EventArgs.Empty);
                Assert.True(settings.IsDisposed);
                Assert.Equal(new[] { "old" }, savedNames());
                Assert.Equal("old", ((AppLauncherConfig)launchers(shell)[0].Tag).appName);

                hold(launchers(shell)[0], new Point(10, 10));
                Ui.raise(menuItems(onTop<ShellMenuPanel>(shell))[0], "Click", EventArgs.Empty);
                settings = onTop<LauncherSettingsPanel>(shell);
                settingBoxes(settings)[0].Text = "renamed";
                // Giving an executable path makes the saved click action EXECUTE_PROCESS.
                settingBoxes(settings)[3].Text = "/usr/bin/touch";
                Ui.raise(settings.Controls.OfType<SubmitCancelBannerPanel>().Single().Controls[1], "Click", EventArgs.Empty);
                AppLauncherConfig saved = ConfigurationFileUtils.deserializeCarShellConfig().appLauncherConfigs.Single();
                Assert.Equal("renamed", saved.appName);
                Assert.Equal("/usr/bin/touch", saved.executeProcessActionConfig.appExecPath);
                Assert.Equal(ShellAction.EXECUTE_PROCESS, saved.launcherClickAction);
                Assert.Equal("renamed", ((AppLauncherConfig)launchers(shell)[0].Tag).appName);

                hold(Ui.field<Panel>(shell, "backgroundPanel"), new Point(600, 400));
                // Item 1 of the off-app menu opens empty settings for a new launcher. Saving it
                // appends the launcher with NOT_DEFINED as its action, since no path was given.
                Ui.raise(menuItems(onTop<ShellMenuPanel>(shell))[1], "Click", EventArgs.Empty);
                settings = onTop<LauncherSettingsPanel>(shell);
                Assert.Equal("", settingBoxes(settings)[0].Text);
                settingBoxes(settings)[0].Text = "added";
                Ui.raise(settings.Controls.OfType<SubmitCancelBannerPanel>().Single().Controls[1], "Click", EventArgs.Empty);
                Assert.Equal(new[] { "renamed", "added" }, savedNames());
                Assert.Equal(ShellAction.NOT_DEFINED, ConfigurationFileUtils.deserializeCarShellConfig().appLauncherConfigs[1].launcherClickAction);
                Assert.Equal(2, launchers(shell).Count);
            });
        }
    }
}
