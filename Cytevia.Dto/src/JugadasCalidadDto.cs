/*
 * One play: played flag, order, justification, start and end dates, optional registration date and
 * two flags; declared outside any namespace.
 */
using System;

public class JugadasCalidadDto
{
    public bool Jugo { get; set; }
    public int Orden { get; set; }
    public string Justificacion { get; set; }
    public DateTime FechaInicio { get; set; }
    public DateTime FechaFin { get; set; }
    public DateTime? FechaRegistro { get; set; }
    public bool DescargoExcelJugada { get; set; }
    public bool OmitirTutorial { get; set; }
}
