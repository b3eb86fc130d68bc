using System.Collections.Generic;

namespace TELTATRO.CatapultProjectKit
{
	/// <summary>Word style display name to (target selector such as "h1" or "p.(MS Word Style)", mapping type name).</summary>
	public class ImportStyleMap : Dictionary<string, KeyValuePair<string, string>>
	{
	}
}
