/*
 * Tests the Pole Notes report by feeding it in-memory poles and comparing its MigraDoc output,
 * written as DDL text. Each note gets Description, Owner, Date and Author values built from its
 * description, so the expected DDL can be rebuilt from the description and the note text alone.
 * Run follows the same call order as the example program. Both the output and the expected
 * fragments have all whitespace removed before they are compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using MigraDocCore.DocumentObjectModel.IO;
using OCalcProReporting;
using PPL_Lib;
using Xunit;

public class ReportTests
{
    private static PPLNotes Note(string pDescription, string pText)
    {
        PPLNotes lNote = new PPLNotes { Text = pText };
        foreach (string lName in new[] { "Description", "Owner", "Date", "Author" })
        {
            lNote.SetValue(lName, pDescription + " " + lName);
        }
        return lNote;
    }

    private static PPLPole Pole(params PPLElement[] pElements)
    {
        PPLPole lPole = new PPLPole();
        lPole.GetElementList().AddRange(pElements);
        return lPole;
    }

    private static PPLPole NotesPole()
    {
        // The plain element between the two notes shows that elements which are not notes add
        // nothing to the output.
        return Pole(Note("Job Summary", "Pole passes."), new PPLElement(), Note("Field check", "Guy is loose."));
    }

    private static string Flat(string pText)
    {
        // Removing whitespace also joins words, so "Field check" becomes "Fieldcheck". That is the
        // form the summary test searches for.
        return Regex.Replace(pText, @"\s", "");
    }

    private static string Run(Report pReport)
    {
        PPLMain lMain = new PPLMain();
        Assert.True(pReport.IsApplicableForType(PPLMain.POLE_TYPE.WOOD));
        pReport.CreateReport(lMain, new List<FileInfo>());
        // The empty pole is offered too. Since it holds no note, IsApplicable is expected to
        // reject it, so it never reaches AddPole.
        foreach (PPLPole lPole in new[] { NotesPole(), Pole() })
        {
            if (pReport.IsApplicable(lMain, lPole))
            {
                pReport.AddPole(lPole, "pole");
            }
        }
        return Flat(DdlWriter.WriteToString(pReport.GetReport()));
    }

    private static void AssertNote(string pDdl, string pDescription, string pText)
    {
        // The fragment fixes the layout of one note block. A paragraph holding only a line break
        // comes first. Next are the four labelled values, each followed by a line break, plus one
        // extra break. Then comes the note text, and finally a closing line-break paragraph.
        Assert.Contains(Flat("Color=Blue}}}]{\\linebreak}\\paragraph{Description:" + pDescription + "Description\\linebreakOwner:" + pDescription
            + "Owner\\linebreakDate:" + pDescription + "Date\\linebreakAuthor:" + pDescription + "Author\\linebreak\\linebreak}\\paragraph{"
            + pText + "}\\paragraph{\\linebreak}"), pDdl);
    }

    [Fact]
    public void PoleNotesReportShowsEveryNote()
    {
        string lDdl = Run(new Report());
        Assert.Contains("Orientation=Portrait}]{\\primaryheader{PoleNotes}", lDdl);
        AssertNote(lDdl, "Job Summary", "Pole passes.");
        AssertNote(lDdl, "Field check", "Guy is loose.");
        // Exactly two Blue matches means one block per note, so the plain element produced none.
        Assert.Equal(2, Regex.Matches(lDdl, "Blue").Count);
    }

    [Fact]
    public void SummaryNoteReportShowsOnlySummaryNotes()
    {
        Report lReport = new Report { SubtypeIndex = 1 };
        string lDdl = Run(lReport);
        Assert.Equal("Summary Note", lReport.Name);
        AssertNote(lDdl, "Job Summary", "Pole passes.");
        // After flattening, the absence of "Fieldcheck" shows the field-check note was left out by
        // subtype 1.
        Assert.DoesNotContain("Fieldcheck", lDdl);
    }

    [Fact]
    public void IsApplicableNeedsANoteTheSubtypeTakes()
    {
        PPLMain lMain = new PPLMain();
        Report lReport = new Report();
        PPLPole lFieldPole = Pole(Note("Field check", "Guy is loose."));
        Assert.True(lReport.IsApplicable(lMain, lFieldPole));
        Assert.False(lReport.IsApplicable(lMain, null));
        Assert.False(lReport.IsApplicable(lMain, Pole(new PPLElement())));
        lReport.SubtypeIndex = 1;
        Assert.False(lReport.IsApplicable(lMain, lFieldPole));
        Assert.All(Enum.GetValues<PPLMain.POLE_TYPE>(), lType => Assert.True(lReport.IsApplicableForType(lType)));
        // Setting Filtered to true is expected to reject both the two-note pole and the wood pole
        // type, which were accepted before.
        lReport.Filtered = true;
        Assert.False(lReport.IsApplicable(lMain, NotesPole()));
        Assert.False(lReport.IsApplicableForType(PPLMain.POLE_TYPE.WOOD));
    }

    [Fact]
    public void ShowReportRefusesAndResetDropsTheDocument()
    {
        Report lReport = new Report();
        Assert.Equal(REPORT_TYPE.SECTION, lReport.Type);
        Assert.Throws<NotImplementedException>(() => lReport.ShowReport(new PPLMain(), NotesPole()));
        Run(lReport);
        // Run has already built a document, so a null result shows that Reset discards it.
        lReport.Reset();
        Assert.Null(lReport.GetReport());
    }
}
