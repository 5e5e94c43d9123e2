// Plain stand-in for SautinSoft UseOffice, which drives Microsoft Word and Excel: host programs that
// these machines lack. HTML_to_RTF writes an RTF document holding the HTML's text; HTML_to_XLS
// writes a workbook (with DocumentFormat.OpenXml) holding the HTML's text, a line a row. Serial is
// kept as given; the stand-in checks no licence.
using System.IO;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SautinSoft
{
    public class UseOffice
    {
        public enum eDirection { HTML_to_RTF, HTML_to_XLS }

        public string Serial { get; set; }

        /// <summary>0: the stand-in is ready.</summary>
        public int InitWord() => 0;

        public void CloseWord()
        {
        }

        /// <summary>Returns 0 once the file is written.</summary>
        public int ConvertFile(string source, string dest, eDirection direction)
        {
            string[] lines = Stubs.HtmlText.Lines(File.ReadAllText(source));
            using (FileStream stream = File.Create(dest))
            {
                if (direction == eDirection.HTML_to_RTF)
                    WriteRtf(stream, lines);
                else
                    WriteWorkbook(stream, lines);
            }
            return 0;
        }

        static void WriteRtf(Stream stream, string[] lines)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs20" + "\n");
            foreach (string line in lines)
            {
                foreach (char c in line)
                {
                    if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                    else if (c > 127) rtf.Append(@"\u").Append((short)c).Append('?');
                    else rtf.Append(c);
                }
                rtf.Append(@"\par" + "\n");
            }
            byte[] bytes = Encoding.ASCII.GetBytes(rtf.Append('}').ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        static void WriteWorkbook(Stream stream, string[] lines)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbook = document.AddWorkbookPart();
                WorksheetPart worksheet = workbook.AddNewPart<WorksheetPart>();
                var rows = new SheetData();
                for (int i = 0; i < lines.Length; i++)
                {
                    var cell = new Cell { CellReference = "A" + (i + 1), DataType = CellValues.InlineString, InlineString = new InlineString(new Text(lines[i])) };
                    rows.Append(new Row(cell) { RowIndex = (uint)(i + 1) });
                }
                worksheet.Worksheet = new Worksheet(rows);
                workbook.Workbook = new Workbook(new Sheets(new Sheet { Id = workbook.GetIdOfPart(worksheet), SheetId = 1, Name = "Sheet1" }));
            }
        }
    }
}
