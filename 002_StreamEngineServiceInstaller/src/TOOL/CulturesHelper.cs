/*
 * Finds the UI languages shipped as merged XAML dictionaries of the main window, picks the one
 * matching the system language, and strips every other language dictionary. The scan runs once per
 * process, because the flag and the culture list are static and shared by all instances. The
 * chosen culture is stored in Settings.Default.DefaultCulture, which getCulture returns, and
 * ChangeCulture keeps only the dictionary whose file name matches it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StreamEngineService_Installer.View;
using StreamEngineService_Installer.Properties;

namespace StreamEngineService_Installer.TOOL
{
    public class CulturesHelper
    {
        #region Public static variable
        public static List<CultureInfo> SupportedCultures //get support language list
        {
            get { return _supportedCultures; }
        }
        #endregion

        //[Constructor]
        public CulturesHelper(MainWindow obj)
        {
            // Only the first instance scans and applies a culture; later instances do nothing, not
            // even the ChangeCulture call.
            if (!_isFoundInstalledCultures)
            {
                CultureInfo tmpCulture = new CultureInfo("");
                List<string> pCultures = new List<string>();
                var rss = obj.Resources.MergedDictionaries.ToList();
                //get ResourceDictionary
                foreach (var rs in rss)
                {
                    // A dictionary counts as a language file when its Source contains "Culture";
                    // only the last path segment, such as "zh-TW.xaml", is kept.
                    if (rs.Source.ToString().Contains("Culture"))
                    {
                        string[] t = rs.Source.ToString().Split('/');
                        pCultures.Add(t[t.Length - 1]);
                    }
                }

                string strCurrentSystemLanguage = CultureInfo.CurrentCulture.IetfLanguageTag;
                if (Settings.Default.DefaultCulture != null)
                {
                    string strSettingCulture = Settings.Default.DefaultCulture.Name;
                }

                // en-US is the fallback and stays unless a scanned culture matches the system tag
                // below.
                Settings.Default.DefaultCulture = new CultureInfo("en-US");
                foreach (var culture in pCultures)
                {
                    try
                    {
                        //[转换语言文件路径名为culturename]
                        string strCultureName = new DirectoryInfo(culture).Name.Replace(".xaml", "");

                        // A file name that is not a known culture throws an ArgumentException-type
                        // error, and the catch below turns it into a skip.
                        tmpCulture = CultureInfo.GetCultureInfo(strCultureName); //GetCultureInfo是大小写不敏感，跟currentCulture比较使用ToLower区分
                        if (tmpCulture != null)
                        {
                            _supportedCultures.Add(tmpCulture);

                            // Substring match: system tag "zh-TW" matches "zh-TW.xaml", and a
                            // neutral "zh" file would match too; if several match, the last in
                            // dictionary order wins.
                            if (strCurrentSystemLanguage.ToLower().Contains(tmpCulture.ToString().ToLower()))
                            {
                                Settings.Default.DefaultCulture = new CultureInfo(tmpCulture.ToString());
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                if (_supportedCultures.Count > 0 && Settings.Default.DefaultCulture != null)
                {
                    ChangeCulture(Settings.Default.DefaultCulture, obj);
                }
                _isFoundInstalledCultures = true;
            }
        }

        #region Public function
        //[Change portal language]
        public void ChangeCulture(System.Globalization.CultureInfo culture, MainWindow obj)
        {
            if (_supportedCultures.Contains(culture))
            {
                // The ToList copy lets the loop remove from the live collection while enumerating.
                // Removed dictionaries are not re-added, so a later call for a different culture
                // finds its dictionary already gone.
                var rss = obj.Resources.MergedDictionaries.ToList();
                foreach (var rs in rss)
                {
                    //remove all language strings except current
                    if (rs.Source.ToString().Contains("Culture") && !rs.Source.ToString().ToLower().Contains(culture.ToString().ToLower() + ".xaml"))
                    {
                        obj.Resources.MergedDictionaries.Remove(rs);
                    }
                }
            }
        }

        public void setingCulture(CultureInfo culture)
        {
        }

        public CultureInfo getCulture()
        {
            return Settings.Default.DefaultCulture;
        }
        #endregion

        #region Private static variable
        private static bool _isFoundInstalledCultures = false;
        private static string _culturesFolder = "Culture";
        private static List<CultureInfo> _supportedCultures = new List<CultureInfo>();
        #endregion
    }
}
