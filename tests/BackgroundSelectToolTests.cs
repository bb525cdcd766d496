using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using ShellCommon;
using ShellCommonUI;
using ShellUtilities;
using Xunit;
using Tool = BackgroundSelectTool.BackgroundSelectTool;

namespace BelviRo.Tests
{
    /// <summary>
    /// These tests use the real folders and config files of ShellConstants, and prepare overwrites
    /// them.
    /// </summary>
    public class BackgroundSelectToolTests
    {
        /// <summary>A shell whose refresh fails, so that the tool's call over the pipe returns a fault.</summary>
        class FailingShellPipe : IShellPipe
        {
            /// <summary>
            /// An exception thrown here is sent back to the client as a fault.
            /// </summary>
            public void refreshShell()
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>A tool config of two colours, and a backgrounds folder of two images and a file that is not one.</summary>
        static void prepare()
        {
            DirectoryStructureUtils.validateDirectories();
            BackgroundSelectToolConfig config = new BackgroundSelectToolConfig();
            config.solidBackgroundColorChoices.Add(new RGBConfig(200, 0, 0));
            config.solidBackgroundColorChoices.Add(new RGBConfig(0, 0, 200));
            ConfigurationFileUtils.serializeBackgroundSelectToolConfig(config);
            Ui.image(Path.Combine(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH, "green.png"), Color.Lime, 320, 200);
            Ui.image(Path.Combine(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH, "white.png"), Color.White, 320, 200);
            // The text file checks that only images become previews, so startTool waits for
            // exactly two.
            File.WriteAllText(Path.Combine(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH, "notes.txt"), "not an image");
        }

        static Tool startTool()
        {
            Tool tool = new Tool();
            tool.Show();
            // Previews are added while the images load, so the test waits for both to appear.
            Assert.True(Ui.pumpUntil(() => previews(tool).Count == 2));
            return tool;
        }

        /// <summary>Starts the shell, built beside the tests, as a program of its own.</summary>
        static Process startShell()
        {
            // Runs under mono in its own process, so the pipe call crosses processes as it does
            // for the real shell.
            return Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelviRo.exe") + "\"") { UseShellExecute = false });
        }

        static List<PictureBox> previews(Tool tool)
        {
            return Ui.field<FlowLayoutPanel>(tool, "imageSelectPanel").Controls.Cast<PictureBox>().ToList();
        }

        static List<ColorSelectionPictureBox> colors(Tool tool)
        {
            return tool.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<ColorSelectionPictureBox>()).ToList();
        }

        static Color screenPixel()
        {
            using (Bitmap screen = ImageUtils.screenCapture())
            {
                // Checks the background at a single pixel, so the primary screen must be larger
                // than 1000x600.
                return screen.GetPixel(1000, 600);
            }
        }

        [Fact]
        public void startShowsTheBannerTheColorsOfTheConfigAndTheImagesOfTheBackgroundsFolder()
        {
            Ui.run(() =>
            {
                prepare();
                Tool tool = startTool();

                Assert.Single(tool.Controls.OfType<CancelBannerPanel>());
                // The centre pixel is read because it lies in the fill colour, not the border.
                Assert.Equal(new[] { Color.FromArgb(200, 0, 0).ToArgb(), Color.FromArgb(0, 0, 200).ToArgb() },
                    colors(tool).Select(c => ((Bitmap)c.Image).GetPixel(c.Width / 2, c.Height / 2).ToArgb()));
                // Sorted, because the order of the previews is not asserted.
                Assert.Equal(new[] { "green.png", "white.png" }, previews(tool).Select(p => Path.GetFileName((string)p.Tag)).OrderBy(n => n));
            });
        }

        [Fact]
        public void imagesLoadedBeforeTheToolIsShownAreAdded()
        {
            Ui.run(() =>
            {
                prepare();
                Tool tool = new Tool();
                // The wait lets the images finish loading before the window exists, and they must
                // still be added.
                Thread.Sleep(1000);
                tool.Show();

                Assert.True(Ui.pumpUntil(() => previews(tool).Count == 2));
            });
        }

        [Fact]
        public void closingTheToolWhileImagesLoadStopsTheLoader()
        {
            Ui.run(() =>
            {
                prepare();
                for (int index = 0; index < 6; index++)
                {
                    // Six large images keep the loader busy, so Close happens while it still runs.
                    Ui.image(Path.Combine(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH, "big" + index + ".png"), Color.Gray, 3000, 2000);
                }
                Tool tool = new Tool();
                tool.Show();
                Assert.True(Ui.pumpUntil(() => previews(tool).Count > 0));
                Thread loader = Ui.field<Thread>(tool, "loadBackgroundsThread");

                tool.Close();

                Assert.True(tool.IsDisposed);
                // The loader must have ended by the time Close returns, not at some later point.
                Assert.False(loader.IsAlive);
            });
        }

        [Fact]
        public void cancelClosesTheToolWithNothingSaved()
        {
            Ui.run(() =>
            {
                prepare();
                Tool tool = startTool();

                Ui.raise(tool.Controls.OfType<CancelBannerPanel>().Single().Controls[0], "Click", EventArgs.Empty);

                Assert.True(Ui.pumpUntil(() => tool.IsDisposed));
                Assert.False(File.Exists(ShellConstants.SHELL_CONFIG_FILE_PATH));
            });
        }

        [Fact]
        public void aPickedColorOrImageIsSavedAndShownByTheRunningShellThroughThePipe()
        {
            Ui.run(() =>
            {
                prepare();
                ShellConfig shellConfig = new ShellConfig();
                shellConfig.backgroundConfig.rgbConfig = new RGBConfig(10, 20, 30);
                ConfigurationFileUtils.serializeCarShellConfig(shellConfig);
                Process shell = startShell();
                try
                {
                    // Allows 20 s for the shell to start and paint the configured colour.
                    Assert.True(Ui.pumpUntil(() => screenPixel() == Color.FromArgb(10, 20, 30), 20000));

                    Tool tool = startTool();
                    // Index 1 is the second config colour, (0,0,200).
                    Ui.raise(colors(tool)[1], "Click", EventArgs.Empty);
                    // The wait panel must cover the tool while the refresh over the pipe runs.
                    Assert.IsType<WaitPanel>(tool.Controls[0]);
                    Assert.True(Ui.pumpUntil(() => tool.IsDisposed));
                    BackgroundConfig saved = ConfigurationFileUtils.deserializeCarShellConfig().backgroundConfig;
                    Assert.False(saved.isImage);
                    Assert.Equal(200, saved.rgbConfig.blue);
                    Assert.True(Ui.pumpUntil(() => screenPixel() == Color.FromArgb(0, 0, 200)));

                    tool = startTool();
                    PictureBox green = previews(tool).Single(p => ((string)p.Tag).EndsWith("green.png"));
                    Ui.raise(green, "Click", EventArgs.Empty);
                    Assert.True(Ui.pumpUntil(() => tool.IsDisposed));
                    saved = ConfigurationFileUtils.deserializeCarShellConfig().backgroundConfig;
                    Assert.True(saved.isImage);
                    Assert.Equal(green.Tag, saved.backgroundImagePath);
                    // green.png is filled with Color.Lime, which is (0,255,0).
                    Assert.True(Ui.pumpUntil(() => screenPixel() == Color.FromArgb(0, 255, 0)));
                }
                finally
                {
                    shell.Kill();
                }
            });
        }

        [Fact]
        public void aRefreshThatFailsIsShownAndTheToolCloses()
        {
            Ui.run(() =>
            {
                prepare();
                Action<Action> pickAndCloseTheMessage = whileRefreshing =>
                {
                    Tool tool = startTool();
                    Ui.raise(colors(tool)[0], "Click", EventArgs.Empty);
                    whileRefreshing();
                    Form message = null;
                    Assert.True(Ui.pumpUntil(() => (message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Shell Error")) != null));
                    // Uses Invoke so Close runs on the thread that owns the message form.
                    message.Invoke(new Action(message.Close));
                    Assert.True(Ui.pumpUntil(() => tool.IsDisposed));
                };

                // A shell whose refresh throws answers with a fault
                ServiceHost failingShell = new ServiceHost(typeof(FailingShellPipe), new Uri("net.pipe://localhost/"));
                failingShell.AddServiceEndpoint(typeof(IShellPipe), new NetNamedPipeBinding { TransferMode = TransferMode.Streamed }, "ShellPipe");
                failingShell.Open();
                try
                {
                    pickAndCloseTheMessage(() => { });
                }
                finally
                {
                    failingShell.Close();
                }

                // A shell that is killed while it is asked breaks the connection; it shows the colour the first pick saved
                Process shell = startShell();
                try
                {
                    // The first pick saved config colour 0, (200,0,0), so the newly started shell
                    // shows it.
                    Assert.True(Ui.pumpUntil(() => screenPixel() == Color.FromArgb(200, 0, 0), 20000));
                    // SIGSTOP freezes the shell, so the call hangs until the kill 2 s later breaks
                    // the connection mid-call.
                    Process.Start("kill", "-STOP " + shell.Id).WaitForExit();
                    pickAndCloseTheMessage(() =>
                    {
                        Ui.pump(2000);
                        shell.Kill();
                    });
                }
                finally
                {
                    // Kill throws on a process that has already exited, which is why this check
                    // comes first.
                    if (!shell.HasExited)
                    {
                        shell.Kill();
                    }
                }
            });
        }
    }
}
