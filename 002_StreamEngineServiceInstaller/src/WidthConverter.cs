/*
 * A multi-value converter that subtracts twice the second bound value from the first, floors the
 * result at zero and passes NaN through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace StreamEngineService_Installer
{
    /// <summary>
    /// 根据提供的值返回一个宽度
    /// 公式：values[0] - values[1] * 2
    /// </summary>
    public class WidthConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A boxed double NaN equals NaN under Double.Equals, so an Auto width is returned as
            // is.
            if (values[0].Equals(Double.NaN))
            {
                return values[0];
            }
            
            var w = double.Parse(System.Convert.ToString(values[0], culture), culture.NumberFormat);
            var h = double.Parse(System.Convert.ToString(values[1], culture), culture.NumberFormat);
            
            // For example, 100 and 10 give 80, while 15 and 10 give -5, which is returned as 0.0.
            var newValue = w - h * 2;

            if (newValue < 0)
            {
                return 0.0;
            }

            return newValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings that use this converter must be one-way.
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
