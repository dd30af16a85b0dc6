/*
 * Declares operations for a programming simulation: loading and updating simulation data,
 * selecting its data, inserting and updating group play dates, listing students, plays and play
 * orders, and reading or writing its JSON structure by id.
 */
using System.Collections.Generic;
using Cytevia.Dto;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    public interface IProgramacionBl
    {
        DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

        void ActualizarSimulacion(DatosUserDto data);

        ProgramacionDto SeleccionDatos(DatosUserDto data);

        void InsertFechasJugadas(JugadaGrupoDto input);

        void UpdJugadas(JugadaGrupoDto input);

        List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo);

        List<JugadaGrupoDto> SelectJugadas(string idGrupo);

        List<JugadaGenericDto> OrdenesJugada(int simulador);

        EstructJsonDto GetEstructuJsonProgramacion(int id);

        void SetEstructuJsonProgramacion(EstructJsonDto input);
    }
}
