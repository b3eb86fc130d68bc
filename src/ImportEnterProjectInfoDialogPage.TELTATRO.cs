/*
 * Collects a project name and a parent folder for an import, either as a new project or shown
 * read-only for the open project. The constructor sets "savevalue" on both combo boxes, and
 * GetDefaultValue supplies their starting text. When ForNewProject is false and ProjectUrl is set,
 * OnDialogInit fills both boxes from that project, disables the group and clears "savevalue". For
 * a new project, OnDialogVisible calls GenerateAndSetUniqueFile if the folder-plus-name directory
 * already exists, and OnValidateInput rejects that case. Each activation inside a wizard names
 * "BreakOnStyles" as the next page.
 */
#pragma warning restore 162
#pragma warning restore 108
using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

#region ImportProjectSingletonWizardPage

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
 public class ImportEnterProjectInfoDialogPage : Dialog
 {
  System.ComponentModel.IContainer components;
  System.Windows.Forms.GroupBox groupBox2;
  System.Windows.Forms.Button mPickTarget;
  System.Windows.Forms.Label label3;
  System.Windows.Forms.Label label2;
  System.Windows.Forms.ComboBox sync_attribute_ProjectFolder;
  System.Windows.Forms.ComboBox sync_attribute_ProjectName;
#region Dispose
  protected override void Dispose(bool disposing)
  {
   if (disposing && (components != null))
    {
     components.Dispose();
    }
   base.Dispose(disposing);
  }
#endregion
#region InitializeComponent
  void InitializeComponent()
  {
   this.groupBox2 = new System.Windows.Forms.GroupBox();
   this.sync_attribute_ProjectFolder = new System.Windows.Forms.ComboBox();
   this.sync_attribute_ProjectName = new System.Windows.Forms.ComboBox();
   this.mPickTarget = new System.Windows.Forms.Button();
   this.label3 = new System.Windows.Forms.Label();
   this.label2 = new System.Windows.Forms.Label();
   this.groupBox2.SuspendLayout();
   this.SuspendLayout();
   // 
   // groupBox2
   // 
   this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
   this.groupBox2.Controls.Add(this.sync_attribute_ProjectFolder);
   this.groupBox2.Controls.Add(this.sync_attribute_ProjectName);
   this.groupBox2.Controls.Add(this.mPickTarget);
   this.groupBox2.Controls.Add(this.label3);
   this.groupBox2.Controls.Add(this.label2);
   this.groupBox2.Location = new System.Drawing.Point(16, 12);
   this.groupBox2.Name = "groupBox2";
   this.groupBox2.Size = new System.Drawing.Size(458, 107);
   this.groupBox2.TabIndex = 0;
   this.groupBox2.TabStop = false;
   this.groupBox2.Text = "Enter Flare Project Name and Folder";
   // 
   // sync_attribute_ProjectFolder
   // 
   this.sync_attribute_ProjectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
   this.sync_attribute_ProjectFolder.FormattingEnabled = true;
   this.sync_attribute_ProjectFolder.Location = new System.Drawing.Point(104, 66);
   this.sync_attribute_ProjectFolder.Name = "sync_attribute_ProjectFolder";
   this.sync_attribute_ProjectFolder.Size = new System.Drawing.Size(312, 21);
   this.sync_attribute_ProjectFolder.TabIndex = 4;
   // 
   // sync_attribute_ProjectName
   // 
   this.sync_attribute_ProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
   this.sync_attribute_ProjectName.FormattingEnabled = true;
   this.sync_attribute_ProjectName.Location = new System.Drawing.Point(104, 31);
   this.sync_attribute_ProjectName.Name = "sync_attribute_ProjectName";
   this.sync_attribute_ProjectName.Size = new System.Drawing.Size(312, 21);
   this.sync_attribute_ProjectName.TabIndex = 1;
   // 
   // mPickTarget
   // 
   this.mPickTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
   this.mPickTarget.Location = new System.Drawing.Point(422, 66);
   this.mPickTarget.Name = "mPickTarget";
   this.mPickTarget.Size = new System.Drawing.Size(30, 21);
   this.mPickTarget.TabIndex = 5;
   this.mPickTarget.Text = "...";
   // 
   // label3
   // 
   this.label3.AutoSize = true;
   this.label3.Location = new System.Drawing.Point(6, 69);
   this.label3.Name = "label3";
   this.label3.Size = new System.Drawing.Size(72, 13);
   this.label3.TabIndex = 3;
   this.label3.Text = "Project folder:";
   // 
   // label2
   // 
   this.label2.AutoSize = true;
   this.label2.Location = new System.Drawing.Point(6, 35);
   this.label2.Name = "label2";
   this.label2.Size = new System.Drawing.Size(72, 13);
   this.label2.TabIndex = 0;
   this.label2.Text = "Project name:";
   // 
   // ImportEnterProjectInfoDialogPage
   // 
   this.ClientSize = new System.Drawing.Size(502, 367);
   this.Controls.Add(this.groupBox2);
   this.MinimizeBox = false;
   this.MinimumSize = new System.Drawing.Size(509, 169);
   this.Name = "ImportEnterProjectInfoDialogPage";
   this.RightToLeft = System.Windows.Forms.RightToLeft.No;
   this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
   this.Text = "Enter New Project Info";
   this.groupBox2.ResumeLayout(false);
   this.groupBox2.PerformLayout();
   this.ResumeLayout(false);

  }
#endregion

#region ImportProjectSingletonWizardPage

  public ImportEnterProjectInfoDialogPage()
  {
   InitializeComponent();
   // Both boxes start with "savevalue" set to true; OnDialogInit runs later and sets it back to
   // false in the open-project case, so this order matters.
   SetControlProperty(sync_attribute_ProjectFolder, "savevalue", true);
   SetControlProperty(sync_attribute_ProjectName, "savevalue", true);
  }

  /// <summary>
  /// The importType argument is ignored; this overload only runs the parameterless constructor.
  /// </summary>
  public ImportEnterProjectInfoDialogPage(string importType) : this()
  {
  }

  /// <summary>
  /// False when the import goes into the open project, whose file is ProjectUrl: the page shows that
  /// project and asks for no new folder.
  /// </summary>
  public bool ForNewProject = true;
  /// <summary>
  /// Read only in OnDialogInit, and only when ForNewProject is false; if it is null, the boxes keep
  /// their defaults and stay editable.
  /// </summary>
  public IUrl ProjectUrl;
#endregion
#region LocalizeStrings

  public override void InitLocalizedStrings()
  {
   base.InitLocalizedStrings();
   groupBox2.Text = S.Get(98,"Enter Flare Project Name and Folder");
   label3.Text = S.Get(101,"Project folder:");
   label2.Text = S.Get(102,"Project name:");
   this.Text = S.Get(103,"Enter New Project Info");
  }

#endregion

#region Default Control Data

  public override object GetDefaultValue(Control c)
  {
   if (c == sync_attribute_ProjectFolder)
   {
   // The default folder is the user documents path with SharedStrings.MyProjects appended,
   // returned as a file system path; other controls fall through to the base default.
   Url pDocumentsUrl = Url.UserDocumentsPath.ToUrl();
   pDocumentsUrl.AppendFile(SharedStrings.MyProjects);
   return pDocumentsUrl.ToFileSystemPath();
   }
   else if (c == sync_attribute_ProjectName)
   {
   return S.Get(141,"NewProject");

   }
   return base.GetDefaultValue(c);
  }

#endregion

#region OnControlClicked

  protected override bool OnControlClicked(Control c)
  {
   if (c == mPickTarget)
   {
    FolderBrowserDialog pTargetDialog = new FolderBrowserDialog();
    pTargetDialog.Description = S.Get(92,"Select a folder for the imported project:");
    pTargetDialog.ShowNewFolderButton = true;
    // Only an OK result copies the chosen path into the folder box and refreshes the UI tree from
    // the button; returning true marks the click as handled, so the base handler is skipped.
    DialogResult pResult = pTargetDialog.ShowDialog();
    if (pResult == DialogResult.OK)
    {
     sync_attribute_ProjectFolder.Text = pTargetDialog.SelectedPath;
     RootDialog.UpdateUITree(mPickTarget);
    }
    pTargetDialog.Dispose();
    return true;
   }
   return base.OnControlClicked(c);
  }
#endregion

#region OnDialogActivated

  protected override void OnDialogActivated(EventArgs e)
  {
   base.OnDialogActivated(e);
   // With no wizard host, nothing is set; otherwise the next page is named on every activation,
   // not once.
   if (WizardDialog != null)
   {
   WizardDialog.WizardSubheading = S.Get(94,"Enter Project Info...");
   WizardDialog.SetNextPage("BreakOnStyles");
   }
  }
#endregion

#region OnDialogInit

  protected override void OnDialogInit(EventArgs e)
  {
   groupBox2.Text = Branding.GetBrandedString(groupBox2.Text);
   base.OnDialogInit(e);
   if (!ForNewProject && ProjectUrl != null)
   {
    // Trailing separators are trimmed before splitting, so "C:\Docs\Proj\" becomes "C:\Docs\Proj",
    // giving the name "Proj" and the folder "C:\Docs"; without the trim, GetFileName would return
    // an empty string.
    string pRoot = ProjectUrl.ToFolder().ToFileSystemPath().TrimEnd('/', '\\');
    sync_attribute_ProjectName.Text = System.IO.Path.GetFileName(pRoot);
    sync_attribute_ProjectFolder.Text = System.IO.Path.GetDirectoryName(pRoot);
    groupBox2.Enabled = false;
    // Shown only: the open project is not saved as the user's new-project choice.
    SetControlProperty(sync_attribute_ProjectFolder, "savevalue", false);
    SetControlProperty(sync_attribute_ProjectName, "savevalue", false);
   }
  }
#endregion

#region OnDialogVisible

  protected override void OnDialogVisible(EventArgs e)
  {
   base.OnDialogVisible(e);
   // Only a new project whose folder-plus-name directory already exists gets
   // GenerateAndSetUniqueFile, which is passed the name box, the folder box and the default My
   // Projects folder.
   IUrl pProjectFolder = new Url(sync_attribute_ProjectFolder.Text);
   IUrl pProjectUrl = pProjectFolder.AddFile(sync_attribute_ProjectName.Text);
   if (ForNewProject && pProjectUrl.DoesDirectoryExist())
   {
    GenerateAndSetUniqueFile(sync_attribute_ProjectName, sync_attribute_ProjectFolder, Url.UserDocumentsPath.AddFolder(SharedStrings.MyProjects));
   }
  }
#endregion

#region OnUpdateUI

  protected override void OnUpdateUI(Control c)
  {
   base.OnUpdateUI(c);
   // RootDialog.UpdateUI runs only when the change came from the name or folder box.
   if (c == sync_attribute_ProjectName || c == sync_attribute_ProjectFolder)
    RootDialog.UpdateUI();
   string pName = GetControlString(sync_attribute_ProjectName);
   string pFolder = GetControlString(sync_attribute_ProjectFolder);
   Url pProjectInfoUrl = new Url(pFolder);
   pProjectInfoUrl.AppendFolder(pName);
  }
#endregion

#region OnValidateInput

  protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
  {
   if (WizardDialog != null)
   {
    // Going back runs only the base validation and skips these checks; while the wizard is
    // closing, nothing is validated and the base is not called.
    if (WizardDialog.IsGoingBack)
    {
     base.OnValidateInput(e);
     return;
    }
    if (WizardDialog.InClosing)
     return;
   }
   // The trimmed text is written back so that the checks and the later reads see the same values;
   // the name is checked before the folder, and the first failure cancels.
   sync_attribute_ProjectName.Text = sync_attribute_ProjectName.Text.Trim();
   sync_attribute_ProjectFolder.Text = sync_attribute_ProjectFolder.Text.Trim();
   if (!ValidateFileName(sync_attribute_ProjectName, S.Get(95, "Project name"), false))
   {
    e.Cancel = true;
    return;
   }
   if (!ValidatePath(sync_attribute_ProjectFolder, S.Get(96, "Project folder"), false))
   {
    e.Cancel = true;
    return;
   }
   string pNewProjectName = GetControlString(sync_attribute_ProjectName);
   string pProjectPath = GetControlString(sync_attribute_ProjectFolder);
   Url pProjectUrl = new Url(pProjectPath);
   pProjectUrl.AppendFolder(pNewProjectName);
   // The existing-folder test applies only to new projects, so in open-project mode the project's
   // own location is not rejected.
   if (ForNewProject && FileSystem.Shared.DoesDirectoryExist(pProjectUrl))
   {
    // The message gets the full folder path, and the error is shown at the name box before the
    // page cancels.
    UA.Format(S.Get(97, "The folder {0} already exists.\nPlease enter another project name or pick another folder."), pProjectUrl.ToFileSystemPath(), pNewProjectName);
    UA.ReportException();
    ShowValidationError(sync_attribute_ProjectName);
    e.Cancel = true;
    return;
   }
   base.OnValidateInput(e);
  }
 }

#endregion
}

#endregion

//eof
