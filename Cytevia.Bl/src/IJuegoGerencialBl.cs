/*
 * Declares a management game's operations on initial conditions, plays, simulation data and group
 * students.
 */
using System.Collections.Generic;
using Cytevia.Dto;
using System;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    public interface IJuegoGerencialBl
    {
        JugadaDto SelectJugada(int SimuladorId);

        void InsertCondicionesIniciales(List<CondicionesInicialesDto> input);

		DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

		CondicionesInicialesDto SelectJugadaValidation(int SimuladorId);

        void UpdSimulacion(DatosUserDto data);

		/// <summary>
		/// Takes the simulator id as a string here, unlike the int used by the other members of
		/// this interface.
		/// </summary>
		List<JugadorDto> SelectGrupoEstudiantes(string idSimulador, string idGrupo);

        void DeleteCondicionesIniciales(DateTime?FechaRegistro, int SimuladorId);

        CondicionesInicialesDto SelectJugadaLast(int SimuladorId);
    }
}
