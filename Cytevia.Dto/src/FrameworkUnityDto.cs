/*
 * Carries a data string with the simulator id and step it belongs to.
 */
namespace Cytevia.Dto
{
    public class FrameworkUnityDto  {
        public string Data { get; set; }
        public int SimulatorId { get; set; }
        public int Step { get; set; }
    }
}
