/*
 * One named row with six decimal values for years 0 to 5; many yearly tables reuse it, not only
 * PIB.
 */
namespace Cytevia.Dto
{
    public class PIBDto  {
        public string Variable { get; set; }
        public decimal Ano0 { get; set; }
        public decimal Ano1 { get; set; }
        public decimal Ano2 { get; set; }
        public decimal Ano3 { get; set; }
        public decimal Ano4 { get; set; }
        public decimal Ano5 { get; set; }
    }
}
