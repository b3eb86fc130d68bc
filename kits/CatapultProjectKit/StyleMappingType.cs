namespace TELTATRO.CatapultProjectKit
{
	/// <summary>
	/// Where a mapped target style comes from: a Word style kept as a class (Word, alias WordStyle) or a
	/// stylesheet style (Normal, alias Flare); None when a style has no target. None is declared with the
	/// highest value so that the runtime's name lookup, a binary search over the sorted values, names the
	/// aliased values "Word" and "Normal": the maps store these names and read them back as text.
	/// </summary>
	public enum StyleMappingType
	{
		Word,
		Normal,
		None,
		WordStyle = Word,
		Flare = Normal
	}
}
