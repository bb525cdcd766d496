using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using ShellCommon;
using ShellUtilities;
using Xunit;

namespace BelviRo.Tests
{
    public class ShellUtilitiesTests
    {
        [Fact]
        public void eachConfigFileIsWrittenWithDefaultsWhenMissingAndReadBackOnceWritten()
        {
            Ui.run(() =>
            {
                // Each config is read before any write, so these values are the defaults. Reading
                // also writes each file, as the next assert checks.
                Assert.Equal(250, ConfigurationFileUtils.deserializeCarShellConfig().appSelectHoldTimeMs);
                Assert.Equal(500, ConfigurationFileUtils.deserializeShellAppearanceToolConfig().appImagePixelSizeMaxValue);
                Assert.Equal(7, ConfigurationFileUtils.deserializeBackgroundSelectToolConfig().bannerScreenHeightRelation);
                Assert.Equal(100, ConfigurationFileUtils.deserializeAppLauncherToolConfig().defaultAppImagePixelSize);
                Assert.True(File.Exists(ShellConstants.SHELL_CONFIG_FILE_PATH) && File.Exists(ShellConstants.SHELL_APPEARANCE_TOOL_CONFIG_FILE_PATH)
                    && File.Exists(ShellConstants.BACKGROUND_SELECT_TOOL_CONFIG_FILE_PATH) && File.Exists(ShellConstants.APP_LAUNCHER_TOOL_CONFIG_FILE_PATH));

                // One changed field per config shows that a written file is read back instead of
                // the defaults.
                ConfigurationFileUtils.serializeCarShellConfig(new ShellConfig { shellMenuWidth = 321 });
                ConfigurationFileUtils.serializeShellAppearanceToolConfig(new ShellAppearanceToolConfig { formOpacity = 0.5 });
                ConfigurationFileUtils.serializeBackgroundSelectToolConfig(new BackgroundSelectToolConfig { bannerImagePath = "banner.png" });
                ConfigurationFileUtils.serializeAppLauncherToolConfig(new AppLauncherToolConfig { appDescriptionFontEmSize = 20f });
                Assert.Equal(321, ConfigurationFileUtils.deserializeCarShellConfig().shellMenuWidth);
                Assert.Equal(0.5, ConfigurationFileUtils.deserializeShellAppearanceToolConfig().formOpacity);
                Assert.Equal("banner.png", ConfigurationFileUtils.deserializeBackgroundSelectToolConfig().bannerImagePath);
                Assert.Equal(20f, ConfigurationFileUtils.deserializeAppLauncherToolConfig().appDescriptionFontEmSize);
            });
        }

        [Fact]
        public void validateDirectoriesCreatesTheConfigBackgroundsAndThemesFolders()
        {
            Ui.run(() =>
            {
                DirectoryStructureUtils.validateDirectories();
                Assert.True(Directory.Exists(ShellConstants.SHELL_CONFIG_FOLDER_PATH) && Directory.Exists(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH)
                    && Directory.Exists(ShellConstants.SHELL_THEMES_FOLDER_PATH));
            });
        }

        [Fact]
        public void imagesAreScaledInTheirRatioStretchedFilledAndLoadedWithThePlaceholderForABadPath()
        {
            Ui.run(() =>
            {
                Image wide = new Bitmap(200, 100);
                // Scaling keeps the 2:1 ratio, so 200 by 100 into 50 by 50 gives 50 by 25.
                // Stretching takes both sizes as given.
                Assert.Equal(new Size(50, 25), ImageUtils.scaleImage(wide, 50, 50).Size);
                Assert.Equal(new Size(30, 70), ImageUtils.stretchImage(wide, 30, 70).Size);

                Bitmap filled = (Bitmap)ImageUtils.renderTransparentImage(10, 10, 128, new RGBConfig(255, 0, 0));
                // The image is filled with the given colour at alpha 128.
                Assert.Equal(Color.FromArgb(128, 255, 0, 0), filled.GetPixel(5, 5));

                Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)ImageUtils.loadImageFromFile(Ui.image("lime.png", Color.Lime))).GetPixel(1, 1).ToArgb());
                // A path that does not load gives a 400 by 400 placeholder. With true it gives
                // null.
                Assert.Equal(new Size(400, 400), ImageUtils.loadImageFromFile("missing.png").Size);
                Assert.Null(ImageUtils.loadImageFromFile("missing.png", true));
            });
        }

        [Fact]
        public void screenCaptureTakesTheScreenAndTheShadedOneDarkensIt()
        {
            Ui.run(() =>
            {
                Form form = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(0, 0, 200, 200), BackColor = Color.White };
                form.Show();
                // Gives the white form time to be painted before the screen is captured.
                Ui.pump(300);

                Bitmap capture = ImageUtils.screenCapture();
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, capture.Size);
                Assert.Equal(Color.White.ToArgb(), capture.GetPixel(100, 100).ToArgb());
                // Pure white under shade 128 reads back with a red of 127.
                Assert.Equal(127, ImageUtils.screenCaptureShaded(128).GetPixel(100, 100).R);
            });
        }

        [Fact]
        public void setShellPathWritesTheWinLogonShellValue()
        {
            const string winLogon = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\WinLogon";
            // The key is created first so setShellPath has a WinLogon key to write into.
            Registry.LocalMachine.CreateSubKey(winLogon).Close();

            new ShellRegistryEditor().setShellPath(ShellConstants.SHELL_EXEC_PATH);

            Assert.Equal(ShellConstants.SHELL_EXEC_PATH, Registry.LocalMachine.OpenSubKey(winLogon).GetValue("Shell"));
        }
    }
}
