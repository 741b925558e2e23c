/*
 * WPF binding converter that shortens a path for display. It keeps the end of the path and
 * replaces the cut-off start with "..." once the text would be wider than 235 units, measured in a
 * TextBlock with font size 12 and a font from the application's resource dictionary.
 * LeftTrimmingWithWordEclipse returns paths that already fit unchanged. When the last folder name
 * alone is too wide, NeedToTrimFirstDirName cuts inside that name. Otherwise whole folder names
 * are added from the end until the next one would overflow. GetActualWidth and GetTrimmedPath
 * measure and build every candidate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace PelreLin.Common.Converter
{
    public sealed class StringToLeftTrimmedStringConverter : IValueConverter
    {
        private static readonly String TRIMMING_WORD = "...";
        /// <summary>
        /// Width limit in WPF device-independent units, compared against
        /// TextBlock.DesiredSize.Width.
        /// </summary>
        private static readonly double MAX_TEXT_WIDTH = 235.0;

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Null and non-string values show a lone directory separator, the same as an empty
            // string.
            return (value is String) ? LeftTrimmingWithWordEclipse(value as String) : Path.DirectorySeparatorChar.ToString();
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private String LeftTrimmingWithWordEclipse(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return Path.DirectorySeparatorChar.ToString();
            }

            TextBlock textBlock = new TextBlock();
            textBlock.FontSize = 12.0;
            textBlock.FontFamily = GetFont();

            // Measured without the "..." prefix, so a path that fits is shown whole.
            if (MAX_TEXT_WIDTH >= GetActualWidth(textBlock, path, true, false))
            {
                return path;
            }

            String[] dirNamePartArray = path.Split(Path.DirectorySeparatorChar);
            IEnumerable<String> reversedDirNamePartArray = dirNamePartArray.Reverse();

            if (reversedDirNamePartArray.Count() > 0)
            {
                String dirName;

                // The split always yields at least one element, so this check runs for every
                // over-wide path.
                if (NeedToTrimFirstDirName(textBlock, reversedDirNamePartArray, out dirName))
                {
                    return dirName;
                }
            }

            String current = "";
            String previous = null;

            // Builds growing suffixes from the end: for "C:\a\b\c" the candidates are "c", "b\c",
            // "a\b\c". The first one whose "...\" form is too wide makes the previous, fitting
            // suffix the result.
            foreach (String dirNamePart in reversedDirNamePartArray)
            {
                current = (previous == null) ? dirNamePart : dirNamePart + Path.DirectorySeparatorChar + current;

                // The full path itself is never tested here, so a loop that reaches it falls
                // through and returns the path.
                if (path != current && MAX_TEXT_WIDTH < GetActualWidth(textBlock, current, true, true))
                {
                    return GetTrimmedPath(previous, true);
                }

                previous = current;
            }

            return path;
        }

        private Boolean NeedToTrimFirstDirName(TextBlock textBlock, IEnumerable<String> reversedDirNamePart, out String trimmedDirName)
        {
            String dirName = "";

            // A path ending in a separator gives an empty last part, so the part before it is used
            // with a backslash, e.g. "C:\" splits into "C:" and "".
            if (reversedDirNamePart.ElementAt(0) == "" && reversedDirNamePart.Count() > 1)
            {
                dirName = reversedDirNamePart.ElementAt(1) + @"\"; // When root directory : ex) C:\
            }
            else
            {
                dirName = reversedDirNamePart.ElementAt(0);
            }

            StringBuilder str = new StringBuilder();

            // Grows the name one character at a time from its end and stops at the first suffix
            // whose "..." form exceeds the limit.
            foreach (Char c in dirName.Reverse())
            {
                str.Insert(0, c);

                if (MAX_TEXT_WIDTH < GetActualWidth(textBlock, str.ToString(), false, true))
                {
                    trimmedDirName = GetTrimmedPath(str.ToString(), false);

                    return true;
                }
            }

            trimmedDirName = GetTrimmedPath(str.ToString(), false);

            return false;
        }

        private Double GetActualWidth(TextBlock textBlock, String str, Boolean hasHierarchy, Boolean addTrimming)
        {
            // hasHierarchy picks "...\" over "..." as the prefix, so the measured text matches
            // what would be returned.
            textBlock.Text = (addTrimming) ? GetTrimmedPath(str, hasHierarchy) : str;
            textBlock.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            return textBlock.DesiredSize.Width;
        }

        private String GetTrimmedPath(String path, Boolean hasHierarchy)
        {
            return (hasHierarchy) ? TRIMMING_WORD + Path.DirectorySeparatorChar + path : TRIMMING_WORD + path;
        }

        private FontFamily GetFont()
        {
            // A new ResourceDictionary is loaded on each call. The "as" cast yields null when the
            // entry is not a FontFamily.
            return (new ResourceDictionary { Source = new Uri("/PelreLin;component/Styles/ResourceDictionary.xaml", UriKind.RelativeOrAbsolute) }["FontFamily_MuseoSansForTorritix"]) as FontFamily;
        }
    }
}
