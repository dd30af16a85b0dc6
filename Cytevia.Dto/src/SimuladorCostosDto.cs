/*
 * Holds a cost-accounting simulation: SimuladorCostosDto pairs the case data in DatosSimulacion
 * with the student's work in DatosEstudiante, plus step, scene, company, grades, subtitles and
 * dates. Each case section (cost elements, direct costing, job orders, production order, process
 * costing and case analysis) has a matching student section. DatosSimulacionCostosDto also adds a
 * company presentation that has no student counterpart. Answer sets appear both as arrays and as
 * lists, so code comparing student answers with true ones may need to convert between the two.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class SimuladorCostosDto
    {
        public int PasoId { get; set; }
        public string Escena { get; set; }
        public int Empresa { get; set; }
        /// <summary>
        /// Each note carries the attempts, a float grade, a float time and a done flag.
        /// </summary>
        public List<NotasActividadDto> Notas { get; set; }

        public DatosSimulacionCostosDto DatosSimulacion { get; set; }
        public DatosEstudianteDto DatosEstudiante { get; set; }

        public List<SubtitulosDto> Subtitulos { get; set; }
        public List<FechasSimulacionDto> Fechas { get; set; }
        
    }
    public class NotasActividadDto
    {
        public int Intentos { get; set; }
        public float Calificacion { get; set; }
        public float Tiempo { get; set; }
        /// <summary>
        /// The identifier contains an accented letter, so any name-based binding or JSON key must
        /// use exactly that spelling.
        /// </summary>
        public bool SimulaciónRealizada { get; set; }
        
    }
    public class SubtitulosDto{
        
        public int ID { get; set; }
        public string TextoSubtitulos { get; set; }
        
    }
    public class DatosEstudianteDto
    {
        public DatosElementosCostoDto DatosElementosCosto { get; set; }
        public DatosCosteoDirectoDto DatosCosteoDirecto { get; set; }
        public DatosCostosOrdenesDto DatosCostosOrdenes { get; set; }
        public DatosOrdenProduccionDto DatosOrdenProduccion { get; set; }
        public DatosCostosProcesosDto DatosCostosProcesos { get; set; }
        public DatosAnalisisCasoDto DatosAnalisisCaso { get; set; }

    }

    /// <summary>
    /// The correct and total counts are named Correctas and TotalesObtenidas here, but
    /// RespuestasCorrectas and RespuestasTotales in DatosCosteoDirectoDto.
    /// </summary>
    public class DatosElementosCostoDto
    {
        public int Correctas { get; set; }
        public int TotalesObtenidas { get; set; }
        public List<int> Respuestas { get; set; }

    }
    public class DatosCosteoDirectoDto
    {
        public List<double> RespuestasEstudiante { get; set; }
        public int RespuestasCorrectas { get; set; }
        public int RespuestasTotales { get; set; }
    }
    /// <summary>
    /// SiNo and Justificacion are ints here, whereas DatosCostosProcesosDto stores Justificacion as
    /// a string.
    /// </summary>
    public class DatosCostosOrdenesDto
    {
        public int SiNo { get; set; }
        public int Justificacion { get; set; }
        public bool RealizarOrden { get; set; }

    }
    public class DatosOrdenProduccionDto
    {
        /// <summary>
        /// Student answers are floats while OrdenProduccionDto keeps the true answers as doubles,
        /// so comparing them mixes precisions and exact equality can differ for values a float
        /// cannot represent.
        /// </summary>
        public List<float> RespuestasEstudiante { get; set; }
        public int Correctas { get; set; }
        public int TotalesObtenidas { get; set; }
        public List<int> ReferenciasEstudiante { get; set; }

    }
    public class DatosCostosProcesosDto
    {
        public string Justificacion { get; set; }
        public int Correctas { get; set; }
        public int TotalesObtenidas { get; set; }
        public List<int> ReferenciasEstudiante { get; set; }

        
    }
    public class DatosAnalisisCasoDto
    {
        public int Correcta { get; set; }

    }
    public class DatosSimulacionCostosDto
    { 
        
        public PresentacionEmpresaDto PresentacionEmpresa { get; set; }
        public ElementosCostoDto ElementosCosto { get; set; }
        public CosteoDirectoDto CosteoDirecto { get; set; }
        public CostosPorOrdenesDto CostosPorOrdenes { get; set; }
        public OrdenProduccionDto OrdenProduccion { get; set; }
        public CostosProcesosDto CostosProcesos { get; set; }
        public AnalisisCasoDto AnalisisCaso { get; set; }
    }
    public class PresentacionEmpresaDto
    {
        public string Titulo { get; set; }
        public string Descripcion { get; set; }


    }
    /// <summary>
    /// These arrays have a fixed length once created, unlike the two lists; this type does not tie
    /// their lengths together.
    /// </summary>
    public class ElementosCostoDto
    {
        public List<double> Cantidad { get; set; }
        public List<String> Informacion { get; set; }
        public int[] RespuestasDesplegable { get; set; }
        public int[] RespuestasCosto { get; set; }
        public int[] RespuestaVariable { get; set; }
        public int[] RespuestaElemento { get; set; }
        public int[] TipoCantidad { get; set; }


    }

    public class CosteoDirectoDto
    {
        /// <summary>
        /// A double array, while the matching student answers in DatosCosteoDirectoDto are a
        /// List&lt;double&gt;.
        /// </summary>
        public double[] RespuestasVerdaderas { get; set; }

    }
    public class CostosPorOrdenesDto
    {
        public int Unidades { get; set; }
        public int Horas { get; set; }
        public List<int> Referencia { get; set; }
        public List<String> Concepto { get; set; }
        public List<int> CantidadHora { get; set; }
        public List<int> TipoValor { get; set; }
        public List<double> ValorUnitario { get; set; }
        public List<int> ElementoCosto { get; set; }

    }
    public class OrdenProduccionDto
    {
        public List<double> RespuestasVerdaderas { get; set; } 
        public List<int> Utilidades { get; set; }
        public List<int> Unidades { get; set; }
        public double MateriaPrima { get; set; }
        public double ManoObra { get; set; }
        public double CIF { get; set; }
        public int Horas { get; set; }


    }
    public class CostosProcesosDto
    {
        public List<int> Valor { get; set; }
        public List<int> Unidades { get; set; }
        public List<int> UnidadesProduccion { get; set; }
        public List<int> UnidadesTransferidas { get; set; }
        public int Produccion { get; set; }
        public String[] Concepto { get; set; }
        public int[] Referencia { get; set; }
        public int[] Respuestas { get; set; }

        /// <summary>
        /// Three double arrays beside the int lists above; Concepto, Referencia and Respuestas are
        /// arrays too.
        /// </summary>
        public double[] MateriaPrima { get; set; }
        public double[]  ManoObra { get; set; }
        public double[]  CIF { get; set; }
    }
    public class AnalisisCasoDto
    {
        public int NumeroActividad { get; set; }
        /// <summary>
        /// ValorProceso is a float list but ValorOrdenes is a double list.
        /// </summary>
        public List<float> ValorProceso { get; set; }
        public List<double> ValorOrdenes { get; set; }
        public List<int> Unidades { get; set; }
        public int Utilidad { get; set; }

        public int CantidadUnidades { get; set; }
    }

    /// <summary>
    /// Fecha is a string, so the date travels as text with no format fixed here.
    /// </summary>
    public class FechasSimulacionDto
    {
        public int IDFechas { get; set; }
        public string Fecha { get; set; }
    }
}
