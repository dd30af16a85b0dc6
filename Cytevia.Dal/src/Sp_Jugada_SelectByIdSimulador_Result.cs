/*
 * Holds a jugada's Id with its IdSimulador and its Orden position.
 */
namespace Cytevia.Dal
{
    public partial class Sp_Jugada_SelectByIdSimulador_Result
    {
        public int Id { get; set; }
        public int IdSimulador { get; set; }
        public int Orden { get; set; }
    }
}
