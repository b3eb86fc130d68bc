/*
 * Gathers the user-facing text and help identifiers for the Word import wizard into read-only
 * static properties. Most properties return the result of S.Get with a number and English text.
 * Because each property is expression-bodied, it is evaluated again on every read and nothing is
 * cached. Several properties return plain literals that never go through S.Get: the style-name
 * marker and all the CSHID identifiers.
 */
namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public static class WordWizardStrings
    {
        public static string ImportMSWordDocuments => S.Get(172, "Import Microsoft Word Documents...");
        public static string MSWordImport => S.Get(173, "MS Word Import");
        public static string MSWordFiles => S.Get(174, "MS Word Files");
        /// <summary>
        /// A fixed literal; unlike the labels around it, it is not passed through S.Get.
        /// </summary>
        public static string MSWordStyleName => "(MS Word Style)";
        /// <summary>
        /// The CSHID properties are fixed identifier strings, so changing one breaks any lookup
        /// that depends on that exact text.
        /// </summary>
        public static string TablesCSHID => "Import_Word_Options_Tables";
        public static string SetFirstRowOfEachTableAsHeaderRow => S.Get(190, "Set first row of each table as a header row");
        public static string ConvertAllTablesToAutoFitToContents => S.Get(191, "Convert all tables to \"auto-fit to contents\"");
        public static string ConvertTableStylesAsRegularStylesheet => S.Get(192, "Create CSS table styles in regular stylesheet");
        public static string ConvertTableStylesToFlareTableStyles => S.Get(193, "Convert table styles to Flare table styles");
        public static string RemoveAllTableStyles => S.Get(195, "Remove all table styles");
        /// <summary>
        /// The adjacent literals joined with + form one constant string, so S.Get gets a single
        /// argument.
        /// </summary>
        public static string StylesQuickHelp => S.Get(197, "Determine whether a new stylesheet is created as a result of the import, and how inline formatting is " +
                                                           "treated. For more information, click the Help icon.");
        public static string StylesCSHID => "Import_Word_Options_Styles";
        public static string KeepInlineFormatting => S.Get(199, "Keep inline formatting");
        public static string ConvertInlineFormattingToCssStyles => S.Get(200, "Convert inline formatting to CSS styles");
        public static string RemoveInlineFormatting => S.Get(201, "Remove inline formatting");
        public static string TopicsQuickHelp => S.Get(202, "Set the length and properties of topics that are created from the import. For more information, " +
                                                           "click the Help icon.");
        public static string TopicsCSHID => "Import_Word_Options_Topics";
        public static string AutoSetTopicTitle => S.Get(239, "Automatically set topic title");
        public static string AvoidEmptyTopicsThreshold => S.Get(206, "Avoid empty topics threshold:");
        public static string SplitLongTopicsThreshold => S.Get(207, "Split long topics threshold:");
        public static string AddContinuedLinks => S.Get(208, "Add continued links");
        public static string AddContinuedFromLinks => S.Get(209, "Add continued from links");
        /// <summary>
        /// The {title} token is ordinary text inside the string, not a numbered placeholder, so it
        /// stays as written unless a caller replaces it.
        /// </summary>
        public static string ContinuedInTitle => S.Get(210, "(continued in {title})");
        public static string Lists => S.Get(211, "Lists");

        /// <summary>
        /// The text is written as a conditional ("If this option is selected"), so it fits next to
        /// a checkbox.
        /// </summary>
        public static string ListsQuickHelp => S.Get(212, "If this option is selected, lists will use standard bullets (e.g., square, disc) and numbering (e.g., " +
                                                          "decimal) after the import, whether they were used in the Word documents or not. " +
                                                          "For more information, click the Help icon.");
        public static string ListsCSHID => "Import_Word_Options_Lists";
        public static string UseListBullets => S.Get(213, "Use standard list style type");
        /// <summary>
        /// The \n\n escapes put a blank line between the two paragraphs. This property has no
        /// matching CSHID property in this class.
        /// </summary>
        public static string EquationsQuickHelp => S.Get(215, "When importing Microsoft Word files that contain equations, you can convert them from Office Math Markup Language " +
                                                              "(the format used in Word) to MathML (the web standard and Flare format). If you disable this option, equations " +
                                                              "from Word are converted to images.\n\nTo use this feature, the equation must have been created in Microsoft Word 2007 or newer. Also, " +
                                                              "navigate to File > Options > General and make sure \"Import/Export Word Files without MS Office\" is disabled.");

        public static string PageLayouts => S.Get(217, "Page Layouts");
        /// <summary>
        /// The four pieces join into one sentence-level string with no line breaks; each piece
        /// carries its own trailing space.
        /// </summary>
        public static string PageLayoutsQuickHelp => S.Get(218, "Select this option if you want Flare to create new page layouts when you import Word " +
                                                                "documents that have section breaks, along with headers or footers. " +
                                                                "For each new section in the Word document that has a different header or footer than the previous " +
                                                                "section, Flare creates a unique page layout.");
        /// <summary>
        /// This checkbox label belongs with the page-layout help text above it, and no CSHID
        /// property is defined for that group.
        /// </summary>
        public static string CreatePageLayoutForEachHeaderFooter => S.Get(219, "Create a page layout for each section header/footer");

        public static string PageBreaks => S.Get(220, "Page Breaks");
        public static string PageBreaksQuickHelp => S.Get(221, "Determine whether page breaks in the Word document(s) will be retained, and how. For " +
                                                               "more information, click the Help icon.");
        public static string PageBreaksCSHID => "Import_Word_Options_Page_Breaks";
        /// <summary>
        /// These three labels describe alternative ways of handling page breaks, listed in the same
        /// order as in the page-break help text above.
        /// </summary>
        public static string UsePageBreaks => S.Get(222, "Preserve and create new topics on page breaks");
        public static string ConvertPageBreaks => S.Get(223, "Preserve and convert to TorbeTra page breaks");
        public static string IgnorePageBreaks => S.Get(224, "Ignore page breaks");

        /// <summary>
        /// Unlike most groups, the reimport group has help text and a CSHID but no label properties
        /// in this class.
        /// </summary>
        public static string AutoReimportQuickHelp => S.Get(226, "Specify whether the source Word documents should remain linked to the Flare topics after the " +
                                                                 "import, and whether to automatically re-import them. For more information, click the Help icon.");
        public static string AutoReimportCSHID => "Import_Word_Options_Reimport";
    }
}
