/*
 * Defines a ToggleButton subclass whose visuals are described as three image segments (left,
 * center and right) for each of four states (normal, focused, pressed and disabled). That gives
 * twelve image dependency properties, plus four state brushes and two Stretch settings. A style or
 * control template keyed to this type can bind to them segment by segment. Image defaults are
 * bitmaps loaded by pack URI from the installer assembly's resources and built once when the type
 * initializes. Brushes default to white and both stretch settings default to Fill, and the CLR
 * properties only wrap GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// Button with different image as a state of button.
    /// </summary>
    public class HCToggleButton : ToggleButton
    {
        // 왼쪽 이미지 - Normal
        public static readonly DependencyProperty ImageNormalLeftProperty = DependencyProperty.Register(
            "ImageNormalLeft", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_l_n.png")))
            );

        // 가운데 기본 이미지
        public static readonly DependencyProperty ImageNormalCenterProperty = DependencyProperty.Register(
            "ImageNormalCenter",
            typeof(ImageSource),
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_m_n.png")))
            );

        // 오른쪽 이미지 - Normal
        public static readonly DependencyProperty ImageNormalRightProperty = DependencyProperty.Register(
            "ImageNormalRight", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_r_n.png")))
            );


        // 이미지 - Focused
        public static readonly DependencyProperty ImageFocusedLeftProperty = DependencyProperty.Register(
            "ImageFocusedLeft", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_l_h.png")))
            );

        /// <summary>
        /// Holds the center segment for the focused state. Like every image default here, it is a
        /// single BitmapImage created in the static initializer, so all toggle buttons that never
        /// set this property share the same object rather than each loading its own copy.
        /// </summary>
        public static readonly DependencyProperty ImageFocusedCenterProperty = DependencyProperty.Register(
            "ImageFocusedCenter",
            typeof(ImageSource),
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_m_h.png")))
            );

        /// <summary>
        /// The left, center and right properties for one state are independent. If a caller
        /// overrides only one of them, the other two keep their default gray images.
        /// </summary>
        public static readonly DependencyProperty ImageFocusedRightProperty = DependencyProperty.Register(
            "ImageFocusedRight", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_r_h.png")))
            );


        // 이미지 - Pressed
        public static readonly DependencyProperty ImagePressedLeftProperty = DependencyProperty.Register(
            "ImagePressedLeft", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_l_p.png")))
            );

        public static readonly DependencyProperty ImagePressedCenterProperty = DependencyProperty.Register(
            "ImagePressedCenter",
            typeof(ImageSource),
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_m_p.png")))
            );

        public static readonly DependencyProperty ImagePressedRightProperty = DependencyProperty.Register(
            "ImagePressedRight", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_r_p.png")))
            );


        // 이미지 - Disabled
        public static readonly DependencyProperty ImageDisabledLeftProperty = DependencyProperty.Register(
            "ImageDisabledLeft", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_l_d.png")))
            );

        /// <summary>
        /// These images only take effect if the template switches to them when IsEnabled is false;
        /// the properties themselves don't react to state.
        /// </summary>
        public static readonly DependencyProperty ImageDisabledCenterProperty = DependencyProperty.Register(
            "ImageDisabledCenter",
            typeof(ImageSource),
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_m_d.png")))
            );

        public static readonly DependencyProperty ImageDisabledRightProperty = DependencyProperty.Register(
            "ImageDisabledRight", 
            typeof(ImageSource), 
            typeof(HCToggleButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/btn_gray_r_d.png")))
            );

        // 색상 - Normal
        public static readonly DependencyProperty ColorNormalProperty =
                DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(HCToggleButton),
                    new UIPropertyMetadata(Brushes.White));

        // 색상 - Focused
        public static readonly DependencyProperty ColorFocusedProperty =
                DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(HCToggleButton),
                    new UIPropertyMetadata(Brushes.White));

        // 색상 - Pressed
        public static readonly DependencyProperty ColorPressedProperty =
                DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(HCToggleButton),
                    new UIPropertyMetadata(Brushes.White));

        // 색상 - Disabled
        public static readonly DependencyProperty ColorDisabledProperty =
                DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(HCToggleButton),
                    new UIPropertyMetadata(Brushes.White));

        // 세로 이미지 확장 설정
        public static readonly DependencyProperty LeftStretchProperty = DependencyProperty.Register(
            "LeftStretch",
            typeof(Stretch),
            typeof(HCToggleButton),
            new UIPropertyMetadata(Stretch.Fill)
            );

        // 세로 이미지 확장 설정
        public static readonly DependencyProperty RightStretchProperty = DependencyProperty.Register(
            "RightStretch",
            typeof(Stretch),
            typeof(HCToggleButton),
            new UIPropertyMetadata(Stretch.Fill)
            );
        /// <summary>
        /// Runs once before first use. Overriding DefaultStyleKey makes WPF search the theme
        /// resources for a style keyed by typeof(HCToggleButton) rather than reusing the base
        /// ToggleButton style, so this control's look comes from that style.
        /// </summary>
        static HCToggleButton()
        {
            //Override the metadata of the DefaultStyleKey property.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HCToggleButton), new FrameworkPropertyMetadata(typeof(HCToggleButton)));
        }

        /// <summary>
        /// Bindings and XAML set the value through SetValue without calling this setter, so
        /// validation or side effects belong in metadata callbacks, not here.
        /// </summary>
        public ImageSource ImageNormalLeft
        {
            // Resolves the effective value in WPF precedence order, from a local value through
            // style to the default. With nothing set, it returns the shared default image; if null
            // was set explicitly, it returns null.
            get { return GetValue(ImageNormalLeftProperty) as ImageSource; }
            set { SetValue(ImageNormalLeftProperty, value); }
        }
        public ImageSource ImageNormalCenter
        {
            get { return GetValue(ImageNormalCenterProperty) as ImageSource; }
            set { SetValue(ImageNormalCenterProperty, value); }
        }
        public ImageSource ImageNormalRight
        {
            get { return GetValue(ImageNormalRightProperty) as ImageSource; }
            set { SetValue(ImageNormalRightProperty, value); }
        }

        public ImageSource ImageFocusedLeft
        {
            get { return GetValue(ImageFocusedLeftProperty) as ImageSource; }
            set { SetValue(ImageFocusedLeftProperty, value); }
        }
        public ImageSource ImageFocusedCenter
        {
            get { return GetValue(ImageFocusedCenterProperty) as ImageSource; }
            set { SetValue(ImageFocusedCenterProperty, value); }
        }
        public ImageSource ImageFocusedRight
        {
            get { return GetValue(ImageFocusedRightProperty) as ImageSource; }
            set { SetValue(ImageFocusedRightProperty, value); }
        }

        public ImageSource ImagePressedLeft
        {
            get { return GetValue(ImagePressedLeftProperty) as ImageSource; }
            set { SetValue(ImagePressedLeftProperty, value); }
        }
        public ImageSource ImagePressedCenter
        {
            get { return GetValue(ImagePressedCenterProperty) as ImageSource; }
            set { SetValue(ImagePressedCenterProperty, value); }
        }
        public ImageSource ImagePressedRight
        {
            get { return GetValue(ImagePressedRightProperty) as ImageSource; }
            set { SetValue(ImagePressedRightProperty, value); }
        }

        public ImageSource ImageDisabledLeft
        {
            get { return GetValue(ImageDisabledLeftProperty) as ImageSource; }
            set { SetValue(ImageDisabledLeftProperty, value); }
        }
        public ImageSource ImageDisabledCenter
        {
            get { return GetValue(ImageDisabledCenterProperty) as ImageSource; }
            set { SetValue(ImageDisabledCenterProperty, value); }
        }
        public ImageSource ImageDisabledRight
        {
            get { return GetValue(ImageDisabledRightProperty) as ImageSource; }
            set { SetValue(ImageDisabledRightProperty, value); }
        }

        /// <summary>
        /// All four state brushes default to the same Brushes.White instance, which is frozen, so
        /// sharing it across instances is allowed. A state only looks different once a style or
        /// caller sets its own brush.
        /// </summary>
        public Brush ColorNormal
        {
            get { return (Brush)GetValue(ColorNormalProperty); }
            set { SetValue(ColorNormalProperty, value); }
        }
        public Brush ColorFocused
        {
            get { return (Brush)GetValue(ColorFocusedProperty); }
            set { SetValue(ColorFocusedProperty, value); }
        }
        public Brush ColorPressed
        {
            get { return (Brush)GetValue(ColorPressedProperty); }
            set { SetValue(ColorPressedProperty, value); }
        }
        public Brush ColorDisabled
        {
            get { return (Brush)GetValue(ColorDisabledProperty); }
            set { SetValue(ColorDisabledProperty, value); }
        }

        /// <summary>
        /// Sets the Stretch mode for the left segment; it is registered with the enum type and
        /// defaults to Fill. With Fill, the image is scaled to the full width and height it is
        /// given, and its aspect ratio is ignored.
        /// </summary>
        public Stretch LeftStretch
        {
            // Unboxes the stored enum. The value can't be null here, because the property is
            // registered with the value type Stretch: SetValue rejects null, and the Fill default
            // is present when nothing else is set.
            get { return (Stretch)GetValue(LeftStretchProperty); }
            set { SetValue(LeftStretchProperty, value); }
        }

        /// <summary>
        /// Sets the Stretch mode for the right segment, kept separate from LeftStretch so the two
        /// ends can scale differently. There is no matching property for the center segment.
        /// </summary>
        public Stretch RightStretch
        {
            get { return (Stretch)GetValue(RightStretchProperty); }
            // A local value set here outranks style setters and style triggers for this property.
            // A value assigned in code therefore stays even when the style would change it.
            set { SetValue(RightStretchProperty, value); }
        }
    }
}
