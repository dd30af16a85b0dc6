/*
 * Holds the JSON structure of one simulator, keyed by IdEstruct and tied to SimuladorId. Group
 * copies live in EstructuJsonGrupo, which starts as an empty set.
 */
namespace Cytevia.Dal
{
    using System.Collections.Generic;
    
    public class EstructuJson
    {
        public EstructuJson()
        {
            this.EstructuJsonGrupo = new HashSet<EstructuJsonGrupo>();
        }
    
        public int IdEstruct { get; set; }
        public string JsonData { get; set; }
        public int SimuladorId { get; set; }
    
        public virtual Simulador Simulador { get; set; }
        public virtual ICollection<EstructuJsonGrupo> EstructuJsonGrupo { get; set; }
    }
}
