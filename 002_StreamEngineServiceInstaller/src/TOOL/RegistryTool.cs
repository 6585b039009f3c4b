/*
 * Moves and deletes the installer's registry data. CopyAllSetting renames an edition's settings
 * key under HKCU\SOFTWARE\DorteRo to or from its "tmp" name; a rename is a recursive copy of every
 * value with its kind and every subkey, followed by deletion of the source tree.
 * TryToDeleteRegAfterUninstall removes the edition keys, the HKLM uninstall and
 * installer-dependency entries, and any such entry whose DisplayName contains the product string,
 * then may reset one audio value based on Singleton.InstallViewModel. Errors are caught around
 * each step, so one failed deletion does not stop the ones after it.
 */
using Microsoft.Win32;
using System;
using System.Security.AccessControl;
using System.Security.Principal;

namespace StreamEngineService_Installer.TOOL
{

    public static class RegistryTool
    {
        /// <summary>
        /// Not a path: it is matched as a substring of DisplayName values when scanning uninstall
        /// and dependency entries.
        /// </summary>
        static private string STREAM_ENGINE_PATH = "DorteRo CamEngine";
        static private string AUDIO_REG_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Audio";
        static private string KEY_AUDIO_STATUS_REG = "AudioKeyStatus";
        /// <summary>
        /// Value name set or deleted in the 64-bit HKLM audio key during uninstall cleanup.
        /// </summary>
        static private string KEY_DISABLE_PROT_DG = "DisableProtectedAudioDG";

        /// <summary>
        /// Moves one edition's settings key to or from its "tmp" twin under HKCU\SOFTWARE\DorteRo,
        /// which keeps the settings across an upgrade. True moves the live key to tmp, false moves
        /// tmp back to the live key. Any exception makes it return false.
        /// </summary>
        public static bool CopyAllSetting(int nCurrentVersion, bool bIsCopyToTemp)
        {
            try
            {

                using RegistryKey AVerRegKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\", true);
                if (AVerRegKey == null)
                {
                    return false;
                }

                // Defaults for an unlisted nCurrentVersion: it then moves CamEnginestmp back to
                // CamEngines whatever bIsCopyToTemp says.
                string strFormKey = "CamEnginestmp";
                string strToKey = "CamEngines";

                if (nCurrentVersion == (int)StreamEngineServiceVersion.StreamEngineAp)   //if current is Ap version, we need to copy new to tmp , move tmp to new
                {
                    if (bIsCopyToTemp)
                    {
                        strFormKey = "CamEngineAp";
                        strToKey = "CamEngineAptmp";
                    }
                    else
                    {
                        strToKey = "CamEngineAp";
                        strFormKey = "CamEngineAptmp";
                    }
                }
                else if (nCurrentVersion == (int)StreamEngineServiceVersion.StreamEngineService)   //if current is V2 version, we need to copy new to tmp , move tmp to new
                {
                    if (bIsCopyToTemp)
                    {
                        strFormKey = "CamEngines";
                        strToKey = "CamEnginestmp";
                    }
                    else
                    {
                        strFormKey = "CamEnginestmp";
                        strToKey = "CamEngines";
                    }
                }
                else if (nCurrentVersion == (int)StreamEngineServiceVersion.CamEngineV3)   //if current is V3 version, we need to copy new to tmp , move tmp to new
                {
                    if (bIsCopyToTemp)
                    {
                        strFormKey = "CamEngineV3";
                        strToKey = "CamEngineV3tmp";
                    }
                    else
                    {
                        strFormKey = "CamEngineV3tmp";
                        strToKey = "CamEngineV3";
                    }
                }
                else if (nCurrentVersion == (int)StreamEngineServiceVersion.CamEngineV4)   //if current is V4 version, we need to copy new to tmp , move tmp to new
                {
                    if (bIsCopyToTemp)
                    {
                        strFormKey = "CamEngineV4";
                        strToKey = "CamEngineV4tmp";
                    }
                    else
                    {
                        strFormKey = "CamEngineV4tmp";
                        strToKey = "CamEngineV4";
                    }
                }

                // If the source key is absent, the copy throws after the empty target was already
                // created, the catch below runs and the method returns false.
                RenameSubKey(AVerRegKey, strFormKey, strToKey);

                return true;
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Returns true only if both steps finish; otherwise the exception goes to the caller.
        /// </summary>
        private static bool RenameSubKey(RegistryKey parentKey,
        string subKeyName, string newSubKeyName)
        {
            // Copy comes first so the data exists under the new name before the old tree goes; if
            // the copy throws, the delete is never reached and the source survives.
            CopyKey(parentKey, subKeyName, newSubKeyName);

            parentKey.DeleteSubKeyTree(subKeyName);
            return true;
        }

        /// <summary>
        /// CreateSubKey also opens an existing key, so copying onto a key that already exists
        /// merges into it and overwrites same-named values.
        /// </summary>
        private static bool CopyKey(RegistryKey parentKey,
            string keyNameToCopy, string newKeyName)
        {
            // Create new key name.
            using RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName);

            // Open the source key with read permission.
            using RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy);

            // Copy registry Tree.
            RecurseCopyKey(sourceKey, destinationKey);

            return true;
        }

        /// <summary>
        /// Depth-first copy: values of this level first, then each subkey is created under the
        /// destination and copied the same way, with both handles closed after its branch.
        /// </summary>
        private static void RecurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            //copy values under root directory
            foreach (string name in sourceKey.GetValueNames())
            {
                // DoNotExpandEnvironmentNames keeps expandable strings as stored, e.g.
                // "%ProgramFiles%\x" stays literal, and GetValueKind keeps the original type, so
                // REG_EXPAND_SZ and DWORD values come out unchanged.
                object objValue = sourceKey.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                RegistryValueKind valKind = sourceKey.GetValueKind(name);
                destinationKey.SetValue(name, objValue, valKind);
            }

            // Copy Registry Tree in the loop.
            foreach (string keySourceName in sourceKey.GetSubKeyNames())
            {
                // Get new key name.
                using RegistryKey sourceSubKey = sourceKey.OpenSubKey(keySourceName);
                using RegistryKey destSubKey = destinationKey.CreateSubKey(keySourceName);

                // recurse next level
                RecurseCopyKey(sourceSubKey, destSubKey);
            }
        }

        /// <summary>
        /// nRootKey 1 targets HKCU and any other value HKLM. A missing key or any other error makes
        /// it return false instead of throwing.
        /// </summary>
        private static bool DeleteSubKeyTree(int nRootKey, string strPath)
        {
            try
            {
                switch (nRootKey)
                {
                    case 1:
                        Registry.CurrentUser.DeleteSubKeyTree(strPath);
                        break;
                    default:
                        Registry.LocalMachine.DeleteSubKeyTree(strPath);
                        break;
                }
                return true;
            }
            catch (Exception)
            {

            }
            return false;
        }

        private static void FindRECentral3KeyAndDelete(string strPath)
        {
            try
            {
                using RegistryKey key = Registry.LocalMachine.OpenSubKey(strPath);
                if (key != null)
                {
                    string[] SubKeyName = key.GetSubKeyNames();
                    for (int i = 0; i < (key.SubKeyCount);i++)
                    {
                        using RegistryKey key2 = Registry.LocalMachine.OpenSubKey(strPath + "\\" + SubKeyName[i]);
                        if (key2 != null)
                        {
                            string[] ValueName = key2.GetValueNames();
                        }
                        
                    }

                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Deletes, under the HKLM path, each direct subkey whose DisplayName is a string
        /// containing STREAM_ENGINE_PATH; a non-string or missing DisplayName is skipped.
        /// </summary>
        private static void FindRECentral3DisPlayNameAndDelete(string strPath)
        {
            try
            {
                using RegistryKey key = Registry.LocalMachine.OpenSubKey(strPath);
                if (key != null)
                {
                    string[] SubKeyName = key.GetSubKeyNames();
                    for (int i = 0; i < SubKeyName.Length; i++)
                    {
                        using RegistryKey key2 = Registry.LocalMachine.OpenSubKey(strPath + "\\" + SubKeyName[i]);
                        if (key2 != null)
                        {
                            object pDisplayName = key2.GetValue("DisplayName");
                            string strDisplayName = pDisplayName as string;
                            if ((!string.IsNullOrEmpty(strDisplayName)) && strDisplayName.Contains(STREAM_ENGINE_PATH))
                            {
                                // The handle is closed before the tree is deleted through a fresh
                                // path from HKLM; a failure there only makes DeleteSubKeyTree
                                // return false and the scan goes on.
                                key2.Close();
                                DeleteSubKeyTree(0, strPath + "\\" + SubKeyName[i]);
                            }
                        }

                    }

                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// CamEngines and CamEngineAp under HKCU are always removed; bKeepSetting true keeps the V3
        /// and V4 keys so their settings outlive the uninstall.
        /// </summary>
        public static void TryToDeleteRegAfterUninstall(bool bKeepSetting = false)
        {
            try
            {
                DeleteSubKeyTree(1, @"SOFTWARE\DorteRo\CamEngines"); //第一版
                DeleteSubKeyTree(1, @"SOFTWARE\DorteRo\CamEngineAp");
                if (!bKeepSetting)
                {
                    DeleteSubKeyTree(1, @"SOFTWARE\DorteRo\CamEngineV3");
                    DeleteSubKeyTree(1, @"SOFTWARE\DorteRo\CamEngineV4");
                }
                // The WOW6432Node branch exists only on 64-bit Windows, so that path is tried only
                // there.
                if (Environment.Is64BitOperatingSystem)
                {
                    DeleteSubKeyTree(0, @"SOFTWARE\WOW6432Node\DorteRo\CamEngineAp");
                }
                // The same product code is removed from the native uninstall list, the 32-bit
                // view's list and the installer dependencies; a path that is absent just returns
                // false.
                DeleteSubKeyTree(0, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{C7950648-8B73-465B-A876-BEDBFC70B6A0}");
                DeleteSubKeyTree(0, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{C7950648-8B73-465B-A876-BEDBFC70B6A0}");
                DeleteSubKeyTree(0, @"SOFTWARE\Classes\Installer\Dependencies\{C7950648-8B73-465B-A876-BEDBFC70B6A0}");
                FindRECentral3KeyAndDelete(@"SOFTWARE\Classes\Installer\UpgradeCodes");
                FindRECentral3KeyAndDelete(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UpgradeCodes");
                FindRECentral3KeyAndDelete(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Components");
                FindRECentral3DisPlayNameAndDelete(@"SOFTWARE\Classes\Installer\Dependencies");
                FindRECentral3DisPlayNameAndDelete(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
                // Audio cleanup runs only when Singleton.InstallViewModel.bUpdateAudioReg is set;
                // its own try keeps a failure here from reaching the outer catch.
                if (Singleton.InstallViewModel.bUpdateAudioReg)
                {
                    try
                    {
                        DeleteSubKeyTree(1, @"SOFTWARE\DorteRo\APOService");
                        using RegistryKey regParent64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        using RegistryKey regAudio = regParent64.OpenSubKey(AUDIO_REG_KEY, true);
                        // regAudio comes from the Registry64 view, which reaches the native key
                        // whether this process is 32- or 64-bit; it is null when the key is
                        // missing, and then nothing changes.
                        if (regAudio != null)
                        {
                            // nAudioKeyStatus 0 removes the value, 1 writes 1, and any other
                            // status writes 0. DeleteValue throws when the value is absent, which
                            // the inner catch absorbs.
                            if (Singleton.InstallViewModel.nAudioKeyStatus == 0)
                            {
                                regAudio.DeleteValue(KEY_DISABLE_PROT_DG);
                            }
                            else if (Singleton.InstallViewModel.nAudioKeyStatus == 1)
                            {
                                regAudio.SetValue(KEY_DISABLE_PROT_DG, 1);
                            }
                            else
                            {
                                regAudio.SetValue(KEY_DISABLE_PROT_DG, 0);
                            }
                        }
                        if (regAudio != null)
                        {
                            regAudio.Close();
                        }

                        if (regParent64 != null)
                        {
                            regParent64.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {

            }
        }
    }
}
