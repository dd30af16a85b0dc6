/*
 * Holds one group's JSON version of a simulator structure. It points to that structure through
 * EstGrup_IdEstruct_FK and has required creation fields and optional modification fields.
 */
namespace Cytevia.Dal
{
    using System;
    
    public class EstructuJsonGrupo
    {
        public int EstGrup_Id_PK { get; set; }
        public int EstGrup_IdEstruct_FK { get; set; }
        public string EstGrup_IdGrupo { get; set; }
        public string EstGrup_JsonData { get; set; }
        public System.DateTime Sis_CreadoEn { get; set; }
        public string Sis_CreadoPor { get; set; }
        public Nullable<System.DateTime> Sis_ModificadoEn { get; set; }
        public string Sis_ModificadoPor { get; set; }
    
        public virtual EstructuJson EstructuJson { get; set; }
    }
}
