/*
 * Data access for the capital-market trading rounds and their per-round price loads. Each method
 * opens its own SimuladoresEntities context in a using block, calls one stored procedure, and maps
 * the first row or all rows into DTOs, so no state is kept between calls. Missing rows become 0,
 * false, null or an empty list rather than an exception. The exception is bool.Parse on procedure
 * text, which throws when the text is not a boolean.
 */
using Cytevia.Dto;
using Cytevia.Dto.MercadoCapital;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Dal
{
    public class MercadoCapitalDal
    {
        /// <summary>
        /// Returns the new round id that the procedure yields, or 0 when it returns no row or a
        /// null value.
        /// </summary>
        public int CreateRueda(RuedaSetting input)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                // IdCreator is passed as a string here, while UpdateRueda passes it unconverted;
                // each call matches its own procedure's parameter type.
                var result = conn.Sp_Rueda_Create(input.NumeroRuedas, input.FechaApertura, input.HoraApertura, input.FechaCierre, input.HoraCierre, input.CapitalPortafolio, input.HasLarga, input.DiasFestivos, input.IdCreator.ToString(), input.IdGrupo).Select(r => r).FirstOrDefault();
                if (result!=null)
                {
                    return result.Value;
                }
                else
                {
                    return 0;
                }
            }
        }

        public void UpdateRueda(RuedaSetting input)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                conn.Sp_Rueda_Update(input.Id, input.NumeroRuedas, input.FechaApertura, input.HoraApertura, input.FechaCierre, input.HoraCierre, input.CapitalPortafolio, input.HasLarga, input.DiasFestivos, input.IdCreator);
            }
        }

        /// <summary>
        /// Returns null when the group has no round for the given HasLarga flag. IdGrupo is taken
        /// from the argument, not from the row.
        /// </summary>
        public RuedaDto SelectRuedaByGrupoAndProcess(string idgrupo, bool hasLarga)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {                
                // The custom "/" in the format is replaced by the current culture's date
                // separator, so the text can differ per culture.
                var result = conn.Sp_Rueda_Select(idgrupo, hasLarga).Select(a =>
                new RuedaDto
                {
                    CapitalPortafolio = a.CapitalPortafolio,
                    CreadoPor = a.CreadoPor,
                    Id = a.Id,
                    FechaApertura = a.FechaApertura,
                    FechaCierre = a.FechaCierre,
                    HoraCierre = a.HoraCierre,
                    HoraApertura = a.HoraApertura,
                    FechaAperturaSeleccionada = a.FechaApertura.ToString("dd/MM/yyyy"),
                    FechaCierreSeleccionada = a.FechaCierre.ToString("dd/MM/yyyy"),
                    HasLarga = a.HasLarga,
                    DiasFestivos = a.DiasFestivos,
                    NumeroRueda = a.NumeroRueda,
                    IdGrupo = idgrupo
                }).FirstOrDefault();
                return result;

            }
        }

        /// <summary>
        /// Same procedure as SelectRuedaByGrupoAndProcess, but maps the row into the settings shape
        /// used by CreateRueda and UpdateRueda. NumeroRueda becomes NumeroRuedas and CreadoPor
        /// becomes IdCreator.
        /// </summary>
        public RuedaSetting SelectRuedaByGrupo(string idgrupo, bool hasLarga)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                var result = conn.Sp_Rueda_Select(idgrupo, hasLarga).Select(a =>
                new RuedaSetting
                {
                    Id = a.Id,
                    IdGrupo = idgrupo,
                    NumeroRuedas = a.NumeroRueda,
                    FechaApertura = a.FechaApertura,
                    FechaCierre = a.FechaCierre,
                    HoraCierre = a.HoraCierre,
                    HoraApertura = a.HoraApertura,
                    DiasFestivos = a.DiasFestivos,
                    CapitalPortafolio = a.CapitalPortafolio,
                    IdCreator=a.CreadoPor
                }).FirstOrDefault();

                return result;

            }
        }

        /// <summary>
        /// isTutor is nullable with a default of false and is passed unchanged to the procedure.
        /// The result is null when no row has both dates set.
        /// </summary>
        public RuedaDto SelectInformacionRuedaEstudiante(string idGrupo, bool ? isTutor = false)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {              
                // Each Select wraps the row in another anonymous object, so a.a.a is the original
                // procedure row. Rows with a null FechaApertura or FechaCierre are dropped before
                // the first one is taken. Id, DiaRueda and NumeroRueda fall back to 0 when null.
                // bool.Parse accepts only "True" or "False" (any case) and throws on any other
                // text, including null.
                var result = conn.Sp_Rueda_SelectToEstudiante(idGrupo, isTutor).Select(a => new { a, aFechaApertura = a.FechaApertura }).Where(a => a.aFechaApertura != null).Select(a => new {a, fechaCierre = a.a.FechaCierre }).Where(a => a.fechaCierre != null ).Select(a =>
                new RuedaDto
                {
                    Id=a.a.a.Id_Pk.GetValueOrDefault(),
                    DiasFestivos = a.a.a.DiasFestivos,
                    CapitalPortafolio = a.a.a.CapitalPortafolio,
                    DiaRueda = a.a.a.DiaRueda.GetValueOrDefault(),
                    CreadoEn = a.a.a.Sis_CreadoEn,
                    CreadoPor = a.a.a.Sis_CreadoPor,
                    FechaAperturaSeleccionada = a.a.aFechaApertura?.ToString("yyyy/MM/dd"),
                    FechaCierreSeleccionada = a.fechaCierre?.ToString("yyyy/MM/dd"),
                    FechaApertura = a.a.aFechaApertura,
                    FechaCierre= a.fechaCierre,
                    HasLarga = a.a.a.HasLarga,
                    HoraApertura = a.a.a.HoraApertura,
                    HoraCierre = a.a.a.HoraCierre,
                    NumeroRueda = a.a.a.NumRueda.GetValueOrDefault(),
                    ValidacionMensaje=a.a.a.Message,
                    ValidacionResultado=bool.Parse(a.a.a.Result)
                }).FirstOrDefault();
                    return result;
                    
            }
        }

        /// <summary>
        /// Fire-and-forget insert; nothing from the procedure is read back.
        /// </summary>
        public void InsertCargueRueda(CargueRuedaDto input)
        {
            using(SimuladoresEntities conn =new SimuladoresEntities())
            {
                conn.Sp_CargueRueda_Insert(input.Nemotecnico, input.ValorCierre, input.IdCargue, input.IdRueda, input.CreadoPor, input.NumeroRueda);
            }
        }

        public void UpdateCargueRueda(CargueRuedaDto input)
        {
            using(SimuladoresEntities conn=new SimuladoresEntities())
            {
                // IdRueda and IdCargue come in the reverse order of the insert call, matching this
                // procedure's parameter list.
                conn.Sp_CargueRueda_Update(input.Id, input.Nemotecnico, input.ValorCierre, input.IdRueda, input.IdCargue, input.CreadoPor, input.NumeroRueda);
            }
        }

        /// <summary>
        /// Option is passed through to the procedure to choose its query. The result is an empty
        /// list when nothing matches.
        /// </summary>
        public List<CargueRuedaDto> SelectCargueRueda(int Option,int idRueda,int idCargue)
        {
            using (SimuladoresEntities conn=new SimuladoresEntities())
            {
                 var result = conn.Sp_CargueRueda_Select(Option,idRueda,idCargue).Select(a => new CargueRuedaDto
                 {
                     Id = a.Id,
                     CreadoPor = a.CreadoPor,
                     IdRueda = a.IdRueda,
                     Nemotecnico = a.Nemotecnico,
                     ValorCierre = a.ValorCierre,
                     CreadoEn = a.CreadoEn,
                     IdCargue = a.IdCague
                 }).ToList();
                return result;
            }
        }

        /// <summary>
        /// Maps like SelectInformacionRuedaEstudiante, but without filtering null dates or
        /// defaulting nullable ids. The result is null when no row comes back, and bool.Parse
        /// throws if Result is not boolean text.
        /// </summary>
        public RuedaDto ValidarCargueRuedaInicial(string Grupo)
        {
            using (SimuladoresEntities conn=new SimuladoresEntities())
            {
                return conn.SP_ValidaRuedaInicial(Grupo).Select(a => new RuedaDto
                {
                    Id = a.Id_Pk,
                    DiasFestivos = a.DiasFestivos,
                    CapitalPortafolio = a.CapitalPortafolio,
                    DiaRueda = a.DiaRueda,
                    CreadoEn = a.Sis_CreadoEn,
                    CreadoPor = a.Sis_CreadoPor,
                    FechaAperturaSeleccionada = a.FechaApertura.ToString("yyyy/MM/dd"),
                    FechaCierreSeleccionada = a.FechaCierre.ToString("yyyy/MM/dd"),
                    FechaApertura = a.FechaApertura,
                    FechaCierre = a.FechaCierre,
                    HasLarga = a.HasLarga,
                    HoraApertura = a.HoraApertura,
                    HoraCierre = a.HoraCierre,
                    NumeroRueda = a.NumRueda,
                    ValidacionMensaje = a.Message,
                    ValidacionResultado = bool.Parse(a.Result)
                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the load id for the group, or 0 when there is no row or the value is null.
        /// </summary>
        public int SelectIdCargue(string idGrupo)
        {
            using (SimuladoresEntities conn=new SimuladoresEntities())
            {
                var result = conn.Sp_CargueRueda_SelectIdCargue(idGrupo).FirstOrDefault();
                if (result!=null)
                {
                    return result.Value;
                }
                return 0;
            }
        }

        public int SelectLastRueda()
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                var result = conn.Sp_SelectLastRueda().FirstOrDefault();
                // GetValueOrDefault gives 0 both when no row comes back and when the value is
                // null.
                return result.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Returns false only when no row or a null value comes back. An empty or non-boolean
        /// string makes bool.Parse throw.
        /// </summary>
        public bool ValidacionCargueRueda(int idCargue, string nemotecnico,int idRueda)
        {
            using (SimuladoresEntities conn = new SimuladoresEntities())
            {
                var result = conn.Sp_CargueRueda_Validacion(idCargue, nemotecnico, idRueda).FirstOrDefault();
                if (result!=null)
                {
                    return bool.Parse(result);
                }
                return false;
            }
        }

        public List<GenericJugadaDto> SelectJugadaRueda(int idRueda)
        {
            using(SimuladoresEntities conn=new SimuladoresEntities())
            {
                // Rows without a Fecha are skipped. The remaining dates are formatted dd/MM/yyyy,
                // with the culture's date separator.
                return conn.Sp_Rueda_Rueda_SelectDiaHabil(idRueda)
                    .Select(a => new { a,a.Fecha })
                    .Where(a => a.Fecha != null)
                    .Select(a => new GenericJugadaDto
                    {
                        Fecha = a.Fecha?.ToString("dd/MM/yyyy"),
                        HoraFin=a.a.HoraCierre,
                        HoraInicio=a.a.HoraInicio,
                        Id=a.a.Id
                    }).ToList();
            }
        }

        public bool ValidarExcelCargueRueda(int numeroRueda,int idRueda)
        {
            using(SimuladoresEntities conn=new SimuladoresEntities())
            {
                var result = conn.Sp_CargueRueda_ValidarCargue(numeroRueda, idRueda).FirstOrDefault();
                // Unlike ValidacionCargueRueda, an empty string counts as false here instead of
                // reaching bool.Parse.
                if (!string.IsNullOrEmpty(result))
                {
                    return bool.Parse(result);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the procedure's boolean answer, or false when it returns nothing or an empty
        /// string.
        /// </summary>
        public bool DeleteRueda(int idRueda)
        {
            using(SimuladoresEntities conn=new SimuladoresEntities())
            {
                var result = conn.Sp_Rueda_Delete(idRueda).FirstOrDefault();
                if (!string.IsNullOrEmpty(result))
                {
                    return bool.Parse(result);
                }
                return false;
            }
        }

        public List<LogCargueDto> ReportCargueRueda(int idRueda)
        {
            using(SimuladoresEntities conn =new SimuladoresEntities())
            {
                // Missing create or update dates are shown as "-", and a null IdRueda becomes 0.
                return conn.Sp_CargueRueda_ReportCargue(idRueda)
                    .Select(x => new LogCargueDto
                    {
                        IdRueda = x.IdRueda.GetValueOrDefault(),
                        Rueda = x.Rueda,
                        CreadoEn = x.FechaCreate??"-",
                        ModificadoEn =x.FechaUpdate??"-"
                    }).ToList();
            }
        }
    }
}
