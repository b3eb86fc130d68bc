using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// Base of every dialog and wizard page: binds controls named sync_attribute_X to a PropertyBag,
	/// routes control events to virtual hooks, validates input and runs an optional background task.
	/// </summary>
	public class Dialog : Form, IResponder
	{
		private readonly Dictionary<Control, Dictionary<string, object>> mControlProperties = new Dictionary<Control, Dictionary<string, object>>();
		private readonly Dictionary<Control, object> mDefaultValues = new Dictionary<Control, object>();
		private readonly HashSet<Control> mHooked = new HashSet<Control>();
		private PropertyBag mPropertyBag;
		private PropertyBag mAcceptPropertyBag;
		private ExecContext mExecContext;
		private Thread mWorker;
		private bool mVisibleRaised;
		private string mRegistryKey;

		/// <summary>The dialog hosting this one (a wizard hosting its pages), or null.</summary>
		internal Dialog mHost;
		internal bool mInitialized;

		/// <summary>Counter of programmatic changes in progress; change events are ignored while above 0.</summary>
		protected int InSetControl;

		public Dialog()
		{
			StartPosition = FormStartPosition.CenterParent;
		}

		#region Properties

		public Dialog RootDialog
		{
			get { return mHost != null ? mHost.RootDialog : this; }
		}

		/// <summary>The wizard that hosts this page, null when not hosted.</summary>
		public WizardDialog WizardDialog
		{
			get { return mHost as WizardDialog; }
		}

		/// <summary>The value bag; pages hosted in a dialog share the host's bag.</summary>
		public PropertyBag PropertyBag
		{
			get { return mPropertyBag ?? mHost?.PropertyBag; }
			set { mPropertyBag = value; }
		}

		/// <summary>The bag accepted values go to; null means values are not accepted.</summary>
		public PropertyBag AcceptPropertyBag
		{
			get { return mAcceptPropertyBag ?? mHost?.AcceptPropertyBag; }
			set { mAcceptPropertyBag = value; }
		}

		/// <summary>True when shown as a design or skin preview; pages then load no data.</summary>
		public bool PreviewMode { get; set; }

		protected IUrl TempUrl { get; set; }

		public string HelpSystemCSHID { get; set; }

		/// <summary>Settings section for saved values, item lists and file dialog state.</summary>
		public string RegistryKey
		{
			get { return mRegistryKey ?? GetType().FullName; }
			set { mRegistryKey = value; }
		}

		/// <summary>Progress, status and log of the running task, bound to this dialog by default.</summary>
		public ExecContext ExecContext
		{
			get { return mExecContext ?? (mExecContext = new DialogExecContext(this)); }
			set { mExecContext = value; }
		}

		public bool DelayVisibility { get; set; }

		public bool EnableBackgroundThread { get; set; }

		/// <summary>True after the user cancelled the background task.</summary>
		public bool Aborted { get; private set; }

		public bool Failed { get; set; }

		public virtual ProgressBar ProgressBar
		{
			get { return null; }
		}

		public virtual Control StatusBox
		{
			get { return null; }
		}

		/// <summary>Pages hosted by this dialog.</summary>
		internal virtual IEnumerable<Dialog> ChildDialogs
		{
			get { return Enumerable.Empty<Dialog>(); }
		}

		#endregion

		#region Static previews

		public static string NoSelectionText
		{
			get { return PreviewHtml("(no style selected)"); }
		}

		public static string MultipleStyleDefinitionsText
		{
			get { return PreviewHtml("(multiple style definitions)"); }
		}

		public static Stream GetEmptyPreviewStream()
		{
			return new MemoryStream(Encoding.UTF8.GetBytes("<html><body></body></html>"));
		}

		public static Stream GetPreviewStream(string text)
		{
			return new MemoryStream(Encoding.UTF8.GetBytes(PreviewHtml(text)));
		}

		private static string PreviewHtml(string text)
		{
			return "<html><body><p style=\"color:gray;font-family:sans-serif\">" + WebUtility.HtmlEncode(text) + "</p></body></html>";
		}

		#endregion

		#region Virtual hooks

		public virtual void InitLocalizedStrings()
		{
		}

		/// <summary>The bag path of a control: sync_attribute_X gives ("attribute", "X"); other names give null.</summary>
		public virtual DialogPropertyPath GetSyncName(Control c)
		{
			const string prefix = "sync_";
			if (c.Name == null || !c.Name.StartsWith(prefix))
			{
				return null;
			}
			string rest = c.Name.Substring(prefix.Length);
			int i = rest.IndexOf(DialogPropertyPath.Delimiter);
			return i > 0 ? new DialogPropertyPath(rest.Substring(0, i), rest.Substring(i + 1)) : null;
		}

		/// <summary>The value set with SetDefaultValue, or null.</summary>
		public virtual object GetDefaultValue(Control c)
		{
			object value;
			return mDefaultValues.TryGetValue(c, out value) ? value : null;
		}

		/// <summary>Handles the accept and cancel buttons; true when the click was handled.</summary>
		protected virtual bool OnControlClicked(Control c)
		{
			if (c == AcceptButton as Control)
			{
				CancelEventArgs e = new CancelEventArgs();
				OnValidateInput(e);
				if (!e.Cancel)
				{
					CloseDialog(DialogResult.OK);
				}
				return true;
			}
			if (c == CancelButton as Control)
			{
				CloseDialog(DialogResult.Cancel);
				return true;
			}
			return false;
		}

		protected virtual void OnDialogActivated(EventArgs e)
		{
		}

		/// <summary>Wires the controls' click, change and selection events to the hooks.</summary>
		protected virtual void OnDialogInit(EventArgs e)
		{
			HookControls(this);
		}

		protected virtual void OnDialogVisible(EventArgs e)
		{
		}

		/// <summary>A grid's selection or a combo box's index changed; refreshes the UI.</summary>
		protected virtual void OnSelectedIndexChanged(Control c)
		{
			OnUpdateUI(c);
		}

		/// <summary>A bag path was set elsewhere: shows the value in the control bound to it.</summary>
		protected virtual void OnSetPath(PropertyPath path, object val)
		{
			string key = path.ToString(DialogPropertyPath.Delimiter);
			foreach (KeyValuePair<Control, DialogPropertyPath> sync in SyncControls())
			{
				if (sync.Value.ToString() == key)
				{
					SetControl(sync.Key, val);
				}
			}
		}

		protected virtual void OnUpdateUI(Control c)
		{
		}

		/// <summary>Accepts the sync values into AcceptPropertyBag; e.Cancel keeps the dialog or page.</summary>
		protected virtual void OnValidateInput(CancelEventArgs e)
		{
			if (AcceptPropertyBag != null)
			{
				SaveToPropertyBag(AcceptPropertyBag);
			}
		}

		/// <summary>Adds a list item to a grid: cell 0 shows ui, the row tag holds value.</summary>
		public virtual void OnAddDataGridRow(DataGridView view, object value, string ui)
		{
			DataGridViewRow row = view.Rows[view.Rows.Add()];
			row.Cells[0].Value = ui;
			row.Tag = value;
		}

		/// <summary>False: the command goes on to the next responder.</summary>
		public virtual bool OnCommand(CommandContext cc)
		{
			return false;
		}

		/// <summary>Runs on the UI thread after the background task; closes with OK unless it failed or was aborted.</summary>
		protected virtual void OnBackgroundThreadFinished(EventArgs e)
		{
			CloseDialog(Failed || Aborted ? DialogResult.Cancel : DialogResult.OK);
		}

		protected virtual void OnDoBackgroundThreadTask(EventArgs e)
		{
		}

		protected virtual void OnCancelDialog(CancelEventArgs e)
		{
		}

		#endregion

		#region IResponder

		public IResponder GetNextResponder()
		{
			return mHost;
		}

		public virtual IResponder GetFirstResponder()
		{
			return this;
		}

		/// <summary>Refreshes this dialog's UI (never with a page's own control).</summary>
		public void UpdateUI()
		{
			OnUpdateUI(null);
		}

		/// <summary>Tells this dialog and every hosted page that c changed.</summary>
		public void UpdateUITree(Control c)
		{
			OnUpdateUI(c);
			foreach (Dialog page in ChildDialogs.Where(p => p.mInitialized))
			{
				page.UpdateUITree(c);
			}
		}

		#endregion

		#region Running

		public DialogResult Run()
		{
			return ShowDialog();
		}

		public DialogResult Run(IWin32Window owner)
		{
			return owner == null ? ShowDialog() : ShowDialog(owner);
		}

		public void CloseDialog(DialogResult r)
		{
			DialogResult = r;
			if (!Modal)
			{
				Close();
			}
		}

		/// <summary>Localizes, initializes and loads the controls, once.</summary>
		internal void InitDialog()
		{
			if (mInitialized)
			{
				return;
			}
			mInitialized = true;
			InitLocalizedStrings();
			OnDialogInit(EventArgs.Empty);
			LoadSyncControls(PropertyBag);
			OnUpdateUI(null);
		}

		/// <summary>The page became current: activated each time, visible the first time.</summary>
		internal void ActivatePage()
		{
			OnDialogActivated(EventArgs.Empty);
			if (!mVisibleRaised)
			{
				mVisibleRaised = true;
				OnDialogVisible(EventArgs.Empty);
			}
			OnUpdateUI(null);
		}

		internal void ValidatePage(CancelEventArgs e)
		{
			OnValidateInput(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			InitDialog();
			if (DelayVisibility && EnableBackgroundThread)
			{
				Opacity = 0;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 };
				timer.Tick += delegate { timer.Dispose(); Opacity = 1; };
				timer.Start();
			}
			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (TopLevel && !mVisibleRaised)
			{
				mVisibleRaised = true;
				OnDialogVisible(e);
			}
			if (EnableBackgroundThread && mWorker == null)
			{
				mWorker = new Thread(RunBackgroundTask) { IsBackground = true };
				mWorker.Start();
			}
		}

		private void RunBackgroundTask()
		{
			try
			{
				OnDoBackgroundThreadTask(EventArgs.Empty);
			}
			catch (Exception ex)
			{
				if (ExecContext.IsAborted)
				{
					Aborted = true;
				}
				else
				{
					Failed = true;
					UA.ReportException(ex.Message);
				}
			}
			BeginInvoke((Action)delegate
			{
				mWorker = null;
				OnBackgroundThreadFinished(EventArgs.Empty);
			});
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (mWorker != null)
			{
				// Cancel while the task runs asks it to stop; the dialog stays until it has.
				ExecContext.Abort();
				EnableCancelButton(false);
				e.Cancel = true;
			}
			else if (DialogResult != DialogResult.OK)
			{
				CancelEventArgs ce = new CancelEventArgs();
				OnCancelDialog(ce);
				e.Cancel = ce.Cancel;
			}
			base.OnFormClosing(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Delete)
			{
				// Edit > Delete goes down the responder chain: an update pass, then the command.
				Command delete = new EditDeleteCommand();
				CommandContext update = new CommandContext(delete, true);
				if (CommandRouter.Route(GetFirstResponder(), update) && update.Enabled)
				{
					CommandRouter.Route(GetFirstResponder(), new CommandContext(delete, false));
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#region Progress and log

		private void OnUIThread(Action action)
		{
			if (InvokeRequired)
			{
				BeginInvoke(action);
			}
			else
			{
				action();
			}
		}

		/// <summary>Sets the progress bar; (-1, -1) shows work of unknown length.</summary>
		public void SetProgress(int value, int max)
		{
			ProgressBar bar = ProgressBar;
			if (bar == null)
			{
				return;
			}
			OnUIThread(delegate
			{
				bar.Style = value < 0 ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
				bar.Maximum = Math.Max(max, 0);
				bar.Value = Math.Max(0, Math.Min(value, bar.Maximum));
			});
		}

		public void IncProgress(int delta)
		{
			ProgressBar bar = ProgressBar;
			if (bar == null)
			{
				return;
			}
			OnUIThread(delegate { bar.Value = Math.Min(bar.Maximum, bar.Value + delta); });
		}

		/// <summary>Shows text in the StatusBox.</summary>
		public void SetStatus(string text)
		{
			Control box = StatusBox;
			if (box != null)
			{
				OnUIThread(delegate { box.Text = text; });
			}
		}

		/// <summary>Shows the text in the StatusBox.</summary>
		public void Log(string category, string text)
		{
			SetStatus(text);
		}

		public void MakeCancelButtonCloseButton()
		{
			Button cancel = CancelButton as Button;
			if (cancel != null)
			{
				cancel.Text = "Close";
				cancel.DialogResult = DialogResult.Cancel;
			}
		}

		public void EnableCancelButton(bool on)
		{
			Control cancel = CancelButton as Control;
			if (cancel != null)
			{
				cancel.Enabled = on;
			}
		}

		#endregion

		#region Control metadata

		/// <summary>Per-control settings read by the sync engine: valueList, delimiter, valueColumn, savevalue, saveitems.</summary>
		protected void SetControlProperty(Control c, string name, object value)
		{
			Dictionary<string, object> props;
			if (!mControlProperties.TryGetValue(c, out props))
			{
				mControlProperties[c] = props = new Dictionary<string, object>();
			}
			props[name] = value;
		}

		private object GetControlProperty(Control c, string name)
		{
			Dictionary<string, object> props;
			object value;
			return mControlProperties.TryGetValue(c, out props) && props.TryGetValue(name, out value) ? value : null;
		}

		private bool IsControlPropertySet(Control c, string name)
		{
			return true.Equals(GetControlProperty(c, name));
		}

		private string GetDelimiter(Control c)
		{
			return GetControlProperty(c, "delimiter") as string ?? "|";
		}

		protected void SetDefaultValue(Control c, object value)
		{
			mDefaultValues[c] = value;
		}

		private static bool IsRadioPanel(Control c)
		{
			return !(c is RadioButton) && c.Controls.OfType<RadioButton>().Any();
		}

		private bool IsSyncable(Control c)
		{
			return c is CheckBox || c is ComboBox || c is TextBoxBase || IsRadioPanel(c)
				|| (c is DataGridView && IsControlPropertySet(c, "valueList"));
		}

		#endregion

		#region Sync engine

		/// <summary>The controls bound to a bag path, nested ones included, hosted pages excluded.</summary>
		private IEnumerable<KeyValuePair<Control, DialogPropertyPath>> SyncControls()
		{
			List<KeyValuePair<Control, DialogPropertyPath>> result = new List<KeyValuePair<Control, DialogPropertyPath>>();
			CollectSyncControls(this, result);
			return result;
		}

		private void CollectSyncControls(Control parent, List<KeyValuePair<Control, DialogPropertyPath>> result)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Dialog)
				{
					continue;
				}
				DialogPropertyPath path = GetSyncName(c);
				if (path != null && IsSyncable(c))
				{
					result.Add(new KeyValuePair<Control, DialogPropertyPath>(c, path));
				}
				CollectSyncControls(c, result);
			}
		}

		/// <summary>The value a sync control holds: bool, text, radio Tag or a delimited list.</summary>
		private object GetControlValue(Control c)
		{
			if (c is CheckBox)
			{
				return ((CheckBox)c).Checked;
			}
			if (c is DataGridView)
			{
				return string.Join(GetDelimiter(c), GetList(c));
			}
			if (IsRadioPanel(c))
			{
				RadioButton rb = c.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked);
				return rb == null ? null : rb.Tag?.ToString();
			}
			return c.Text;
		}

		/// <summary>Puts a value into a control without it counting as a user edit.</summary>
		protected void SetControl(Control c, object value)
		{
			InSetControl++;
			try
			{
				string text = value == null ? "" : value.ToString();
				if (c is CheckBox)
				{
					bool on;
					((CheckBox)c).Checked = value is bool ? (bool)value : (bool.TryParse(text, out on) && on);
				}
				else if (c is DataGridView)
				{
					StringList items = new StringList();
					items.AddRange(text.Split(new[] { GetDelimiter(c) }, StringSplitOptions.RemoveEmptyEntries));
					AddList(c, items, true);
				}
				else if (IsRadioPanel(c))
				{
					foreach (RadioButton rb in c.Controls.OfType<RadioButton>())
					{
						rb.Checked = string.Equals(rb.Tag?.ToString(), text, StringComparison.OrdinalIgnoreCase);
					}
				}
				else
				{
					c.Text = text;
				}
			}
			finally
			{
				InSetControl--;
			}
		}

		/// <summary>Loads each sync control from the bag, else its saved value, else its default.</summary>
		private void LoadSyncControls(PropertyBag bag)
		{
			foreach (KeyValuePair<Control, DialogPropertyPath> sync in SyncControls())
			{
				Control c = sync.Key;
				if (c is DataGridView && ((DataGridView)c).Columns.Count == 0)
				{
					continue;
				}
				if (IsControlPropertySet(c, "saveitems") && c is ComboBox && ((ComboBox)c).Items.Count == 0)
				{
					string items = Registry.GetString(RegistryKey + "/" + c.Name + "/Items", null);
					if (!string.IsNullOrEmpty(items))
					{
						StringList list = new StringList();
						list.AddRange(items.Split('|'));
						AddList(c, list, true);
					}
				}
				object value = bag == null ? null : bag[sync.Value.ToString()];
				if (value == null && IsControlPropertySet(c, "savevalue"))
				{
					value = Registry.GetString(RegistryKey + "/" + c.Name, null);
				}
				if (value == null)
				{
					value = GetDefaultValue(c);
				}
				if (value != null)
				{
					SetControl(c, value);
				}
			}
		}

		/// <summary>Reloads the controls of this dialog and of every initialized hosted page from the bag.</summary>
		public void ReloadFromPropertyBag(PropertyBag bag)
		{
			LoadSyncControls(bag);
			OnUpdateUI(null);
			foreach (Dialog page in ChildDialogs.Where(p => p.mInitialized))
			{
				page.ReloadFromPropertyBag(bag);
			}
		}

		/// <summary>Writes each sync control's value to the bag and remembers savevalue/saveitems controls.</summary>
		public void SaveToPropertyBag(PropertyBag bag)
		{
			foreach (KeyValuePair<Control, DialogPropertyPath> sync in SyncControls())
			{
				Control c = sync.Key;
				object value = GetControlValue(c);
				bag[sync.Value.ToString()] = value;
				if (IsControlPropertySet(c, "savevalue"))
				{
					Registry.Set(RegistryKey + "/" + c.Name, value?.ToString() ?? "");
				}
				if (IsControlPropertySet(c, "saveitems") && c is ComboBox)
				{
					// Most recently used first, at most 10.
					StringList items = new StringList();
					if (c.Text.Length > 0)
					{
						items.Add(c.Text);
					}
					items.AddUnique(((ComboBox)c).Items.Cast<object>().Select(o => o.ToString()));
					Registry.Set(RegistryKey + "/" + c.Name + "/Items", string.Join("|", items.Take(10)));
				}
			}
		}

		/// <summary>Accepts the control's current value into the root's AcceptPropertyBag.</summary>
		protected void RunOperation(Control c)
		{
			DialogPropertyPath path = GetSyncName(c);
			if (path != null)
			{
				RunOperation(path, GetControlValue(c), c.Name);
			}
		}

		/// <summary>Sets path to value (null removes it) in the root's AcceptPropertyBag and tells the other dialogs.</summary>
		protected void RunOperation(DialogPropertyPath path, object value, string description)
		{
			Dialog root = RootDialog;
			if (root.AcceptPropertyBag == null)
			{
				return;
			}
			root.AcceptPropertyBag[path.ToString()] = value;
			root.NotifySetPath(path, value, this);
		}

		private void NotifySetPath(PropertyPath path, object value, Dialog source)
		{
			if (this != source && mInitialized)
			{
				OnSetPath(path, value);
			}
			foreach (Dialog page in ChildDialogs)
			{
				page.NotifySetPath(path, value, source);
			}
		}

		#endregion

		#region Events

		private void HookControls(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Dialog || !mHooked.Add(c))
				{
					continue;
				}
				Control control = c;
				if (c is Button)
				{
					c.Click += delegate
					{
						OnControlClicked(control);
						if (!IsDisposed)
						{
							OnUpdateUI(control);
						}
					};
				}
				else if (c is RadioButton)
				{
					((RadioButton)c).CheckedChanged += delegate
					{
						if (InSetControl == 0 && ((RadioButton)control).Checked)
						{
							RunOperation(control.Parent);
							OnUpdateUI(control);
						}
					};
				}
				else if (c is CheckBox)
				{
					((CheckBox)c).CheckedChanged += delegate { UserEdit(control); };
				}
				else if (c is ComboBox)
				{
					((ComboBox)c).SelectedIndexChanged += delegate
					{
						if (InSetControl == 0)
						{
							OnSelectedIndexChanged(control);
						}
					};
					c.TextChanged += delegate { UserEdit(control); };
				}
				else if (c is TextBoxBase)
				{
					c.TextChanged += delegate { UserEdit(control); };
				}
				else if (c is DataGridView)
				{
					((DataGridView)c).SelectionChanged += delegate
					{
						if (InSetControl == 0)
						{
							OnSelectedIndexChanged(control);
						}
					};
				}
				HookControls(c);
			}
		}

		private void UserEdit(Control c)
		{
			if (InSetControl == 0 && mInitialized)
			{
				RunOperation(c);
				OnUpdateUI(c);
			}
		}

		#endregion

		#region List helpers

		/// <summary>The list values of a grid (row tags when valueColumn is rowTag, else cell 0) or combo box.</summary>
		protected StringList GetList(Control c)
		{
			StringList list = new StringList();
			DataGridView grid = c as DataGridView;
			if (grid != null)
			{
				bool byTag = "rowTag".Equals(GetControlProperty(c, "valueColumn"));
				foreach (DataGridViewRow row in grid.Rows)
				{
					object value = row.IsNewRow ? null : byTag ? row.Tag : row.Cells[0].Value;
					if (value != null)
					{
						list.Add(value.ToString());
					}
				}
			}
			else if (c is ComboBox)
			{
				list.AddRange(((ComboBox)c).Items.Cast<object>().Select(o => o.ToString()));
			}
			return list;
		}

		/// <summary>Fills a grid (one OnAddDataGridRow per item) or a combo box's item list.</summary>
		protected void AddList(Control c, StringList items, bool clear)
		{
			InSetControl++;
			try
			{
				DataGridView grid = c as DataGridView;
				ComboBox combo = c as ComboBox;
				if (grid != null)
				{
					if (clear)
					{
						grid.Rows.Clear();
					}
					foreach (string item in items)
					{
						OnAddDataGridRow(grid, item, item);
					}
				}
				else if (combo != null)
				{
					string text = combo.Text;
					if (clear)
					{
						combo.Items.Clear();
					}
					combo.Items.AddRange(items.Cast<object>().ToArray());
					combo.Text = text;
				}
			}
			finally
			{
				InSetControl--;
			}
		}

		protected DataGridViewRow AddRow(DataGridView g)
		{
			return g.Rows[g.Rows.Add()];
		}

		protected DataGridViewRow AddRow(DataGridView g, object value)
		{
			DataGridViewRow row = AddRow(g);
			row.Cells[0].Value = value;
			row.Tag = value;
			return row;
		}

		/// <summary>Removes the rows, keeping the columns.</summary>
		protected void ClearList(DataGridView g)
		{
			InSetControl++;
			try
			{
				g.Rows.Clear();
			}
			finally
			{
				InSetControl--;
			}
		}

		/// <summary>Selects exactly the rows whose value is in the list.</summary>
		protected void SetSelectedListItems(DataGridView g, StringList values)
		{
			bool byTag = "rowTag".Equals(GetControlProperty(g, "valueColumn"));
			g.ClearSelection();
			foreach (DataGridViewRow row in g.Rows)
			{
				object value = byTag ? row.Tag : row.Cells[0].Value;
				row.Selected = value != null && values.Contains(value.ToString());
			}
		}

		/// <summary>The lowest selected row index, or -1.</summary>
		protected int GetFirstSelectedRowIndex(DataGridView g)
		{
			return g.SelectedRows.Count == 0 ? -1 : g.SelectedRows.Cast<DataGridViewRow>().Min(r => r.Index);
		}

		/// <summary>The highest selected row index, or -1.</summary>
		protected int GetLastSelectedRowIndex(DataGridView g)
		{
			return g.SelectedRows.Count == 0 ? -1 : g.SelectedRows.Cast<DataGridViewRow>().Max(r => r.Index);
		}

		protected string GetControlString(Control c)
		{
			return IsSyncable(c) ? GetControlValue(c)?.ToString() ?? "" : c.Text;
		}

		#endregion

		#region Validation

		private bool Refuse(Control c, string format, params object[] args)
		{
			UA.Format(format, args);
			UA.ReportException();
			ShowValidationError(c);
			return false;
		}

		/// <summary>True when the control names an existing file (or is empty and allowEmpty); else reports and refuses.</summary>
		protected bool ValidateExistingFile(Control c, bool allowEmpty, string label)
		{
			string text = GetControlString(c).Trim();
			if (text.Length == 0)
			{
				return allowEmpty || Refuse(c, "{0}: please enter a file.", label);
			}
			return new Url(text).DoesFileExist() || Refuse(c, "{0}: the file {1} does not exist.", label, text);
		}

		/// <summary>True when the control holds a legal file name; else reports and refuses.</summary>
		protected bool ValidateFileName(Control c, string label, bool allowEmpty)
		{
			string text = GetControlString(c).Trim();
			const string illegal = "\\/:*?\"<>|";
			if (text.Length == 0)
			{
				return allowEmpty || Refuse(c, "{0}: please enter a name.", label);
			}
			if (text.IndexOfAny(illegal.ToCharArray()) >= 0 || text.Any(char.IsControl) || text == "." || text == "..")
			{
				return Refuse(c, "{0}: \"{1}\" is not a valid name. Names cannot contain any of these characters: {2}", label, text, illegal);
			}
			return true;
		}

		/// <summary>True when the control holds a legal absolute folder path; else reports and refuses.</summary>
		protected bool ValidatePath(Control c, string label, bool allowEmpty)
		{
			string text = GetControlString(c).Trim();
			const string illegal = "*?\"<>|";
			if (text.Length == 0)
			{
				return allowEmpty || Refuse(c, "{0}: please enter a folder.", label);
			}
			if (text.IndexOfAny(illegal.ToCharArray()) >= 0 || text.Any(char.IsControl) || !Path.IsPathRooted(text))
			{
				return Refuse(c, "{0}: \"{1}\" is not a valid folder path.", label, text);
			}
			return true;
		}

		/// <summary>Focuses the offending control and selects its text.</summary>
		protected void ShowValidationError(Control c)
		{
			c.Focus();
			if (c is TextBoxBase)
			{
				((TextBoxBase)c).SelectAll();
			}
			else if (c is ComboBox)
			{
				((ComboBox)c).SelectAll();
			}
		}

		/// <summary>Sets nameCtl to name, name2, name3... whichever does not exist in the folder.</summary>
		protected void GenerateAndSetUniqueFile(Control nameCtl, Control folderCtl, IUrl defaultFolder)
		{
			string folder = GetControlString(folderCtl).Trim();
			if (folder.Length == 0)
			{
				folder = defaultFolder.ToFileSystemPath();
			}
			string name = GetControlString(nameCtl).Trim();
			string stem = name.TrimEnd("0123456789".ToCharArray());
			string candidate = name;
			for (int i = 2; File.Exists(Path.Combine(folder, candidate)) || Directory.Exists(Path.Combine(folder, candidate)); i++)
			{
				candidate = stem + i;
			}
			SetControl(nameCtl, candidate);
		}

		#endregion

		#region File dialogs and layout

		protected void RestoreFileDialog(FileDialog d, string key)
		{
			string folder = Registry.GetString(key + "/Folder", null);
			if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
			{
				d.InitialDirectory = folder;
			}
			d.FileName = Registry.GetString(key + "/FileName", "");
		}

		protected void StoreFileDialog(FileDialog d, string key)
		{
			if (!string.IsNullOrEmpty(d.FileName))
			{
				Registry.Set(key + "/Folder", Path.GetDirectoryName(d.FileName));
				Registry.Set(key + "/FileName", Path.GetFileName(d.FileName));
			}
		}

		protected void AddFilterExtension(FileDialog d, string description, string extension)
		{
			string filter = string.Format("{0} (*.{1})|*.{1}", description, extension);
			d.Filter = string.IsNullOrEmpty(d.Filter) ? filter : d.Filter + "|" + filter;
		}

		/// <summary>Moves two sibling controls into a vertical SplitContainer that takes their place.</summary>
		protected void WrapInVerticalSplitter(Control left, Control right)
		{
			Control parent = left.Parent;
			Rectangle bounds = Rectangle.Union(left.Bounds, right.Bounds);
			SplitContainer split = new SplitContainer
			{
				Orientation = Orientation.Vertical,
				Bounds = bounds,
				Anchor = left.Anchor | right.Anchor,
			};
			int index = parent.Controls.GetChildIndex(left);
			parent.Controls.Remove(left);
			parent.Controls.Remove(right);
			parent.Controls.Add(split);
			parent.Controls.SetChildIndex(split, index);
			split.SplitterDistance = Math.Max(split.Panel1MinSize, right.Left - bounds.Left - split.SplitterWidth);
			left.Dock = DockStyle.Fill;
			right.Dock = DockStyle.Fill;
			split.Panel1.Controls.Add(left);
			split.Panel2.Controls.Add(right);
		}

		#endregion
	}

	/// <summary>
	/// The default ExecContext of a dialog: status and log lines appear in its StatusBox.
	/// </summary>
	internal class DialogExecContext : ExecContext
	{
		private readonly Dialog mDialog;

		public DialogExecContext(Dialog dialog)
		{
			mDialog = dialog;
		}

		public override void SetStatus(string text)
		{
			base.SetStatus(text);
			mDialog.SetStatus(text);
		}

		public override void LogStandard(string text)
		{
			base.LogStandard(text);
			mDialog.Log("Output", text);
		}

		public override void LogException(string text)
		{
			base.LogException(text);
			mDialog.Log("Error", text);
		}
	}
}
