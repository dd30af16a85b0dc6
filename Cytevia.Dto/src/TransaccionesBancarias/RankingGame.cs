/*
 * One leaderboard row: position, name, user, a nullable decimal ranking that may be absent, and
 * int results for three quarters.
 */
namespace Cytevia.Dto.TransaccionesBancarias
{
    public class RankingGame
    {
        public int position { get; set; }
        public string nombre { get; set; }
        public string usuario { get; set; }
        public decimal? ranking { get; set; }
        public int trimestre1 { get; set; }
        public int trimestre2 { get; set; }
        public int trimestre3 { get; set; }
    }
}
