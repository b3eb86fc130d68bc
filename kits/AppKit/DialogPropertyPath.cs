using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A PropertyBag path of a dialog control, e.g. ("attribute", "X"), written "attribute_X".
	/// </summary>
	public class DialogPropertyPath : PropertyPath
	{
		public const char Delimiter = '_';

		public DialogPropertyPath(string first, string second)
			: base(first, second)
		{
		}

		public override string ToString()
		{
			return ToString(Delimiter);
		}
	}
}
