/*
 * Supplies a radio button whose look is driven by dependency properties instead of fixed visuals:
 * eight images, one for each pairing of checked or unchecked with normal, focused, pressed or
 * disabled, plus four brushes for the same interaction states, and an image size. Each property is
 * registered once in a static field with a default, and a CLR wrapper reads or writes it through
 * GetValue and SetValue. The class itself holds no code that picks an image or brush by state;
 * that choice belongs to whatever style or template binds to these properties. The static
 * constructor points the control at a default style keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// Derives from RadioButton, so grouping, IsChecked toggling and mutual exclusion come from the
    /// base class unchanged. The image defaults are pack URIs into this assembly's resources,
    /// created once when the type is initialized and shared as the default by every instance that
    /// does not set its own value.
    /// </summary>
    public class HCRadioButton : RadioButton
    {
        /// <summary>
        /// 选中模式下的正常状态图片
        /// </summary>
        public static readonly DependencyProperty ImageCheckNormalProperty =
            DependencyProperty.Register("ImageCheckNormal", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_select_n.png"))));

        /// <summary>
        /// 选中模式下的焦点状态图片
        /// </summary>
        public static readonly DependencyProperty ImageCheckFocusedProperty =
            DependencyProperty.Register("ImageCheckFocused", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_select_h.png"))));

        /// <summary>
        /// 选中模式下的按下状态图片
        /// </summary>
        public static readonly DependencyProperty ImageCheckPressedProperty =
            DependencyProperty.Register("ImageCheckPressed", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_select_p.png"))));

        /// <summary>
        /// 选中模式下的不可用状态图片
        /// </summary>
        public static readonly DependencyProperty ImageCheckDisabledProperty =
            DependencyProperty.Register("ImageCheckDisabled", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_select_d.png"))));

        /// <summary>
        /// 非选中模式下的正常状态图片
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckNormalProperty =
            DependencyProperty.Register("ImageUnCheckNormal", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_unselect_n.png"))));

        /// <summary>
        /// 非选中模式下的焦点状态图片
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckFocusedProperty =
            DependencyProperty.Register("ImageUnCheckFocused", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_unselect_h.png"))));

        /// <summary>
        /// 非选中模式下的按下状态图片
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckPressedProperty =
            DependencyProperty.Register("ImageUnCheckPressed", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_unselect_p.png"))));

        /// <summary>
        /// 非选中模式下的不可用状态图片
        /// </summary>
        public static readonly DependencyProperty ImageUnCheckDisabledProperty =
            DependencyProperty.Register("ImageUnCheckDisabled", typeof(ImageSource), typeof(HCRadioButton),
                new PropertyMetadata(new BitmapImage(
                    new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/radio_btn_unselect_d.png"))));

        /// <summary>
        /// 正常状态颜色
        /// </summary>
        public static readonly DependencyProperty ColorNormalProperty =
            DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(HCRadioButton),
            new UIPropertyMetadata(Brushes.White));

        /// <summary>
        /// 焦点状态颜色
        /// </summary>
        public static readonly DependencyProperty ColorFocusedProperty =
            DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(HCRadioButton),
            new UIPropertyMetadata(Brushes.White));

        /// <summary>
        /// 按下状态颜色
        /// </summary>
        public static readonly DependencyProperty ColorPressedProperty =
            DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(HCRadioButton),
            new UIPropertyMetadata(Brushes.White));
        /// <summary>
        /// 不可用状态颜色
        /// </summary>
        public static readonly DependencyProperty ColorDisabledProperty =
            DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(HCRadioButton),
            new UIPropertyMetadata(Brushes.White));

        /// <summary>
        /// 图片宽度
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register("ImageWidth", typeof(double), typeof(HCRadioButton), new UIPropertyMetadata(26.0));

        /// <summary>
        /// 图片高度
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register("ImageHeight", typeof(double), typeof(HCRadioButton), new UIPropertyMetadata(26.0));

        /// <summary>
        /// Runs once per application domain, before the first instance is created or any static
        /// member is used.
        /// </summary>
        static HCRadioButton()
        {
            // Without this override the control would inherit RadioButton's style key and be drawn
            // with the standard radio button look. A style targeting HCRadioButton is then what
            // has to consume the image and color properties.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HCRadioButton), new FrameworkPropertyMetadata(typeof(HCRadioButton)));
        }

        /// <summary>
        /// 图片宽度
        /// </summary>
        public double ImageWidth
        {
            // Unboxing with a direct cast is safe here because the property is registered as
            // double with a default of 26.0, so GetValue never returns null.
            get
            {
                return (double)GetValue(ImageWidthProperty);
            }
            // No validation callback is registered, so zero, negative or NaN widths are stored as
            // given; SetValue throws only if the value's type does not match double.
            set { SetValue(ImageWidthProperty, value); }
        }

        /// <summary>
        /// 图片高度
        /// </summary>
        public double ImageHeight
        {
            // Same scheme as ImageWidth: a double with a 26.0 default, so an untouched control
            // gets a 26 by 26 image area.
            get
            {
                return (double)GetValue(ImageHeightProperty);
            }
            // Accepts any double, including negatives, because no validation is attached to the
            // registration.
            set { SetValue(ImageHeightProperty, value); }
        }

        #region RB背景图片
        /// <summary>
        /// 选中模式下的正常状态图片
        /// </summary>
        public ImageSource ImageCheckNormal
        {
            // The checked and normal image is what the checked button shows when it is neither
            // focused, pressed nor disabled, provided the template binds it that way.
            get
            {
                // The as cast yields null rather than throwing when the stored value is not an
                // ImageSource, for instance after it was explicitly set to null.
                return GetValue(ImageCheckNormalProperty) as ImageSource;
            }
            // XAML, styles and bindings write through SetValue directly and skip this wrapper, so
            // logic added here would not run for values set in markup. The name string in the
            // Register call must keep matching the wrapper name for markup to resolve the
            // property.
            set { SetValue(ImageCheckNormalProperty, value); }
        }

        /// <summary>
        /// 选中模式下的焦点状态图片
        /// </summary>
        public ImageSource ImageCheckFocused
        {
            // Default is the radio_btn_select_h resource, the checked look for the focused state.
            get
            {
                return GetValue(ImageCheckFocusedProperty) as ImageSource;
            }
            set { SetValue(ImageCheckFocusedProperty, value); }
        }

        /// <summary>
        /// 选中模式下的按下状态图片
        /// </summary>
        public ImageSource ImageCheckPressed
        {
            // Default is the radio_btn_select_p resource, the checked look while pressed.
            get
            {
                return GetValue(ImageCheckPressedProperty) as ImageSource;
            }
            set { SetValue(ImageCheckPressedProperty, value); }
        }

        /// <summary>
        /// 选中模式下的不可用状态图片
        /// </summary>
        public ImageSource ImageCheckDisabled
        {
            // Default is the radio_btn_select_d resource, the checked look when IsEnabled is
            // false.
            get
            {
                return GetValue(ImageCheckDisabledProperty) as ImageSource;
            }
            set { SetValue(ImageCheckDisabledProperty, value); }
        }

        /// <summary>
        /// 非选中模式下的正常状态图片
        /// </summary>
        public ImageSource ImageUnCheckNormal
        {
            // The four unchecked images mirror the checked ones and differ only in the unselect
            // resource names used as defaults, so swapping a theme means overriding all eight.
            get
            {
                return GetValue(ImageUnCheckNormalProperty) as ImageSource;
            }
            set { SetValue(ImageUnCheckNormalProperty, value); }
        }

        /// <summary>
        /// 非选中模式下的焦点状态图片
        /// </summary>
        public ImageSource ImageUnCheckFocused
        {
            // Default is the radio_btn_unselect_h resource.
            get
            {
                return GetValue(ImageUnCheckFocusedProperty) as ImageSource;
            }
            set { SetValue(ImageUnCheckFocusedProperty, value); }
        }

        /// <summary>
        /// 非选中模式下的按下状态图片
        /// </summary>
        public ImageSource ImageUnCheckPressed
        {
            // Default is the radio_btn_unselect_p resource.
            get
            {
                return GetValue(ImageUnCheckPressedProperty) as ImageSource;
            }
            set { SetValue(ImageUnCheckPressedProperty, value); }
        }

        /// <summary>
        /// 非选中模式下的不可用状态图片
        /// </summary>
        public ImageSource ImageUnCheckDisabled
        {
            // Default is the radio_btn_unselect_d resource.
            get
            {
                return GetValue(ImageUnCheckDisabledProperty) as ImageSource;
            }
            set { SetValue(ImageUnCheckDisabledProperty, value); }
        }
        #endregion

        #region 文字颜色
        /// <summary>
        /// All four brushes default to Brushes.White, so text color stays the same in every state
        /// until a style or caller sets different ones.
        /// </summary>
        public Brush ColorNormal
        {
            get
            {
                // A direct cast is used here, unlike the image getters, but a null value still
                // comes back as null rather than throwing because reference casts allow null.
                return (Brush)GetValue(ColorNormalProperty);
            }
            set { SetValue(ColorNormalProperty, value); }
        }

        /// <summary>
        /// Brush for the focused state; white by default, like the other three.
        /// </summary>
        public Brush ColorFocused
        {
            get
            {
                return (Brush)GetValue(ColorFocusedProperty);
            }
            set { SetValue(ColorFocusedProperty, value); }
        }

        /// <summary>
        /// Brush for the pressed state; white by default.
        /// </summary>
        public Brush ColorPressed
        {
            get
            {
                return (Brush)GetValue(ColorPressedProperty);
            }
            set { SetValue(ColorPressedProperty, value); }
        }

        /// <summary>
        /// Brush for the disabled state; white by default, so a disabled button's text is not
        /// visually dimmed unless this is set.
        /// </summary>
        public Brush ColorDisabled
        {
            get
            {
                // Returns the locally set value, a style or template value, or the white default,
                // in WPF's usual precedence order.
                return (Brush)GetValue(ColorDisabledProperty);
            }
            set { SetValue(ColorDisabledProperty, value); }
        }
        #endregion
    }
};
