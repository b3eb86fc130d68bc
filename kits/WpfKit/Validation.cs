using System;
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using TELTATRO.CoreKit;

namespace TELTATRO.WpfKit
{
	/// <summary>Accepts a whole number (an int or its text) within Minimum..Maximum.</summary>
	public class IntegerRangeRule : ValidationRule
	{
		public int Minimum { get; set; } = int.MinValue;
		public int Maximum { get; set; } = int.MaxValue;

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			if (int.TryParse(Convert.ToString(value, cultureInfo), NumberStyles.Integer, cultureInfo, out int number) && number >= Minimum && number <= Maximum)
			{
				return ValidationResult.ValidResult;
			}
			return new ValidationResult(false, string.Format("Enter a whole number from {0} to {1}.", Minimum, Maximum));
		}
	}

	/// <summary>Accepts an empty path or the path of an existing file.</summary>
	public class ExistingFileRule : ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			string path = (value as IUrl)?.ToFileSystemPath() ?? value as string;
			return string.IsNullOrWhiteSpace(path) || File.Exists(path) ? ValidationResult.ValidResult : new ValidationResult(false, "The file does not exist.");
		}
	}

	/// <summary>Shows an IUrl as its file-system path; an empty text gives null.</summary>
	public class UrlToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (value as IUrl)?.ToFileSystemPath() ?? string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string text = value as string;
			return string.IsNullOrWhiteSpace(text) ? null : new Url(text.Trim());
		}
	}
}
