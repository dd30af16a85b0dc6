/*
 * An int value-text pair, and a variant whose minimum and maximum are typed object, so readers
 * must cast them.
 */
namespace Cytevia.Dto
{
    public class ListaDto
    {
        public int Valor { get; set; }
        public string Texto { get; set; }
    }

    public class ListaPlusDto
    {
        public int Valor { get; set; }
        public object CantidadMinima { get; set; }
        public object CantidadMaxima { get; set; }
    }


}
