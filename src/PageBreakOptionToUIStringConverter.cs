/*
 * Maps a page-break option to its localized UI label for one-way WPF bindings. The value is parsed
 * through its ToString text, so an enum value or its member name both work. Null, unparsable or
 * unlisted values produce an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public class PageBreakOptionToUIStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var retVal = string.Empty;

            // A null value gives null text, TryParse fails, and the label stays empty.
            if (Enum.TryParse(value?.ToString(), out TELTATRO.CatapultProjectKit.PageBreakOption option))
            {
                switch (option)
                {
                    case TELTATRO.CatapultProjectKit.PageBreakOption.UsePageBreaks:
                        retVal = WordWizardStrings.UsePageBreaks;
                        break;

                    case TELTATRO.CatapultProjectKit.PageBreakOption.ConvertPageBreaks:
                        retVal = WordWizardStrings.ConvertPageBreaks;
                        break;

                    case TELTATRO.CatapultProjectKit.PageBreakOption.IgnorePageBreaks:
                        retVal = WordWizardStrings.IgnorePageBreaks;
                        break;

                    // A numeric string for an undefined member parses but matches no case, so the
                    // label stays empty.
                    default:
                        break;
                }
            }
            
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter has no reverse mapping, so only one-way bindings work.
            throw new NotImplementedException();
        }
    }
}
