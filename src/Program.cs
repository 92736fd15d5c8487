/*
 * Converts the first sheet of a workbook into comma-terminated text lines. Command-line arguments
 * give the column limit, the input path and an optional output path. Main opens both files, lets
 * the reader load the workbook, then walks the rows of the first table. For each row it writes up
 * to MaxCols cells as ASCII, ends the row with a newline, and adds one blank line after the table.
 */
using System;
using System.IO;
using ExcelDataReader;
using System.Data;
using System.Windows.Forms;
using System.Text;


namespace Excel2TextConvertor
{
    class Program
    {
        static void Main(string[] args)
        {
            // Two arguments are required: the column limit first and the input path second.
            if (args.Length < 2 || args[0] == null || args[1] == null)
            {
                Console.WriteLine("Please provide all Max Cols to print and input file name");
                return;
            }
            // Without a third argument the text is written to output.txt in the current directory.
            string outputFileName = "output.txt";
            if (args.Length >= 3)
                outputFileName = args[2];

            int MaxCols = 0;
            try {
                // A value that fails to parse falls back to 1, so only the first column is kept.
                // Zero or a negative number passes through and leaves every row empty.
                MaxCols = Convert.ToInt32(args[0]);
            }
            catch (Exception)
            {
                Console.WriteLine("Number format exception \n");
                MaxCols = 1;
            }
            FileStream inputfile = null;
            FileStream outputFile = null;

            try
            {
                inputfile = new FileStream(args[1], FileMode.Open, FileAccess.Read, FileShare.Read);
                // FileMode.Create truncates any existing output file, so earlier results at that
                // path are replaced.
                outputFile = new FileStream(outputFileName, FileMode.Create, FileAccess.Write, FileShare.Write);
            }
            catch (Exception)
            {
                // A failure opening either file is reported in a dialog box rather than on the
                // console.
                MessageBox.Show("File Open Error!!");
                return;
            }

            ExcelDataReader.ExcelDataReader reader = new ExcelDataReader.ExcelDataReader(inputfile);
            inputfile.Close();

            foreach (DataTable table in reader.WorkbookData.Tables)
            {
   
                foreach (DataRow row in table.Rows)
                {
                    int currentColCount = 0;
                    // With MaxCols 3 and a row of cells a, b, c, d, e, the line written is
                    // "a,b,c," because every field keeps its trailing comma.
                    foreach (var cell in row.ItemArray)
                    {
                        // Null cells write nothing, not even a comma, yet they still count toward
                        // MaxCols because the counter advances for every cell.
                        if (cell != null && currentColCount < MaxCols)
                        {
                            if (outputFile != null)
                            {
                                // ASCIIEncoding turns any character outside ASCII into '?', so
                                // accented or non-Latin text is altered.
                                ASCIIEncoding ascii = new ASCIIEncoding();
                                // Strings keep their text; numbers, dates and other types are
                                // written as their text too, and an empty cell as an empty field.
                                if (cell.GetType() == typeof(string))
                                {
                                    byte[] stringBytes = ascii.GetBytes(cell + ",");
                                    outputFile.Write(stringBytes, 0, stringBytes.Length);
                                }
                                else
                                {
                                    byte[] stringBytes = ascii.GetBytes(cell + ",");
                                    outputFile.Write(stringBytes, 0, stringBytes.Length);
                                }
                            }
                            else
                                Console.Write(cell + ",");
                        }
                        currentColCount++;
                    }
                    if (outputFile != null)
                    {
                        ASCIIEncoding ascii = new ASCIIEncoding();
                        byte[] stringBytes = ascii.GetBytes("\n");
                        outputFile.Write(stringBytes, 0, stringBytes.Length);
                    }
                    else
                        Console.Write("\n");
                }
                // One blank line separates the table's rows from the end of the output.
                if (outputFile != null)
                {
                    ASCIIEncoding ascii = new ASCIIEncoding();
                    byte[] stringBytes = ascii.GetBytes("\n");
                    outputFile.Write(stringBytes, 0, stringBytes.Length);
                }
                else
                    Console.Write("\n");
                // The loop stops after the first table, so any further sheets are not written.
                break;
            }    

            if (outputFile != null)
                outputFile.Close();
        }
    }

}
