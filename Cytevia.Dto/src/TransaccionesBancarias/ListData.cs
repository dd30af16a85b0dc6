/*
 * Tabular result data: listData wraps rows of ItemResultData. Each row has an id, a name, a
 * description and two lists: numeric cells as value items holding decimal data, and text cells as
 * valueText items holding string data.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.TransaccionesBancarias
{
    public class listData
    {

        public List<ItemResultData> filaData { get; set; }
    }
    public class ItemResultData
    {
        public int id { get; set; }
        public string name { get; set; }
        public List<value> data { get; set; }
        public List<valueText> dataRelacion { get; set; }
        public string descripcion { get; set; }
    }
    public class value
    {
        public int id { get; set; }
        public decimal data { get; set; }
        public string descripcion { get; set; }
    }
    public class valueText
    {
        public int id { get; set; }
        public string data { get; set; }
        public string descripcion { get; set; }
    }

}
