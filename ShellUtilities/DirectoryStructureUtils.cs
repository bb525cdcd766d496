using System.IO;
using ShellCommon;

namespace ShellUtilities
{
    public class DirectoryStructureUtils
    {
        public static void validateDirectories()
        {
            if (!Directory.Exists(@"C:\BelviRo\config\"))
                Directory.CreateDirectory(@"C:\BelviRo\config\");
            if (!Directory.Exists(@"C:\BelviRo\backgrounds\"))
                Directory.CreateDirectory(@"C:\BelviRo\backgrounds\");
            if (!Directory.Exists(@"C:\BelviRo\themes\"))
                Directory.CreateDirectory(@"C:\BelviRo\themes\");
        }
    }
}
