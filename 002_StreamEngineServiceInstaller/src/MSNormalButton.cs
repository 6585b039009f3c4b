/*
 * Defines a Button subclass whose look is supplied through dependency properties meant for a
 * template to bind to. Twelve ImageSource properties hold a left, a center and a right image for
 * each of the normal, focused, pressed and disabled states. Four Brush properties hold the text
 * brush for the same four states. Every property has a default built into its registration, so the
 * button has stock images without any setter being called. The static constructor links the type
 * to its own default style, and no code here reads the values; only that style's template can.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// The dependency properties registered here are separate from the identically named ones on
    /// HCCheckBox. Names only need to be unique per owner type, and each owner keeps its own
    /// metadata and defaults.
    /// </summary>
    public class MSNormalButton : System.Windows.Controls.Button
    {
        #region 图片属性
        /// <summary>
        /// 一般图片 -- 左
        /// </summary>
        public static readonly DependencyProperty ImageNormalLeftProperty =
            DependencyProperty.Register("ImageNormalLeft", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_l_n.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 一般图片 -- 左
        /// </summary>
        public ImageSource ImageNormalLeft
        {
            // The getter and setter only forward to GetValue/SetValue, so bindings and XAML
            // setters, which bypass the wrapper, see exactly the same value. Any validation or
            // side effect must go into the registration metadata rather than here.
            get { return this.GetValue(ImageNormalLeftProperty) as ImageSource; }
            // Setting this on one button shadows the default for that button only; the default
            // BitmapImage instance is shared by all MSNormalButton instances that leave it unset.
            set { this.SetValue(ImageNormalLeftProperty, value); }
        }

        /// <summary>
        /// 一般图片 -- 中
        /// </summary>
        public static readonly DependencyProperty ImageNormalCenterProperty =
            DependencyProperty.Register("ImageNormalCenter", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_m_n.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 一般图片 -- 中
        /// </summary>
        public ImageSource ImageNormalCenter
        {
            // The three normal pieces are independent properties, so replacing one piece keeps the
            // other two on their stock images.
            get { return this.GetValue(ImageNormalCenterProperty) as ImageSource; }
            set { this.SetValue(ImageNormalCenterProperty, value); }
        }

        /// <summary>
        /// 一般图片 -- 右
        /// </summary>
        public static readonly DependencyProperty ImageNormalRightProperty =
            DependencyProperty.Register("ImageNormalRight", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_r_n.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 一般图片 -- 右
        /// </summary>
        public ImageSource ImageNormalRight
        {
            // The 'as' cast returns null only for a null value, since the property system rejects
            // anything that is not an ImageSource when SetValue is called.
            get { return this.GetValue(ImageNormalRightProperty) as ImageSource; }
            set { this.SetValue(ImageNormalRightProperty, value); }
        }

        /// <summary>
        /// 获得焦点图片 -- 左
        /// </summary>
        public static readonly DependencyProperty ImageFocusedLeftProperty =
            DependencyProperty.Register("ImageFocusedLeft", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_l_h.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 获得焦点图片 -- 左
        /// </summary>
        public ImageSource ImageFocusedLeft
        {
            // Focused images use the same left/center/right split. Nothing in this class tracks
            // focus, so whether they are shown depends on the style.
            get { return this.GetValue(ImageFocusedLeftProperty) as ImageSource; }
            set { this.SetValue(ImageFocusedLeftProperty, value); }
        }

        /// <summary>
        /// 获得焦点图片 -- 中
        /// </summary>
        public static readonly DependencyProperty ImageFocusedCenterProperty =
            DependencyProperty.Register("ImageFocusedCenter", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_m_h.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 获得焦点图片 -- 中
        /// </summary>
        public ImageSource ImageFocusedCenter
        {
            get { return this.GetValue(ImageFocusedCenterProperty) as ImageSource; }
            set { this.SetValue(ImageFocusedCenterProperty, value); }
        }

        /// <summary>
        /// 获得焦点图片 -- 右
        /// </summary>
        public static readonly DependencyProperty ImageFocusedRightProperty =
            DependencyProperty.Register("ImageFocusedRight", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_r_h.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 获得焦点图片 -- 右
        /// </summary>
        public ImageSource ImageFocusedRight
        {
            get { return this.GetValue(ImageFocusedRightProperty) as ImageSource; }
            set { this.SetValue(ImageFocusedRightProperty, value); }
        }

        /// <summary>
        /// 按下图片 -- 左
        /// </summary>
        public static readonly DependencyProperty ImagePressedLeftProperty =
            DependencyProperty.Register("ImagePressedLeft", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_l_p.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 按下图片 -- 左
        /// </summary>
        public ImageSource ImagePressedLeft
        {
            // Pressed images are not switched by code here either; Button's own IsPressed state
            // and UIElement's IsFocused are what a template can react to.
            get { return this.GetValue(ImagePressedLeftProperty) as ImageSource; }
            set { this.SetValue(ImagePressedLeftProperty, value); }
        }

        /// <summary>
        /// 按下图片 -- 中
        /// </summary>
        public static readonly DependencyProperty ImagePressedCenterProperty =
            DependencyProperty.Register("ImagePressedCenter", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_m_p.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 按下图片 -- 中
        /// </summary>
        public ImageSource ImagePressedCenter
        {
            get { return this.GetValue(ImagePressedCenterProperty) as ImageSource; }
            set { this.SetValue(ImagePressedCenterProperty, value); }
        }

        /// <summary>
        /// 按下图片 -- 右
        /// </summary>
        public static readonly DependencyProperty ImagePressedRightProperty =
            DependencyProperty.Register("ImagePressedRight", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_r_p.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 按下图片 -- 右
        /// </summary>
        public ImageSource ImagePressedRight
        {
            get { return this.GetValue(ImagePressedRightProperty) as ImageSource; }
            set { this.SetValue(ImagePressedRightProperty, value); }
        }

        /// <summary>
        /// 禁用图片 -- 左
        /// </summary>
        public static readonly DependencyProperty ImageDisabledLeftProperty =
            DependencyProperty.Register("ImageDisabledLeft", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_l_d.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 禁用图片 -- 左
        /// </summary>
        public ImageSource ImageDisabledLeft
        {
            // Disabled images have no logic of their own; any use of them when IsEnabled is false
            // must come from the template.
            get { return this.GetValue(ImageDisabledLeftProperty) as ImageSource; }
            set { this.SetValue(ImageDisabledLeftProperty, value); }
        }

        /// <summary>
        /// 禁用图片 -- 中
        /// </summary>
        public static readonly DependencyProperty ImageDisabledCenterProperty =
            DependencyProperty.Register("ImageDisabledCenter", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_m_d.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 禁用图片 -- 中
        /// </summary>
        public ImageSource ImageDisabledCenter
        {
            get { return this.GetValue(ImageDisabledCenterProperty) as ImageSource; }
            set { this.SetValue(ImageDisabledCenterProperty, value); }
        }

        /// <summary>
        /// 禁用图片 -- 右
        /// </summary>
        public static readonly DependencyProperty ImageDisabledRightProperty =
            DependencyProperty.Register("ImageDisabledRight", typeof(ImageSource), typeof(MSNormalButton),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/MsNormalButton/btn_gray_r_d.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// 禁用图片 -- 右
        /// </summary>
        public ImageSource ImageDisabledRight
        {
            // All twelve image defaults are created during type initialisation, before the static
            // constructor runs, because static field initialisers execute first, in textual order.
            get { return this.GetValue(ImageDisabledRightProperty) as ImageSource; }
            set { this.SetValue(ImageDisabledRightProperty, value); }
        }
        #endregion

        #region 文字颜色属性
        /// <summary>
        /// 一般字体颜色
        /// </summary>
        public static readonly DependencyProperty ColorNormalProperty =
            DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(MSNormalButton),
                new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 一般字体颜色
        /// </summary>
        public Brush ColorNormal
        {
            // This is a direct cast to Brush; null is a valid value and passes through unchanged.
            get { return (Brush)GetValue(ColorNormalProperty); }
            // All four text brushes default to Brushes.White, which is frozen, so the shared
            // default cannot be altered through any one button.
            set { SetValue(ColorNormalProperty, value); }
        }

        /// <summary>
        /// 获得焦点字体颜色
        /// </summary>
        public static readonly DependencyProperty ColorFocusedProperty =
            DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(MSNormalButton),
                new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 获得焦点字体颜色
        /// </summary>
        public Brush ColorFocused
        {
            // With every state at white by default, the text colour does not change between states
            // until one of these brushes is set on the button or in its style.
            get { return (Brush)GetValue(ColorFocusedProperty); }
            set { SetValue(ColorFocusedProperty, value); }
        }

        /// <summary>
        /// 按下字体颜色
        /// </summary>
        public static readonly DependencyProperty ColorPressedProperty =
            DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(MSNormalButton),
                new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 按下字体颜色
        /// </summary>
        public Brush ColorPressed
        {
            get { return (Brush)GetValue(ColorPressedProperty); }
            set { SetValue(ColorPressedProperty, value); }
        }

        /// <summary>
        /// 禁用字体颜色
        /// </summary>
        public static readonly DependencyProperty ColorDisabledProperty =
            DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(MSNormalButton),
                new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 禁用字体颜色
        /// </summary>
        public Brush ColorDisabled
        {
            // ColorDisabled is the last of the brushes; like the others, it is only a stored value
            // and takes effect only through whatever binds to it.
            get { return (Brush)GetValue(ColorDisabledProperty); }
            set { SetValue(ColorDisabledProperty, value); }
        }
        #endregion

        /// <summary>
        /// 静态构造
        /// </summary>
        static MSNormalButton()
        {
            // Overriding DefaultStyleKey makes WPF look for a style keyed by
            // typeof(MSNormalButton) rather than the Button style. Without it the stock Button
            // template would be used, and none of the image or colour properties above would show.
            // This must run once per type, which the static constructor guarantees before the
            // first instance is created.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MSNormalButton),
                new FrameworkPropertyMetadata(typeof(MSNormalButton)));
        }
    }

}
