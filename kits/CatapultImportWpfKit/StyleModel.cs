using System.Collections.Generic;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>The source styles of one category and how each is mapped.</summary>
	public class StyleGroup
	{
		public StyleCategory StyleCategory { get; set; }
		public string StyleName { get; set; }
		public List<string> Styles { get; set; } = new List<string>();
		public List<MappedStyle> MappedStyles { get; set; } = new List<MappedStyle>();
		public bool AllowStartNewTopics { get; set; }
		public bool StartNewTopics { get; set; }
	}

	/// <summary>A selectable target style: a selector and where it comes from.</summary>
	public class ImportStyleListBoxItem
	{
		public ImportStyleListBoxItem(StyleMappingType type, string name)
		{
			Type = type;
			Name = name;
		}

		public StyleMappingType Type { get; }
		public string Name { get; }

		public override string ToString() => Name;
	}

	/// <summary>One source style and the target style it is mapped to.</summary>
	public class MappedStyle
	{
		public MappedStyle(StyleMappingType sourceType, bool autoMapped)
		{
		}

		public string DisplaySourceStyleName { get; set; }
		public StyleCategory StyleCategory { get; set; }

		/// <summary>(tag, mapping type name) pairs: the current and the default mapping.</summary>
		public KeyValuePair<string, string> TargetTag { get; set; }
		public KeyValuePair<string, string> DefaultTargetTag { get; set; }
		public string TargetTagName => TargetTag.Key;
		public string DefaultTargetStyleName => DefaultTargetTag.Key;

		public bool StartNewTopic { get; set; }
		public ImportStyleListBoxItem DefaultFlareStyle { get; set; }
		public ImportStyleListBoxItem SourceStyle { get; set; }
		public ImportStyleListBoxItem DefaultTargetStyle { get; set; }
		public ImportStyleListBoxItem TargetStyle { get; set; }
		public List<ImportStyleListBoxItem> StyleList { get; set; } = new List<ImportStyleListBoxItem>();
		public string TargetStyleName => TargetStyle?.Name;
		public StyleMappingType TargetStyleType => TargetStyle?.Type ?? StyleMappingType.None;
		public IOperationManager OperationManager { get; set; }
	}
}
