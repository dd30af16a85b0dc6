/*
 * Returns user progress rows for one simulator and group from the ReporteSimulador procedure,
 * copying IdUsuario, Progreso and Usuario into UserReporteDto inside a short-lived context.
 */
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dto.Reporte;

namespace Cytevia.Dal.Reporte
{
    public class ReporteDal
    {
        public List<UserReporteDto> ReporteSimulador(int idSimulador, string idGrupo)
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
                return db.ReporteSimulador(idSimulador, idGrupo).Select(a => new UserReporteDto()
                {
                    IdUsuario = a.IdUsuario,
                    Progreso = a.Progreso,
                    Usuario = a.Usuario
                }).ToList();
            }
        }
    }
}
