/*
 * Per-play queue snapshot: play number, per-station TimeSpan mean and double deviation, and a
 * float spend. Declared outside any namespace.
 */
using System;
using System.Collections.Generic;

public class DataTiemposEnCola
{
    public int Jugada { get; set; }
    public List<DataTiempoEnColaEstacion> Estaciones { get; set; }
    public float Gasto { get; set; }
}

public class DataTiempoEnColaEstacion
{
    public int EstacionId { get; set; }
    public TimeSpan TiempoPromedioCola { get; set; }
    public double DesviacionEstandar { get; set; }
}
