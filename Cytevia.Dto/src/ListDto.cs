/*
 * A string value-text pair, and a pair of string lists named upper and lower.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ListStringDto
    {
        public string Valor { get; set; }
        public string Texto { get; set; }
    }

    public class ListasDto
    {
        public List<string> ListaSuperior { get; set; }
        public List<string> ListaInferior { get; set; }
    }
}
