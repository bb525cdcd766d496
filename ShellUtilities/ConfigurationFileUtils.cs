using ShellCommon;
using System.Xml.Serialization;
using System.IO;
using ShellUtilities;

namespace ShellUtilities
{
    /// <summary>
    /// Each config has its own fixed file. A read where the file is missing writes a default and
    /// returns it. A write replaces the whole file.
    /// </summary>
    public class ConfigurationFileUtils
    {
        /// <summary>
        /// The config folder must already exist, since FileStream creates the file but not its
        /// folder (DirectoryNotFoundException).
        /// </summary>
        public static ShellConfig deserializeCarShellConfig()
        {
            // Writing the default means the next read finds the file and does not build another
            // default.
            if (!File.Exists(ShellConstants.SHELL_CONFIG_FILE_PATH))
            {
                using (FileStream fStream = new FileStream(ShellConstants.SHELL_CONFIG_FILE_PATH, FileMode.Create))
                {
                    var serializer = new XmlSerializer(typeof(ShellConfig));
                    ShellConfig defaultConfig = new ShellConfig();
                    serializer.Serialize(fStream, defaultConfig);
                    return defaultConfig;
                }
            }
            else
            {
                // No fallback here: malformed XML makes Deserialize throw
                // InvalidOperationException, and the file is left as it is.
                using (FileStream fStream = new FileStream(ShellConstants.SHELL_CONFIG_FILE_PATH, FileMode.Open))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(ShellConfig));
                    ShellConfig config = (ShellConfig) deserializer.Deserialize(fStream);
                    return config;
                }
            }
        }

        /// <summary>
        /// Always returns true when it returns. An IO or serialization error comes back as an
        /// exception, never as false.
        /// </summary>
        public static bool serializeCarShellConfig(ShellConfig config)
        {
            // FileMode.Create truncates an existing file, so nothing of the old content is kept.
            using (FileStream fStream = new FileStream(ShellConstants.SHELL_CONFIG_FILE_PATH, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(ShellConfig));
                serializer.Serialize(fStream, config);
                return true;
            }
        }

        /// <summary>
        /// Same rules as the shell config: a missing file is written with defaults, and a malformed
        /// file throws.
        /// </summary>
        public static ShellAppearanceToolConfig deserializeShellAppearanceToolConfig()
        {
            if (!File.Exists(ShellConstants.SHELL_APPEARANCE_TOOL_CONFIG_FILE_PATH))
            {
                using (FileStream fStream = new FileStream(ShellConstants.SHELL_APPEARANCE_TOOL_CONFIG_FILE_PATH, FileMode.Create))
                {
                    var serializer = new XmlSerializer(typeof(ShellAppearanceToolConfig));
                    ShellAppearanceToolConfig defaultConfig = new ShellAppearanceToolConfig();
                    serializer.Serialize(fStream, defaultConfig);
                    return defaultConfig;
                }
            }
            else
            {
                using (FileStream fStream = new FileStream(ShellConstants.SHELL_APPEARANCE_TOOL_CONFIG_FILE_PATH, FileMode.Open))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(ShellAppearanceToolConfig));
                    ShellAppearanceToolConfig config = (ShellAppearanceToolConfig)deserializer.Deserialize(fStream);
                    return config;
                }
            }
        }

        /// <summary>
        /// Replaces the whole file; true is the only return value, and errors are thrown.
        /// </summary>
        public static bool serializeShellAppearanceToolConfig(ShellAppearanceToolConfig config)
        {
            using (FileStream fStream = new FileStream(ShellConstants.SHELL_APPEARANCE_TOOL_CONFIG_FILE_PATH, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(ShellAppearanceToolConfig));
                serializer.Serialize(fStream, config);
                return true;
            }
        }

        /// <summary>
        /// Same rules as the shell config: a missing file is written with defaults, and a malformed
        /// file throws.
        /// </summary>
        public static BackgroundSelectToolConfig deserializeBackgroundSelectToolConfig()
        {
            if (!File.Exists(ShellConstants.BACKGROUND_SELECT_TOOL_CONFIG_FILE_PATH))
            {
                using (FileStream fStream = new FileStream(ShellConstants.BACKGROUND_SELECT_TOOL_CONFIG_FILE_PATH, FileMode.Create))
                {
                    var serializer = new XmlSerializer(typeof(BackgroundSelectToolConfig));
                    BackgroundSelectToolConfig defaultConfig = new BackgroundSelectToolConfig();
                    serializer.Serialize(fStream, defaultConfig);
                    return defaultConfig;
                }
            }
            else
            {
                using (FileStream fStream = new FileStream(ShellConstants.BACKGROUND_SELECT_TOOL_CONFIG_FILE_PATH, FileMode.Open))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(BackgroundSelectToolConfig));
                    BackgroundSelectToolConfig config = (BackgroundSelectToolConfig)deserializer.Deserialize(fStream);
                    return config;
                }
            }
        }

        /// <summary>
        /// Replaces the whole file; true is the only return value, and errors are thrown.
        /// </summary>
        public static bool serializeBackgroundSelectToolConfig(BackgroundSelectToolConfig config)
        {
            using (FileStream fStream = new FileStream(ShellConstants.BACKGROUND_SELECT_TOOL_CONFIG_FILE_PATH, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(BackgroundSelectToolConfig));
                serializer.Serialize(fStream, config);
                return true;
            }
        }

        /// <summary>
        /// Same rules as the shell config: a missing file is written with defaults, and a malformed
        /// file throws.
        /// </summary>
        public static AppLauncherToolConfig deserializeAppLauncherToolConfig()
        {
            if (!File.Exists(ShellConstants.APP_LAUNCHER_TOOL_CONFIG_FILE_PATH))
            {
                using (FileStream fStream = new FileStream(ShellConstants.APP_LAUNCHER_TOOL_CONFIG_FILE_PATH, FileMode.Create))
                {
                    var serializer = new XmlSerializer(typeof(AppLauncherToolConfig));
                    AppLauncherToolConfig defaultConfig = new AppLauncherToolConfig();
                    serializer.Serialize(fStream, defaultConfig);
                    return defaultConfig;
                }
            }
            else
            {
                using (FileStream fStream = new FileStream(ShellConstants.APP_LAUNCHER_TOOL_CONFIG_FILE_PATH, FileMode.Open))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(AppLauncherToolConfig));
                    AppLauncherToolConfig config = (AppLauncherToolConfig)deserializer.Deserialize(fStream);
                    return config;
                }
            }
        }

        /// <summary>
        /// Replaces the whole file; true is the only return value, and errors are thrown.
        /// </summary>
        public static bool serializeAppLauncherToolConfig(AppLauncherToolConfig config)
        {
            using (FileStream fStream = new FileStream(ShellConstants.APP_LAUNCHER_TOOL_CONFIG_FILE_PATH, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(AppLauncherToolConfig));
                serializer.Serialize(fStream, config);
                return true;
            }
        }
    }
}
