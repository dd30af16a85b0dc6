using Cytevia.Dto;
using Cytevia.Dto.Reporte;
using System.Collections.Generic;

namespace Cytevia.Bl.Reporte
{
    /// <summary>
    /// Report contract for administrators: per-simulator group reports and the lists used to choose
    /// a simulator and a group.
    /// </summary>
    public interface IReporteBl
    {
        /// <summary>
        /// consultar reporte
        /// </summary>
        /// <param name="idSimulador">parametros de entrada</param>
        List<UserReporteDto> ReporteSimulador(int idSimulador, string idGrupo, string subgrupo);

        /// <summary>
        /// consultar lista de simuladores
        /// </summary>
        /// <returns>retorna la lista </returns>
        List<DiccionarioDto> SelectListaSimuladores();
        /// <summary>
        /// Seleccionar Lista de Grupos
        /// </summary>
        List<DiccionarioDto> SelectListaGrupos();

    }
}
