using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A DataGridView with the framework's designer settings; it can number its rows and remove
	/// rows on Delete.
	/// </summary>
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
		public Color BorderColor { get; set; }
		public int InLoadValue { get; set; }
		public int KeySearchColumnIndex { get; set; }
		public int RowIndexFormatRightMargin { get; set; }
		public StringFormat RowIndexFormat { get; set; }
		public string SyncXmlChild { get; set; }
		public string SyncXmlRoot { get; set; }
		public string Language { get; set; }
		public string ListValueColumn { get; set; }

		/// <summary>With DisplayRowIndeces, draws the 1-based row number in the row header.</summary>
		protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
		{
			base.OnRowPostPaint(e);
			if (DisplayRowIndeces && RowHeadersVisible)
			{
				Rectangle header = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth - RowIndexFormatRightMargin, e.RowBounds.Height);
				e.Graphics.DrawString((e.RowIndex + 1).ToString(), Font, SystemBrushes.ControlText, header, RowIndexFormat ?? new StringFormat());
			}
		}

		/// <summary>Delete removes the selected rows (RemoveSelectedRowsOnDelete) or the current row (RemoveRowsOnDelete).</summary>
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && !IsCurrentCellInEditMode && (RemoveSelectedRowsOnDelete || RemoveRowsOnDelete))
			{
				foreach (DataGridViewRow row in (RemoveSelectedRowsOnDelete ? SelectedRows.Cast<DataGridViewRow>() : new[] { CurrentRow }).Where(r => r != null && !r.IsNewRow).ToList())
				{
					Rows.Remove(row);
				}
				return true;
			}
			return base.ProcessDataGridViewKey(e);
		}
	}
}
