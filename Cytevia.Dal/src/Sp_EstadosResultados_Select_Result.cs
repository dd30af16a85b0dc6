/*
 * Holds one income-statement row for an Empresa, Anio and TipoAnalisis, from operating income down
 * to UtilidadNetaUdi. Amounts are strings, so any arithmetic needs parsing first.
 * SelectEstadosResultados copies all fields except Id and Empresa into its DTO.
 */
namespace Cytevia.Dal
{
    public partial class Sp_EstadosResultados_Select_Result
    {
        public int Id { get; set; }
        public int Empresa { get; set; }
        public int Anio { get; set; }
        public string TipoAnalisis { get; set; }
        public string IngresosOperacionales { get; set; }
        public string CostoDeVentas { get; set; }
        public string UtilidadBruta { get; set; }
        public string GastosDeAdministracion { get; set; }
        public string GastosDeComercializacion { get; set; }
        public string UtilidadOperacional { get; set; }
        public string IngresosNoOperacionales { get; set; }
        public string GastosFinancieros { get; set; }
        public string GastosNoOperacionales { get; set; }
        public string UtilidadAntesDeImpuestos { get; set; }
        public string ImpuestoDeRenta { get; set; }
        public string UtilidadNetaUdi { get; set; }
    }
}
