/*
 * A company with a Nit, a business name and an optional Elegida flag. It owns its
 * EstadosFinancieros, IndicadoresFinancieros and EstadosResultados rows as collections.
 */
namespace Cytevia.Dal
{
    using System;
    using System.Collections.Generic;
    
    public class Empresas
    {
        /// <summary>
        /// Starts all three collections as empty sets, so code can add rows to a new instance
        /// without null checks.
        /// </summary>
        public Empresas()
        {
            this.EstadosFinancieros = new HashSet<EstadosFinancieros>();
            this.IndicadoresFinancieros = new HashSet<IndicadoresFinancieros>();
            this.EstadosResultados = new HashSet<EstadosResultados>();
        }
    
        public int Id { get; set; }
        public string Nit { get; set; }
        public string RazonSocial { get; set; }
        public Nullable<bool> Elegida { get; set; }
    
        public virtual ICollection<EstadosFinancieros> EstadosFinancieros { get; set; }
        public virtual ICollection<IndicadoresFinancieros> IndicadoresFinancieros { get; set; }
        public virtual ICollection<EstadosResultados> EstadosResultados { get; set; }
    }
}
