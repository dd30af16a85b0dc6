/*
 * The group's students plus two sets of financial statements of the same shape, EstadosFinancieros
 * and InformacionSector.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class EtapaGrupalDto
    {
        public List<UserDto> Estudiantes { get; set; }
        public ListaEstadosFinancierosDto EstadosFinancieros { get; set; }
        public ListaEstadosFinancierosDto InformacionSector { get; set; }
    }
}
