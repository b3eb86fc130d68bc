using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>Base of the style importers: builds style groups against the chosen stylesheet and reads the mapping back.</summary>
	public abstract class StylesImporter : IStylesImporter
	{
		protected StylesImporter(IImportFile importFile, IUrl tempFolder, bool openedFromEditor)
		{
			ImportFile = importFile;
			TempFolder = tempFolder;
			OpenedFromEditor = openedFromEditor;
			InitializeDefaultStyleMapping();
		}

		public IImportFile ImportFile { get; }
		public IUrl TempFolder { get; }
		public bool OpenedFromEditor { get; }

		/// <summary>The groups the wizard shows; the importer view model shares this collection.</summary>
		public ObservableCollection<StyleGroup> StyleGroups { get; } = new ObservableCollection<StyleGroup>();

		protected virtual List<string> SupportedParagraphTags => new List<string> { "p", "h1", "h2", "h3", "h4", "h5", "h6", "pre", "blockquote" };
		protected virtual List<string> SupportedCharacterTags => new List<string> { "span", "a", "b", "i", "u", "sub", "sup", "code", "strong", "em" };

		/// <summary>Column headers: the source style and its preview.</summary>
		public abstract string ImportStyle { get; }
		public abstract string ImportStylePreview { get; }

		public abstract void InitializeDefaultStyleMapping();
		public abstract bool ProcessStyles(IUrlList files);
		public abstract StyleGroup BuildImportStyleListBoxItemsList<T>(CssComputedStylesheet flareComputedStyleSheet, CssStylesheetLink factoryStyleSheetLink,
			CssStylesheetLink associatedStyleSheetLink, List<string> usedStyles, StyleCategory styleCategory, IOperationManager operationManager = null) where T : ImportCssStyle, new();
		public abstract KeyValuePair<string, string> AutoMapStyle(string style, StyleCategory category, DocumentType documentType);
		public abstract ValueStringList GetNewTopicStyles();
		public abstract object GetMappedStyles(StyleCategory category);

		/// <summary>
		/// Builds the group of one category: the stylesheet (when one is chosen and exists) over an
		/// empty factory sheet is computed, then the derived class lists the sources and targets.
		/// The group is returned, not added to StyleGroups.
		/// </summary>
		public StyleGroup GenerateStyleGroup<T>(IUrl stylesheet, StringList usedStyles, StyleCategory category, IOperationManager operationManager) where T : ImportCssStyle, new()
		{
			var factoryLink = new CssStylesheetLink(new CssStylesheet());
			CssStylesheetLink associatedLink = null;
			if (stylesheet != null && !stylesheet.IsEmpty && stylesheet.DoesFileExist())
			{
				var sheet = new CssStylesheet();
				if (sheet.TryLoad(stylesheet.ToUrl()))
				{
					associatedLink = new CssStylesheetLink(sheet);
				}
			}
			var links = new CssStylesheetLinkList();
			links.Add(factoryLink);
			if (associatedLink != null)
			{
				links.Add(associatedLink);
			}
			var computed = new CssComputedStylesheet();
			computed.Compute(links);
			return BuildImportStyleListBoxItemsList<T>(computed, factoryLink, associatedLink, new List<string>(usedStyles ?? new StringList()), category, operationManager);
		}

		/// <summary>True when every entry of the map targets a stylesheet style rather than a kept source style.</summary>
		public bool IsMappedToFlareStyles(ImportStyleMap map, StyleCategory category)
		{
			return map == null || map.All(entry => Enum.TryParse(entry.Value.Value, out StyleMappingType type) && type == StyleMappingType.Normal);
		}

		protected ImportStyleListBoxItem GetImportStyleListItem(CssComputedStylesheet sheet, StyleMappingType type, string selector, object cssRules)
		{
			return new ImportStyleListBoxItem(type, selector);
		}

		/// <summary>The chosen value of every mapped style that starts a new topic (groups that allow it only).</summary>
		protected ValueStringList GetNewTopicStyles(Func<MappedStyle, string> selector)
		{
			var list = new ValueStringList();
			foreach (var style in StyleGroups.Where(g => g.AllowStartNewTopics).SelectMany(g => g.MappedStyles).Where(s => s.StartNewTopic))
			{
				list.Add(selector(style));
			}
			return list;
		}
	}
}
