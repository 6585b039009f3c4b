/*
 * Defines a CheckBox subclass that carries images, text brushes and an image size as dependency
 * properties for a template to bind to. Eight ImageSource properties cover the checked and
 * unchecked looks in the normal, focused, pressed and disabled states. Four Brush properties give
 * the text brush for those same four states, and two doubles size the image. No code here reads
 * any of these properties; they only change what is shown through a style whose template binds to
 * them, and the static constructor is what points WPF at that style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// Each property pairs a static readonly DependencyProperty field, registered once with
    /// HCCheckBox as owner, with a CLR wrapper that only calls GetValue/SetValue. XAML setters and
    /// bindings go straight to the registered property, so any logic added to a wrapper would be
    /// skipped by them.
    /// </summary>
    public class HCCheckBox : System.Windows.Controls.CheckBox
    {
        #region 图片属性
        

        /// <summary>
        /// CheckButton图片Normal
        /// </summary>
        public static readonly DependencyProperty ImageCheckNormalProperty =
            DependencyProperty.Register("ImageCheckNormal", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_select_n.png",UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// CheckButton图片Normal
        /// </summary>
        public ImageSource ImageCheckNormal
        {
            // The default BitmapImage is built once, when the static field is initialised, and
            // that same instance is returned by every HCCheckBox that has no value of its own. The
            // 'as' cast only yields null when the stored value is null, because the property
            // system refuses values that are not an ImageSource.
            get { return this.GetValue(ImageCheckNormalProperty) as ImageSource; }
            // A local value set here overrides the shared default for this one control only;
            // calling ClearValue on the property brings the default back.
            set { this.SetValue(ImageCheckNormalProperty, value); }
        }


        /// <summary>
        /// CheckButton图片Focused
        /// </summary>
        public static readonly DependencyProperty ImageCheckFocusedProperty =
            DependencyProperty.Register("ImageCheckFocused", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_select_h.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// CheckButton图片Focused
        /// </summary>
        public ImageSource ImageCheckFocused
        {
            // Nothing in this class chooses between the checked images; which one appears depends
            // wholly on the template that binds to these properties.
            get { return this.GetValue(ImageCheckFocusedProperty) as ImageSource; }
            set { this.SetValue(ImageCheckFocusedProperty, value); }
        }


        /// <summary>
        /// CheckButton图片Pressed
        /// </summary>
        public static readonly DependencyProperty ImageCheckPressedProperty =
            DependencyProperty.Register("ImageCheckPressed", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_select_p.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// CheckButton图片Pressed
        /// </summary>
        public ImageSource ImageCheckPressed
        {
            get { return this.GetValue(ImageCheckPressedProperty) as ImageSource; }
            set { this.SetValue(ImageCheckPressedProperty, value); }
        }


        /// <summary>
        /// CheckButton图片Disabled
        /// </summary>
        public static readonly DependencyProperty ImageCheckDisabledProperty =
            DependencyProperty.Register("ImageCheckDisabled", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_select_d.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// CheckButton图片Disabled
        /// </summary>
        public ImageSource ImageCheckDisabled
        {
            get { return this.GetValue(ImageCheckDisabledProperty) as ImageSource; }
            set { this.SetValue(ImageCheckDisabledProperty, value); }
        }


        /// <summary>
        /// UnCheckButton图片Normal
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckNormalProperty =
            DependencyProperty.Register("ImageUnCheckNormal", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_unselect_n.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// UnCheckButton图片Normal
        /// </summary>
        public ImageSource ImageUnCheckNormal
        {
            // The four UnCheck properties mirror the four Check ones, so each state has its own
            // pair of images. Replacing one image of a pair leaves the other on its default.
            get { return this.GetValue(ImageUnCheckNormalProperty) as ImageSource; }
            set { this.SetValue(ImageUnCheckNormalProperty, value); }
        }

        /// <summary>
        /// UnCheckButton图片Focused
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckFocusedProperty =
            DependencyProperty.Register("ImageUnCheckFocused", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_unselect_h.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// UnCheckButton图片Focused
        /// </summary>
        public ImageSource ImageUnCheckFocused
        {
            get { return this.GetValue(ImageUnCheckFocusedProperty) as ImageSource; }
            set { this.SetValue(ImageUnCheckFocusedProperty, value); }
        }

        /// <summary>
        /// UnCheckButton图片Pressed
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckPressedProperty =
            DependencyProperty.Register("ImageUnCheckPressed", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_unselect_p.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// UnCheckButton图片Pressed
        /// </summary>
        public ImageSource ImageUnCheckPressed
        {
            get { return this.GetValue(ImageUnCheckPressedProperty) as ImageSource; }
            set { this.SetValue(ImageUnCheckPressedProperty, value); }
        }

        /// <summary>
        /// UnCheckButton图片Disabled
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckDisabledProperty =
            DependencyProperty.Register("ImageUnCheckDisabled", typeof(ImageSource), typeof(HCCheckBox),
                new PropertyMetadata(new BitmapImage(new Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/check_box_unselect_d.png", UriKind.RelativeOrAbsolute))));
        /// <summary>
        /// UnCheckButton图片Disabled
        /// </summary>
        public ImageSource ImageUnCheckDisabled
        {
            get { return this.GetValue(ImageUnCheckDisabledProperty) as ImageSource; }
            set { this.SetValue(ImageUnCheckDisabledProperty, value); }
        }
        #endregion

        #region 文字颜色属性
        /// <summary>
        /// 一般字体颜色
        /// </summary>
        public static readonly DependencyProperty ColorNormalProperty =
            DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(HCCheckBox),
                new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 一般字体颜色
        /// </summary>
        public Brush ColorNormal
        {
            // Unlike the image getters, this uses a direct cast; null still passes through because
            // Brush is a reference type. All four brushes default to Brushes.White, which is
            // frozen, so the shared default cannot be changed through one control.
            get { return (Brush)GetValue(ColorNormalProperty); }
            set { SetValue(ColorNormalProperty, value); }
        }

        /// <summary>
        /// 获得焦点字体颜色
        /// </summary>
        public static readonly DependencyProperty ColorFocusedProperty =
            DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(HCCheckBox),
                new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 获得焦点字体颜色
        /// </summary>
        public Brush ColorFocused
        {
            get { return (Brush)GetValue(ColorFocusedProperty); }
            set { SetValue(ColorFocusedProperty, value); }
        }

        /// <summary>
        /// 按下字体颜色
        /// </summary>
        public static readonly DependencyProperty ColorPressedProperty =
            DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(HCCheckBox),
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
            DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(HCCheckBox),
                new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 禁用字体颜色
        /// </summary>
        public Brush ColorDisabled
        {
            // With every state brush at white by default, the text looks the same in all four
            // states until at least one of these brushes is set.
            get { return (Brush)GetValue(ColorDisabledProperty); }
            set { SetValue(ColorDisabledProperty, value); }
        }
        #endregion


        #region 图片高宽属性

        /// <summary>
        /// 图片宽
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register("ImageWidth", typeof(double), typeof(HCCheckBox),
                new UIPropertyMetadata(26.0));
        /// <summary>
        /// 图片宽
        /// </summary>
        public double ImageWidth
        {
            // The default must stay the double literal 26.0, because registering a double property
            // with an int default such as 26 makes Register throw while the type is initialised.
            // The unboxing cast here relies on the stored value always being a double, which the
            // property system enforces.
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// 图片高
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register("ImageHeight", typeof(double), typeof(HCCheckBox),
                new UIPropertyMetadata(26.0));
        /// <summary>
        /// 图片高
        /// </summary>
        public double ImageHeight
        {
            // ImageHeight defaults to the same 26.0 as ImageWidth, so the image is square unless
            // one of the two is changed.
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        #endregion

        /// <summary>
        /// 静态
        /// </summary>
        static HCCheckBox()
        {
            // Overriding the default style key makes WPF look up a style keyed by
            // typeof(HCCheckBox) instead of the CheckBox style. Without it the control would
            // render with the plain CheckBox template, and none of the properties above would have
            // any visible effect.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HCCheckBox),
                new FrameworkPropertyMetadata(typeof(HCCheckBox)));
        }

    }
}
