/*
 * Play entity holding a key, a simulator foreign key and an order, with navigations to groups and
 * simulator; the constructor makes groups an empty HashSet, not null.
 */
namespace Cytevia.Dal
{
    using System.Collections.Generic;
    
    public partial class Jugada
    {
        public Jugada()
        {
            this.JugadaGrupo = new HashSet<JugadaGrupo>();
        }
    
        public int Ju_Id_PK { get; set; }
        public int Ju_IdSimulador_FK { get; set; }
        public int Ju_Orden { get; set; }
    
        public virtual ICollection<JugadaGrupo> JugadaGrupo { get; set; }
        public virtual Simulador Simulador { get; set; }
    }
}
