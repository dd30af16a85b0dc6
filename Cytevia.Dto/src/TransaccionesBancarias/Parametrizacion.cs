/*
 * Input parameters for a banking simulation. There are seven credit-line lists and four deposit
 * lists, and every element shares one triple: a line amount, valX and valICV. There is also a
 * single per-line paper cost factor record, a DineroUniverso list of value and percentage pairs,
 * and dataRandom ranges with twelve monthly values each. Every number is decimal, and no member
 * validates or relates one list to another.
 */
using Cytevia.Dto.ProductoTuristico;
using System.Collections.Generic;

namespace Cytevia.Dto.TransaccionesBancarias
{
    public class Parametrizacion
    {
        public List<Consumo> consumo { get; set; }
        public List<Ordinario> ordinario { get; set; }
        public List<Microcredito> microcredito { get; set; }
        public List<Corporativo> corporativo { get; set; }
        public List<Tesoreria> tesoreria { get; set; }
        public List<Vivienda> vivienda { get; set; }
        public List<TarjetasCredito> tarjetascredito { get; set; }
        /// <summary>
        /// A single object rather than a list, holding one decimal per credit line; its property
        /// names match the seven credit lists above.
        /// </summary>
        public FactoresCostoPapeleria factorescostopapeleria { get; set; }

        public List<CaptacionCuentaAhorros> captacionCuentaAhorros { get; set; }

        public List<CaptacionCuentaCorriente> captacionCuentaCorriente { get; set; }

        /// <summary>
        /// The property names say 6 and 12 months, while the element types are CaptacionSMeses and
        /// CaptacionDMeses; each holds valCaptacion6Meses or valCaptacion12Meses respectively.
        /// </summary>
        public List<CaptacionSMeses> captacion6Meses { get; set; }
        public List<CaptacionDMeses> captacion12Meses { get; set; }
        public List<DineroUniverso> dineroUniverso { get; set; }

        /// <summary>
        /// Random-draw bounds, one list of minMax entries per rate or reserve parameter.
        /// </summary>
        public dataRandom dataRandom { get; set; }
    }

    /// <summary>
    /// Each line class repeats this triple but names its first property differently and shares no
    /// base type, so code that handles all lines alike must map each class on its own.
    /// </summary>
    public class Consumo
    {
        public decimal valConsumo { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class Ordinario
    {
        public decimal ValOrdinario { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }
    public class Microcredito
    {
        public decimal valMicrocredito { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class Corporativo
    {
        public decimal valCorporativo { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class Tesoreria
    {
        public decimal valTesoreria { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class Vivienda
    {
        public decimal valVivienda { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }
    public class TarjetasCredito
    {
        /// <summary>
        /// Named ValTerjetasCredito exactly, which any name-based binding must match.
        /// </summary>
        public decimal ValTerjetasCredito { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class FactoresCostoPapeleria
    {
        public decimal consumo { get; set; }

        public decimal ordinario { get; set; }

        public decimal microcredito { get; set; }

        public decimal corporativo { get; set; }

        public decimal tesoreria { get; set; }

        public decimal tarjetasCredito { get; set; }

        public decimal vivienda { get; set; }
    }

    public class CaptacionCuentaAhorros
    {
        public decimal valCaptacionCuentaAhorros { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class CaptacionCuentaCorriente
    {
        public decimal valCaptacionCuentaCorriente { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class CaptacionSMeses
    {
        public decimal valCaptacion6Meses { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class CaptacionDMeses
    {
        public decimal valCaptacion12Meses { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    public class DineroInverso
    {
        public decimal valDineroInverso { get; set; }
        public decimal valX { get; set; }
        public decimal valICV { get; set; }
    }

    /// <summary>
    /// Pairs each indicator (solvency margin, ROE, ROA) with a matching val field.
    /// </summary>
    public class Indicadores
    {
        public decimal margenSolvencia { get; set; }
        public decimal valMargenSolvencia { get; set; }

        public decimal roe { get; set; }
        public decimal valRoe { get; set; }

        public decimal roa { get; set; }
        public decimal valRoa { get; set; }
    }

    public class DineroUniverso
    {
        public decimal val { get; set; }
        public decimal por { get; set; }
    }

    /// <summary>
    /// Six lists of minMax bounds covering usury rate, four reserve requirements and tes.
    /// </summary>
    public class dataRandom
    {
        public List<minMax> tasaUsura { get; set; }
        public List<minMax> encajeCuentaAhorros { get; set; }
        public List<minMax> encajeCuentaCorriente { get; set; }
        public List<minMax> encaje6Meses { get; set; }
        public List<minMax> encaje12Meses { get; set; }
        public List<minMax> tes { get; set; }

    }

    /// <summary>
    /// A minimo/maximo range plus twelve monthly values mes1 to mes12. Nothing enforces minimo not
    /// exceeding maximo, or monthly values falling inside the range.
    /// </summary>
    public class minMax
    {
        public decimal minimo { get; set; }
        public decimal maximo { get; set; }
        public decimal mes1 { get; set; }
        public decimal mes2 { get; set; }
        public decimal mes3 { get; set; }
        public decimal mes4 { get; set; }
        public decimal mes5 { get; set; }
        public decimal mes6 { get; set; }
        public decimal mes7 { get; set; }
        public decimal mes8 { get; set; }
        public decimal mes9 { get; set; }
        public decimal mes10 { get; set; }
        public decimal mes11 { get; set; }
        public decimal mes12 { get; set; }
    }
}
