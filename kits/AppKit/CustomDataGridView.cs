/*
 * Extends DataGridView with extra options held as plain auto-properties; nothing in this class
 * reads them, so setting one only stores the value. Each starts at its type's default: false, 0,
 * Color.Empty or null.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>A DataGridView with the framework's designer settings.</summary>
	public class CustomDataGridView : DataGridView
	{
		public bool AutoCommitCheckBoxes { get; set; }
		public bool AutoPatchHeaderCellsWithNonBreakingSpaces { get; set; }
		public bool AutoSaveSettings { get; set; }
		public bool AutoSelectOnRightClick { get; set; }
		public bool DisplayRowIndeces { get; set; }
		public bool HandleClipboardCommands { get; set; }
		public bool RemoveRowsOnDelete { get; set; }
		public bool RemoveSelectedRowsOnDelete { get; set; }
		public bool SaveColumnOrder { get; set; }
		public bool SaveUniqueColumnOrder { get; set; }
		public bool ShowColumnHeaderContextMenu { get; set; }
		public bool SupportsFind { get; set; }
		public bool SupportsReplace { get; set; }
		public bool SyncXml { get; set; }
		public bool SyncXmlFromChildValues { get; set; }
		public bool UpdateSelectedCheckBoxesInBulk { get; set; }
		public bool WithinInit { get; set; }
		/// <summary>
		/// Color.Empty until set.
		/// </summary>
		public Color BorderColor { get; set; }
		public int InLoadValue { get; set; }
		public int KeySearchColumnIndex { get; set; }
		public int RowIndexFormatRightMargin { get; set; }
		/// <summary>
		/// Null until set; nothing here creates a default StringFormat.
		/// </summary>
		public StringFormat RowIndexFormat { get; set; }
		public string SyncXmlChild { get; set; }
		public string SyncXmlRoot { get; set; }
		public string Language { get; set; }
		/// <summary>
		/// Dialog's sync engine picks a grid's value column from its own "valueColumn" control
		/// setting (set with SetControlProperty), not from this property.
		/// </summary>
		public string ListValueColumn { get; set; }
	}
}
