/*
 * Lets the user pick a saved import data file (.flimp) and, on validation, loads it and hands it
 * to the root dialog. The browse button restores and stores the file dialog's state under one key
 * and puts the chosen file into a combo box whose items are saved. Validation checks the file; a
 * non-empty path is loaded into a CatapultImportWordFile and set as the root dialog's
 * ImportDocument, and a failed load is reported and cancels. Activation inside a wizard names
 * "SourceFiles" as the next page.
 */
#pragma warning restore 162
#pragma warning restore 108
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
 public class ImportSelectImportFileDialogPage : Dialog
 { 
  System.ComponentModel.IContainer components;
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
   this.mPickSource = new System.Windows.Forms.Button();
   this.sync_attribute_ImportDocument = new System.Windows.Forms.ComboBox();
   this.label1 = new System.Windows.Forms.Label();
   this.SuspendLayout();
   // 
   // mPickSource
   // 
   this.mPickSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
   this.mPickSource.Location = new System.Drawing.Point(298, 99);
   this.mPickSource.Name = "mPickSource";
   this.mPickSource.Size = new System.Drawing.Size(270, 22);
   this.mPickSource.TabIndex = 2;
   this.mPickSource.Text = "Saved Import Data...";
   // 
   // sync_attribute_ImportDocument
   // 
   this.sync_attribute_ImportDocument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
   this.sync_attribute_ImportDocument.FormattingEnabled = true;
   this.sync_attribute_ImportDocument.Location = new System.Drawing.Point(21, 72);
   this.sync_attribute_ImportDocument.Name = "sync_attribute_ImportDocument";
   this.sync_attribute_ImportDocument.Size = new System.Drawing.Size(547, 21);
   this.sync_attribute_ImportDocument.TabIndex = 5;
   // 
   // label1
   // 
   this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
   this.label1.Location = new System.Drawing.Point(18, 12);
   this.label1.Name = "label1";
   this.label1.Size = new System.Drawing.Size(550, 54);
   this.label1.TabIndex = 6;
   this.label1.Text = "Click \"Saved Import Data...\" to import a project using previously selected data or" +
    " click \"Next\" to start from scratch.";
   // 
   // ImportSelectImportFileDialogPage
   // 
   this.ClientSize = new System.Drawing.Size(599, 342);
   this.Controls.Add(this.label1);
   this.Controls.Add(this.sync_attribute_ImportDocument);
   this.Controls.Add(this.mPickSource);
   this.MinimizeBox = false;
   this.MinimumSize = new System.Drawing.Size(615, 380);
   this.Name = "ImportSelectImportFileDialogPage";
   this.RightToLeft = System.Windows.Forms.RightToLeft.No;
   this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
   this.Text = "Import File";
   this.ResumeLayout(false);

  }
#endregion

   System.Windows.Forms.Button mPickSource;
   System.Windows.Forms.ComboBox sync_attribute_ImportDocument;
   System.Windows.Forms.Label label1;

#region ImportSelectImportFileWizardPage
  public ImportSelectImportFileDialogPage()
  {
   InitializeComponent();
   // This page saves the combo box's item list ("saveitems"), not a single value.
   SetControlProperty(sync_attribute_ImportDocument, "saveitems", true);
  }
#endregion
#region LocalizeStrings

  public override void InitLocalizedStrings()
  {
   base.InitLocalizedStrings();
   mPickSource.Text = S.Get(6,"Saved Import Data...");
   this.Text = S.Get(45,"Import File");
  }

#endregion

#region OnControlClicked
  protected override bool OnControlClicked(Control c) 
  {
   if (c == mPickSource)
   {
    OpenFileDialog pImportDocumentDialog = new OpenFileDialog();
    try
    {
    // Restore and store share the key "ImportMsWordWizardImportDoc"; the store runs after
    // ShowDialog whatever the result, and the finally block disposes the dialog even if one of
    // these calls throws.
    RestoreFileDialog(pImportDocumentDialog, "ImportMsWordWizardImportDoc");
    AddFilterExtension(pImportDocumentDialog, Branding.GetBrandedString(S.Get(145, "Flare MS Word Import Data")), "flimp");
    pImportDocumentDialog.Multiselect = false;
    DialogResult pResult = pImportDocumentDialog.ShowDialog();
    StoreFileDialog(pImportDocumentDialog, "ImportMsWordWizardImportDoc");
    if (pResult == DialogResult.OK)
    {
     // Only an OK result fills the combo box; OnUpdateUI gets null because no single control
     // triggered the refresh.
     SetControl(sync_attribute_ImportDocument, pImportDocumentDialog.FileName);
     OnUpdateUI(null);
    }
    }
    finally
    {
     if (pImportDocumentDialog != null)
       pImportDocumentDialog.Dispose();
    }
    return true;
   }
   return base.OnControlClicked(c);
  }
#endregion

#region OnDialogActivated
  protected override void OnDialogActivated(EventArgs e)
  {
   base.OnDialogActivated(e);
   if (WizardDialog != null)
   {
    WizardDialog.WizardSubheading = S.Get(40,"Reuse Previous Import Data...");
    WizardDialog.SetNextPage("SourceFiles");
   }
  }
#endregion

#region OnDialogInit
  protected override void OnDialogInit(EventArgs e)
  {
   base.OnDialogInit(e);
  }
#endregion

#region OnDialogVisible
  protected override void OnDialogVisible(EventArgs e)
  {
   base.OnDialogVisible(e);
  }
#endregion


#region OnSelectedIndexChanged

  protected override void OnSelectedIndexChanged(Control c)
  {
   base.OnSelectedIndexChanged(c);
  }

#endregion

#region OnUpdateUI
  protected override void OnUpdateUI(Control c)
  {
   base.OnUpdateUI(c);
  }
#endregion
#region OnValidateInput
  protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
  {
   if (WizardDialog != null)
   {
    // Going back runs only the base validation; while the wizard is closing, the page returns
    // without validating or calling the base.
    if (WizardDialog.IsGoingBack)
     {
      base.OnValidateInput(e);
      return;
     }
    if (WizardDialog.InClosing)
     return;
   }

   if (!ValidateExistingFile(sync_attribute_ImportDocument, true, S.Get(41,"Import Data File")) )
   {
    e.Cancel = true;
    return;
   }
   string pImportDocumentUrl = GetControlString(sync_attribute_ImportDocument);
   Url pImportDocument = new Url(pImportDocumentUrl);
   CatapultImportWordFile pWordFile = new CatapultImportWordFile(null);
   // With an empty path, nothing is loaded and the root dialog's ImportDocument is left as it was.
   if (!pImportDocument.IsEmpty)
   {
    // A failed load puts the loader's LastExceptionString in the message and cancels; on success,
    // RootDialog must implement IWordImportDialog, or the cast throws InvalidCastException.
    if (!pWordFile.TryLoad(pImportDocument, false))
    {
     UA.Format(S.Get(42, "Failed to load import document [{0}]"), pWordFile.LastExceptionString);
     UA.ReportException();
     e.Cancel = true;
     return;
    }
    ((IWordImportDialog)RootDialog).ImportDocument = pWordFile;
   }

   base.OnValidateInput(e);
  }
#endregion
 }
}
//eof
