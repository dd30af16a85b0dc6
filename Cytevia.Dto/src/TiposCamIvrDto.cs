/*
 * Describes equipment and station setups used by the industrial parameters. It covers a named type
 * whose cost and capacity are strings, call center stations, stations shared by diagnostic and
 * textile setups, and machine options.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class TiposCamIvrDto {
        public string Nombre { get; set; }
        public string Costo { get; set; }
        public string Capacidad { get; set; }

    }

    /// <summary>
    /// Call center station with an int TipoIvr, mean service time with its standard deviation, PBX
    /// agent capacity and maximum, and cost per agent. Counts are stored as doubles.
    /// </summary>
    public class EstacionesCallCenterDto {

        public int TipoIvr { get; set; }
        public double TiempoServicio { get; set; }
        public double DesviacionEstandar { get; set; }
        public double CapacidadPbxAgentes { get; set; }
        public double MaximoPbxAgentes { get; set; }
        public double CostoAgente { get; set; }
    }

    /// <summary>
    /// Station used by both DiagnosticoDto and TextilDto. Machine and operator counts and their
    /// bounds are doubles, and no minimum or maximum is enforced here. Its TiposMaquinas list
    /// starts as null.
    /// </summary>
    public class EstacionesDiTeDto {

        public int TipoMaquina { get; set; }
        public double  CostoOperario { get; set; }
        public double CantidadMaquinas { get; set; }
        public double CantidadOperarios { get; set; }
        public double MaximoMaquinas { get; set; }
        public double MaximoOperarios { get; set; }
        public double MinimoOperarios { get; set; }
        public List<TiposMaquinas> TiposMaquinas { get; set; }
    }

    /// <summary>
    /// One machine option with its service time, standard deviation and cost.
    /// </summary>
    public class TiposMaquinas 
    {
        public double TiempoServicio { get; set; }
        public double DesviacionEstandar { get; set; }
        public double Costo { get; set; }
    }
}
