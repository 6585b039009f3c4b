/*
 * Holds the texts and flags that a MessageWindow binds to, all starting empty, hidden or false.
 * Each readable property raises OnPropertyChanged with its own name when set, so bindings refresh
 * when MessageWindow's setters change values after the window is built. The three button-text
 * property names are also the strings that OnButtonCommand matches, so renaming one changes both
 * the binding and the click result.
 */
using StreamEngineService_Installer.VIEWMODEL;
using System;
using System.Windows;
using System.Windows.Input;

namespace StreamEngineService_Installer.View.WINDOWS
{
    public class MessageWindowViewModel : PropertyNotifyBase
    {
        private bool m_bShowCheckBox = false;
        private bool m_bTextOnly = false;
        private string m_strTitle = "";
        private string m_strMessage = "";
        private string m_strLeftBtn = "";
        private string m_strCenterBtn = "";
        private string m_strRightBtn = "";
        private string m_strUrlTarget = String.Empty;
        private string m_strUrlText = String.Empty;
        /// <summary>
        /// The link starts collapsed; only SetUrlInfo makes it visible.
        /// </summary>
        private Visibility m_vUrlVisibility = Visibility.Collapsed;
        private string m_strRegistryKey = String.Empty;
        /// <summary>
        /// Set by the MessageWindow constructor to the command its buttons run; unlike the other
        /// properties it raises no change notice.
        /// </summary>
        public RoutedCommand ClickCommand { get; set; }
        public string strUrlTarget
        {
            get
            {
                return m_strUrlTarget;
            }
            set
            {
                m_strUrlTarget = value;
                OnPropertyChanged("strUrlTarget");
            }
        }
        public string strUrlText
        {
            get
            {
                return m_strUrlText;
            }
            set
            {
                m_strUrlText = value;
                OnPropertyChanged("strUrlText");
            }
        }
        public Visibility vUrlVisibility
        {
            get
            {
                return m_vUrlVisibility;
            }
            set
            {
                m_vUrlVisibility = value;
                OnPropertyChanged("vUrlVisibility");
            }
        }

        public string strTitle
        {
            get
            {
                return m_strTitle;
            }
            set
            {
                m_strTitle = value;
                OnPropertyChanged("strTitle");
            }
        }

        public string strMessage
        {
            get
            {
                return m_strMessage;
            }
            set
            {
                m_strMessage = value;
                OnPropertyChanged("strMessage");
            }
        }

        public string strLeftBtn
        {
            get
            {
                return m_strLeftBtn;
            }
            set
            {
                m_strLeftBtn = value;
                OnPropertyChanged("strLeftBtn");
            }
        }

        public string strCenterBtn
        {
            get
            {
                return m_strCenterBtn;
            }
            set
            {
                m_strCenterBtn = value;
                OnPropertyChanged("strCenterBtn");
            }
        }

        public string strRightBtn
        {
            get
            {
                return m_strRightBtn;
            }
            set
            {
                m_strRightBtn = value;
                OnPropertyChanged("strRightBtn");
            }
        }
        /// <summary>
        /// Turned on by SetCheckBox when it gets a non-empty key; nothing shown here turns it off.
        /// </summary>
        public bool bShowCheckBox
        {
            get
            {
                return m_bShowCheckBox;
            }
            set
            {
                m_bShowCheckBox = value;
                OnPropertyChanged("bShowCheckBox");
            }
        }

        /// <summary>
        /// Write-only: MessageWindow.SetCheckBox stores the key here, and since there is no getter,
        /// bindings cannot read it.
        /// </summary>
        public string strRegistryKey
        {
            set
            {
                m_strRegistryKey = value;
            }
        }

        /// <summary>
        /// True only after SetBtn is called with ZERO, which shows the message with no buttons.
        /// </summary>
        public bool bTextOnly
        {
            get
            {
                return m_bTextOnly;
            }
            set
            {
                m_bTextOnly = value;
                OnPropertyChanged("bTextOnly");
            }
        }
    }
}
