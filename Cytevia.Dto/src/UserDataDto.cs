/*
 * Carries a JsonData string tied to a simulator id and step id.
 */
namespace Cytevia.Dto
{
    public class UserDataDto  {
        public int SimuladorId { get; set; }
        public int PasoId { get; set; }
        public string JsonData { get; set; }
    } 
}
