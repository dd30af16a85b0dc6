/*
 * Exposes reporting endpoints under api/reporte. A POST builds a simulator report from the
 * simulator, group and subgroup ids. Two GETs return the simulator and group lists as
 * DiccionarioDto entries. Each endpoint delegates to the ReporteBl instance created with the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using Cytevia.Bl.Reporte;
using Cytevia.Bl;
using Cytevia.Dto.Reporte;
using Cytevia.Dto;

namespace ApiSimulators.Controllers
{
    [RoutePrefix("api/reporte")]
    public class ReporteController : ApiController
    {
        /// Objects
        private readonly IReporteBl _reporteBl = new ReporteBl();
        private readonly IGenericBl _genericBl = new GenericBl();
        /// End Objects

        [Route("reportesimulador")]
        [HttpPost]
        public IHttpActionResult ReporteSimulador(ReporteParametroDto input)
        {
            // Any exception is rethrown as a plain Exception that carries only the original
            // message, and the other actions follow the same pattern.
            try
            {
                // A null input, such as a request with no body, returns 404 Not Found instead of
                // calling the business layer.
                if (input != null)
                {
                    var result = _reporteBl.ReporteSimulador(input.IdSimulador, input.IdGrupo, input.IdSubgrupo);
                    return Ok(result);
                }
                else
                {
                    return NotFound();
                }

            }
            catch(Exception ex)
            { throw new Exception(ex.Message); }

        }

        [Route("getlistsimulador")]
        [HttpGet]
        public List<DiccionarioDto> GetListSimulador()
        {
            try
            {
                return _reporteBl.SelectListaSimuladores();

            }
            catch(Exception ex)
            { throw new Exception(ex.Message); }

        }

        [Route("getlistgrupos")]
        [HttpGet]
        public List<DiccionarioDto> GetListGrupos()
        {
            try
            {
                return _reporteBl.SelectListaGrupos();

            }
            catch (Exception ex)
            { throw new Exception(ex.Message); }
        }
    }
}
