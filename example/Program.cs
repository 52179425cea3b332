/*
 * Reads each command-line argument as an XML pole file and writes one PDF for each report subtype
 * that applies to wood poles. All poles are parsed once, before any report is built. The same
 * Report object is then reused for every subtype: it is filled with the poles it accepts,
 * rendered, saved under its current name and reset before the next subtype.
 */
using System.Xml.Linq;
using MigraDocCore.Rendering;
using OCalcProReporting;
using PPL_Lib;

List<FileInfo> lFiles = args.Select(lArg => new FileInfo(lArg)).ToList();
List<PPLPole> lPoles = lFiles.Select(ReadPole).ToList();
PPLMain lMain = new PPLMain();
Report lReport = new Report();
for (int lIndex = 0; lIndex <= lReport.SubtypesCount; lIndex++)
{
    lReport.SubtypeIndex = lIndex;
    if (!lReport.IsApplicableForType(PPLMain.POLE_TYPE.WOOD))
    {
        continue;
    }
    lReport.CreateReport(lMain, lFiles);
    // Zip pairs each file with the pole parsed from it, so each pole is added under its own file
    // name.
    foreach ((FileInfo lFile, PPLPole lPole) in lFiles.Zip(lPoles))
    {
        if (lReport.IsApplicable(lMain, lPole))
        {
            lReport.AddPole(lPole, lFile.Name);
        }
    }
    PdfDocumentRenderer lRenderer = new PdfDocumentRenderer(true) { Document = lReport.GetReport() };
    lRenderer.RenderDocument();
    lRenderer.Save(lReport.Name + ".pdf");
    Console.WriteLine(lReport.Name + ".pdf");
    lReport.Reset();
}

static PPLPole ReadPole(FileInfo pFile)
{
    PPLPole lPole = new PPLPole();
    foreach (XElement lNode in XDocument.Load(pFile.FullName).Root.Elements())
    {
        // Only root children named Notes become PPLNotes, which carry the element's inner text.
        // Every other child becomes a plain PPLElement. In both cases each XML attribute is stored
        // as a named value.
        PPLElement lElement = lNode.Name == "Notes" ? new PPLNotes { Text = lNode.Value } : new PPLElement();
        foreach (XAttribute lAttribute in lNode.Attributes())
        {
            lElement.SetValue(lAttribute.Name.LocalName, lAttribute.Value);
        }
        lPole.GetElementList().Add(lElement);
    }
    return lPole;
}
