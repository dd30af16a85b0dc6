/*
 * Lists an investment's fixed assets, working capital, intangibles and total as whole numbers,
 * plus its financing split and a justification text.
 */
namespace Cytevia.Dto
{
    public class InversionDto  {
        public long ActivosFijos { get; set; }
        public long CapitalTrabajo { get; set; }
        public long ActivosIntangibles { get; set; }
        public long Total { get; set; }
        public FinanciacionDto Financiacion { get; set; }
        public string Justificacion { get; set; }


    }
}
