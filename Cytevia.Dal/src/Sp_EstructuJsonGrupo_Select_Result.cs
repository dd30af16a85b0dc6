/*
 * Holds one stored JSON document for an IdEstructura, IdGrupo and IdSimulador. JsonData is raw
 * text left for callers to parse, and ModificadoEn is nullable, so an unmodified row can leave it
 * null.
 */
using System;

namespace Cytevia.Dal
{
    public class Sp_EstructuJsonGrupo_Select_Result
    {
        public int Id { get; set; }
        public int IdEstructura { get; set; }
        public string IdGrupo { get; set; }
        public string JsonData { get; set; }
        public int IdSimulador { get; set; }
        public System.DateTime CreadoEn { get; set; }
        public string CreadoPor { get; set; }
        public Nullable<System.DateTime> ModificadoEn { get; set; }
        public string ModificadoPor { get; set; }
    }
}
