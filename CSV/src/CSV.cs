/*
 * Reads delimited text one record at a time into rows of string builders, maps such rows onto
 * registry and file operation records, and guesses a file's text encoding from its bytes. A caller
 * builds a CsvOperation over a path or stream, loops on HasNext, and passes a row to GetNextLine.
 * GetNextLine reads characters from a shared UTF-8 StreamReader and appends each finished field to
 * that row. A filled row can go to RegCsvOper or FileCsvOper, whose constructors copy fields by
 * fixed position. GetTotalLineNum seeks the same underlying stream, so it needs a stream that is
 * seekable and still open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace CSV
{
    #region csv扁平化操作类相关
    /// <summary>
    /// One parsed record: an ordered list of fields, each kept as the StringBuilder the parser
    /// filled.
    /// </summary>
    public class CsvRow
    {
        List<StringBuilder> list;
        public CsvRow()
        {
            list = new List<StringBuilder>();
        }
        public int GetElemsNum()
        {
            return list.Count;
        }
        public List<StringBuilder> GetElems()
        {
            return list;
        }
        /// <summary>
        /// Any index at or past the field count raises a plain Exception rather than the list's own
        /// range error.
        /// </summary>
        public StringBuilder GetElem(int i)
        {
            if (i < list.Count)
            {
                return list[i];
            }
            else
            {
                throw new Exception("out of Elem range!");
            }


        }
        public void Clear()
        {
            list.Clear();
        }
        public void Add(StringBuilder sb)
        {
            list.Add(sb);
        }
    }

    /// <summary>
    /// Holds one StreamReader over the input for its whole life, so rows must be read in order
    /// through the same instance.
    /// </summary>
    public class CsvOperation
    {
        private bool isHeadExist;
        private string filePath;  // csv文件的绝对路径
        /// <summary>
        /// Counts records returned by GetNextLine, not physical lines, so a quoted field holding a
        /// newline still adds one.
        /// </summary>
        private int curLineNum; // 读到的文件当前行数
        private Stream istream;
        private char delimiter;
        private StreamReader sreader;

        public CsvOperation(string fPath, bool isheadexist, char deli = ',')
        {
            isHeadExist = isheadexist;
            filePath = fPath;
            istream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            curLineNum = 0;
            delimiter = deli;
            sreader = new StreamReader(istream, Encoding.UTF8);


        }

        public CsvOperation(Stream stream, bool isheadexist, char deli = ',')
        {
            isHeadExist = isheadexist;
            istream = stream;
            curLineNum = 0;
            delimiter = deli;
            sreader = new StreamReader(istream, Encoding.UTF8);


        }

        /// <summary>
        /// Once the reader reports end of stream it is closed, which also closes the underlying
        /// stream. Later reads or GetTotalLineNum calls on this instance then fail.
        /// </summary>
        public bool HasNext()
        {
            // 判断文件是否未读完
            if (sreader.EndOfStream == false)
            {
                return true;
            }
            else   // 读完文件，关闭文件流
            {
                sreader.Close();
                return false;
            }
        }

        // 读取下一行，并解析成一个行对象
        public int GetNextLine(CsvRow csvRow)
        {
            // GetNextLine only appends to csvRow and never clears it, so the caller must pass an
            // empty or cleared row for each record. It returns 1 when a record ends at a line end
            // or end of stream, and 0 when the data ends before any field was collected.
            bool inquote = false;  // 是否处于引号中
            int elemLen = 0;
            // j counts consecutive quotes met after a field's opening quote. An odd count leaves
            // the field quoted state off and an even count turns it back on, so a doubled quote
            // stays inside the field.
            int j = 0;
            bool lastIsQuote = false;
            bool isEnd = false;
            bool skipQuote = false;
            int ch;
            // 存储单个元素的字符串构造器
            StringBuilder sb = new StringBuilder();

            bool isFirst = true;


            while (true)
            {
                ch = sreader.Read();
                isEnd = sreader.EndOfStream;
                if (isEnd)
                {
                    // Once the reader hits end of stream while a row already holds fields, or on a
                    // last character that is not a line end, the base stream is seeked to one byte
                    // before its end, one time per call. The StreamReader keeps its own buffer, so the
                    // seek only changes what EndOfStream reports here.
                    if (isFirst && (csvRow.GetElemsNum() > 0 || (ch != '\n' && ch != -1)))
                    {
                        sreader.BaseStream.Seek(-1, SeekOrigin.End);
                        isEnd = sreader.EndOfStream;
                        isFirst = false;
                    }
                    // An end with no pending text and no fields means no record is left; the row
                    // is cleared and 0 tells the caller to stop.
                    if (isEnd && elemLen == 0 && csvRow.GetElemsNum() == 0)
                    {
                        csvRow.Clear();
                        return 0;
                    }
                }
                // A quote counts as an opening quote only as the first character of a field and
                // not right after another quote; it is dropped from the text.
                if (ch == '"' && elemLen == 0 && !lastIsQuote)
                {
                    inquote = true;
                    lastIsQuote = true;
                    continue;
                }
                else
                {
                    if (ch == '"')
                    {
                        
                        // Trace for "a""b", and a newline: a is kept; the first inner quote (j=1)
                        // is appended; the second (j=2) sets skipQuote and is dropped; b is kept;
                        // the closing quote is appended. The newline then trims it, giving a"b.
                        j++;
                        if (j == 2)
                            inquote = true;
                        else
                            inquote = false;

                        if (inquote)
                        {
                            skipQuote = true;
                        }

                    }
                    else
                    {
                        j = 0;
                    }
                    // A carriage return outside quotes is dropped, so CRLF line ends leave no
                    // trailing CR in the last field.
                    if (ch == '\r' && !inquote)
                    {
                        continue;
                    }
                    // At end of stream the pending field is finished and the record ends, even if
                    // a quote is still open.
                    if (isEnd)
                    {
                        if (lastIsQuote)
                            sb.Length -= 1;
                        csvRow.Add(sb);
                        sb = new StringBuilder();
                        elemLen = 0;
                        curLineNum++;
                        return 1;
                    }
                    // Only a newline outside quotes ends the record. A newline inside quotes is
                    // kept as field text.
                    if (ch == '\n' && !inquote)
                    {
                        if (lastIsQuote)
                            sb.Length -= 1;
                        csvRow.Add(sb);
                        sb = new StringBuilder();
                        elemLen = 0;
                        curLineNum++;
                        return 1;
                    }
                    // When lastIsQuote is set, the character before the delimiter was a closing
                    // quote that was appended, so one character is removed. For "", the second
                    // quote is appended and then trimmed, leaving an empty field.
                    if (ch == delimiter && !inquote)
                    {
                        if (lastIsQuote)
                            sb.Length -= 1;
                        csvRow.Add(sb);
                        sb = new StringBuilder();
                        elemLen = 0;
                    }
                    else if (skipQuote)
                    {
                        skipQuote = false;
                    }
                    else
                    {
                        sb.Append((char)ch);
                        elemLen += 1;
                    }
                    // lastIsQuote records whether this character was a quote. The next delimiter
                    // or line end uses it to trim a closing quote.
                    if (ch == '"')
                        lastIsQuote = true;
                    else
                        lastIsQuote = false;
                }
            }
        }

        // 获取当前csv文件的总行数
        public int GetTotalLineNum()
        {
            // The current position is saved and restored so that counting lines does not move the
            // read position of the base stream. The count reads through a reader of its own, so the
            // buffer of the row reader is left as it is.
            long position = sreader.BaseStream.Position;
            sreader.BaseStream.Seek(0, SeekOrigin.Begin);
            string str;
            // The counting reader is opened with leaveOpen set to true, so disposing it does not
            // close the stream the row reader still uses.
            str = new StreamReader(istream, Encoding.UTF8, true, 1024, true).ReadToEnd();
            // An empty stream gives 0 without counting. Any other length starts the count, which
            // is replaced below.
            int con = istream.Length == 0 ? 0 : 1;
            sreader.BaseStream.Seek(position, SeekOrigin.Begin);


            if (con != 0)
            {
                // Trace: "a\nb" has one newline, and text after it adds one, giving 2. "a\nb\n"
                // has two newlines and nothing after the last, so it also gives 2. Newlines inside
                // quoted fields are counted too.
                con = str.Count(o => o == '\n');
                int i = str.LastIndexOf('\n');
                if (str.Length > (i + 1))
                {
                    con++;
                }
            }
            return con;
        }

        // 获取当前文件流读取到的行数（非总行数，多次get同一个列，当前行数会增加）
        public int GetCurLineNum()
        {
            return curLineNum;
        }

    }
    #endregion


    #region 注册表批量操作相关 
    /// <summary>
    /// Expects at least five fields: key path, type, current data, previous data and operation, in
    /// that order.
    /// </summary>
    public class RegCsvOper
    {
        private string keyPath;
        private string type;
        private string curData;
        private string preData;
        private string operation;
        public RegCsvOper(CsvRow csvRow)
        {
            keyPath = csvRow.GetElem(0).ToString();
            type = csvRow.GetElem(1).ToString();
            curData = csvRow.GetElem(2).ToString();
            preData = csvRow.GetElem(3).ToString();
            operation = csvRow.GetElem(4).ToString();
        }
        /// <summary>
        /// A key path with no ':' returns the whole path.
        /// </summary>
        public string getRoot()
        {
            // The root is the text before the first ':' in the key path field.
            string[] s = keyPath.Split(':');
            return s[0];
        }
        public string getsubKey()
        {
            // The pattern is a lazy match between a lookbehind for one backslash and a lookahead
            // for '!'. For HKLM:\Software\X!Name this gives Software\X. With no '!' the match is
            // empty and the result is "".
            return GetValue(keyPath, "\\\\", "!");
        }
        public string getProperty()
        {
            if (keyPath.Length > 0)
            {
                // The property is the text after the first '!'. A non-empty key path with no '!'
                // makes the index throw.
                return keyPath.Split('!')[1];
            }
            return "";
        }
        public string getType()
        {
            return type;
        }
        public string getValue()
        {
            return curData;
        }
        public string getOperation()
        {
            return operation;
        }

        /// <summary>
        /// s and e are placed into the pattern unescaped, so callers must pass them already written
        /// as regex text.
        /// </summary>
        static string GetValue(string str, string s, string e)
        {
            if (str.Length > 0)
            {
                // [.\s\S] matches any character including newlines, and *? stops at the first
                // later match of the end pattern.
                Regex rg = new Regex("(?<=(" + s + "))[.\\s\\S]*?(?=(" + e + "))", RegexOptions.Multiline | RegexOptions.Singleline);
                return rg.Match(str).Value;
            }
            return "";
        }
    }
    #endregion


    #region 文件批量操作相关
    public class FileCsvOper
    {
        private string path; //文件所在路径
        private string fileName; // 文件名称
        private string fileVer; //文件版本
        private string filSz; // 文件大小
        private string date; // 日期
        private string time; // 时间
        private string operation;
        /// <summary>
        /// Expects at least seven fields, in order: path, name, version, size, date, time and
        /// operation. Fewer fields make GetElem throw here.
        /// </summary>
        public FileCsvOper(CsvRow csvRow)
        {
            path = csvRow.GetElem(0).ToString();
            fileName = csvRow.GetElem(1).ToString();
            fileVer = csvRow.GetElem(2).ToString();
            filSz = csvRow.GetElem(3).ToString();
            date = csvRow.GetElem(4).ToString();
            time = csvRow.GetElem(5).ToString();
            operation = csvRow.GetElem(6).ToString();
        }

        public string getPath()
        {
            return path;
        }

        public string getFileName()
        {
            return fileName;
        }

        public string getOperation()
        {
            return operation;
        }
    }
    #endregion

    /// <summary>
    /// 文件编码类型判断类：根据文件内容判断其编码类型
    /// </summary>
    class EncodingType
    {
        /// <summary>
        /// 给定文件的路径，读取文件的二进制数据，判断文件的编码类型
        /// </summary>
        /// <param name="FILE_NAME">文件路径</param>
        /// <returns>文件的编码类型</returns>
        public static System.Text.Encoding GetType(string FILE_NAME)
        {
            // The stream is closed after detection. A file that cannot be opened throws before any
            // detection runs.
            FileStream fs = new FileStream(FILE_NAME, FileMode.Open, FileAccess.Read);
            Encoding r = GetType(fs);
            fs.Close();
            return r;
        }
        /// <summary> 
        /// 通过给定的文件流，判断文件的编码类型 
        /// </summary> 
        /// <param name="fs">文件流</param> 
        /// <returns>文件的编码类型</returns> 
        public static System.Text.Encoding GetType(FileStream fs)
        {
            Encoding reVal = Encoding.Default;

            BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default);
            int i;
            // A length beyond int range fails the parse and leaves i at 0. No bytes are then read,
            // and the empty array passes the UTF-8 check.
            int.TryParse(fs.Length.ToString(), out i);
            // Bytes are read from the stream's current position, so a stream that has already been
            // read from is judged only on its rest.
            byte[] ss = r.ReadBytes(i);
            // The byte checks look at ss[0..2] only where the file has that many bytes.
            if (IsUTF8Bytes(ss) || (ss.Length > 2 && ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF))
            {
                // The UTF-8 check runs first, so plain ASCII content is reported as UTF-8, not as
                // Encoding.Default.
                reVal = Encoding.UTF8;
            }
            else if (ss.Length > 1 && ss[0] == 0xFE && ss[1] == 0xFF)
            {
                reVal = Encoding.BigEndianUnicode;
            }
            else if (ss.Length > 1 && ss[0] == 0xFF && ss[1] == 0xFE)
            {
                reVal = Encoding.Unicode;
            }
            // Closing the BinaryReader also closes the FileStream passed in, so callers cannot
            // reuse it afterward.
            r.Close();
            return reVal;

        }

        /// <summary> 
        /// 判断是否是不带 BOM 的 UTF8 格式 
        /// </summary> 
        /// <param name="data"></param> 
        /// <returns></returns> 
        static bool IsUTF8Bytes(byte[] data)
        {
            // The counter holds the total byte length of the current character, lead byte
            // included, and drops by one for each continuation byte.
            int charByteCounter = 1; //计算当前正分析的字符应还有的字节数 
            foreach (byte dataByte in data)
            {
                byte curByte = dataByte;
                if (charByteCounter == 1)
                {
                    if (curByte >= 0x80)
                    {
                        //判断当前 
                        while (((curByte <<= 1) & 0x80) != 0)
                        {
                            // For lead byte 0xE4 (1110 0100) the shifts see two more leading ones,
                            // so the counter reaches 3 and two continuation bytes are expected.
                            charByteCounter++;
                        }
                        //标记位首位若为非0 则至少以2个1开始 如:110XXXXX...........1111110X 
                        if (charByteCounter == 1 || charByteCounter > 6)
                        {
                            // A count of 1 means a byte of the form 10xxxxxx with no lead byte,
                            // and a count above 6 means too many leading ones, as with 0xFF, which
                            // reaches 8. A UTF-16 byte order mark therefore fails here and falls
                            // through to the BOM checks.
                            return false;
                        }
                    }
                }
                else
                {
                    //若是UTF-8 此时第一位必须为1 
                    if ((curByte & 0xC0) != 0x80)
                    {
                        // Each continuation byte must have its top two bits equal to 10.
                        return false;
                    }
                    charByteCounter--;
                }
            }
            // Data that ends partway through a multi-byte sequence is not UTF-8.
            if (charByteCounter > 1)
            {
                return false;
            }
            return true;
        }
    }

}
