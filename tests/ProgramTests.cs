/*
 * Runs the converter's non-public static Main through reflection and checks its console text and
 * the files it writes. xUnit builds a new instance per test, so each test gets its own temporary
 * working folder. The constructor enters that folder, and Dispose leaves it and deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Excel2TextConvertor.Tests
{
    // sample.xls: first sheet "Name,Qty,City,Extra" and "Apple,5,Zürich,cut"; second sheet "Secret".
    public class ProgramTests : IDisposable
    {
        readonly string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xls");
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string startFolder = Environment.CurrentDirectory;

        public ProgramTests()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            // Switch back before deleting, so the working directory never points at a removed
            // folder.
            Environment.CurrentDirectory = startFolder;
            Directory.Delete(folder, true);
        }

        static string Run(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                // Main is looked up by name in the assembly holding the ExcelDataReader class, and
                // the arguments are passed as its one string array parameter.
                typeof(ExcelDataReader.ExcelDataReader).Assembly.GetType("Excel2TextConvertor.Program")
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { args });
            }
            finally
            {
                // Restored in finally so an exception from Main doesn't leave later output
                // captured here.
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        [Fact]
        public void WritesFirstSheetUpToMaxColsAsAsciiFields()
        {
            Run("3", sample, "converted.txt");

            // Expects three fields per row, each ending in a comma, ü written as ?, and no
            // second-sheet text.
            Assert.Equal("Name,Qty,City,\nApple,5,Z?rich,\n\n", File.ReadAllText("converted.txt"));
        }

        [Fact]
        public void FewerThanTwoArgumentsPrintsUsageAndWritesNothing()
        {
            string printed = Run("3");

            Assert.Contains("Please provide all Max Cols to print and input file name", printed);
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void NonNumericColumnCountFallsBackToOneColumnInOutputTxt()
        {
            string printed = Run("many", sample);

            Assert.Contains("Number format exception", printed);
            Assert.Equal("Name,\nApple,\n\n", File.ReadAllText("output.txt"));
        }
    }
}
