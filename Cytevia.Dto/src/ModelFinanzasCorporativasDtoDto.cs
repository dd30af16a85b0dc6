/*
 * Carries a data string with the simulator and step ids it belongs to.
 */
namespace Cytevia.Dto
{
    public class ModelFinanzasCorporativasDtoDto  {
        public string Data { get; set; }
        public int SimuladorId { get; set; }
        public int PasoId { get; set; }
    }
}
