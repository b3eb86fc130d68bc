/*
 * Turns an inline-formatting option into its localized UI label for one-way WPF bindings. The
 * value is parsed by its ToString text, so both the enum value and its name work. Unparsable
 * input, null and unlisted values give an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public class InlineFormattingOptionToUIStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var retVal = string.Empty;

            // With a null value the text is null, so TryParse fails and the empty label is
            // returned.
            if(Enum.TryParse(value?.ToString(), out TELTATRO.CatapultProjectKit.InlineFormattingOption option))
            {
                switch (option)
                {
                    case TELTATRO.CatapultProjectKit.InlineFormattingOption.KeepInlineFormatting:
                        retVal = WordWizardStrings.KeepInlineFormatting;
                        break;

                    case TELTATRO.CatapultProjectKit.InlineFormattingOption.ConvertInlineFormattingToCssStyles:
                        retVal = WordWizardStrings.ConvertInlineFormattingToCssStyles;
                        break;

                    case TELTATRO.CatapultProjectKit.InlineFormattingOption.RemoveInlineFormatting:
                        retVal = WordWizardStrings.RemoveInlineFormatting;
                        break;

                    // A numeric text for an undefined member parses successfully but falls through
                    // here to the empty label.
                    default:
                        break;
                }
            }
            
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so bindings must be one-way.
            throw new NotImplementedException();
        }
    }
}
