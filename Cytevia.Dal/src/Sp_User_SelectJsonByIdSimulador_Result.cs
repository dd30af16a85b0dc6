/*
 * Holds one stored Json text for a SimuladorId, keyed by Id.
 */
namespace Cytevia.Dal
{
    public partial class Sp_User_SelectJsonByIdSimulador_Result
    {
        public int Id { get; set; }
        public string Json { get; set; }
        public int SimuladorId { get; set; }
    }
}
