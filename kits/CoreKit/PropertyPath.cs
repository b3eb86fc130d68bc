namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A path of named segments, such as ("attribute", "Stylesheet").
	/// </summary>
	public class PropertyPath
	{
		private readonly string[] mSegments;

		public PropertyPath(params string[] segments)
		{
			mSegments = segments ?? new string[0];
		}

		/// <summary>The segment at that index, or null when out of range.</summary>
		public string TryGetAt(int index)
		{
			return (index >= 0 && index < mSegments.Length) ? mSegments[index] : null;
		}

		/// <summary>The segments joined with the delimiter.</summary>
		public string ToString(char delimiter)
		{
			return string.Join(delimiter.ToString(), mSegments);
		}

		/// <summary>The segments joined with '/'.</summary>
		public override string ToString()
		{
			return ToString('/');
		}
	}
}
