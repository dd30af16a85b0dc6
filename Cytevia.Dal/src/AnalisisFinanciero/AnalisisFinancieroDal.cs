/*
 * Reads data for the financial-analysis simulator through stored-procedure calls on
 * SimuladoresEntities: the student's company, its balance-sheet and income-statement rows for a
 * chosen analysis, a batch of quiz questions, and the answer to one question. Each method opens
 * its own context and projects the procedure rows into Cytevia.Dto objects. It then reads them
 * with FirstOrDefault or ToList before the using block disposes the context. No state is kept
 * between calls, so the methods can run in any order. SelectRespuestas takes a CuestionarioDto and
 * sends its fields back to the database.
 */
using System.Collections.Generic;
using System.Linq;
using Cytevia.Dto;

namespace Cytevia.Dal.AnalisisFinanciero
{
    public class AnalisisFinancieroDal
    {
        /// <summary>
        /// Returns the first row of Sp_Empresa_Select as a company DTO, or null when the procedure
        /// returns no rows.
        /// </summary>
        public EmpresaEstudianteDto SelectEmpresaEstudiante()
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
               // FirstOrDefault runs inside the using block, so the procedure rows are read while
               // the context is still open.
               return db.Sp_Empresa_Select().Select(a=> new EmpresaEstudianteDto()
                {
                    EmpresaId = a.EmpresaId,
                    EmpresaNombre = a.EmpresaNombre

                }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same as SelectEmpresaEstudiante but reads Sp_Empresa_Prueba_Select, and returns null
        /// when no row comes back.
        /// </summary>
        public EmpresaEstudianteDto SelectEmpresaPruebaEstudiante()
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
                return db.Sp_Empresa_Prueba_Select().Select(a => new EmpresaEstudianteDto()
                {
                    EmpresaId = a.EmpresaId,
                    EmpresaNombre = a.EmpresaNombre

                }).FirstOrDefault();
            }
        }
        /// <summary>
        /// Returns the balance-sheet rows of Sp_EstadosFinancieros_Select for empresaId and
        /// tipoVariacion, or an empty list when the procedure returns none. Columns are copied by
        /// name, and several names change on the way: CtasXPagarLp becomes CuentasPorPagarLp,
        /// TotalActivo becomes Totalactivo and EstimadosYProvisionesCp becomes
        /// EstimadosProvisionesCp. Renaming a column therefore means updating both sides.
        /// </summary>
        public List<EstadosFinancierosDto> SelectInformacionEmpresa(int empresaId, string tipoVariacion)
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
                return db.Sp_EstadosFinancieros_Select(empresaId, tipoVariacion).Select(a => new EstadosFinancierosDto()
                {
                    Empresa = a.Empresa,
                    Anio = a.Anio,
                    TipoVariacion = a.TipoVariacion,
                    Disponible = a.Disponible,
                    InversionesCp = a.InversionesCP,
                    DeudoresCp = a.DeudoresCP,
                    InventariosCp = a.InventariosCP,
                    OtrosActivosCp = a.OtrosActivosCp,
                    TotalActivoCorriente = a.TotalActivoCorriente,
                    InversionesLp = a.InversionesLp,
                    DeudoresLp = a.DeudoresLp,
                    PropiedadesPlantayEquipo = a.PropiedadesPlantaYEquipo,
                    OtrosActivosLp = a.OtrosActivosLp,
                    TotalActivoNoCorriente = a.TotalActivoNoCorriente,
                    Totalactivo = a.TotalActivo,
                    ObligacionesBancarias = a.ObligacionesBancarias,
                    Proveedores = a.Proveedores,
                    OtrosPasivosCp = a.OtrosPasivosCp,
                    ObligacionesFinancieras = a.ObligacionesFinancieras,
                    EstimadosProvisionesCp = a.EstimadosYProvisionesCp,
                    TotalPasivoCorriente = a.TotalPasivoCorriente,
                    ObligacionesLaboralesCp = a.ObligacionesLaboralesCp,
                    CuentasPorPagarLp = a.CtasXPagarLp,
                    EstimadosProvisionesLp = a.EstimadosYProvisionesLp,
                    OtrosPasivosLp = a.OtrosPasivosLp,
                    TotalPasivoNoCorriente = a.TotalPasivoNoCorriente,
                    TotalPasivo = a.TotalPasivo,
                    CapitalSocial = a.CapitalSocial,
                    SuperavitDeCapital = a.SuperavitDeCapital,
                    Reservas = a.Reservas,
                    RevalorizacionDelPatrimonio = a.RevalorizacionDelPatrimonio,
                    UtilidadesDelEjercicio = a.UtilidadesDelEjercicio,
                    UtilidadesRetenidas = a.UtilidadesRetenidas,
                    SuperavitPorValorizaciones = a.SuperavitPorValorizaciones,
                    TotalPatrimonio = a.TotalPatrimonio,
                    TotalPasivoyPatrimonio = a.TotalPasivoYPatrimonio
                }).ToList();
            }
        }
        /// <summary>
        /// Returns the income-statement rows of Sp_EstadosResultados_Select for empresaId and
        /// analisis, which is passed as the procedure's second argument. The result's Id and
        /// Empresa columns are not carried into EstadosResultadosDto.
        /// </summary>
        public List<EstadosResultadosDto> SelectEstadosResultados(int empresaId, string analisis)
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
                return db.Sp_EstadosResultados_Select(empresaId, analisis).Select(a => new EstadosResultadosDto()
                {
                    Anio = a.Anio,
                    TipoAnalisis = a.TipoAnalisis,
                    IngresosOperacionales = a.IngresosOperacionales,
                    CostoDeVentas = a.CostoDeVentas,
                    UtilidadBruta = a.UtilidadBruta,
                    GastosDeAdministracion = a.GastosDeAdministracion,
                    GastosDeComercializacion = a.GastosDeComercializacion,
                    UtilidadOperacional = a.UtilidadOperacional,
                    IngresosNoOperacionales = a.IngresosNoOperacionales,
                    GastosFinancieros = a.GastosFinancieros,
                    GastosNoOperacionales = a.GastosNoOperacionales,
                    UtilidadAntesDeImpuestos = a.UtilidadAntesDeImpuestos,
                    ImpuestoDeRenta = a.ImpuestoDeRenta,
                    UtilidadNetaUdi = a.UtilidadNetaUdi

                }).ToList();
            }
        }

        /// <summary>
        /// Runs Sp_Preguntas_Select with cantidad and banco and returns its rows as CuestionarioDto
        /// objects; the procedure decides which questions come back and how many.
        /// </summary>
        public List<CuestionarioDto> SelectPregruntas(int cantidad, string banco)
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
                return db.Sp_Preguntas_Select(cantidad, banco).Select(a => new CuestionarioDto()
                {
                    Banco = a.Banco,
                    Pregunta = a.Pregunta,
                    Anio = a.Anio,
                    TipoAnalisis = a.TipoAnalisis,
                    Tabla = a.Tabla,
                    Campo = a.Campo,
                    Realimentacion = a.Realimentacion
                }).ToList();
            }
        }

        /// <summary>
        /// Fetches the answer to one question by passing data.Id, Campo, Tabla, Anio and
        /// TipoAnalisis, in that order, to Sp_Respuestas_Select. Each result row is a single value,
        /// which is placed in RespuestaCorrecta. Returns null when no row comes back, and a null
        /// data throws NullReferenceException when its fields are read.
        /// </summary>
        public PreguntasDto SelectRespuestas(CuestionarioDto data)
        {
            using (SimuladoresEntities db = new SimuladoresEntities())
            {
                return db.Sp_Respuestas_Select(data.Id,data.Campo,data.Tabla,data.Anio,data.TipoAnalisis).Select(a => new PreguntasDto()
                {
                    RespuestaCorrecta = a
                }).FirstOrDefault();
            }
        }
    }
}
