/*
 * Data shapes for three physics lab simulators, with no logic of their own. LaboratorioFisicaDto
 * carries a raw string payload with simulator and step ids. LaboratorioFisicaIDto,
 * LaboratorioFisicaIIDto and LaboratorioFisicaIIIDto each pair one ExperimentosDto with six
 * experiment sections. InputLabFisicaDto extends ExperimentosDto with the simulator, student and
 * group that submit it. Values come in mixed types: some are ints or doubles, and others, such as
 * dynamics records and launches, are strings.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class LaboratorioFisicaDto
    {
        /// <summary>
        /// An unparsed string; its format is set by whoever writes it, not by these types.
        /// </summary>
        public string Data { get; set; }
        public int SimuladorId { get; set; }
        public int PasoId { get; set; }
    }
    public class ExperimentosDto
    {
        public int PasoId { get; set; }
        /// <summary>
        /// One entry per experiment, each with an ID, a count of simulations run and a video-seen
        /// flag.
        /// </summary>
        public List<DatosSimulacionExperimentoDto> Experimentos { get; set; }
    }
    public class DatosSimulacionExperimentoDto
    {
        public int SimulacionesRealizadas { get; set; }
        public bool VideoVisto { get; set; }
        public int ID { get; set; }
    }
    /// <summary>
    /// Inherits PasoId and Experimentos, so one input carries the step and experiment list plus the
    /// submitter's identifiers.
    /// </summary>
    public class InputLabFisicaDto: ExperimentosDto
    {
        public int SimuladorId { get; set; }
        public string IdentAlumno { get; set; }
        public string Grupo { get; set; }
    }
    public class LaboratorioFisicaIDto
    {
        public ExperimentosDto Experimentos { get; set; }
        public Movimiento1DimensionDto Movimiento1D { get; set; }
        public Movimiento2DimensionesDto Movimiento2D { get; set; }
        public DinamicaDto Dinamica { get; set; }
        public EnergiaDto Energia { get; set; }
        public ColisionesDto Colisiones { get; set; }
        public EstaticaDto Estatica { get; set; }
    }
    public class Movimiento1DimensionDto
    {
        /// <summary>
        /// One int per cart; list position is the only link between a value and a cart.
        /// </summary>
        public List<int> Carros { get; set; }
    }
    public class Movimiento2DimensionesDto
    {
        public TejoDto Tejo { get; set; }
    }
    public class DinamicaDto
    {
        public int Angulo { get; set; }
        /// <summary>
        /// Each record keeps Aceleracion, Uk, Masa and Material as strings, so numeric use requires
        /// parsing them first.
        /// </summary>
        public List<RegistrosDto> Registros { get; set; }
    }
    public class EnergiaDto
    {
        public int Altura { get; set; }
        public List<ResultadosEnergiaDto> Resultados { get; set; }
    }
    public class ColisionesDto
    {
        public int MasaMiguel { get; set; }
        /// <summary>
        /// Each CarroDto pairs one initial velocity with a list of final velocities.
        /// </summary>
        public List<CarroDto> Carros { get; set; }
    }
    public class EstaticaDto
    {
        /// <summary>
        /// Masa and PuntoControl are doubles while Longitud is an int.
        /// </summary>
        public double Masa { get; set; }
        public int Longitud { get; set; }
        public double PuntoControl { get; set; }
        public List<ResultadosEstaticaDto> Resultados { get; set; }
    }
    public class RegistrosDto
    {
        public string Aceleracion { get; set; }
        public string Uk { get; set; }
        public string Masa { get; set; }
        public string Material { get; set; }
    }
    public class TejoDto
    {
        public int Gravedad { get; set; }
        public List<LanzamientoDto> Lanzamientos { get; set; }
    }
    public class LanzamientoDto
    {
        /// <summary>
        /// Launch values are strings, unlike the int Gravedad of TejoDto, so they must be parsed
        /// before any calculation.
        /// </summary>
        public string Dmax { get; set; }
        public string Tmax { get; set; }
        public string Vinicial { get; set; }
        public string Angulo { get; set; }
    }
    public class ResultadosEnergiaDto
    {
        public string Carro { get; set; }
        public int X1 { get; set; }
        public int X2 { get; set; }
        public int Masa { get; set; }
        /// <summary>
        /// The same Simulado flag appears on ResultadosEstaticaDto, ResistenciasDto and
        /// CiclistaDto.
        /// </summary>
        public bool Simulado { get; set; }
    }
    public class CarroDto
    {
        public int VelocidadInicial { get; set; }
        public List<int> VelocidadFinal { get; set; }
        public int Masa { get; set; }
    }
    public class ResultadosEstaticaDto
    {
        public string Carro { get; set; }
        public double Fuerza { get; set; }
        public bool Simulado { get; set; }
    }
    public class LaboratorioFisicaIIDto
    {
        public ExperimentosDto Experimentos { get; set; }
        public CoulombDto Coulomb { get; set; }
        public OhmDto Ohm { get; set; }
        public KirchhoffDto Kirchhoff { get; set; }
        public CapacitanciaDto Capacitancia { get; set; }
        public InduccionDto Induccion { get; set; }
        public CircuitosDto Circuitos { get; set; }
    }
    /// <summary>
    /// CoulombDto and OhmDto declare no members, so they serialize as empty objects and carry no
    /// data.
    /// </summary>
    public class CoulombDto { }
    public class OhmDto { }
    public class KirchhoffDto
    {
        public List<ResistenciasDto> Resistencias { get; set; }
        public List<int> Voltajes { get; set; }
        /// <summary>
        /// Voltajes are ints and Energias doubles; list positions are the only link between them
        /// and the resistors.
        /// </summary>
        public List<double> Energias { get; set; }
    }
    public class CapacitanciaDto
    {
        public List<ResistenciasDto> Resistencias { get; set; }
        public double Voltaje { get; set; }
        public double Condensador { get; set; }
    }
    public class InduccionDto
    {
        public double CampoMagnetico { get; set; }
        public List<CiclistaDto> Ciclistas { get; set; }
    }
    public class CircuitosDto
    {
        public int Resistencia { get; set; }
        public double Frecuencia { get; set; }
        public EmisoraDto Emisora { get; set; }
    }
    public class ResistenciasDto
    {
        public string Nombre { get; set; }
        public float ValorNominal { get; set; }
        /// <summary>
        /// Each resistor keeps both a nominal and a true value as floats.
        /// </summary>
        public float ValorVerdadero { get; set; }
        public bool Simulado { get; set; }
    }
    public class CiclistaDto
    {
        public string Nombre { get; set; }
        public double Vrms { get; set; }
        public int FrecuenciaPedaleo { get; set; }
        public bool Simulado { get; set; }
    }
    public class EmisoraDto
    {
        public int Id { get; set; }
        public int Capacitor { get; set; }
        public int Inductor { get; set; }
        /// <summary>
        /// Capacitor and Inductor are ints while Frecuencia is a double.
        /// </summary>
        public double Frecuencia { get; set; }
    }
    public class LaboratorioFisicaIIIDto
    {
        public ExperimentosDto Experimentos { get; set; }
        public PresionDto Presion { get; set; }
        public GasDto Gas { get; set; }
        public SistemasCerradosDto SistemasCerrados { get; set; }
        public SistemasAbiertosDto SistemasAbiertos { get; set; }
        public MaquinasDto Maquinas { get; set; }
        public CiclosDto Ciclos { get; set; }
    }
    public class PresionDto
    {
        public int Presion { get; set; }
    }
    public class GasDto
    {
        public double Masa { get; set; }
        /// <summary>
        /// GasIdeal is a single GasesDto kept apart from the Gases list; each pairs a name with a
        /// float constant.
        /// </summary>
        public GasesDto GasIdeal { get; set; }
        public List<GasesDto> Gases { get; set; }
        public List<int> Temperaturas { get; set; }
    }
    public class SistemasCerradosDto
    {
        public List<RecetasDto> Recetas { get; set; }
    }
    public class SistemasAbiertosDto
    {
        public List<int> Grados { get; set; }
    }
    public class MaquinasDto
    {
        public int Porcentaje { get; set; }
        /// <summary>
        /// Quin is a list of ints stored beside the int Porcentaje.
        /// </summary>
        public List<int> Quin { get; set; }
    }
    public class CiclosDto
    {
        public int Low { get; set; }
        public int High { get; set; }
        /// <summary>
        /// Altura is the only float here; Low, High, Fuerza and Masa are ints.
        /// </summary>
        public float Altura { get; set; }
        public int Fuerza { get; set; }
        public int Masa { get; set; }
    }
    public class GasesDto
    {
        public string Nombre { get; set; }
        public float Constante { get; set; }
    }
    public class RecetasDto
    {
        /// <summary>
        /// Each recipe is three ints: Mt, Ml and Tsat.
        /// </summary>
        public int Mt { get; set; }
        public int Ml { get; set; }
        public int Tsat { get; set; }
    }
}
