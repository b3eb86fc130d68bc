/*
 * Supplies the Word side of the import wizard's style mapping. For each Word paragraph or
 * character style in use, BuildImportStyleListBoxItemsList creates a MappedStyle whose candidate
 * list mixes plain target styles with variants that carry the Word style's own CSS, produced by
 * the MsWordImporter given to the constructor. Default targets come from four ImportStyleMap
 * tables that InitializeDefaultStyleMapping seeds and AutoMapStyle reads by document type.
 * GetTargetStyleTag reads the import document's saved maps, so an import opened from the editor
 * restores its saved choices. GetMappedStyles flattens the StyleGroups of one category back into a
 * source-to-target map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.CatapultImportUserInterfaceKit;
using TELTATRO.CatapultImportWpfKit;
using TELTATRO.CatapultMsWordImportKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;


namespace TELTATRO.CatapultMsWordImportUserInterfaceKit
{
    public class WordStylesImporter : StylesImporter
    {
        #region Properties
        /// <summary>
        /// Tags whose target styles are offered for character styles; paragraph styles use the
        /// inherited SupportedParagraphTags. A new list is built on every read, so changes to it do
        /// not persist.
        /// </summary>
        protected override List<string> SupportedCharacterTags
        {
            get { return new List<string> { "span", "a", "b", "i", "u", "sub", "sup", "code", "cite", "strong", "big", "small" };}
        }

        protected MsWordImporter WordImporter { get; set; }

        protected CatapultImportWordFile ImportDocument
        {
            get
            {
                // Null when the import file is not a CatapultImportWordFile; GetTargetStyleTag and
                // BuildImportStyleListBoxItemsList dereference it, so they require that type.
                return this.ImportFile as CatapultImportWordFile;
            }
        }

        public override string ImportStyle
        {
            get { return S.Get(236, "MS Word Style"); }
        }

        public override string ImportStylePreview
        {
            get { return S.Get(237, "MS Word Preview"); }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// All four maps are keyed by Word style name and hold a target selector paired with a
        /// StyleMappingType name as text. The Import maps supply Word-class selectors for the
        /// framework document types, and the Flare maps supply plain tags for DocumentType.Unknown.
        /// </summary>
        public ImportStyleMap ImportParagraphStyleMapping { get; set; } = new ImportStyleMap();
        public ImportStyleMap ImportCharacterStyleMapping { get; set; } = new ImportStyleMap();
        public ImportStyleMap FlareParagraphStyleMapping { get; set; } = new ImportStyleMap();
        public ImportStyleMap FlareCharacterStyleMapping { get; set; } = new ImportStyleMap();
        #endregion

        #region Public methods
        public WordStylesImporter(IImportFile importFile, IUrl tempFolder, bool openedFromEditor, MsWordImporter wordImporter) : base(importFile, tempFolder, openedFromEditor)
        {
            this.WordImporter = wordImporter;
        }

        /// <summary>
        /// Seeds the heading 1 to 6 and hyperlink defaults into all four maps; until this runs,
        /// AutoMapStyle can only return its fallbacks such as p.(MS Word Style) or p.
        /// </summary>
        public override void InitializeDefaultStyleMapping()
        {
            ImportParagraphStyleMapping.Add(WizardStrings.Heading1, new KeyValuePair<string, string>("h1.(MS Word Style)", StyleMappingType.Word.ToString()));
            ImportParagraphStyleMapping.Add(WizardStrings.Heading2, new KeyValuePair<string, string>("h2.(MS Word Style)", StyleMappingType.Word.ToString()));
            ImportParagraphStyleMapping.Add(WizardStrings.Heading3, new KeyValuePair<string, string>("h3.(MS Word Style)", StyleMappingType.Word.ToString()));
            ImportParagraphStyleMapping.Add(WizardStrings.Heading4, new KeyValuePair<string, string>("h4.(MS Word Style)", StyleMappingType.Word.ToString()));
            ImportParagraphStyleMapping.Add(WizardStrings.Heading5, new KeyValuePair<string, string>("h5.(MS Word Style)", StyleMappingType.Word.ToString()));
            ImportParagraphStyleMapping.Add(WizardStrings.Heading6, new KeyValuePair<string, string>("h6.(MS Word Style)", StyleMappingType.Word.ToString()));
            ImportCharacterStyleMapping.Add(WizardStrings.Hyperlink, new KeyValuePair<string, string>("a.(MS Word Style)", StyleMappingType.Word.ToString()));
            FlareParagraphStyleMapping.Add(WizardStrings.Heading1, new KeyValuePair<string, string>("h1", StyleMappingType.Normal.ToString()));
            FlareParagraphStyleMapping.Add(WizardStrings.Heading2, new KeyValuePair<string, string>("h2", StyleMappingType.Normal.ToString()));
            FlareParagraphStyleMapping.Add(WizardStrings.Heading3, new KeyValuePair<string, string>("h3", StyleMappingType.Normal.ToString()));
            FlareParagraphStyleMapping.Add(WizardStrings.Heading4, new KeyValuePair<string, string>("h4", StyleMappingType.Normal.ToString()));
            FlareParagraphStyleMapping.Add(WizardStrings.Heading5, new KeyValuePair<string, string>("h5", StyleMappingType.Normal.ToString()));
            FlareParagraphStyleMapping.Add(WizardStrings.Heading6, new KeyValuePair<string, string>("h6", StyleMappingType.Normal.ToString()));
            FlareCharacterStyleMapping.Add(WizardStrings.Hyperlink, new KeyValuePair<string, string>("a", StyleMappingType.Normal.ToString()));
        }

        /// <summary>
        /// Does no work with the files and always reports success.
        /// </summary>
        public override bool ProcessStyles(IUrlList files)
        {
            return true;
        }

        public override StyleGroup BuildImportStyleListBoxItemsList<T>(CssComputedStylesheet flareComputedStyleSheet, CssStylesheetLink factoryStyleSheetLink, 
            CssStylesheetLink associatedStyleSheetLink, List<string> usedStyles, StyleCategory styleCategory, IOperationManager operationManager = null)
        {
            // Collects the CSS copied from Word styles during the first loop; SourceUrl names
            // GeneratedWordStyles.css in the temp folder for it.
            CssStylesheet wordStyleSheet = new CssStylesheet();
            wordStyleSheet.SourceUrl = TempFolder.AddFile("GeneratedWordStyles.css");
            CssStylesheetLink wordStyleSheetLink = new CssStylesheetLink(wordStyleSheet);
            bool isParagraphStyle = styleCategory == StyleCategory.ParagraphStyle;
            // T is created once and used only to load the source style names from usedStyles and
            // the target selectors.
            T importCssStyle = new T();

            //Load the source styles
            StyleGroup sourceElementStyleGroup = new StyleGroup()
            {
                StyleCategory = styleCategory,
                StyleName = isParagraphStyle ? StyleCategory.ParagraphStyle.ToString() : StyleCategory.CharacterStyle.ToString(),
                Styles = importCssStyle.LoadImportCss(usedStyles),
                MappedStyles = new List<MappedStyle>(),
                AllowStartNewTopics = isParagraphStyle,
                StartNewTopics = false
            };

            //Load the target styles
            List<string> flareStyles = importCssStyle.LoadFlareCss(flareComputedStyleSheet, styleCategory == StyleCategory.ParagraphStyle ? this.SupportedParagraphTags : this.SupportedCharacterTags, DocumentType.FrameworkStyles1);

            // First pass: for every source style and every target selector containing
            // MSWordStyleName, take the Word style's CSS, re-select it by the target's tag and the
            // style's valid class name, and add it to wordStyleSheet. Removing "." plus
            // MSWordStyleName turns h1.<MSWordStyleName> into h1. A lookup that does not return a
            // single CssRulesetItem, such as multiple definitions, yields null and is skipped.
            foreach (string style in sourceElementStyleGroup.Styles)
            {
                foreach (string wordStyle in flareStyles.FindAll(x => x.ContainsIgnoreCase(WordWizardStrings.MSWordStyleName)))
                {
                    //Create a new stylesheet containing the Word styles
                    //Need to remove "(MS Word Style)" from the css class
                    string newCssClass = wordStyle.Replace("." + WordWizardStrings.MSWordStyleName, string.Empty);
                    string cssClass = CssHelpers.MakeValidCssClassName(style);
                    CssRulesetItem cssStyle = this.WordImporter.GetCssStylesForWordStyle(style) as CssRulesetItem;

                    if (cssStyle != null)
                    {
                        cssStyle.SetSelector(newCssClass, cssClass);
                        wordStyleSheet.Add(cssStyle);
                    }
                }
            }

            // Links are added as factory, then associated when present, then the generated Word
            // sheet; Compute runs on the list after Reverse.
            CssStylesheetLinkList styleSheetLinkList = new CssStylesheetLinkList();
            styleSheetLinkList.Add(factoryStyleSheetLink);

            if (associatedStyleSheetLink != null)
            {
                styleSheetLinkList.Add(associatedStyleSheetLink);
            }
            
            styleSheetLinkList.Add(wordStyleSheetLink);
            styleSheetLinkList.Reverse();
            CssComputedStylesheet builtUpWordStyleSheet = new CssComputedStylesheet();
            builtUpWordStyleSheet.Compute(styleSheetLinkList);

            //Create a mapped style using the source styles and target styles
            foreach (string style in sourceElementStyleGroup.Styles)
            {
                // autoMapped stays false, so every MappedStyle here is created as not
                // automatically mapped.
                bool autoMapped = false;
                string cssClass = CssHelpers.MakeValidCssClassName(style);
                // May be a ruleset, a MultiplePropertyValue or null; it is passed through
                // unchanged to Word-type list items.
                object cssRules = this.WordImporter.GetCssStylesForWordStyle(style);
                // The saved target for this style; it is used only further down, when the dialog
                // was opened from the editor.
                KeyValuePair<string, StyleMappingType> mappedStyleTag = this.GetTargetStyleTag(styleCategory, style);

                // TargetTag comes from the plain-tag maps and DefaultTargetTag from the Word-class
                // maps. Both framework document types take the same branch in AutoMapStyle, so
                // OpenedFromEditor does not change DefaultTargetTag. StartNewTopic parses as (not
                // from the editor, or no generated files yet) and the Heading1 style, or any style
                // already in NewTopicStyles, because && binds tighter than ||.
                var mappedStyle = new MappedStyle(StyleMappingType.Word, autoMapped)
                {
                    DisplaySourceStyleName = style,
                    StyleCategory = styleCategory,
                    TargetTag = AutoMapStyle(style, styleCategory, DocumentType.Unknown),
                    DefaultTargetTag = AutoMapStyle(style, styleCategory, OpenedFromEditor ? DocumentType.FrameworkStyles2 : DocumentType.FrameworkStyles1),
                    StartNewTopic = (!OpenedFromEditor || ImportDocument.GeneratedFiles.Count == 0) && style == WizardStrings.Heading1 || ImportDocument.NewTopicStyles.Contains(style)
                };
                ImportStyleListBoxItem defaultTargetStyle = null;
                List<ImportStyleListBoxItem> styleList = new List<ImportStyleListBoxItem>();

                // Each target selector yields exactly one list item, built from the target
                // stylesheet, from the built-up Word stylesheet, or bare.
                foreach (string flareStyle in flareStyles)
                {
                    ImportStyleListBoxItem targetItem = null;
                    //Add normal Flare style.  Will not have a word definition so don't try to get it.
                    //MsWordImporter.GetCssStylesForWordStyle() will normalize the Word style into CSS.
                    if (flareComputedStyleSheet.Rules.FirstOrDefault(x => x.SelectorString == flareStyle) != null)
                    {
                        // Selectors defined in the target stylesheet keep their own rules, and no
                        // Word CSS is passed.
                        targetItem = base.GetImportStyleListItem(flareComputedStyleSheet, StyleMappingType.Normal, flareStyle, null);
                    }
                    //If this contains Word Style Name construct it from the built up stylesheet.
                    else if (flareStyle.ContainsIgnoreCase(WordWizardStrings.MSWordStyleName))
                    {
                        //There is a Word style to import.  This style needs to be moved into the built up style sheet.
                        string replacementStyle = flareStyle.Replace(WordWizardStrings.MSWordStyleName, cssClass);
                        // The marker is swapped for this style's class, and the item is looked up
                        // through builtUpWordStyleSheet, which includes the rules copied in the
                        // first pass.
                        targetItem = base.GetImportStyleListItem(builtUpWordStyleSheet, StyleMappingType.Word, replacementStyle, cssRules);
                    } 
                    //Add unassigned Flare style.  Will not have a word definition so don't try to get it.
                    else
                    {
                        // Selectors with no rule and no marker become bare items with no CSS.
                        targetItem = new ImportStyleListBoxItem(StyleMappingType.Normal, flareStyle);
                    }

                    // A match with TargetTagName marks the plain-tag default shown for this style.
                    if (flareStyle == mappedStyle.TargetTagName)
                    {
                        mappedStyle.DefaultFlareStyle = targetItem;
                    }

                    // A match with DefaultTargetStyleName sets SourceStyle, DefaultTargetStyle and
                    // the local default; with no match, defaultTargetStyle stays null.
                    if (flareStyle == mappedStyle.DefaultTargetStyleName)
                    {
                        mappedStyle.SourceStyle = targetItem;
                        mappedStyle.DefaultTargetStyle = targetItem;
                        defaultTargetStyle = targetItem;
                    }

                    styleList.Add(targetItem);
                }

                mappedStyle.StyleList = styleList;

                //If opened from editor tag will be either p, a, etc. or will follow naming convention
                //If opened from editor, we need to verify this is not a Word style tag (does not end with
                //MS Word Style).  If is doesn't, we should assign to the current value.
                if (OpenedFromEditor && !mappedStyleTag.Key.Contains(WordWizardStrings.MSWordStyleName))
                {
                    // Restores a saved choice only when opened from the editor and the saved name
                    // lacks MSWordStyleName. An empty saved name gets through only for character
                    // styles, and then only an item with an empty name matches.
                    if (!string.IsNullOrEmpty(mappedStyleTag.Key) 
                        || (string.IsNullOrEmpty(mappedStyleTag.Key) && styleCategory == StyleCategory.CharacterStyle))
                    {
                        foreach (var item in mappedStyle.StyleList)
                        {
                            if (item.Name == mappedStyleTag.Key)
                            {
                                ImportStyleListBoxItem newItem;

                                // For legacy documents that do not preserve source styles, when
                                // the saved item is Word-typed: prefer an item with the saved name
                                // and type, else the item named TargetTagName. Either can be null,
                                // which leaves no target.
                                if (ImportDocument.UseLegacyMappingBehavior && !ImportDocument.PreserveSourceStyles && item.Type == StyleMappingType.Word)
                                {
                                    //If default tag for mapped style contains MS Word Style take from the builtUpStyleSheet.
                                    ImportStyleListBoxItem legacyMappedItem = mappedStyle.StyleList.Find(x => x.Name == mappedStyle.TargetTagName);
                                    ImportStyleListBoxItem newItemLegacy = mappedStyle.StyleList.Find(x => (x.Name == item.Name) && x.Type == mappedStyleTag.Value);
                                    defaultTargetStyle = newItemLegacy ?? legacyMappedItem;
                                    break;
                                }

                                //If default tag for mapped style does not contain Ms Word Style test the type.
                                newItem = mappedStyle.StyleList.Find(x => (x.Name == item.Name) && x.Type == mappedStyleTag.Value);
                                // Otherwise prefer an item matching both the saved name and the
                                // saved type, falling back to the first name match; both branches
                                // stop at that first match.
                                defaultTargetStyle = newItem ?? item;
                                break;
                            }
                        }
                    }
                }

                // Null when no item matched DefaultTargetStyleName and no saved choice was
                // restored.
                mappedStyle.TargetStyle = defaultTargetStyle;
                sourceElementStyleGroup.MappedStyles.Add(mappedStyle);
                // Stays null when the caller passes no operation manager.
                mappedStyle.OperationManager = operationManager;
            }

            return sourceElementStyleGroup;
        }

        //A pair where the key = style name and value = style type.
        public KeyValuePair<string, StyleMappingType> GetTargetStyleTag(StyleCategory styleCategory, string wordStyle)
        {
            // True for every non-legacy document and for legacy ones that preserve source styles;
            // false only for legacy documents that do not.
            bool preserveMappingBehavior = (ImportDocument.UseLegacyMappingBehavior && ImportDocument.PreserveSourceStyles) || !ImportDocument.UseLegacyMappingBehavior;
            //Changes mean we want to look up default char style in the Map.
            //If we can't get a value, the library or CatapultImportWordFile need
            //to be fixed so they populate the map properly.
            if (styleCategory == StyleCategory.ParagraphStyle)
            {
                //If the selected item is a paragraph style: 
                // h1-h6 if the paragraph style does not map to any paragraph style map
                KeyValuePair<string, string> flareParagraphStyle;
                // A saved entry wins, and ResolveStyleMappingType resolves its type text.
                if (ImportDocument.ParagraphStylesMap.TryGetValue(wordStyle, out flareParagraphStyle))
                {
                    return new KeyValuePair<string, StyleMappingType>(flareParagraphStyle.Key, ResolveStyleMappingType(preserveMappingBehavior, flareParagraphStyle));
                }

                //MS Word paragraph style for all new documents
                if (preserveMappingBehavior)
                {
                    // Unsaved paragraph styles fall back to a Word-typed p.(MS Word Style) when
                    // preserving, otherwise to plain p.
                    return new KeyValuePair<string, StyleMappingType>("p.(MS Word Style)", StyleMappingType.Word);
                }
                return new KeyValuePair<string, StyleMappingType>("p", StyleMappingType.Normal);
            }
            else if (styleCategory == StyleCategory.CharacterStyle)
            {
                //If the selected item is a character style:
                // a if wordStyle = hyperlink

                //Changes mean we want to look up default char style in the Map.
                //If we can't get a value, the library or CatapultImportWordFile need
                //to be fixed so they populate the map properly.
                KeyValuePair<string, string> flareCharStyle;
                // Saved character entries resolve the same way as paragraph ones.
                if (ImportDocument.CharacterStylesMap.TryGetValue(wordStyle, out flareCharStyle))
                {
                    return new KeyValuePair<string, StyleMappingType>(flareCharStyle.Key, ResolveStyleMappingType(preserveMappingBehavior, flareCharStyle));
                }
                else if (ImportDocument.UseLegacyMappingBehavior && ImportDocument.PreserveSourceStyles)
                {
                    // Only legacy documents that preserve source styles get a fallback for unsaved
                    // character styles: the raw name after span., for example span.Emphasis, with
                    // no class-name cleanup applied.
                    return new KeyValuePair<string, StyleMappingType>("span" + "." + wordStyle, StyleMappingType.Word);
                }
            }
            // Every other case, including unsaved character styles in other documents, yields an
            // empty name typed Word, which BuildImportStyleListBoxItemsList restores only for
            // character styles.
            return new KeyValuePair<string, StyleMappingType>(string.Empty, StyleMappingType.Word);
        }

        public override KeyValuePair<string, string> AutoMapStyle(string wordStyle, StyleCategory styleCategory, DocumentType documentType)
        {
            // Left at its default, a null key and value, when documentType or styleCategory fits
            // none of the branches below.
            KeyValuePair<string, string> pair = new KeyValuePair<string, string>();

            //Framework tags
            if (documentType == DocumentType.FrameworkStyles2 || documentType == DocumentType.FrameworkStyles1)
            {
                
                // Both framework types map to Word-class selectors: a seeded entry, else p.(MS
                // Word Style) for paragraphs and span.(MS Word Style) for characters.
                if (styleCategory == StyleCategory.ParagraphStyle)
                {
                    //Frameworks always mapped to Word class definitions.
                    if (ImportParagraphStyleMapping.TryGetValue(wordStyle, out pair)) return pair;
                    return new KeyValuePair<string, string>("p.(MS Word Style)", StyleMappingType.Word.ToString());
                }
                else if (styleCategory == StyleCategory.CharacterStyle)
                {
                    //Frameworks always mapped to Word class definitions.
                    if (ImportCharacterStyleMapping.TryGetValue(wordStyle, out pair)) return pair;
                    return new KeyValuePair<string, string>("span.(MS Word Style)", StyleMappingType.Word.ToString());
                }
            }

            //Flare tags.
            if (documentType == DocumentType.Unknown)
            {
                // DocumentType.Unknown maps to plain tags: a seeded entry, else p for paragraphs
                // and an empty name for characters.
                if (styleCategory == StyleCategory.ParagraphStyle)
                {
                    if (FlareParagraphStyleMapping.TryGetValue(wordStyle, out pair)) return pair;
                    return new KeyValuePair<string, string>("p", StyleMappingType.Normal.ToString());
                }
                else if (styleCategory == StyleCategory.CharacterStyle)
                {
                    if (FlareCharacterStyleMapping.TryGetValue(wordStyle, out pair)) return pair;
                    return new KeyValuePair<string, string>(string.Empty, StyleMappingType.Normal.ToString());
                }
            }
            return pair;
        }

        public override ValueStringList GetNewTopicStyles()
        {
            // Keys the new-topic styles by each mapped style's DisplaySourceStyleName.
            return GetNewTopicStyles(s => s.DisplaySourceStyleName);
        }

        public override object GetMappedStyles(StyleCategory elementType)
        {
            ImportStyleMap mappedStyles = new ImportStyleMap();
            foreach(StyleGroup sourceElement in StyleGroups.Where(x => x.StyleCategory == elementType))
            {
                foreach (var style in sourceElement.MappedStyles)
                {
                    // Mapped styles with no target name are left out; each value pairs the target
                    // name with its type name as text.
                    if (!string.IsNullOrEmpty(style.TargetStyleName))
                    {
                        mappedStyles.Add(style.DisplaySourceStyleName, new KeyValuePair<string, string>(style.TargetStyleName, style.TargetStyleType.ToString()));
                    }
                }
            }
            return mappedStyles;
        }
        #endregion

        #region Private/protected methods
        /// <summary>
        /// Returns Word only when preserving and the stored type text is null or equals Word
        /// ignoring case; everything else gives Normal. For example, (h1, null) while preserving
        /// gives Word, (h1, Normal) gives Normal, and (h1, Word) without preserving gives Normal.
        /// </summary>
        private static StyleMappingType ResolveStyleMappingType(bool preserveMappingBehavior, KeyValuePair<string, string> style)
        {
            if (preserveMappingBehavior)
            {
                if (style.Value == null || style.Value.EqualsIgnoreCase("Word"))
                {
                    return StyleMappingType.Word;
                }
            }
            return StyleMappingType.Normal;
        }
        #endregion
    }
}
