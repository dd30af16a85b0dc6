/*
 * One stored structure for a group and simulator, with its JsonData string and creator and updater
 * fields. The update time is nullable, but the creation time reads DateTime.MinValue until set.
 */
using System;

namespace Cytevia.Dto
{
    public class EstructuJsonGrupoDto  {
        public int Id { get; set; }
        public int IdEstructura { get; set; }
        public string JsonData { get; set; }
        public string IdGrupo { get; set; }
        public int IdSimulador { get; set; }
        public string CreadoPor { get; set; }
        public DateTime CreadoEn { get; set; }
        public string ActualizadoPor { get; set; }
        public DateTime? ActualizadoEn { get; set; }
    }
}
