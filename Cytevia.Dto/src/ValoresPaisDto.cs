/*
 * Groups a country fiscal-policy exercise: a presentation, a development plan with input lists and
 * computed results, two strategic texts, projection averages and progress flags.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    /// <summary>
    /// These members are public fields, not properties, so a serializer or binder that reads only
    /// properties skips them.
    /// </summary>
    public class ValoresPaisDto
    {
        public PresentacionDto Presentacion;
        public PlanDesarrolloDto PlanDesarrollo;
        /// <summary>
        /// ExposicionMotivos reuses ParteEstrategicaDto, so both hold one Estrategica string.
        /// </summary>
        public ParteEstrategicaDto ExposicionMotivos;
        public ProyeccionesDto Proyecciones;
        public ParteEstrategicaDto ParteEstrategica;
        public AvancePoliticaFiscalDto Avance;
    }
    public class PresentacionDto
    {
        public List<int> LineasProgramaticas { get; set; }

    }
    public class PlanDesarrolloDto
    {
        public List<double> Impositiva { get; set; }
        public List<double> CrecimientoGastos { get; set; }
        public List<double> PagosAnticipados { get; set; }
        public List<double> CupoEndeudamiento { get; set; }
        public List<string> Reformas { get; set; }

        /// <summary>
        /// IdInversiones is a bool list beside the double list Inversiones; nothing enforces that
        /// they line up by index.
        /// </summary>
        public List<bool> IdInversiones { get; set; }
        public List<double> Inversiones { get; set; }


  
        // Resultados de cálculo de Plan de desarrollo
        public List<double> PIB { get; set; }
        public List<double> Recaudo { get; set; }
        public List<double> IngresoPublico { get; set; }
        public List<double> GastosFuncionamiento { get; set; }
        public List<double> DeudaPublica { get; set; }
        public List<double> ServicioDeuda { get; set; }
        public List<double> FondoEstabilizacion { get; set; }
        public List<double> DisponibleGInversion { get; set; }
        public List<double> DisponibleGInversionDespuesCupo { get; set; }
        public List<double> DisponibleGInversionMillones { get; set; }

    }
    public class ProyeccionesDto
    {
        /// <summary>
        /// PromediosCreado is a separate flag, and nothing here links its value to whether
        /// Promedios is null or filled.
        /// </summary>
        public bool PromediosCreado { get; set; }
        public List<double> Promedios { get; set; }
    }
    public class ParteEstrategicaDto
    {
        public string Estrategica { get; set; }
    }
    public class AvancePoliticaFiscalDto
    {
        /// <summary>
        /// Four independent flags; nothing here requires them to be set in any order.
        /// </summary>
        public bool PlanDesarrollo { get; set; }
        public bool Opinion { get; set; }
        public bool Proyecciones { get; set; }
        public bool Graficas { get; set; }

    }


}
