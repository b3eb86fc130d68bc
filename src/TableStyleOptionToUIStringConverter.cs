/*
 * Converts a table-style option into its localized UI label for one-way WPF bindings. The value is
 * matched by its ToString text, so an enum value or a member name both work. Null, unparsable
 * input and unlisted members produce an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TELTATRO.CatapultImportWpfKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public class TableStyleOptionToUIStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var retVal = string.Empty;

            // A null value gives null text, so TryParse fails and the empty label is kept.
            if (Enum.TryParse(value?.ToString(), out TELTATRO.CatapultProjectKit.TableStyleOption option))
            {
                switch (option)
                {
                    case TELTATRO.CatapultProjectKit.TableStyleOption.ConvertTableStylesAsRegularStylesheet:
                        retVal = WordWizardStrings.ConvertTableStylesAsRegularStylesheet;
                        break;

                    case TELTATRO.CatapultProjectKit.TableStyleOption.ConvertTableStylesToFlareTableStyles:
                        retVal = WordWizardStrings.ConvertTableStylesToFlareTableStyles;
                        break;

                    case TELTATRO.CatapultProjectKit.TableStyleOption.ApplySelectedTableStylesheet:
                        // This label is the only one taken from WizardStrings rather than from
                        // WordWizardStrings.
                        retVal = WizardStrings.ApplySelectedTableStylesheet;
                        break;

                    case TELTATRO.CatapultProjectKit.TableStyleOption.RemoveAllTableStyles:
                        retVal = WordWizardStrings.RemoveAllTableStyles;
                        break;

                    // A numeric string for an undefined member parses successfully but lands here,
                    // so the label stays empty.
                    default:
                        break;
                }
            }
            
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No reverse mapping exists, so this converter only supports one-way bindings.
            throw new NotImplementedException();
        }
    }
}
