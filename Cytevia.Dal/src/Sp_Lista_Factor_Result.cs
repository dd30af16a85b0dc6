/*
 * Pairs an int Valor with its Texto label.
 */
namespace Cytevia.Dal
{
    public partial class Sp_Lista_Factor_Result
    {
        public int Valor { get; set; }
        public string Texto { get; set; }
    }
}
