namespace TELTATRO.CatapultProjectKit
{
	// Each option has two spellings (the converters use the first, the WPF view models the second);
	// an alias has the value of the option it names, so both spellings reach the same branches.

	/// <summary>How page breaks of the Word documents are handled.</summary>
	public enum PageBreakOption
	{
		UsePageBreaks,
		ConvertPageBreaks,
		IgnorePageBreaks,
		ApplyPageBreakStyleToFirstPageOfEachTopic = UsePageBreaks,
		ApplyPageBreakStyleToCombinedTopics = ConvertPageBreaks,
		DoNotApplyPageBreakStyles = IgnorePageBreaks,
	}

	/// <summary>How direct (inline) formatting of the Word documents is handled.</summary>
	public enum InlineFormattingOption
	{
		KeepInlineFormatting,
		ConvertInlineFormattingToCssStyles,
		RemoveInlineFormatting,
		PreserveOriginalFormattingWithoutStyles = KeepInlineFormatting,
		PreserveOriginalFormattingWithStyles = ConvertInlineFormattingToCssStyles,
		ReplaceOriginalFormattingWithStyles = RemoveInlineFormatting,
	}

	/// <summary>How the table styles of the Word documents are handled.</summary>
	public enum TableStyleOption
	{
		ConvertTableStylesAsRegularStylesheet,
		ConvertTableStylesToFlareTableStyles,
		ApplySelectedTableStylesheet,
		RemoveAllTableStyles,
		ConvertToFlareTableStyles = ConvertTableStylesToFlareTableStyles,
		ApplyOriginalTableStyle = ConvertTableStylesAsRegularStylesheet,
		ApplyOriginalTableStyleAndCssSheet = ConvertTableStylesToFlareTableStyles,
		CssStylesheetOnly = ApplySelectedTableStylesheet,
		NoTableStyles = RemoveAllTableStyles,
	}
}
