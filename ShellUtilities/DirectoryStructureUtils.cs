using System.IO;
using ShellCommon;

namespace ShellUtilities
{
    public class DirectoryStructureUtils
    {
        /// <summary>
        /// Must run before any config file is read or written. CreateDirectory also creates any
        /// missing parent folders.
        /// </summary>
        public static void validateDirectories()
        {
            if (!Directory.Exists(ShellConstants.SHELL_CONFIG_FOLDER_PATH))
                Directory.CreateDirectory(ShellConstants.SHELL_CONFIG_FOLDER_PATH);
            if (!Directory.Exists(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH))
                Directory.CreateDirectory(ShellConstants.SHELL_BACKGROUNDS_FOLDER_PATH);
            if (!Directory.Exists(ShellConstants.SHELL_THEMES_FOLDER_PATH))
                Directory.CreateDirectory(ShellConstants.SHELL_THEMES_FOLDER_PATH);
        }
    }
}
