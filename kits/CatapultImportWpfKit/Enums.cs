namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>Kind of wizard page: the opening (exterior) page or an inner one.</summary>
	public enum PageType
	{
		Exterior,
		Interior
	}

	/// <summary>The kind of import, or the style framework a document's target styles follow.</summary>
	public enum DocumentType
	{
		Unknown,
		MicrosoftWordImport,
		FrameworkStyles1,
		FrameworkStyles2
	}

	/// <summary>Paragraph or character styles; the *Style spellings are aliases of the same values.</summary>
	public enum StyleCategory
	{
		Paragraph,
		Character,
		ParagraphStyle = Paragraph,
		CharacterStyle = Character
	}
}
