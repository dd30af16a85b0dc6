/*
 * A named perspective that holds its list of objectives.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class PerspectivaDto
    {
        public string Nombre { get; set; }

        public List<ObjetivoDto> Objetivos { get; set; }
    }
}
