/*
 * Carries a simulator id, its jugadas, its parametrizacion and an Estado flag, stored as JSON
 * through Util.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.TransaccionesBancarias
{
    public class DataJson
    {
        public int idSimulador { get; set; }
        public List<Jugadas> jugadas { get; set; }
        public Parametrizacion parametrizacion { get; set; }
        public bool Estado { get; set; }
    }
}
