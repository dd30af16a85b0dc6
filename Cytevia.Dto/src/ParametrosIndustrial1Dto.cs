/*
 * Groups the parameters for three industrial scenarios: call center, diagnostic and textile. Each
 * has its own id, a Parametrizado flag, arrival rates and a list of stations, and each starts as
 * null until assigned.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class ParametrosIndustrial1Dto {
        public CallCenterDto CallCenter { get; set; }
        public DiagnosticoDto Diagnostico { get; set; }
        public TextilDto Textil { get; set; }
    }

    /// <summary>
    /// Call center setup: TiposIvr types, a call arrival rate, a percentage list per call type,
    /// stations and a probability list. Nothing here checks these list lengths against each other.
    /// </summary>
    public class CallCenterDto {
        public int Id { get; set; }
        public bool Parametrizado { get; set; }
        public List<TiposCamIvrDto> TiposIvr { get; set; }
        public double TasaArribosLlamadas { get; set; }
        public List<double> PorcentajesLlamadas { get; set; }
        public List<EstacionesCallCenterDto> Estaciones { get; set; }
        public List<double> Probabilidades { get; set; }
    }

    /// <summary>
    /// Diagnostic setup: a camera id and camera types, one arrival rate and its stations.
    /// </summary>
    public class DiagnosticoDto {
        public int Id { get; set; }
        public int CamaraId { get; set; }
        public bool Parametrizado { get; set; }
        public List<TiposCamIvrDto> TiposCamara { get; set; }
        public double TasaArribos { get; set; }
        public List<EstacionesDiTeDto> Estaciones { get; set; }
    }

    /// <summary>
    /// Textile setup with separate daily and hourly arrival rates; nothing here converts one rate
    /// into the other.
    /// </summary>
    public class TextilDto {
        public int Id { get; set; }
        public bool Parametrizado { get; set; }
        public double TasaArribosDiarios { get; set; }
        public double TasaArribosHoras { get; set; }
        public List<EstacionesDiTeDto> Estaciones { get; set; }
    }
}
