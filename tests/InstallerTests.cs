/*
 * Tests installer helpers against the registry, named memory maps and processes as Mono provides
 * them. The helpers covered are registry backup and restore, the shared state and progress maps,
 * the .NET release check, the install flag, version comparison and killing processes. Tests that
 * write the registry or start processes undo their changes in a finally block, so a rerun starts
 * clean.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using Microsoft.Win32;
using StreamEngineService_Installer;
using StreamEngineService_Installer.TOOL;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The installer's parts that load without WPF or Burn, on Mono's registry.
    /// </summary>
    public class InstallerTests
    {
        [Theory]
        [InlineData(3, "CamEngineAp")]
        [InlineData(4, "CamEngines")]
        [InlineData(5, "CamEngineV3")]
        [InlineData(6, "CamEngineV4")]
        public void CopyAllSettingMovesAnEditionToItsTmpKeyAndBack(int nEdition, string strKey)
        {
            // The source key holds a string, a DWord and a subkey with a MultiString, so the copy
            // must carry value kinds and nested keys.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\DorteRo\" + strKey))
            {
                key.SetValue("Name", "cam", RegistryValueKind.String);
                key.SetValue("Count", 7, RegistryValueKind.DWord);
                key.CreateSubKey("Sub").SetValue("Deep", new[] { "a", "b" }, RegistryValueKind.MultiString);
            }
            try
            {
                // In the backup direction the edition's key must disappear and its whole tree must
                // reappear under the same name plus "tmp", with value kinds kept.
                Assert.True(RegistryTool.CopyAllSetting(nEdition, true));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\" + strKey));
                using (RegistryKey tmp = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\" + strKey + "tmp"))
                {
                    Assert.Equal(RegistryValueKind.DWord, tmp.GetValueKind("Count"));
                    Assert.Equal(new[] { "a", "b" }, tmp.OpenSubKey("Sub").GetValue("Deep"));
                }

                // The restore direction moves the tree back and removes the tmp key.
                Assert.True(RegistryTool.CopyAllSetting(nEdition, false));
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\" + strKey + "tmp"));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\" + strKey))
                {
                    Assert.Equal("cam", key.GetValue("Name"));
                    Assert.Equal(7, key.GetValue("Count"));
                    Assert.Equal(RegistryValueKind.MultiString, key.OpenSubKey("Sub").GetValueKind("Deep"));
                }

                // Once no tmp key is left, restoring again reports false.
                Assert.False(RegistryTool.CopyAllSetting(nEdition, false));
            }
            finally
            {
                // throwOnMissingSubKey is false, so cleanup succeeds whichever of the two keys the
                // test left behind.
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\DorteRo\" + strKey, false);
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\DorteRo\" + strKey + "tmp", false);
            }
        }

        static string Read(string strMapName)
        {
            // Only the first 32 bytes are read and decoded, trailing zero bytes included, so the
            // expected strings are padded to 32 characters.
            using (var map = MemoryMappedFile.OpenExisting(strMapName))
            using (var stream = map.CreateViewStream(0, 32))
            {
                byte[] bytes = new byte[32];
                stream.Read(bytes, 0, bytes.Length);
                return System.Text.Encoding.UTF8.GetString(bytes);
            }
        }

        [Fact]
        public void SharedStateIsClearedBehindAShorterStateAndNotWrittenForAnUpdate()
        {
            var memory = new ShareMemoryFunction();
            memory.SendCurrentState("[Run][Downloading]");
            memory.SendCurrentState("[Done]");
            // "[Done]" is 6 characters, so 26 zero bytes must follow it: the tail of the earlier,
            // longer state must be wiped rather than left behind.
            Assert.Equal("[Done]" + new string('\0', 26), Read("CamEngineInstallerUpdateState"));
            memory.SendCurrentPersent(100);
            memory.SendCurrentPersent(5);
            // Likewise, "5" written after "100" must be followed by 31 zero bytes, with no
            // leftover "00".
            Assert.Equal("5" + new string('\0', 31), Read("CamEngineInstallerUpdateProgress"));

            // With this flag false the state is not written, so the map still starts with the
            // previous "[Done]".
            memory.bIsInstallOrUpdate = false;
            memory.SendCurrentState("[Run][Cancel]");
            Assert.StartsWith("[Done]\0", Read("CamEngineInstallerUpdateState"));
        }

        /// <summary>
        /// Flushed and closed at once: Mono reads the key that IsDotNet45 opens (its path ends in
        /// a backslash) from disk.
        /// </summary>
        static void SetRelease(object release)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                // Passing null deletes the value. DeleteValue throws for a missing value, so this
                // is only called after a Release has been set.
                if (release == null)
                    key.DeleteValue("Release");
                else
                    key.SetValue("Release", release, RegistryValueKind.DWord);
                key.Flush();
            }
        }

        [Fact]
        public void DotNet45IsARelease378389OrLater()
        {
            const string strSetup = @"SOFTWARE\Microsoft\NET Framework Setup";
            bool bExisted = Registry.LocalMachine.OpenSubKey(strSetup) != null;
            object oldRelease = Registry.LocalMachine.OpenSubKey(strSetup + @"\NDP\v4\Full")?.GetValue("Release");
            try
            {
                // The threshold is inclusive: 378389 passes, while 378388 and a missing value do
                // not.
                SetRelease(378389);
                Assert.True(CheckDotNetVersion.IsDotNet45());
                SetRelease(378388);
                Assert.False(CheckDotNetVersion.IsDotNet45());
                SetRelease(null);
                Assert.False(CheckDotNetVersion.IsDotNet45());
            }
            finally
            {
                // If the test created the Setup tree, the whole tree is dropped; otherwise the
                // earlier Release value is put back.
                if (!bExisted)
                    Registry.LocalMachine.DeleteSubKeyTree(strSetup, false);
                else if (oldRelease != null)
                    SetRelease(oldRelease);
            }
        }

        [Fact]
        public void InstallStateIsTheFirstCopysFlag()
        {
            try
            {
                // The flag is written as text. "true" must read as true, while "false" and a
                // missing value must read as false.
                Tool.SettingValue(@"SOFTWARE\DorteRo\CamEngines\Setting", "CheckIsInstallNow", "true");
                Assert.True(Tool.GetInstallState());
                Tool.SettingValue(@"SOFTWARE\DorteRo\CamEngines\Setting", "CheckIsInstallNow", "false");
                Assert.False(Tool.GetInstallState());
            }
            finally
            {
                // Removing the value lets the final assertion check the missing case.
                Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\CamEngines\Setting", true).DeleteValue("CheckIsInstallNow");
            }
            Assert.False(Tool.GetInstallState());
        }

        [Fact]
        public void SameVersionComparesVersionsNotText()
        {
            Assert.True(Tool.CheckSameVersionIsExist("4.1.0.7", "4.1.0.7"));
            // Versions are compared by number, so "00" equals "0" and 10 differs from 7. An empty
            // string yields false rather than an exception.
            Assert.True(Tool.CheckSameVersionIsExist("4.1.0.7", "4.1.00.7"));
            Assert.False(Tool.CheckSameVersionIsExist("4.1.0.7", "4.1.0.10"));
            Assert.False(Tool.CheckSameVersionIsExist("4.1.0.7", ""));
        }

        [Fact]
        public void KillsEveryProcessOfAName()
        {
            // Building the name from this process's id keeps unrelated processes out of
            // GetProcessesByName, which matches on the copied file's name.
            string strName = "camkilltest" + Process.GetCurrentProcess().Id % 1000;
            string strCopy = Path.Combine(Path.GetTempPath(), strName);
            File.Copy("/bin/sleep", strCopy, true);
            try
            {
                // The copy is made executable before it is started.
                Process.Start("chmod", "+x " + strCopy).WaitForExit();
                // Each copy sleeps for 30 seconds, long enough to still be running when the kill
                // happens.
                var started = Enumerable.Range(0, 2).Select(i => Process.Start(strCopy, "30")).ToList();
                Assert.Equal(2, Process.GetProcessesByName(strName).Length);

                Assert.True(Tool.KillProcessesByName(strName));
                // Every started copy must have exited, not just one of them.
                Assert.All(started, p => Assert.True(p.HasExited));
            }
            finally
            {
                File.Delete(strCopy);
            }
        }
    }
}
