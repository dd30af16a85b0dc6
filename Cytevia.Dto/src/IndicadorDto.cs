/*
 * One indicator of an objective. It has text for formula, unit, measuring period, last result,
 * industry average and concept, five decimal yearly values Anio1 to Anio5, and then text for
 * deadline, target, result, expected and real progress percentages and a traffic-light label.
 */
namespace Cytevia.Dto
{
    public class IndicadorDto
    {
        public string Indicador { get; set; }
        public string Formula { get; set; }
        public string UnidadMedida { get; set; }
        public string PeriocidadMedicion { get; set; }
        public string ResultadoUltimoPeriodo { get; set; }
        public string PromedioIndustria { get; set; }
        public string Concepto { get; set; }
        public decimal Anio1 { get; set; }
        public decimal Anio2 { get; set; }
        public decimal Anio3 { get; set; }
        public decimal Anio4 { get; set; }
        public decimal Anio5 { get; set; }
        public string FechaLimite { get; set; }
        public string Meta { get; set; }
        public string Resultado { get; set; }
        public string PorcentajeAvanceEsperado { get; set; }
        public string PorcentajeAvanceReal { get; set; }
        public string Semaforo { get; set; }

    }
}
