/*
 * A modal dialog that shows an icon chosen by message type, a title, a message, an optional link
 * and check box, and up to three buttons. Its texts and visibilities live in a
 * MessageWindowViewModel set as the DataContext, while the icon is a dependency property on the
 * window itself. Callers such as Tool.NewMessage construct it, call SetTitle, SetMessageContent
 * and SetBtn, then call ShowDialogEx, which blocks and returns the button that closed it. All the
 * buttons share one RoutedCommand whose parameter names the button that was clicked; closing the
 * window by the close button or Escape returns NONE.
 */
using StreamEngineService_Installer.VIEWMODEL;
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace StreamEngineService_Installer.View.WINDOWS
{
    /// <summary>
    /// MessageWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MessageWindow : Window
    {
        public enum MessageType
        {
            DONE,
            ERROR,
            QUESTION,
            INFO,
            WARNING,

        }

        public enum ButtonNum
        {
            ZERO,
            ONE,
            TWO,
            THREE,
        }

        /// <summary>
        /// Registered under the name MessageImg, the same name as the CLR wrapper below, so the
        /// icon image can bind to it while its DataContext is the window.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("MessageImg", typeof(System.Windows.Media.ImageSource), typeof(MessageWindow));

        public System.Windows.Media.ImageSource MessageImg
        {

            get { return (System.Windows.Media.ImageSource)GetValue(ImageProperty); }

            set { SetValue(ImageProperty, value); }

        }

        /// <summary>
        /// The button that closed the dialog. NONE stays when the window is closed through the
        /// close button or Escape.
        /// </summary>
        public enum Button
        {
            NONE = -1,
            RIGHT,
            CENTER,
            LEFT,
            /// <summary>
            /// The right button, which holds OK in the dialogs that have one.
            /// </summary>
            OK = RIGHT
        }

        /// <summary>
        /// Written only by OnButtonCommand just before it closes the window, and read by
        /// ShowDialogEx after ShowDialog returns.
        /// </summary>
        Button m_btnClick = Button.NONE;

        MessageWindowViewModel m_MsgWinVM = new MessageWindowViewModel();

        /// <summary>
        /// All five icons are created for every window from pack URIs into the
        /// StreamEngineService_Installer assembly's resources; the constructor assigns only the one
        /// that matches the type.
        /// </summary>
        System.Windows.Media.ImageSource imgDone = new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/component_icon_done.png"));
        System.Windows.Media.ImageSource imgError = new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/component_icon_error.png"));
        System.Windows.Media.ImageSource imgQuestion = new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/component_icon_question.png"));
        System.Windows.Media.ImageSource imgInfo = new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/component_icon_info.png"));
        System.Windows.Media.ImageSource imgWarning = new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/component_icon_warning2.png"));

        //建構子
        public MessageWindow(MessageType emMessage)
        {
            // Must run first: it creates imgMessage and the buttons that the rest of the
            // constructor and SetBtn use.
            InitializeComponent();
            //把目前的context 設為message Win VM
            this.DataContext = m_MsgWinVM;
            // The icon's DataContext is the window rather than the view model, so its binding
            // finds MessageImg here.
            imgMessage.DataContext = this;
            //判斷Message type 設定圖片
            switch (emMessage)
            {
                // Each MessageType member has a case; a value outside the enum leaves the image
                // empty.
                case MessageType.DONE:
                    MessageImg = imgDone;
                    break;
                case MessageType.ERROR:
                    MessageImg = imgError;
                    break;
                case MessageType.INFO:
                    MessageImg = imgInfo;
                    break;
                case MessageType.QUESTION:
                    MessageImg = imgQuestion;
                    break;
                case MessageType.WARNING:
                    MessageImg = imgWarning;
                    break;
            }
            //Command
            m_MsgWinVM.ClickCommand = new RoutedCommand();
            // The command is made per window and stored on the view model so the XAML buttons can
            // bind to it; this binding sends every execution of it to OnButtonCommand on this
            // window.
            CommandBinding cmdBinding = new CommandBinding(m_MsgWinVM.ClickCommand, OnButtonCommand);
            this.CommandBindings.Add(cmdBinding);
        }

        public void SetTitle(string strTitle)
        {
            m_MsgWinVM.strTitle = strTitle;
        }

        public void SetMessageContent(string strMessage)
        {
            m_MsgWinVM.strMessage = strMessage;
        }

        public void SetUrlInfo(string strTitle, string strUrl, bool bIsVisible = true)
        {
            // When bIsVisible is false the link is collapsed, but its title and target are still
            // stored.
            m_MsgWinVM.vUrlVisibility = bIsVisible == true ? Visibility.Visible : Visibility.Collapsed;
            m_MsgWinVM.strUrlText = strTitle;
            m_MsgWinVM.strUrlTarget = strUrl;
        }
        /// <summary>
        /// 顯示Btn個數
        /// </summary>
        /// <param name="emBtnNum">按鈕個數</param>
        /// <param name="strRightBtn">右按鈕內容</param>
        /// <param name="strCenterBtn">中按鈕內容</param>
        /// <param name="strLeftBtn">左按鈕內容</param>
        public void SetBtn(ButtonNum emBtnNum, string strRightBtn = "", string strCenterBtn = "", string strLeftBtn = "")
        {
            //依照按鈕顯示數量進行調用不同的畫面、回傳值

            switch (emBtnNum)
            {
                //只顯示文字訊息
                case ButtonNum.ZERO:
                    // Hides every button and also the close button; while the close button is
                    // hidden, OnKeyDown ignores Escape as well.
                    m_MsgWinVM.bTextOnly = true;
                    btnClose.Visibility = Visibility.Collapsed;
                    //----
                    btnRight.Visibility = Visibility.Collapsed;
                    btnCenter.Visibility = Visibility.Collapsed;
                    btnLeft.Visibility = Visibility.Collapsed;
                    break;
                    //按鈕為1個的version
                case ButtonNum.ONE:
                    // ONE and TWO leave the close button as the XAML sets it. Tool.NewMessage
                    // casts its count of button keys to ButtonNum, so a single key such as LAB_OK
                    // lands here, on the right button.
                    m_MsgWinVM.bTextOnly = false;
                    btnRight.Visibility = Visibility.Visible;
                    m_MsgWinVM.strRightBtn = strRightBtn;
                    //----
                    btnCenter.Visibility = Visibility.Collapsed;
                    btnLeft.Visibility = Visibility.Collapsed;
                    break;
                    //按鈕有2個的 version
                case ButtonNum.TWO:
                    // Example: Tool.CancelMessage passes LAB_YES and LAB_NO, a count of 2, so yes
                    // goes on the right button and no on the center one; clicking yes returns
                    // RIGHT, and CancelMessage yields true.
                    m_MsgWinVM.bTextOnly = false;
                    btnRight.Visibility = Visibility.Visible;
                    m_MsgWinVM.strRightBtn = strRightBtn;
                    btnCenter.Visibility = Visibility.Visible;
                    m_MsgWinVM.strCenterBtn = strCenterBtn;
                    //----
                    btnLeft.Visibility = Visibility.Collapsed;
                    break;
                    //按鈕有3個的 version
                case ButtonNum.THREE:
                    // Only THREE sets strLeftBtn; the other cases leave its text unchanged and the
                    // left button collapsed.
                    m_MsgWinVM.bTextOnly = false;
                    btnRight.Visibility = Visibility.Visible;
                    m_MsgWinVM.strRightBtn = strRightBtn;
                    btnCenter.Visibility = Visibility.Visible;
                    m_MsgWinVM.strCenterBtn = strCenterBtn;

                    btnLeft.Visibility = Visibility.Visible;
                    m_MsgWinVM.strLeftBtn = strLeftBtn;
                    break;
            }
        }
        public void SetCheckBox(string strRegsitryKey)
        {
            // A null or empty key leaves the check box hidden and the view model untouched.
            if (String.IsNullOrEmpty(strRegsitryKey))
            {
                return;
            }
            m_MsgWinVM.bShowCheckBox = true;
            m_MsgWinVM.strRegistryKey = strRegsitryKey;
        }

        private void OnButtonCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // A call without a parameter is ignored.
            if (e == null || e.Parameter == null)
            {
                return;
            }
            // The parameter is the name of the view-model property that holds the button's text,
            // so these strings must match those property names; any other value leaves the window
            // open.
            switch (e.Parameter.ToString())
            {
                case "strRightBtn":
                    m_btnClick = Button.RIGHT;
                    Close();
                    break;
                case "strCenterBtn":
                    m_btnClick = Button.CENTER;
                    Close();
                    break;
                case "strLeftBtn":
                    m_btnClick = Button.LEFT;
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Blocks until the window closes and returns the button recorded then. WPF does not allow
        /// ShowDialog on a window that has already been closed, so each MessageWindow serves a
        /// single dialog.
        /// </summary>
        public Button ShowDialogEx()
        {
            this.ShowDialog();
            return m_btnClick;
        }
        private void OnWindowLoadedEvent(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Clearing the bindings on unload detaches OnButtonCommand, which the constructor bound.
        /// </summary>
        private void OnWindowUnloadedEvent(object sender, RoutedEventArgs e)
        {
            //解綁listener
            this.CommandBindings.Clear();
        }

        private void OnMouseLeftButtonDownEvent(object sender, MouseButtonEventArgs e)
        {
            // Runs on left-button down, which DragMove requires; dragging then moves the dialog.
            if (sender != null)
            {
                this.DragMove();
            }

        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closes without recording a button, so ShowDialogEx returns NONE. Tool treats that as
            // a no in CancelMessage and bCanUpdate, and as a cancel for the not-Windows-10
            // warning.
            Close();
        }
        // close message win when escape pressed
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Escape acts like the close button only while that button is visible, and it
                    // likewise returns NONE.
                    if (btnClose.Visibility == Visibility.Visible)
                    {
                        Close();
                    }
                    break;
            }
        }
        // add HyperlinkClick
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // Starts the link's absolute URI as a process; the event is marked handled only
                // when that succeeds, and any failure is dropped.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch
            {
                return;
            }
        }
    }

}
