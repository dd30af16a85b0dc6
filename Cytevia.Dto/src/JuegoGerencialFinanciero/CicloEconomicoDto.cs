/*
 * Declares plain data carriers for the JuegoGerencialFinanciero namespace: an economic cycle whose
 * indicators are each a list of decimals, a sales-estimation shape, and two per-student result
 * shapes, one with letter-prefixed members and one with descriptive names. FiltroMercadoDto groups
 * the descriptive shape with a list of totals. None of the types has logic, constructors or
 * initializers, so every list property starts as null and every decimal as zero until a caller
 * assigns it. What list positions mean and how values relate is decided by the code that fills and
 * reads these objects.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Cytevia.Dto.JuegoGerencialFinanciero
{
    /// <summary>
    /// Pairs a name with sixteen indicator series, each a separate List&lt;decimal&gt;. Nothing
    /// ties their lengths together, so code that reads several lists at the same index should check
    /// each Count first.
    /// </summary>
    public class CicloEconomicoDto
    { 
        public string Nombre { get; set; }
        public List<decimal> TRM { get; set; }
        public List<decimal> TasaInteresBancaria { get; set; }
        /// <summary>
        /// A variation series is stored independently of its base series. The class never derives
        /// one from the other, so the caller must set both.
        /// </summary>
        public List<decimal> VariacionInteresBancaria { get; set; }
        public List<decimal> TasaCarteraOrdinaria { get; set; }
        public List<decimal> TasaBonos { get; set; }
        public List<decimal> RendimientoCDTs { get; set; }
        public List<decimal> InteresesSobregiro { get; set; }
        public List<decimal> PIB { get; set; }
        public List<decimal> IPP { get; set; }
        public List<decimal> PoliticaMonetariaBancoCentral { get; set; }
        public List<decimal> TasaInteresBancoCentral { get; set; }
        public List<decimal> PoliticaMonetariaFED { get; set; }
        public List<decimal> TasaInteresFED { get; set; }
        public List<decimal> PrecioPetroleo { get; set; }
        /// <summary>
        /// Like VariacionInteresBancaria, this is stored alongside PrecioPetroleo rather than
        /// computed from it.
        /// </summary>
        public List<decimal> VariacionPrecioPetroleo { get; set; }
        public List<decimal> IndiceConfianzaConsumidor { get; set; }
    }

    /// <summary>
    /// Mixes two series, DemandaPromedio and VentaReal, with single decimal values. The lists
    /// default to null while the scalars default to 0, so an inventory that was never set reads as
    /// zero rather than as missing.
    /// </summary>
    public class EstimacionVentasDto
    {
        public List<decimal> DemandaPromedio { get; set; }
        public decimal TotalEmpleados { get; set; }
        public List<decimal> VentaReal { get; set; }
        public decimal InventarioInicial { get; set; }
        public decimal InventarioFinal { get; set; }
        public decimal ProduccionPeriodo { get; set; }
    }

    /// <summary>
    /// Identifies a student by User and NombreEstudiante and carries decimal figures whose names
    /// have letter prefixes from A_ to AK_. The type only stores values, so totals such as
    /// O_TotalEstimacionVentas or Z_VentasRealesTotales hold whatever the caller computed and are
    /// not checked against the per-market members.
    /// </summary>
    public class EstudiantesDto
    {
        public string User { get; set; }
        public string NombreEstudiante { get; set; }
        public decimal A_InversionPublicidad { get; set; }
        public decimal B_InversionInnovacion { get; set; }
        public decimal C_InversionCalidad { get; set; }
        public decimal D_InversionComision { get; set; }
        public decimal E_CapacitacionTalento { get; set; }
        public decimal F_BeneficiosExtracontractuales { get; set; }
        public decimal G_InversionTalentotoHumano { get; set; }
        public decimal H_InversionTrabajoAcumulado { get; set; }
        public decimal I_PromedioInversion { get; set; }
        public decimal J_EstimacionVentasLocal { get; set; }
        public decimal K_EstimacionVentasMexico { get; set; }
        public decimal M_EstimacionVentasBrasil { get; set; }
        public decimal N_EstimacionVentasEEUU { get; set; }
        public decimal O_TotalEstimacionVentas { get; set; }
        public decimal P_CapacidadProduccion { get; set; }
        public decimal Q_ExcedetePorcentual { get; set; }
        public decimal R_VentasAjustadaLocal { get; set; }
        public decimal S_VentaAjustadaMexico { get; set; }
        public decimal T_VentasAjustadasBrasil { get; set; }
        public decimal U_VentasAjustadasEEUU { get; set; }
        public decimal V_VentasAjustadasLocalP { get; set; }
        public decimal W_VentasAjustadasMexicoP { get; set; }
        public decimal X_VentasAjustadasBrasilP { get; set; }
        public decimal Y_VentasAjustadasEEUUP { get; set; }
        public decimal Z_VentasRealesTotales { get; set; }
        public decimal AA_InvetarioFinal { get; set; }
        public decimal AB_VentaLocal { get; set; }
        public decimal AC_PesoPorcentual { get; set; }
        public decimal AD_PromedioAcumulado { get; set; }
        public decimal AE_PesoPorcentalP { get; set; }
        public decimal AF_IncrementoCapacidad { get; set; }
        public decimal AG_ProduccionMaquinaria { get; set; }
        public decimal AH_PrecioVenta { get; set; }
        public decimal AI_PrecioVentaMexico { get; set; }
        public decimal AJ_PrecioVentaBrasil { get; set; }
        public decimal AK_PrecioVentaEEUU { get; set; }
    }

    /// <summary>
    /// Student rows and Totales are independent lists, and nothing here keeps Totales in step with
    /// Estudiantes.
    /// </summary>
    public class FiltroMercadoDto
    {
        public List<EstudianteGerencialDto> Estudiantes { get; set; }
        public List<decimal> Totales { get; set; }
    }

    /// <summary>
    /// Carries a student name and descriptive decimal fields, without letter prefixes or a User
    /// member. Like EstudiantesDto it only stores values, so members that look derived, such as
    /// TotalEstimacionesVentas, are not computed here.
    /// </summary>
    public class EstudianteGerencialDto
    {
        public string Nombre { get; set; }
        public decimal InversionPublicidad { get; set; }
        public decimal InversionInnovacion { get; set; }
        public decimal InversionCalidad { get; set; }
        public decimal InversionComision { get; set; }
        public decimal CapacitacionTalento { get; set; }
        public decimal BeneficiosExtracontractuales { get; set; }
        public decimal InversionTalentoHumano { get; set; }
        public decimal InversionDesarrolloPropuestas { get; set; }
        public decimal PromedioInversion { get; set; }
        public decimal EstimacionVentasLocal { get; set; }
        public decimal EstimacionVentasMexico { get; set; }
        public decimal EstimacionVentasBrasil { get; set; }
        public decimal EstimacionVentasEEUU { get; set; }
        public decimal TotalEstimacionesVentas { get; set; }
        public decimal CapacidadProduccion { get; set; }
        public decimal ExcedentePorcentualProduccion { get; set; }
        public decimal VentasDemandaLocal { get; set; }
        public decimal VentasDemandaMexico { get; set; }
        public decimal VentasDemandaBrasil { get; set; }
        public decimal VentasDemandaEEUU { get; set; }
        public decimal VentasProduccionLocal { get; set; }
        public decimal VentasProduccionMexico { get; set; }
        public decimal VentasProduccionBrasil { get; set; }
        public decimal VentasProduccionEEUU { get; set; }
        public decimal VentasRealesTotales { get; set; }
        public decimal InventarioFinalProducto { get; set; }
        public decimal VentaLocalAcumulada { get; set; }
        public decimal PesoPorcentualInversion { get; set; }
        public decimal PromedioProduccionMaquina { get; set; }
        public decimal PesoPorcentualProductoMaquina { get; set; }
        public decimal IncrementoCapacidadProduccion { get; set; }
        public decimal ProduccionPeriodoActual { get; set; }
        public decimal PrecioVentaLocal { get; set; }
        public decimal PrecioVentaMexico { get; set; }
        public decimal PrecioVentaBrasil { get; set; }
        public decimal PrecioVentaEEUU { get; set; }
    }

}
