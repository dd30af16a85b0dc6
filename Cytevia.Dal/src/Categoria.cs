/*
 * A category with a name and a description. The constructor starts Simulador as an empty set, so a
 * new instance never has a null collection.
 */
namespace Cytevia.Dal
{
    using System.Collections.Generic;
    
    public class Categoria
    {
        public Categoria()
        {
            this.Simulador = new HashSet<Simulador>();
        }
    
        public int IdCategoria { get; set; }
        public string NomCat { get; set; }
        public string Descripcio { get; set; }
    
        public virtual ICollection<Simulador> Simulador { get; set; }
    }
}
