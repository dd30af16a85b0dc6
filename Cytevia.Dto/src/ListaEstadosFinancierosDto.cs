/*
 * Balance-sheet rows and income-statement rows, kept in two independent lists.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ListaEstadosFinancierosDto
    {
        public List<EstadosFinancierosDto> ListadoAnalisis { get; set; }
        public List<EstadosResultadosDto> ListadoEstados { get; set; }
    }
}
