/*
 * Loads a workbook from disk with ExcelDataReader and returns one named sheet as a DataTable.
 */
using System.Data;
using ExcelDataReader;

namespace Cytevia.Dal
{
    public class JuegoProcesoEstrategicoDal
    {
        public DataTable ReadExcelFile(string sheetName, string path)
        {

            DataTable dtexcel = new DataTable();

            using (var stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                var excelData =  ExcelReaderFactory.CreateReader(stream);
                var conf =  excelData.AsDataSet();
                // Returns null when no sheet has this name; the new DataTable created above is
                // discarded.
                dtexcel = conf.Tables[sheetName];
            }

            return dtexcel;
        }
    }
}
