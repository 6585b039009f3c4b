/*
 * A modal error or warning dialog with two buttons. ShowWindow shows one icon according to the
 * type, replaces the title and text only when they are given, blocks, and returns true only when
 * the left button closed it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace StreamEngineService_Installer.View.WINDOWS
{
    /// <summary>
    /// PopUpWindow.xaml 的互動邏輯
    /// </summary>
    public partial class PopUpWindow : Window
    {
        /// <summary>
        /// Set by every button and close handler before it closes the window; starts false.
        /// </summary>
        public bool bIsLeftClick;

        public PopUpWindow()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {

            }
        }

        public Boolean ShowWindow(POPWINDOW_Type type, string title = "" , string word = "")
        {
            
            if(type == POPWINDOW_Type.ERROR)
            {
                MWarning.Visibility = Visibility.Collapsed;
                MError.Visibility = Visibility.Visible;
            }
            else
            {
                MWarning.Visibility = Visibility.Visible;
                MError.Visibility = Visibility.Collapsed;
            }

            // An empty or omitted title or text keeps what the XAML holds.
            if (String.IsNullOrEmpty(title) == false)
            {
                MTitle.Text = title;
            }
            if (String.IsNullOrEmpty(word) == false)
            {
                MWord.Text = word;
            }
            this.ShowDialog();

            return bIsLeftClick;                       
        }

        private void OnLeftButtonClick(object sender, RoutedEventArgs e)
        {
            bIsLeftClick = true;
            this.Close();
        }
        private void OnRightButtonClick(object sender, RoutedEventArgs e)
        {
            bIsLeftClick = false;
            this.Close();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // The close button counts as not left, the same as the right button.
            bIsLeftClick = false;
            this.Close();
        }
    }
}
