/*
 * Exercises the file and registry helpers against real files in the working folder and against
 * Mono's registry store. FileOperationTests calls copy, remove, replace, pattern match and tree
 * removal, then checks the outcome with System.IO. RegOperationTests sets, removes and creates
 * keys and values, then reads them back through Microsoft.Win32.Registry. Both classes derive from
 * Sandbox, so relative paths and registry writes land in one temporary folder per run, and tests
 * run one at a time because they share that folder and store.
 */
using System.IO;
using CSV;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FileOperation through the file helper stand-in. A folder and a file name are joined with a
    /// backslash, which here is part of one file name in the working folder, as on the C# side.
    /// </summary>
    public class FileOperationTests : Sandbox
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own helper
        /// object.
        /// </summary>
        readonly FileOperation.FileOperation ops = new FileOperation.FileOperation();

        [Fact]
        public void CopyFileThenRemoveFile()
        {
            // The folder "from" is never created: on Mono's Unix file system the backslash makes
            // "from\copy.txt" a single file name in the working folder, which matches how the
            // helper joins folder and name.
            File.WriteAllText(@"from\copy.txt", "hello");
            ops.CopyFile("from", "copy.txt", "to");
            Assert.Equal("hello", File.ReadAllText(@"to\copy.txt"));
            // The last assert shows RemoveFile deletes only the copy and leaves the source in
            // place.
            ops.RemoveFile("to", "copy.txt");
            Assert.False(File.Exists(@"to\copy.txt"));
            Assert.True(File.Exists(@"from\copy.txt"));
        }

        [Fact]
        public void ReplaceFileOverReadOnlyFileKeepsOldAttributesAndTakesNewContent()
        {
            File.WriteAllText(@"new\r.txt", "new");
            File.WriteAllText(@"old\r.txt", "old");
            // Because the target is read-only, a plain overwrite would be refused, so this checks
            // that the helper replaces the content anyway.
            File.SetAttributes(@"old\r.txt", FileAttributes.ReadOnly);
            ops.ReplaceFile("new", "r.txt", "old");
            Assert.Equal("new", File.ReadAllText(@"old\r.txt"));
            // Masking with ReadOnly tests only that one bit, so other attribute bits do not affect
            // the result.
            Assert.Equal(FileAttributes.ReadOnly, File.GetAttributes(@"old\r.txt") & FileAttributes.ReadOnly);
        }

        [Fact]
        public void ReplaceFileKeepsTheOldFileWhenTheCopyFails()
        {
            File.WriteAllText(@"src\k.txt", "new");
            File.WriteAllText(@"dst\k.txt", "old");
            // The copy's target name (here it starts with the source folder's name) is taken by a folder.
            Directory.CreateDirectory(@"dst\src\k_new.txt");
            // A non-zero return reports the failed copy. The next assert shows the old file's
            // content was not lost when the copy could not be made.
            Assert.NotEqual(0, ops.ReplaceFile("src", "k.txt", "dst"));
            Assert.Equal("old", File.ReadAllText(@"dst\k.txt"));
        }

        [Fact]
        public void MatchFileFindsTheFirstWholeNameMatchThatCsvOperationOpens()
        {
            // Unlike the backslash names above, these forward-slash paths make a real subfolder.
            Directory.CreateDirectory("pkg");
            // ".+" needs at least one character before "Registry", so this one does not match.
            File.WriteAllText("pkg/Registry.csv", "");
            File.WriteAllText("pkg/UpdateRegistry.csv", "Root,Subkey\nHKLM,SOFTWARE\n");
            // Dir is absolute, so the helper receives a full folder path rather than one relative
            // to the working folder.
            string path = ops.MatchFile(Path.Combine(Dir, "pkg"), @".+Registry\.csv.*");
            CsvOperation csv = new CsvOperation(path, true);
            // The first read consumes the header row "Root,Subkey", so the second read gets the
            // data row whose first element is HKLM.
            csv.GetNextLine(new CsvRow());
            CsvRow row = new CsvRow();
            csv.GetNextLine(row);
            Assert.Equal("HKLM", row.GetElem(0).ToString());
            // When no file matches, MatchFile returns an empty string, not null.
            Assert.Equal("", ops.MatchFile(Path.Combine(Dir, "pkg"), @".+File\.csv.*"));
        }

        [Fact]
        public void RemoveDirectoryRemovesTheTree()
        {
            Directory.CreateDirectory("tree/a/b");
            File.WriteAllText("tree/a/b/f.txt", "x");
            // The tree holds a nested folder and a file, so the removal must delete non-empty
            // levels.
            ops.RemoveDirectory(Path.Combine(Dir, "tree"));
            Assert.False(Directory.Exists("tree"));
        }
    }

    /// <summary>RegOperation through the registry helper and advapi32/kernel32 stand-ins, on Mono's store.</summary>
    public class RegOperationTests : Sandbox
    {
        readonly RegOperation.RegOperation ops = new RegOperation.RegOperation();
        /// <summary>
        /// This is the full path with the hive name, which is the form Registry.GetValue and
        /// SetValue take. The helper calls instead take the root and the subkey as separate
        /// arguments.
        /// </summary>
        const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\NativeTest";

        [Theory]
        [InlineData("HKLM", "REG_SZ", "a value", "a value")]
        [InlineData("hklm", "REG_DWORD", "42", 42)]
        // Not decimal: nothing is written.
        [InlineData("HKEY_LOCAL_MACHINE", "REG_DWORD", "0x10", null)]
        public void SetRegPropertyWritesTheValue(string root, string type, string text, object expected)
        {
            // Each case writes under its own subkey named after the text, so the three cases
            // cannot collide, and the value is named after the type. The three root spellings show
            // the root is accepted in any case and in long or short form.
            ops.SetRegProperty(root, @"SOFTWARE\NativeTest\Set\" + text, type, text, type);
            // GetValue returns the null default when the key or value is absent, so the "0x10"
            // case passes only if nothing was written. A DWORD reads back as the int 42.
            Assert.Equal(expected, Registry.GetValue(Key + @"\Set\" + text, type, null));
        }

        [Fact]
        public void RemoveRegValueRemovesOneValueAndKeepsItsKey()
        {
            Registry.SetValue(Key + @"\Values", "a", "1");
            Registry.SetValue(Key + @"\Values", "b", "2");
            ops.RemoveRegValue("HKLM", @"SOFTWARE\NativeTest\Values", "a");
            // The key still opens and lists only "b", which shows one value went and the key
            // stayed.
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\NativeTest\Values"))
                Assert.Equal(new[] { "b" }, k.GetValueNames());
        }

        [Theory]
        [InlineData("HKLM", @"SOFTWARE\NativeTest\Tree", "Child")]
        // A single segment: the parent is the root itself.
        [InlineData("HKU", "", "Single")]
        public void RemoveRegKeyRemovesTheTreeAndKeepsItsParent(string root, string parent, string name)
        {
            RegistryKey hive = root == "HKU" ? Registry.Users : Registry.LocalMachine;
            string path = parent == "" ? name : parent + @"\" + name;
            // The Leaf subkey holds a value, so the key being removed is a non-empty tree.
            hive.CreateSubKey(path + @"\Leaf").SetValue("v", "1");
            ops.RemoveRegKey(root, path);
            Assert.NotNull(hive.OpenSubKey(parent));
            Assert.Null(hive.OpenSubKey(path));
        }

        [Fact]
        public void CreateRegItemMakesEachLevel()
        {
            // A sibling whose name holds the wanted "Two" is not taken for it.
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NativeTest\Items\One\MyTwo").Close();
            // The key is opened writable (true) because CreateRegItem creates subkeys beneath it.
            ops.CreateRegItem(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\NativeTest\Items", true), @"One\Two\Three");
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\NativeTest\Items\One\Two\Three"));
        }

        [Fact]
        public void LoadMountsAHiveFolderUnderUsersAndUnloadRemovesIt()
        {
            Directory.CreateDirectory("hive");
            File.WriteAllText("hive/values.xml", "<values><value name=\"Greeting\" type=\"string\">hi</value></values>");
            // Load returns the name under which the folder is mounted in HKEY_USERS. The mounted
            // key shows the value defined in values.xml.
            string name = RegOperation.RegOperation.RegistryInterop.Load("hive");
            using (RegistryKey k = Registry.Users.OpenSubKey(name))
                Assert.Equal("hi", k.GetValue("Greeting"));
            // Unload takes no name, so it acts on what the preceding Load mounted.
            RegOperation.RegOperation.RegistryInterop.Unload();
            Assert.Null(Registry.Users.OpenSubKey(name));
        }
    }
}
