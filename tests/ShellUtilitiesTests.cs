using System.IO;
using ShellCommon;
using ShellUtilities;
using Xunit;

namespace BelviRo.Tests
{
    public class ShellUtilitiesTests
    {
        [Fact]
        public void shellConfigIsWrittenWithDefaultsWhenMissingAndReadBack()
        {
            Ui.run(() =>
            {
                ShellConfig config = ConfigurationFileUtils.deserializeCarShellConfig();
                Assert.True(File.Exists(ShellConstants.SHELL_CONFIG_FILE_PATH));
                Assert.Equal(250, config.appSelectHoldTimeMs);
            });
        }
    }
}
