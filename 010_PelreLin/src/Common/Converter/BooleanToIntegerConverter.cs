/*
 * WPF value converter mapping a boxed true to 1 and anything else, including null or non-bool
 * values, to 0; ConvertBack turns only a boxed int 1 into true and every other value into false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PelreLin.Common.Converter
{
    /// <summary>
    /// Boolean을 Integer로 변환
    /// </summary>
    public sealed class BooleanToIntegerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool)value == true) ? 1 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is int && (int)value == 1) ? true : false;
        }
    }
}
