/*
 * Numbered line codes for financial statements: cash flow, weighted average cost, scenarios,
 * income statement and financial position. Each enum starts at 1, so the default value 0 of any of
 * them matches no named member. Two of the enums attach Description attributes, which give display
 * labels that can be read through reflection instead of the member names.
 */
using System.ComponentModel;

namespace Cytevia.Dto.Enums
{
    /// <summary>
    /// Values run from 1 to 18 with no gaps, so a loop from 1 to 18 visits every member in declared
    /// order.
    /// </summary>
    public enum ECajaFlujo
    {
        UtilidadOperacional = 1,
        ImpuestoOperacional = 2,
        Nopat = 3,
        Depreciacion = 4,
        AmortizacionDiferido = 5,
        CapitalTrabajo = 6,
        InversionActivoFijo = 7,
        OtroActivo = 8,
        OtroPasivo = 9,
        FlujoCajaLibre = 10,
        PagoInteres = 11,
        PagoTotal = 12,
        EfectoImpuesto = 13,
        FlujoCajaAccionista = 14,
        PagoDividendo = 15,
        FlujoCajaPeriodo = 16,
        FlujoCajaInicial = 17,
        FlujoCajaFinal = 18
    }

    /// <summary>
    /// Labels come from DescriptionAttribute. For example, reading it on PorcentajePasivo (4)
    /// yields "% Pasivos", which differs from the member name.
    /// </summary>
    public enum ECostoPromedio
    {
        [Description("Total pasivo con costo")]
        TotalPasivoCosto = 1,

        [Description("Total Patrimonio")]
        TotalPatrimonio = 2,

        [Description("Total")]
        Total = 3,

        [Description("% Pasivos")]
        PorcentajePasivo = 4,

        [Description("% Patrimonio")]
        PorcentajePatrimonio = 5,

        [Description("Kd")]
        Kd = 6,

        [Description("Costo Patrimonio")]
        CostoPatrimonio = 7,

        [Description("Rf")]
        Rf = 8,

        [Description("Rm")]
        Rm = 9,

        [Description("B")]
        B = 10,

        [Description("B Apalancado")]
        BApalancado = 11,

        [Description("Ke")]
        Ke = 12,

        [Description("WACC")]
        Wacc = 13
    }

    public enum EEscenario
    {
        Parametro = 1,
        Pesimista = 2,
        Optimista = 3
    }

    /// <summary>
    /// Labels are not unique: Vpn (2) and VpnCajaAccionista (6) both read "VPN", and the TIR and
    /// RBC pairs repeat the same way, so a label alone cannot pick a member when mapping back from
    /// text.
    /// </summary>
    public enum EEscenarioProbable
    {
        [Description("FLUJO DE CAJA LIBRE")]
        FlujoCajaLibre = 1,

        [Description("VPN")]
        Vpn = 2,

        [Description("TIR")]
        Tir = 3,

        [Description("RBC")]
        Rbc = 4,

        [Description("FLUJO CAJA ACCIONISTA")]
        FlujoCajaAccionista = 5,

        [Description("VPN")]
        VpnCajaAccionista = 6,

        [Description("TIR")]
        TirCajaAccionista = 7,

        [Description("RBC")]
        RbcCajaAccionista = 8
    }

    /// <summary>
    /// Numbers follow declaration order, from 1 for Ventas through 16 for UtilidadEjercicio.
    /// </summary>
    public enum EEstadoResultado
    {
        Ventas = 1,
        CostoVentaVariable = 2,
        CostoVentaFijo = 3,
        TotalCostoVenta = 4,
        UtilidadBruta = 5,
        GastoVenta = 6,
        GastoAdministracion = 7,
        Depreciacion = 8,
        AmortizacionDiferidos = 9,
        UtilidadOperacional = 10,
        GastoFinanciero = 11,
        UtilidadAntesInpuesto = 12,
        ProvisionImpuesto = 13,
        UtilidadNeta = 14,
        ReservaLegal = 15,
        UtilidadEjercicio = 16,
    }

    /// <summary>
    /// Headings such as ActivoCorriente (1), Pasivo (16) and Patrimonio (23) share one numbering
    /// with their line items, so a single 1 to 29 range covers both.
    /// </summary>
    public enum ESituacionFinancera
    {
        ActivoCorriente = 1,
        EfectivoEquivalente = 2,
        Inventario = 3,
        MateriaPrima = 4,
        ProductoProceso = 5,
        ProductoTerminado = 6,
        DeudorComercial = 7,
        ActivoNoCorriente = 8,
        ActivoFijo = 9,
        DepreciacionAcumulada = 10,
        ActivoFijoNeto = 11,
        ActivoDiferido = 12,
        AmortizacionDiferido = 13,
        ActivoDiferidoNeto = 14,
        TotalActivo = 15,
        Pasivo = 16,
        PasivoCorriente = 17,
        AcreedorComercial = 18,
        ImpuestoPagar = 19,
        PasivoNoCorriente = 20,
        ObligacionFinanciera = 21,
        TotalPasivo = 22,
        Patrimonio = 23,
        CapitalSocial = 24,
        ReservaLegal = 25,
        UtilidadEjercicio = 26,
        UtilidadRetenida = 27,
        TotalPatrimonio = 28,
        TotalPasivoMatrimonio = 29
    }
}
