/*
 * A numbered decimal grade with its factors given both as bare ids and as value-text pairs.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class CalificacionDto
    {
        public int Numero { get; set; }
        public decimal Calificacion { get; set; }
        public List<int> IdFactors { get; set; }
        public List<ListaDto> listFactors { get; set; }
    }
}
