/*
 * Holds compile-time constants: file paths built by concatenation from one install folder, a local
 * named-pipe address, and version and disclaimer text.
 */
namespace ShellCommon
{
    public class ShellConstants
    {
        /// <summary>
        /// Every path below starts with this value, so changing it moves all of them together.
        /// Because these are const, referencing assemblies must be rebuilt to pick up a change.
        /// </summary>
        public const string SHELL_INSTALL_PATH = "C:\\BelviRo\\";

        public const string SHELL_EXEC_PATH = ShellConstants.SHELL_INSTALL_PATH + "BelviRo.exe";

        /// <summary>
        /// The folder constants end in a backslash because file names are appended by plain
        /// concatenation.
        /// </summary>
        public const string SHELL_CONFIG_FOLDER_PATH = ShellConstants.SHELL_INSTALL_PATH + "config\\";

        public const string SHELL_BACKGROUNDS_FOLDER_PATH = ShellConstants.SHELL_INSTALL_PATH + "backgrounds\\";

        public const string SHELL_THEMES_FOLDER_PATH = ShellConstants.SHELL_INSTALL_PATH + "themes\\";

        /// <summary>
        /// The net.pipe scheme is WCF's named-pipe transport, which serves the local machine only.
        /// </summary>
        public const string SHELL_NET_PIPE_URL = "net.pipe://localhost/ShellPipe";

        public const string SHELL_VERSION = "BelviRo Beta Evaluation 0.99.95";

        public const string SHELL_DISCLAIMER = "This beta release is for personal/evaluation use only and may not be used for commercial purposes. Please review the accompanying license agreement for more details.";

        public const string SHELL_CONFIG_FILE_PATH = ShellConstants.SHELL_CONFIG_FOLDER_PATH + "BelviRo.config.xml";

        public const string SHELL_APPEARANCE_TOOL_CONFIG_FILE_PATH = ShellConstants.SHELL_CONFIG_FOLDER_PATH + "ShellAppearanceTool.config.xml";
        
        public const string BACKGROUND_SELECT_TOOL_CONFIG_FILE_PATH = ShellConstants.SHELL_CONFIG_FOLDER_PATH + "BackgroundSelectTool.config.xml";

        public const string APP_LAUNCHER_TOOL_CONFIG_FILE_PATH = ShellConstants.SHELL_CONFIG_FOLDER_PATH + "AppLauncherTool.config.xml";
    }
}
