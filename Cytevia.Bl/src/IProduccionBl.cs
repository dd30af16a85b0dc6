/*
 * Declares a production simulation's operations: loading data, selecting a group or test company,
 * computing forecasts, restoring tutor data, play dates, student play reports and inserting a
 * group's JSON structure.
 */
using System.Collections.Generic;
using Cytevia.Dto;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    public interface IProduccionBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

        ProduccionDto SelectEmpresaGrupo(DatosUserDto data, int rolId);

        ProduccionDto SelectEmpresaPrueba(DatosUserDto data, int empresa);

        ProduccionDto CalcularPronosticos(ProduccionDto model);

        List<JugadaGrupoDto> SelectJugadas(string idGrupo, int idSimulador);

        ProduccionDto RestaurarDatosTutor(DatosUserDto data);

        List<ReporteJugadasEstudianteProduccion> SelectJugadasEstudiantesGrupo(string grupo);

        /// <summary>
        /// InsertFechasJugadas takes a list, while UpdJugadas takes a single JugadaGrupoDto despite
        /// its parameter name.
        /// </summary>
        void InsertFechasJugadas(List<JugadaGrupoDto> listaJugadas);

        void UpdJugadas(JugadaGrupoDto listaJugadas);

        void InsertEstructuJson(string idGrupo, string idUsuario, int idSimulador);
    }
}
