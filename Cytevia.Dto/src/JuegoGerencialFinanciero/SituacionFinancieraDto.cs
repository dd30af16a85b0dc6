/*
 * Holds a statement of financial position as flat decimal properties: current assets, with debtors
 * split across four markets, fixed assets with their depreciation, then liabilities and equity,
 * each with totals.
 */
namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    public class SituacionFinancieraDto
    {
        /// <summary>
        /// Every member is a non-nullable decimal, so an unset one reads 0 rather than absent.
        /// Totals and subtotals are stored, not computed, so whoever fills the object must set them
        /// alongside their lines.
        /// </summary>
        public decimal ActivoCorriente { get; set; }

         

        public decimal EfectivoEquivalente { get; set; }

         

        public decimal DeudoresLocales { get; set; }

         

        public decimal DeudoresBrasil { get; set; }

         

        public decimal DeudoresMexico { get; set; }

         

        public decimal DeudoresUSA { get; set; }

         

        public decimal InventarioProducto { get; set; }

         

        public decimal InventarioMateriasPrimas { get; set; }

         

        public decimal ActivosInversion { get; set; }

        public decimal Activo { get; set; }

        public decimal Construcciones { get; set; }

         

        public decimal DepreciacionConstrucciones { get; set; }

         

        public decimal Maquinaria { get; set; }

         

        public decimal DepreciacionMaquinaria { get; set; }

         

        public decimal Muebles { get; set; }

         

        public decimal DepreciacionMuebles { get; set; }

         

        /// <summary>
        /// Depreciation appears both per asset and as an accumulated figure; the type does not fix
        /// whether these are stored as positive or negative amounts.
        /// </summary>
        public decimal DepreciacionAcumulada { get; set; }

         

        public decimal TotalActivos { get; set; }

         

        public decimal PasivoCorriente { get; set; }

         

        public decimal CuentasPorPagar { get; set; }

         

        public decimal Sobregiro { get; set; }

         

        public decimal Iva { get; set; }

         

        public decimal ImpuestoRenta { get; set; }

         

        public decimal PasivoNoCorriente { get; set; }

         

        public decimal ObligacionesLaborales { get; set; }

         

        public decimal ProvisionImpuestoRenta { get; set; }

         

        public decimal ObligacionesBancarias { get; set; }

         

        public decimal TotalPasivos { get; set; }

        public decimal Capital { get; set; }

         

        public decimal ReservaLegalAcumulada { get; set; }

         

        public decimal UtilidadEjercicio { get; set; }

         

        public decimal UtilidadEjerciciosAnteriores { get; set; }

         

        public decimal TotalPatrimonio { get; set; }

         

        /// <summary>
        /// No calculation here ties this to TotalPasivos and TotalPatrimonio: with 300 and 700 set
        /// on those, it still reads 0 until it is set to 1000.
        /// </summary>
        public decimal TotalPasivoPatrimonio { get; set; }
    }   
}
