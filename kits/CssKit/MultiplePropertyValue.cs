using System.Collections.Generic;

namespace TELTATRO.CssKit
{
	/// <summary>Stands for a value that has more than one distinct definition, e.g. a Word style defined differently in two documents.</summary>
	public class MultiplePropertyValue
	{
		/// <summary>The distinct definitions.</summary>
		public List<object> Values { get; } = new List<object>();

		public MultiplePropertyValue(IEnumerable<object> values)
		{
			Values.AddRange(values);
		}
	}
}
