/*
 * Holds the results of a service-queue simulation in tabular form. Company-wide it records the
 * number of services attended, the simulation end hour, averages per station and for the whole
 * company, and one DataFormulada row per entry of the InformeExcel list. Each DataFormulada row
 * carries a call type and a time between arrivals. It also holds one DataFormuladaEstaciones entry
 * per station with the client's arrival hour, service start and end, wait and time in station.
 * TotalesEstacion keeps per-client totals of service, wait and system time. None of these values
 * is derived here; every relation between arrival, start, end and wait is filled by whoever builds
 * the object.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ExcelIndustrialDto
    {
        public double ServiciosAtendidos { get; set; }
        public double HoraFinSimulacion { get; set; }
        public List<EstacionesExcel> PromediosEstaciones { get; set; }
        public EstacionesExcel PromediosEmpresa { get; set; }
        public List<DataFormulada> InformeExcel { get; set; }
        public List<TotalesEstacion> TotalesEstacionClientes { get; set; }
    }
    /// <summary>
    /// Six averages for one station or for the whole company: waiting, attention and stay times,
    /// and the mean counts waiting, in service and staying.
    /// </summary>
    public class EstacionesExcel
    {
        public double PromedioEspera { get; set; }
        public double PromedioAtencion { get; set; }
        public double PromedioEstadia { get; set; }
        public double PromedioCantEspera { get; set; }
        public double PromedioCantServicio { get; set; }
        public double PromedioCantEstadia { get; set; }
    }
    /// <summary>
    /// One row of the report; its Estaciones list holds this row's per-station timings and starts
    /// as null.
    /// </summary>
    public class DataFormulada
    {
        public double R0 { get; set; }
        public double R01 { get; set; }
        public int TipoLlamada { get; set; }
        public double TiempoEntreArribos { get; set; }
        public List<DataFormuladaEstaciones> Estaciones { get; set; }
    }
    /// <summary>
    /// One client's timing at one station; ClienteId ties it to the matching TotalesEstacion entry
    /// by value only.
    /// </summary>
    public class DataFormuladaEstaciones
    {
        public int ClienteId { get; set; }
        public double RX { get; set; }
        public double TiempoServicio { get; set; }
        public double HoraArribo { get; set; }
        public double HoraInicioServicio { get; set; }
        public double HoraFinServicio { get; set; }
        public double TiempoEspera { get; set; }
        public double TiempoEstacion { get; set; }
    }
    /// <summary>
    /// Per-client totals of service, wait and whole-system time.
    /// </summary>
    public class TotalesEstacion
    {
        public int ClienteId { get; set; }
        public double TiempoTotalServicio { get; set; }
        public double TiempoTotalEspera { get; set; }
        public double TiempoTotalSistema { get; set; }
    }
}
