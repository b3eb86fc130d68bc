using System.Collections.ObjectModel;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;

namespace TELTATRO.CatapultImportWpfKit
{
	/// <summary>Undo support for edits made in the import wizards (mapping changes are recorded through it).</summary>
	public interface IOperationManager
	{
	}

	/// <summary>Builds the style groups of an import and turns the user's mapping back into style maps.</summary>
	public interface IStylesImporter
	{
		ObservableCollection<StyleGroup> StyleGroups { get; }
		StyleGroup GenerateStyleGroup<T>(IUrl stylesheet, StringList usedStyles, StyleCategory category, IOperationManager operationManager) where T : ImportCssStyle, new();
		ValueStringList GetNewTopicStyles();
		object GetMappedStyles(StyleCategory category);
		bool IsMappedToFlareStyles(ImportStyleMap map, StyleCategory category);
	}

	/// <summary>An importer view model that maps styles.</summary>
	public interface IStylesImporterProvider
	{
		IStylesImporter StylesImporter { get; }
	}
}
