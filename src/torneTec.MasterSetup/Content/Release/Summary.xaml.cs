/*
 * Fills the summary page of a setup wizard with a read-only description of the pending action,
 * with all data read from the shared DialogConnector.Obj. On each navigation to the page, the rich
 * text box is cleared and paragraphs are appended in a fixed order: a title chosen by run mode,
 * the installation path and its comment, the setups to be activated, and the free-form Summary
 * text converted from bracket tags into styled paragraphs. After those come the referenced
 * releases with superscript numbers, a repair warning, and a closing spacer. A flag computed first
 * decides whether footnote markers and the referenced list appear at all.
 */
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.ViewModels;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    /// <summary>
    /// Interaction logic for Summary.xaml
    /// </summary>
    public partial class Summary : ContentBase, IContent
    {
        /// <summary>
        /// Besides binding the view model, the constructor calls into the Release page once when
        /// the wizard runs in uninstall mode, before any navigation happens.
        /// </summary>
        public Summary()
        {
            InitializeComponent();

            this.DataContext = new SummaryViewModel();

            if (MasterSetup.DialogConfiguration.DialogConnector.Obj.RunMode == InstallStateEnum.Uninstall)
            {
                MasterSetup.Pages.Release.SetPostInstallCheckboxRunIm();
            }
        }

        /// <inheritdoc />
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // To declare if an release is referenced by a new released or not.
            base.OnNavigatedTo(e);
            bool isReferenced = false;
            // The flag is true only when installing with UpdateSetup set and FindOlderGrVersion
            // returns a non-empty string. When it is true, summary footnote markers are dropped
            // and the referenced-release list is forced empty below.
            if (MasterSetup.DialogConfiguration.DialogConnector.Obj.RunMode == InstallStateEnum.Install && MasterSetup.DialogConfiguration.DialogConnector.Obj.UpdateSetup && !string.IsNullOrEmpty(MasterSetup.DialogConfiguration.DialogConnector.Obj.FindOlderGrVersion()))
            {
                isReferenced = true;
            }

            // This runs on every visit to the page, so existing content is cleared before new
            // blocks are appended, which would otherwise pile up.
            RtfBox.SelectAll();
            RtfBox.Selection.Text = string.Empty;
            BtnBack.IsEnabled = true;

            var paragraphTitle = new Paragraph();
            // Every style is looked up by key in application resources; the as cast yields null
            // rather than throwing when the entry is not a Style.
            paragraphTitle.Style = Application.Current.Resources["SummaryTitle1"] as Style;

            // Newlines in ReleaseLabel become spaces so the title stays on one line; any run mode
            // outside the four handled values throws ArgumentOutOfRangeException.
            switch (MasterSetup.DialogConfiguration.DialogConnector.Obj.RunMode)
            {
                case InstallStateEnum.Install:
                    paragraphTitle.Inlines.Add(string.Format(Properties.Resources.Installation_of_Release, MasterSetup.DialogConfiguration.DialogConnector.Obj.ReleaseLabel.Replace('\n', ' ')));
                    break;
                case InstallStateEnum.Modify:
                    paragraphTitle.Inlines.Add(string.Format(Properties.Resources.Modification_of_Release, MasterSetup.DialogConfiguration.DialogConnector.Obj.ReleaseLabel.Replace('\n', ' ')));
                    break;
                case InstallStateEnum.Repair:
                    paragraphTitle.Inlines.Add(string.Format(Properties.Resources.Repair_of_Release, MasterSetup.DialogConfiguration.DialogConnector.Obj.ReleaseLabel.Replace('\n', ' ')));
                    break;
                case InstallStateEnum.Uninstall:
                    paragraphTitle.Inlines.Add(string.Format(Properties.Resources.Uninstall_Release, MasterSetup.DialogConfiguration.DialogConnector.Obj.ReleaseLabel.Replace('\n', ' ')));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            RtfFlow.Blocks.Add(paragraphTitle);

            var paragraphInstallationPath = new Paragraph();
            paragraphInstallationPath.Style = Application.Current.Resources["SummaryHeading1"] as Style;
            paragraphInstallationPath.Inlines.Add(Properties.Resources.Main_installation_path);
            RtfFlow.Blocks.Add(paragraphInstallationPath);

            var paragraphInstallationPathValue = new Paragraph();
            paragraphInstallationPathValue.Inlines.Add(MasterSetup.DialogConfiguration.DialogConnector.Obj.GlobalInstallationPath);
            paragraphInstallationPathValue.Style = Application.Current.Resources["SummaryBold"] as Style;
            RtfFlow.Blocks.Add(paragraphInstallationPathValue);

            // The path comment is shown only for Install and Modify, not for Repair or Uninstall.
            if (MasterSetup.DialogConfiguration.DialogConnector.Obj.RunMode == InstallStateEnum.Modify || MasterSetup.DialogConfiguration.DialogConnector.Obj.RunMode == InstallStateEnum.Install)
            {
                var paragraphInstallationPathComment = new Paragraph();
                paragraphInstallationPathComment.Style = Application.Current.Resources["SummaryItalic"] as Style;
                paragraphInstallationPathComment.Margin = new Thickness(12, 2, 0, 10);
                paragraphInstallationPathComment.Inlines.Add(MasterSetup.DialogConfiguration.DialogConnector.Obj.InstallationPathComment);
                RtfFlow.Blocks.Add(paragraphInstallationPathComment);
            }

            // A null list and an empty list both skip the whole activation section.
            if (MasterSetup.DialogConfiguration.DialogConnector.Obj.SetupsToBeActivated != null)
            {
                List<string> setupsToBeActivated = MasterSetup.DialogConfiguration.DialogConnector.Obj.SetupsToBeActivated;
                if (setupsToBeActivated.Count > 0)
                {
                    var paragraphActivate = new Paragraph();
                    paragraphActivate.Inlines.Add(Properties.Resources.Summary_Header_ActiveInstallations);
                    paragraphActivate.Style = Application.Current.Resources["SummaryHeading1"] as Style;
                    RtfFlow.Blocks.Add(paragraphActivate);

                    var paragraphActivateComment = new Paragraph();
                    paragraphActivateComment.Style = Application.Current.Resources["SummaryItalic"] as Style;
                    paragraphActivateComment.Inlines.Add(Properties.Resources.Summary_Please_review_the_changes_);
                    RtfFlow.Blocks.Add(paragraphActivateComment);

                    var paragraphSetups = new Paragraph();
                    paragraphSetups.Style = Application.Current.Resources["SummaryBold"] as Style;
                    paragraphSetups.Margin = new Thickness(12, 2, 0, 10);
                    // All names go into one bold paragraph, each followed by a newline, so they
                    // render one per line.
                    foreach (string setupsBeingArchived in setupsToBeActivated)
                    {
                        paragraphSetups.Inlines.Add(setupsBeingArchived + "\n");
                    }

                    RtfFlow.Blocks.Add(paragraphSetups);
                }
            }

            // Summary is read line by line, and blank or whitespace-only lines produce no
            // paragraph. Tags are tested in order and the first match wins, so a line holding both
            // [b] and [i] becomes a heading.
            using (StringReader sr = new StringReader(MasterSetup.DialogConfiguration.DialogConnector.Obj.Summary))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line.Trim()))
                    {
                        var paragraph = new Paragraph();
                        if (line.Contains("[b]"))
                        {
                            line = line.Replace("[b]", string.Empty);
                            line = line.Replace("[/b]", string.Empty);
                            paragraph.Style = Application.Current.Resources["SummaryHeading1"] as Style;
                            paragraph.Inlines.Add(line);
                        }
                        else if (line.Contains("[i]") && line.Contains("[p]"))
                        {
                            // A line with [i] and [p] is split at the position of [p], which is
                            // first replaced by '#'. For example, "[i]Note[/i][p]2[/p]" becomes
                            // "Note#2", giving text "Note" and marker "2". This branch sets no
                            // paragraph style, so the text keeps the default look.
                            line = line.Replace("[i]", string.Empty);
                            line = line.Replace("[/i]", string.Empty);
                            line = line.Replace("[p]", "#");
                            line = line.Replace("[/p]", string.Empty);
                            string text = line.Split('#')[0];
                            string footnoteMarker = line.Split('#')[1];
                            paragraph.Inlines.Add(text);

                            // The marker is added as a superscript run only when the release is
                            // not referenced by a newer one.
                            if (!isReferenced)
                            {
                                paragraph.Inlines.Add(new Run(footnoteMarker) { Style = Application.Current.Resources["SummarySuperscript"] as Style });
                            }
                        }
                        else if (line.Contains("[i]"))
                        {
                            // A line with [i] but no [p] becomes a whole italic paragraph.
                            line = line.Replace("[i]", string.Empty);
                            line = line.Replace("[/i]", string.Empty);
                            paragraph.Style = Application.Current.Resources["SummaryItalic"] as Style;
                            paragraph.Inlines.Add(line);
                        }
                        else if (line.Contains("[x]"))
                        {
                            // [x] lines are rendered with the bold summary style.
                            line = line.Replace("[x]", string.Empty);
                            line = line.Replace("[/x]", string.Empty);
                            paragraph.Style = Application.Current.Resources["SummaryBold"] as Style;
                            paragraph.Inlines.Add(line);
                        }
                        else if (line.Contains("[n]"))
                        {
                            // [n] lines use the blank style, with their remaining text still
                            // added.
                            line = line.Replace("[n]", string.Empty);
                            line = line.Replace("[/n]", string.Empty);
                            paragraph.Style = Application.Current.Resources["SummaryBlank"] as Style;
                            paragraph.Inlines.Add(line);
                        }
                        else
                        {
                            // Untagged lines are added as plain paragraphs, and any unrecognised
                            // tags stay in the text.
                            paragraph.Inlines.Add(line);
                        }

                        RtfFlow.Blocks.Add(paragraph);
                    }
                }
            }

            // The list starts empty, so when isReferenced is true the section below can appear
            // only through ShowEmptyReferenceHint.
            var refr = new List<string>();
            if (!isReferenced)
            {
                refr = MasterSetup.DialogConfiguration.DialogConnector.Obj.ReferencedReleases;
            }

            // When ShowEmptyReferenceHint is set, the heading and comment appear even when no
            // releases are listed.
            if (refr.Count > 0 || MasterSetup.DialogConfiguration.DialogConnector.Obj.ShowEmptyReferenceHint)
            {
                var paragraphReferenced = new Paragraph();
                paragraphReferenced.Style = Application.Current.Resources["SummaryHeading1"] as Style;
                paragraphReferenced.Inlines.Add(Properties.Resources.Summary_OnNavigatedTo_Referenced_Releases);
                RtfFlow.Blocks.Add(paragraphReferenced);

                if (refr.Count > 0)
                {
                    var paragraphRef = new Paragraph();
                    paragraphRef.Style = Application.Current.Resources["SummaryBold"] as Style;
                    // Every entry except the last gets a superscript 1-based number, a
                    // non-breaking space (code point 0x00A0 = 160) and then the name with ", ".
                    // For three names A, B, C this yields "1 A, 2 B, " here, and the last line
                    // adds "3 C ".
                    for (var ref_nbr = 0; ref_nbr < refr.Count - 1; ref_nbr++)
                    {
                        paragraphRef.Inlines.Add(new Run($"{ref_nbr + 1}{ (char)Convert.ToInt32("00A0", 16) }") { Style = Application.Current.Resources["SummarySuperscript"] as Style });
                        paragraphRef.Inlines.Add(new Run(refr[ref_nbr] + ", "));
                    }

                    // The last entry is handled separately so it ends with a space instead of a
                    // comma; the Count > 0 guard above ensures refr[Count - 1] exists.
                    paragraphRef.Inlines.Add(new Run($"{ refr.Count}{(char)Convert.ToInt32("00A0", 16) }") { Style = Application.Current.Resources["SummarySuperscript"] as Style });
                    paragraphRef.Inlines.Add(new Run(refr[refr.Count - 1] + " "));
                    RtfFlow.Blocks.Add(paragraphRef);
                }

                var paragraphReferencedComment = new Paragraph();
                paragraphReferencedComment.Style = Application.Current.Resources["SummaryItalic"] as Style;
                paragraphReferencedComment.Margin = new Thickness(12, 2, 0, 10);
                // In Repair mode the comment paragraph is still added but left empty, so only its
                // margin remains.
                if (MasterSetup.DialogConfiguration.DialogConnector.Obj.RunMode != InstallStateEnum.Repair)
                {
                    paragraphReferencedComment.Inlines.Add(MasterSetup.DialogConfiguration.DialogConnector.Obj.ReleaseReferencePathComment);
                }

                RtfFlow.Blocks.Add(paragraphReferencedComment);
            }

            // Add special comment about repair if necessary.
            if (MasterSetup.DialogConfiguration.DialogConnector.Obj.RunMode == InstallStateEnum.Repair)
            {
                // The repair warning heading uses a literal string rather than a resource, unlike
                // the other headings.
                var warning = new Paragraph();
                warning.Style = Application.Current.Resources["SummaryHeading1"] as Style;
                warning.Inlines.Add("Beware");

                RtfFlow.Blocks.Add(warning);

                var paragraphComment = new Paragraph();
                paragraphComment.Style = Application.Current.Resources["SummaryItalic"] as Style;
                paragraphComment.Margin = new Thickness(12, 2, 0, 10);
                // The plural item name is lower-cased before it is inserted into the repair text,
                // and the individual-repair note is appended to the same paragraph.
                paragraphComment.Inlines.Add(string.Format(Properties.Resources.Summary_RepairComment_Include, MasterSetup.DialogConfiguration.DialogConnector.Obj.ItemNamePlural.ToLower()));
                paragraphComment.Inlines.Add(Properties.Resources.SummaryRepairComment_Indiv);
                RtfFlow.Blocks.Add(paragraphComment);
            }

            // A final empty paragraph with a 20-unit top margin leaves space after the last
            // section.
            var paragraphEmpty = new Paragraph();
            paragraphEmpty.Margin = new Thickness(0, 20, 0, 10);
            paragraphEmpty.Inlines.Add(string.Empty);
            RtfFlow.Blocks.Add(paragraphEmpty);
        }
    }
}
