/*
 * List entry pairing an integer Valor with display Texto, carrying a NombreLista number and a
 * NombreListas navigation.
 */
namespace Cytevia.Dal
{
    public partial class Listas
    {
        public int IdLista { get; set; }
        public int Valor { get; set; }
        public string Texto { get; set; }
        public int NombreLista { get; set; }
        public int IdTipo { get; set; }
    
        public virtual NombreListas NombreListas { get; set; }
    }
}
