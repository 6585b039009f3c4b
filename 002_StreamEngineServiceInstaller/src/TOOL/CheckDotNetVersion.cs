/*
 * Reports whether .NET Framework 4.5 or later is present by reading the Release value under HKLM's
 * NDP v4 Full key; a missing key or a missing value counts as not installed.
 */
using Microsoft.Win32;

namespace StreamEngineService_Installer.TOOL
{
    //https://docs.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed
    public static class CheckDotNetVersion
    {
        public static bool IsDotNet45()
        {
            return IsDotNet45ByReleaseKey();
        }

        private static bool IsDotNet45ByReleaseKey()
        {
            string subkey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subkey))
            {
                if (key != null && key.GetValue("Release") != null)
                {
                    // Release numbers only rise with later 4.x updates, so this lower bound also
                    // accepts every newer version.
                    if ((int) key.GetValue("Release") >= 378389) //"Version":".NET Framework 4.5"
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
        }
    }
}
