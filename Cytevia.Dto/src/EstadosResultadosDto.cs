/*
 * One income-statement row for a year and an analysis type, with every amount from operating
 * income down to net profit held as a string. Results such as UtilidadBruta and
 * UtilidadOperacional are stored values, not worked out from the lines above them.
 */
namespace Cytevia.Dto
{
    public class EstadosResultadosDto
    {
        //Encabezado
        public int Anio { get; set; }

        public string TipoAnalisis { get; set; }


        //Valores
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
