/*
 * Root container for a company's corporate-finance values. It holds the random selections beside
 * value pools with matching names, case information, and three sensitivity-analysis views of the
 * same type. It also holds grading results, activity flags, and the current step as a string.
 * Every member starts as null until assigned.
 */
using System;

namespace Cytevia.Dto
{
    public class ValoresEmpresaDto  {
        public VariablesRandomDto Random { get; set; }
        public ValoresRandomDto ValoresRandom { get; set; }
        public InformacionCasoDto InformacionCaso { get; set; }
        public AnalisisSensibilidadDto AnalisisSensibilidad { get; set; }
        public AnalisisSensibilidadDto AnalisisSensibilidadUnificado { get; set; }
        public AnalisisSensibilidadDto DatosSimulacion { get; set; }
        public ResultadosCalificacionesFinanzasDto ResultadoCalificaciones { get; set; }
        public ActividadesRealizadasDto ResultadosActividades { get; set; }
        public string Paso { get; set; }

    }
}
