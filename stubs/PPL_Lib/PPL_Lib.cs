// Stand-in for O-Calc Pro's PPL_Lib: only the members the Pole Notes report and its host use.
using System;
using System.Collections.Generic;
using System.IO;
using MigraDocCore.DocumentObjectModel;

namespace PPL_Lib
{
    public enum REPORT_TYPE
    {
        SECTION,
        STANDALONE
    }

    public abstract class ReportTemplate
    {
        public bool Filtered { get; set; }
        public int SubtypeIndex { get; set; }

        public abstract REPORT_TYPE Type { get; }
        public abstract int SubtypesCount { get; }
        public abstract string Name { get; }
        public abstract string Description { get; }
        public abstract bool IsApplicable(PPLMain pPPLMain, PPLPole pPole);
        public abstract bool IsApplicableForType(PPLMain.POLE_TYPE pType);
        public abstract void CreateReport(PPLMain pPPLMain, List<FileInfo> pSelectedFiles);
        public abstract void AddPole(PPLPole pPole, string pPoleName);
        public abstract Document GetReport();
        public abstract void ShowReport(PPLMain pPPLMain, PPLPole pPole);
        public abstract void Reset();
    }

    public class PPLMain
    {
        public enum POLE_TYPE
        {
            WOOD,
            STEEL
        }

        public Section BuildStandardReportHeader(Document pDocument, string pTitle, bool pFlag)
        {
            Section lSection = pDocument.AddSection();
            lSection.Headers.Primary.AddParagraph(pTitle);
            return lSection;
        }
    }

    public class PPLElement
    {
        public enum DISPLAY_NAME_MODE
        {
            USER
        }

        private Dictionary<string, object> cValues = new Dictionary<string, object>();

        public void SetValue(string pName, object pValue)
        {
            cValues[pName] = pValue;
        }

        public string GetValueAndConvertToString(string pName)
        {
            return cValues.TryGetValue(pName, out object lValue) ? Convert.ToString(lValue) : "";
        }

        public string DisplayedName(DISPLAY_NAME_MODE pMode)
        {
            return GetValueAndConvertToString("Description");
        }
    }

    public class PPLNotes : PPLElement
    {
        public string Text { get; set; }

        public string DescriptionString
        {
            get { return DisplayedName(DISPLAY_NAME_MODE.USER); }
        }

        public void ToMigradoc(Paragraph pParagraph)
        {
            pParagraph.AddText(Text);
        }
    }

    public class PPLElementCollection : List<PPLElement>
    {
    }

    public class PPLPole
    {
        private PPLElementCollection cElements = new PPLElementCollection();

        public PPLElementCollection GetElementList()
        {
            return cElements;
        }
    }
}
