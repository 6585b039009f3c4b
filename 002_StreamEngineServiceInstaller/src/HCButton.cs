/*
 * Defines a Button subclass that holds one image and one brush for each of four visual states
 * (normal, focused, pressed and disabled) as dependency properties, so a style or control template
 * can bind to them per state. The static fields register the properties with WPF, and the static
 * constructor points the default style lookup at this type. The CLR properties only wrap GetValue
 * and SetValue. Each image default is a bitmap loaded by pack URI from the installer assembly's
 * own resources, and each brush defaults to white.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// Button with different image as a state of button.
    /// </summary>
    public class HCButton : Button
    {
        // 이미지 - Normal
        public static readonly DependencyProperty ImageNormalProperty = DependencyProperty.Register(
            "ImageNormal", 
            typeof(ImageSource), 
            typeof(HCButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/ic_close_n.png")))
            );
        
        // 이미지 - Focused
        public static readonly DependencyProperty ImageFocusedProperty = DependencyProperty.Register(
            "ImageFocused", 
            typeof(ImageSource), 
            typeof(HCButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/ic_close_h.png")))
            );

        // 이미지 - Pressed
        public static readonly DependencyProperty ImagePressedProperty = DependencyProperty.Register(
            "ImagePressed", 
            typeof(ImageSource), 
            typeof(HCButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/ic_close_p.png")))
            );

        // 이미지 - Disabled
        public static readonly DependencyProperty ImageDisabledProperty = DependencyProperty.Register(
            "ImageDisabled", 
            typeof(ImageSource), 
            typeof(HCButton),
            new PropertyMetadata(new BitmapImage(new System.Uri("pack://application:,,,/StreamEngineService_Installer;component/Resource/ThemeImage/HCImage/ic_close_d.png")))
            );

        // 색상 - Normal
        public static readonly DependencyProperty ColorNormalProperty =
                DependencyProperty.Register("ColorNormal", typeof(Brush), typeof(HCButton),
                    new UIPropertyMetadata(Brushes.White));

        // 색상 - Focused
        public static readonly DependencyProperty ColorFocusedProperty =
                DependencyProperty.Register("ColorFocused", typeof(Brush), typeof(HCButton),
                    new UIPropertyMetadata(Brushes.White));

        // 색상 - Pressed
        public static readonly DependencyProperty ColorPressedProperty =
                DependencyProperty.Register("ColorPressed", typeof(Brush), typeof(HCButton),
                    new UIPropertyMetadata(Brushes.White));

        // 색상 - Disabled
        public static readonly DependencyProperty ColorDisabledProperty =
                DependencyProperty.Register("ColorDisabled", typeof(Brush), typeof(HCButton),
                    new UIPropertyMetadata(Brushes.White));

        /// <summary>
        /// Runs once before the first HCButton is used. Overriding DefaultStyleKey with this type
        /// makes WPF look for a theme style keyed by typeof(HCButton) instead of reusing the plain
        /// Button style, so any template bound to the properties below has to come from a style
        /// keyed to this type.
        /// </summary>
        static HCButton()
        {
            //Override the metadata of the DefaultStyleKey property.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HCButton), new FrameworkPropertyMetadata(typeof(HCButton)));
        }

        /// <summary>
        /// WPF bindings, styles and XAML attributes write through SetValue directly and skip this
        /// wrapper. Logic added to these get or set bodies would not run for them; put such logic
        /// in property metadata callbacks instead.
        /// </summary>
        public ImageSource ImageNormal
        {
            // Resolves the effective value in WPF precedence order. When nothing is set, this
            // returns the single BitmapImage built in the static initializer, which every instance
            // without its own image shares.
            get { return GetValue(ImageNormalProperty) as ImageSource; }
            set { SetValue(ImageNormalProperty, value); }
        }
        public ImageSource ImageFocused
        {
            get { return GetValue(ImageFocusedProperty) as ImageSource; }
            set { SetValue(ImageFocusedProperty, value); }
        }
        public ImageSource ImagePressed
        {
            get { return GetValue(ImagePressedProperty) as ImageSource; }
            set { SetValue(ImagePressedProperty, value); }
        }
        /// <summary>
        /// Null is a valid value for this reference-typed property, and the getter then returns
        /// null rather than the default image.
        /// </summary>
        public ImageSource ImageDisabled
        {
            get { return GetValue(ImageDisabledProperty) as ImageSource; }
            set { SetValue(ImageDisabledProperty, value); }
        }
        /// <summary>
        /// The default is the shared, frozen Brushes.White, so all four states look the same until
        /// a caller or style sets a different brush. The cast passes null through if a null brush
        /// was set.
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
    }
}
