/*
 * A named report whose scenario data are int value-text pairs.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ReporteDiagnosticoDto
    {
        public string Nombre { get; set; }

        public List<ListaDto> DataEscenario { get; set; }
    }
}
