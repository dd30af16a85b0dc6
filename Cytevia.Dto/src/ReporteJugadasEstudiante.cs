/*
 * Plain data holder: four strings and two lists, with no logic.
 */
using System.Collections.Generic;

public class ReporteJugadasEstudiante
{
    public string Id { get; set; }
    public string Nombre { get; set; }
    public string SubGrupo { get; set; }
    public string Empresa { get; set; }
    /// <summary>
    /// Both lists stay null until a caller assigns them.
    /// </summary>
    public List<JugadasCalidadDto> ListaJugadas { get; set; }

    public List<DataTiemposEnCola> ListaTiemposEnCola { get; set; }
}
