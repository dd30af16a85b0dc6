/*
 * Groups the tables of one sensitivity-analysis view as lists of other DTOs: period rows of
 * payment, interest, amortization and balance, obligations, Kd values, WACC rows, bank choices,
 * company value results, yearly statement rows, input data and CAPM values. Each list starts as
 * null until assigned, so readers must check before enumerating.
 */
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class AnalisisSensibilidadDto  {
        public List<DatosEmpresaDto> DatosEmpresa { get; set; }
        public List<ObligacionesDto> Obligaciones { get; set; }
        public List<EstadoDto> ValoresKd { get; set; }
        public List<ObligacionesDto> WACC { get; set; }
        public List<BancoFinanzasAnalisisDto> Banco { get; set; }
        public List<ResultadosAnalisisDto> ValorEmpresa { get; set; }
        public List<PIBDto> EstadoDeResultados { get; set; }
        public List<PIBDto> EstadoSituacion { get; set; }
        public List<PIBDto> ValoracionEmpresa { get; set; }
        public List<DatosEntradaDto> DatosEntrada { get; set; }
        public List<CAPMDto> CAPM { get; set; }
        public List<PIBDto> Amortizacion { get; set; }
    }
}
