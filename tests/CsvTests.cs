/*
 * Feeds CsvOperation small files and streams, then checks how rows split, how quotes and line ends
 * are handled, and what the line counters report. The last two tests read columns back through
 * RegCsvOper and FileCsvOper. Next reads one row and asserts GetNextLine's return value: 1 for a
 * row with fields, 0 for an empty line.
 */
using System.IO;
using System.Text;
using CSV;
using Xunit;

namespace Tests
{
    public class CsvTests : Sandbox
    {
        static CsvRow Next(CsvOperation csv, int expected)
        {
            CsvRow row = new CsvRow();
            Assert.Equal(expected, csv.GetNextLine(row));
            return row;
        }

        [Fact]
        public void FileRowsKeepQuotedDelimitersAndDoubledQuotes()
        {
            string file = Path.Combine(Dir, "rows.csv");
            File.WriteAllText(file, "h1,h2\r\n\"a,b\",\"say \"\"hi\"\"\",c\r\nx,y\r\n");
            CsvOperation csv = new CsvOperation(file, true);
            Assert.Equal(3, csv.GetTotalLineNum());
            // With the header flag set, the first read still returns the header row, so the quoted
            // row comes second.
            Next(csv, 1);
            CsvRow row = Next(csv, 1);
            Assert.Equal(new[] { "a,b", "say \"hi\"", "c" }, row.GetElems().ConvertAll(e => e.ToString()));
            Assert.Equal(2, csv.GetCurLineNum());
            Assert.Equal("y", Next(csv, 1).GetElem(1).ToString());
        }

        [Fact]
        public void StreamWithAnEmptyLineGivesZero()
        {
            CsvOperation csv = new CsvOperation(new MemoryStream(Encoding.UTF8.GetBytes("x;y\n\n")), false, ';');
            Assert.Equal(2, csv.GetTotalLineNum());
            Assert.Equal(2, Next(csv, 1).GetElemsNum());
            Assert.True(csv.HasNext());
            Assert.Equal(0, Next(csv, 0).GetElemsNum());
            // The empty line returns 0 and isn't counted, so the current line number stays at 1
            // after two reads.
            Assert.Equal(1, csv.GetCurLineNum());
        }

        [Fact]
        public void LastRowKeepsItsLastCharacterAndQuotedEndsLoseTheirQuotes()
        {
            Assert.Equal("abc", Row("abc").GetElem(0).ToString());
            Assert.Equal("a", Row("a").GetElem(0).ToString());
            Assert.Equal("b", Row("a,\"b\"\r\n").GetElem(1).ToString());
        }

        [Fact]
        public void LineCountAfterARowLeavesTheNextRow()
        {
            CsvOperation csv = new CsvOperation(new MemoryStream(Encoding.UTF8.GetBytes("h\nx,y\nz,w\n")), true);
            Next(csv, 1);
            // Counting all lines after a read must not move the reader: the next row is still x,y.
            Assert.Equal(3, csv.GetTotalLineNum());
            Assert.Equal("y", Next(csv, 1).GetElem(1).ToString());
        }

        [Fact]
        public void LittleEndianUtf16MarkIsFoundWhateverTheFirstCharacter()
        {
            string file = Path.Combine(Dir, "le.csv");
            File.WriteAllBytes(file, new byte[] { 0xFF, 0xFE, 0x42, 0x00 });
            // EncodingType.GetType(string) is reached by reflection, looked up by its name and
            // parameter type; the leading bytes FF FE must select Encoding.Unicode.
            object type = typeof(CsvRow).Assembly.GetType("CSV.EncodingType").GetMethod("GetType", new[] { typeof(string) }).Invoke(null, new object[] { file });
            Assert.Equal(Encoding.Unicode, type);
        }

        static CsvRow Row(string line)
        {
            return Next(new CsvOperation(new MemoryStream(Encoding.UTF8.GetBytes(line)), false), 1);
        }

        [Fact]
        public void RegistryRowGivesRootSubkeyAndProperty()
        {
            // The first field splits at ':' into root and subkey path, and at '!' into the
            // property name. The type, value and operation come from the second, third and fifth
            // fields.
            RegCsvOper reg = new RegCsvOper(Row("HKLM:\\SOFTWARE\\Test\\Sub!Name,REG_DWORD,5,4,+\n"));
            Assert.Equal("HKLM", reg.getRoot());
            Assert.Equal("SOFTWARE\\Test\\Sub", reg.getsubKey());
            Assert.Equal("Name", reg.getProperty());
            Assert.Equal("5", reg.getValue());
            Assert.Equal("REG_DWORD", reg.getType());
            Assert.Equal("+", reg.getOperation());
        }

        [Fact]
        public void FileRowGivesPathNameAndOperation()
        {
            // Path, name and operation come from the first, second and seventh fields.
            FileCsvOper file = new FileCsvOper(Row("\\Windows\\x,a.dll,1.0,10,2020-01-01,10:00,*\n"));
            Assert.Equal("\\Windows\\x", file.getPath());
            Assert.Equal("a.dll", file.getFileName());
            Assert.Equal("*", file.getOperation());
        }
    }
}
