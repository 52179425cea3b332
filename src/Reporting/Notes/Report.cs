/*
 * Builds a document section that lists the notes elements attached to poles, one block per note.
 * CreateReport starts a fresh document with the standard report header in portrait orientation,
 * and it must run before AddPole, which appends to that document's last section. GetReport hands
 * back the built document. The subtype index picks between all notes and only those whose
 * description mentions "summary", and both IsApplicable and AddPole apply that same filter. Reset
 * drops the document and the main reference, so a new cycle has to begin with CreateReport.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using PPL_Lib;

namespace OCalcProReporting
{
    public class Report : ReportTemplate
    {
        //Document for the output
        private Document cDocument;
        /// <summary>
        /// Set by both IsApplicable and CreateReport, and cleared by Reset.
        /// </summary>
        private PPLMain cPPLMain;

        private int imageNum;

        public override REPORT_TYPE Type { get { return REPORT_TYPE.SECTION; } }

        public override int SubtypesCount
        {
            get { return 1; }
        }

        public override string Name
        {
            get
            {
                // Index 1 names the summary-only variant; every other index, including 0, yields
                // "Pole Notes".
                if (SubtypeIndex == 1)
                {
                    return "Summary Note";
                }

                return "Pole Notes";
            }
        }

        public override string Description
        {
            get { return Name; }
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool IsApplicable(PPLMain pPPLMain, PPLPole pPole)
        {
            if (Filtered)
            {
                return false;
            }
            else
            {
                cPPLMain = pPPLMain;
                if (pPole == null)
                {
                    return false;
                }
                try
                {
                    PPLElementCollection lElements = pPole.GetElementList();
                    int count = 0;
                    foreach (PPLElement lElement in lElements)
                    {
                        if (lElement is PPLNotes)
                        {
                            // Index 0 counts every notes element and index 1 counts only summary
                            // notes, so under any other index nothing is counted and the pole is
                            // rejected.
                            if (SubtypeIndex == 0 || (SubtypeIndex == 1 && IsSummaryNote(lElement as PPLNotes)))
                            {
                                count++;
                            }
                        }
                    }

                    // A single matching note is enough to make the pole applicable.
                    return (count > 0);
                }
                catch
                {
                }
                // Reached only when reading the elements throws; the exception is swallowed and
                // the pole is treated as not applicable.
                return false;
            }
        }

        private bool IsSummaryNote(PPLNotes pNote)
        {
            // Upper-casing first makes the match case-insensitive, so "Summary of work" and "pole
            // summary" both qualify.
            return pNote.DescriptionString.ToUpper().Contains("SUMMARY");
        }

        public override bool IsApplicableForType(PPLMain.POLE_TYPE pType)
        {
            //Does not depend on pole type
            if (Filtered)
            {
                return false;
            }
            return true;
        }

        public override void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles)
        {
            cPPLMain = pPPLMain;
            cDocument = new Document();
            // The returned header section becomes the document's last section, which AddPole
            // appends note blocks to.
            Section lMain = cPPLMain.BuildStandardReportHeader(cDocument, "Pole Notes", true);

            //Go portrait
            lMain.PageSetup.Orientation = Orientation.Portrait;
        }

        public override void AddPole(PPLPole pPole, string pPoleName)
        {
            PPLElementCollection lElements = pPole.GetElementList();
            foreach (PPLElement lElement in lElements)
            {
                if (lElement is PPLNotes)
                {
                    // This uses the same filter as IsApplicable, so only notes that made the pole
                    // applicable are written.
                    if (SubtypeIndex == 0 || (SubtypeIndex == 1 && IsSummaryNote(lElement as PPLNotes)))
                    {
                        //Section divider
                        Paragraph lActiveParagraph = cDocument.LastSection.AddParagraph("\n");
                        // A blue top border on this nearly empty paragraph draws the divider line
                        // above each note block.
                        lActiveParagraph.Format.Borders.Top.Color = Colors.Blue;
                        lActiveParagraph.Format.Borders.Top.Width = new Unit(0.025, UnitType.Inch);
                        lActiveParagraph.Format.Alignment = ParagraphAlignment.Center;

                        lActiveParagraph = cDocument.LastSection.AddParagraph();

                        StringBuilder lStrBld = new StringBuilder();

                        // The header block has one line each for description, owner, date and
                        // author, followed by a blank line.
                        lStrBld.Append("Description: ");
                        lStrBld.AppendLine(lElement.DisplayedName(PPLElement.DISPLAY_NAME_MODE.USER));
                        lStrBld.Append("Owner: ");
                        lStrBld.AppendLine(lElement.GetValueAndConvertToString("Owner"));
                        lStrBld.Append("Date: ");
                        lStrBld.AppendLine(lElement.GetValueAndConvertToString("Date"));
                        lStrBld.Append("Author: ");
                        lStrBld.AppendLine(lElement.GetValueAndConvertToString("Author"));
                        lStrBld.AppendLine();

                        lActiveParagraph.AddText(lStrBld.ToString());

                        lActiveParagraph = cDocument.LastSection.AddParagraph();

                        (lElement as PPLNotes).ToMigradoc(lActiveParagraph);

                        //Delimiter paragraph
                        lActiveParagraph = cDocument.LastSection.AddParagraph("\n");
                    }
                }
            }
        }

        public override Document GetReport()
        {
            // Null before CreateReport runs and after Reset.
            return cDocument;
        }

        public override void ShowReport(PPLMain pPPLMain, PPLPole pPole)
        {
            // This report is a section type, so it cannot be shown on its own.
            throw new System.NotImplementedException(Name + " is not REPORT_TYPE.STANDALONE");
        }

        public override void Reset()
        {
            cPPLMain = null;
            // After Reset, CreateReport must run again before AddPole, or AddPole fails on the
            // null document.
            cDocument = null;
        }
    }
}
