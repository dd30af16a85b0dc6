/*
 * Holds the same economic-variable data as Sp_VarEconomica_Select_Result, but the key is Id_PK and
 * the audit fields carry the Sis_ prefix. Moving data between the two therefore means mapping each
 * field by name.
 */
using System;

namespace Cytevia.Dal
{
    public class VarEconomica
    {
        public int Id_PK { get; set; }
        public string Nombre { get; set; }
        public Nullable<double> Periodo1 { get; set; }
        public Nullable<double> Periodo2 { get; set; }
        public Nullable<double> Periodo3 { get; set; }
        public Nullable<double> Periodo4 { get; set; }
        public Nullable<double> Periodo5 { get; set; }
        public System.DateTime Sis_CreadoEn { get; set; }
        public string Sis_CreadoPor { get; set; }
        public Nullable<System.DateTime> Sis_ModificadoEn { get; set; }
        public string Sis_ModificadoPor { get; set; }
    }
}
