using System;

namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    /// <summary>
    /// Types that ParametrizacionDto and ProyeccionesGerencialDto name. Their members are read
    /// only by JuegoGerencialFinancieroBl, which is left out of the build (see README).
    /// </summary>
    public class Fechas
    {
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public bool Estado { get; set; }
        public int Jugada { get; set; }
    }

    public class EstadosResultadosGerencialDto
    {
    }

    public class FlujoCajaDto
    {
    }

    public class ProyeccionFinancieraDto
    {
    }
}
