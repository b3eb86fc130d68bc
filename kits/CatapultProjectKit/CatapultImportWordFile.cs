/*
 * Holds the settings of a Word import, each read and written through the base class's Get and Set.
 * The constructor creates the scan lists and the two style maps, then applies the defaults.
 * WriteLists and ReadLists turn the new-topic styles and both style maps into XML child elements
 * and back. InlineFormatting has no stored value of its own; it is worked out from two saved
 * booleans.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultProjectKit
{
	/// <summary>The import file (.flimp) of a Microsoft Word import: source documents, settings, style maps and new-topic styles.</summary>
	public class CatapultImportWordFile : CatapultImportFile
	{
		public static string Extension => "flimp";
		public static string ExtensionList => "flimp";

		/// <summary>The project the import belongs to, or null.</summary>
		public CatapultProject Project { get; }

		// Scan results (not saved)
		public StringList UsedParagraphStyles { get => Get<StringList>(); set => Set(value); }
		public StringList UsedCharacterStyles { get => Get<StringList>(); set => Set(value); }

		// Style handling
		public ImportStyleMap ParagraphStylesMap { get => Get<ImportStyleMap>(); set => Set(value); }
		public ImportStyleMap CharacterStylesMap { get => Get<ImportStyleMap>(); set => Set(value); }
		public ValueStringList NewTopicStyles { get => Get<ValueStringList>(); set => Set(value); }
		public IUrl Stylesheet { get => Get<IUrl>(); set => Set(value); }
		public bool CreateNewStylesheet { get => Get<bool>(); set => Set(value); }
		public bool PreserveSourceStyles { get => Get<bool>(); set => Set(value); }
		public bool ConvertInlineFormatting { get => Get<bool>(); set => Set(value); }
		public bool PreserveMappedStyles { get => Get<bool>(); set => Set(value); }
		public bool UseLegacyMappingBehavior { get => Get<bool>(); set => Set(value); }
		/// <summary>The WPF wizard's choice, kept in PreserveSourceStyles and ConvertInlineFormatting as the WinForms wizard sets them.</summary>
		[XmlIgnore]
		public InlineFormattingOption InlineFormatting
		{
			// PreserveSourceStyles is checked first, so when it is false the result is
			// RemoveInlineFormatting whatever ConvertInlineFormatting holds. With Preserve true
			// and Convert true the result is ConvertInlineFormattingToCssStyles; with Preserve
			// true and Convert false it is KeepInlineFormatting.
			get => !PreserveSourceStyles ? InlineFormattingOption.RemoveInlineFormatting
				: ConvertInlineFormatting ? InlineFormattingOption.ConvertInlineFormattingToCssStyles : InlineFormattingOption.KeepInlineFormatting;
			set
			{
				// Each of the three choices gives its own pair: Keep sets (true, false), Convert
				// sets (true, true), Remove sets (false, false). Reading the property back
				// therefore returns the value just set, or the alias that shares its value.
				PreserveSourceStyles = value != InlineFormattingOption.RemoveInlineFormatting;
				ConvertInlineFormatting = value == InlineFormattingOption.ConvertInlineFormattingToCssStyles;
			}
		}

		// Tables
		public TableStyleOption TableStyles { get => Get<TableStyleOption>(); set => Set(value); }
		public IUrl TableStyleSheet { get => Get<IUrl>(); set => Set(value); }
		public bool AutoFitTables { get => Get<bool>(); set => Set(value); }
		public bool UseHeaderRows { get => Get<bool>(); set => Set(value); }

		// Topics
		public bool UseFirstHeadingAsTopicTitle { get => Get<bool>(); set => Set(value); }
		public int FilenameLength { get => Get<int>(); set => Set(value); }
		public bool UseMinCharLimit { get => Get<bool>(); set => Set(value); }
		public int MinCharLimit { get => Get<int>(); set => Set(value); }
		public bool UseMaxCharLimit { get => Get<bool>(); set => Set(value); }
		public int MaxCharLimit { get => Get<int>(); set => Set(value); }
		public bool AddContinuedLinks { get => Get<bool>(); set => Set(value); }
		public string ContinuedLinkFormat { get => Get<string>(); set => Set(value); }
		public bool AddContinuedFromLinks { get => Get<bool>(); set => Set(value); }
		public string ContinuedFromLinkFormat { get => Get<string>(); set => Set(value); }
		public PageBreakOption PageBreaks { get => Get<PageBreakOption>(); set => Set(value); }

		// Other
		public bool GeneratePageLayouts { get => Get<bool>(); set => Set(value); }
		public bool ConvertEquations { get => Get<bool>(); set => Set(value); }
		public bool KeepSourceLinks { get => Get<bool>(); set => Set(value); }
		public bool AutoSync { get => Get<bool>(); set => Set(value); }
		/// <summary>Target folder of an import into an existing project, or null.</summary>
		public string ImportFolder { get => Get<string>(); set => Set(value); }

		public CatapultImportWordFile(CatapultProject project)
		{
			Project = project;
			UsedParagraphStyles = new StringList();
			UsedCharacterStyles = new StringList();
			ParagraphStylesMap = new ImportStyleMap();
			CharacterStylesMap = new ImportStyleMap();
			// The maps and scan lists are created before SetDefaults runs, and SetDefaults does
			// not replace them, so a new file starts with empty maps and lists.
			SetDefaults();
		}

		/// <summary>Resets every setting (and the new-topic styles) to its default; files, scan results and maps are kept.</summary>
		public void SetDefaults()
		{
			NewTopicStyles = new ValueStringList(null, '|');
			Stylesheet = new Url("");
			// TableStyleSheet defaults to null, while Stylesheet gets an empty Url instead.
			TableStyleSheet = null;
			TableStyles = TableStyleOption.ConvertTableStylesAsRegularStylesheet;
			CreateNewStylesheet = false;
			PreserveSourceStyles = false;
			ConvertInlineFormatting = false;
			PreserveMappedStyles = false;
			UseLegacyMappingBehavior = false;
			AutoFitTables = false;
			UseHeaderRows = false;
			UseFirstHeadingAsTopicTitle = true;
			FilenameLength = 24;
			UseMinCharLimit = false;
			MinCharLimit = 1000;
			UseMaxCharLimit = false;
			MaxCharLimit = 5000;
			AddContinuedLinks = false;
			ContinuedLinkFormat = "(continued in {title})";
			AddContinuedFromLinks = false;
			ContinuedFromLinkFormat = "(continued from {title})";
			PageBreaks = PageBreakOption.IgnorePageBreaks;
			GeneratePageLayouts = false;
			ConvertEquations = true;
			KeepSourceLinks = false;
			AutoSync = false;
			ImportFolder = null;
		}

		protected override void WriteLists(XmlElement root)
		{
			XmlElement topics = AddChild(root, "NewTopicStyles");
			// A null result from Save is treated as an empty string, and empty entries are
			// dropped. An empty list therefore still writes an empty NewTopicStyles element with
			// no Style children.
			foreach (string style in (NewTopicStyles.Save("|") ?? "").Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				AddChild(topics, "Style").SetAttribute("Name", style);
			}
			// Each map gets its own container element, so ReadLists can select the two maps by
			// separate paths.
			WriteMap(AddChild(root, "ParagraphStylesMap"), ParagraphStylesMap);
			WriteMap(AddChild(root, "CharacterStylesMap"), CharacterStylesMap);
		}

		protected override void ReadLists(XmlElement root)
		{
			List<string> topics = new List<string>();
			foreach (XmlElement elem in root.SelectNodes("NewTopicStyles/Style"))
			{
				topics.Add(elem.GetAttribute("Name"));
			}
			// The names read back are joined with '|' into one string, the same separator used
			// when writing, before the list is rebuilt.
			NewTopicStyles = new ValueStringList(string.Join("|", topics), '|');
			// If the container element is missing, SelectNodes returns an empty node list, and
			// ReadMap then returns an empty map rather than null.
			ParagraphStylesMap = ReadMap(root.SelectNodes("ParagraphStylesMap/Map"));
			CharacterStylesMap = ReadMap(root.SelectNodes("CharacterStylesMap/Map"));
		}

		private static void WriteMap(XmlElement parent, ImportStyleMap map)
		{
			foreach (KeyValuePair<string, KeyValuePair<string, string>> entry in map)
			{
				XmlElement elem = AddChild(parent, "Map");
				elem.SetAttribute("Style", entry.Key);
				// A null target is written as an empty string, so it reads back as "" rather than
				// null. Type is written only when it is set, which lets ReadMap restore a null
				// type from the missing attribute.
				elem.SetAttribute("Target", entry.Value.Key ?? "");
				if (entry.Value.Value != null)
				{
					elem.SetAttribute("Type", entry.Value.Value);
				}
			}
		}

		private static ImportStyleMap ReadMap(XmlNodeList nodes)
		{
			ImportStyleMap map = new ImportStyleMap();
			foreach (XmlElement elem in nodes)
			{
				// Entries are stored through the indexer, so when two Map elements share a Style
				// name the later one wins. A Map without a Style attribute is stored under the
				// empty string, because GetAttribute returns "" for a missing attribute.
				map[elem.GetAttribute("Style")] = new KeyValuePair<string, string>(elem.GetAttribute("Target"),
					elem.HasAttribute("Type") ? elem.GetAttribute("Type") : null);
			}
			return map;
		}
	}
}
