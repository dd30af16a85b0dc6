/*
 * Forwards reporting requests to the data layer: simulator and group lists come from ReporteAdo,
 * and per-simulator student reports come from ReporteDal.
 */
using Microsoft.VisualBasic;
using Cytevia.Ado;
using Cytevia.Dal.Reporte;
using Cytevia.Dto;
using Cytevia.Dto.Reporte;
using System.Collections.Generic;

namespace Cytevia.Bl.Reporte
{
    public class ReporteBl : IReporteBl
    {

        private readonly ReporteDal _reporteDal = new ReporteDal();
        private readonly ReporteAdo _reporteAdo = new ReporteAdo();
        public List<DiccionarioDto> SelectListaSimuladores()
        {
            return _reporteAdo.SelectListaSimuladores();
        }

        /// <summary>
        /// Returns report rows for one simulator, filtered by group, built by ReporteDal.
        /// </summary>
        public List<UserReporteDto> ReporteSimulador(int idSimulador, string idGrupo, string subgrupo)
        {
            return _reporteDal.ReporteSimulador(idSimulador, idGrupo);
        }

        public List<DiccionarioDto> SelectListaGrupos()
        {
            return _reporteAdo.SelectListaGrupos();
        }
    }
}
