/*
 * Two WPF value converters test whether a bound value, converted to an integer (such as an enum),
 * equals any integer in a '|'-separated converter parameter. One converter turns a match into
 * Visible and anything else into Collapsed. The other turns a match into true and anything else
 * into false. An error while converting also gives Collapsed or false. Only the bool converter
 * converts back, and it hands back the parameter when the control is checked.
 */
using Microsoft.Win32;
using StreamEngineService_Installer.TOOL;
using System;
using System.Globalization;
using System.Windows.Data;

namespace StreamEngineService_Installer
{
    public class Enum2VisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Example: value 2 with parameter "1|2" compares against 1, then 2, and returns Visible,
        /// while parameter "1|3" returns Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any target type other than Visibility gets null, not Collapsed.
            if (targetType != typeof(System.Windows.Visibility))
                return null;

            try
            {
                int paraInt = 0;
                if ((parameter != null) && (!string.IsNullOrEmpty(parameter.ToString())))
                {
                    string[] paraArray = parameter.ToString().Split('|');
                    foreach (string s in paraArray)
                    {
                        // A token that isn't an integer throws here and goes to the catch, so
                        // tokens after it are never compared.
                        paraInt = System.Convert.ToInt32(s);
                        if (System.Convert.ToInt32(value) == paraInt)
                        {
                            return System.Windows.Visibility.Visible;
                        }
                    }
                }
                return System.Windows.Visibility.Collapsed;
            }
            catch (Exception e)
            {
                // A value that can't become an int also ends here, so the element is hidden and no
                // exception reaches the binding.
                return System.Windows.Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class Enum2BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Accepts a target type of bool or nullable bool.
            if((targetType != typeof(bool))
                && (targetType != typeof(bool))
                && (targetType != typeof(bool?)))
                return null;

            try
            {
                int paraInt = 0;
                if ((parameter != null) && (!string.IsNullOrEmpty(parameter.ToString())))
                {
                    string[] paraArray = parameter.ToString().Split('|');
                    foreach(string s in paraArray)
                    {
                        paraInt = System.Convert.ToInt32(s);
                        if (System.Convert.ToInt32(value) == paraInt)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value == null) || (parameter == null))
                return null;
            // This cast expects a boxed bool, and any other type throws InvalidCastException.
            bool input = (bool)value;

            if (input)
            {
                // Returns the parameter object itself, such as the string "2", and a parameter
                // like "1|2" comes back whole.
                return parameter;
            }
            else
            {
                // When the control is unchecked, null is returned as the source value.
                return null;
            }
        }
    }
}
