/*
 * One submitted play: SaveDataPlay wraps a list of SaveData. Each SaveData carries an int
 * simulator id, a play number, seven credit lines and four deposit lines, a finished flag and two
 * free-text fields. Each line is a dataComplete record of participation, rate and ICV.
 */
using System.Collections.Generic;

namespace Cytevia.Dto.TransaccionesBancarias
{
    /// <summary>
    /// Every credit and deposit line uses this one shape; all numbers are decimal except the int
    /// id.
    /// </summary>
    public class dataComplete
    {
        public int id { get; set; }
        public decimal participacion { get; set; }
        public decimal tasa { get; set; }
        public decimal icv { get; set; }
    }

    public class SaveDataCaptacion
    {
        public dataComplete captacionCuentaAhorros { get; set; }
        public dataComplete captacionCuentaCorriente { get; set; }
        public dataComplete captacion6Meses { get; set; }
        public dataComplete captacion12Meses { get; set; }
    }
    public class SaveDataColocacion
    {
        public dataComplete consumo { get; set; }
        public dataComplete ordinario { get; set; }
        public dataComplete microcredito { get; set; }
        public dataComplete corporativo { get; set; }
        public dataComplete tesoreria { get; set; }
        public dataComplete tarjetascredito { get; set; }
        public dataComplete vivienda { get; set; }
    }
    public class SaveData
    {
        public int idSimulator { get; set; }
        public int numeroJugada { get; set; }
        public SaveDataColocacion colocacion { get; set; }
        public SaveDataCaptacion captacion { get; set; }
        /// <summary>
        /// Defaults to false, so a play counts as finished only when the sender sets it.
        /// </summary>
        public bool finalizado { get; set; }
        public string Sustentacion { get; set; }
        public string GestionGerente { get; set; }
    }

    public class SaveDataPlay
    {
        public List<SaveData> Jugada { get; set; }
    }
}
