/*
 * Declares operations for a commercial-marketing game: loading and updating simulation data,
 * reading selection data, inserting and updating a group's play dates, listing students, plays and
 * play orders, and saving plays or records.
 */
using System.Collections.Generic;
using Cytevia.Dto;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    public interface IJuegoComercialMercadeoBl
    {
		DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio);

		void ActualizarSimulacion(DatosUserDto data);

        JuegoComercialMercadeoDto SeleccionDatos(DatosUserDto data);

        void InsertFechasJugadas(JugadaGrupoDto input);

        void UpdJugadas(JugadaGrupoDto input);

        List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo);

        List<JugadaGrupoDto> SelectJugadas(string idGrupo);

        List<JugadaGenericDto> OrdenesJugada(int simulador);

        /// <summary>
        /// GuardaJugada and GuardaRegistro take the same three inputs but return different types:
        /// the plays object and the simulation data.
        /// </summary>
        JugadasComercialMercadeoDto GuardaJugada(
          JugadasComercialMercadeoDto jugadas,
          List<JugadaComercialMercadeoDto> model,
          JuegoComercialMercadeoDto datosSimulacion);

        JuegoComercialMercadeoDto GuardaRegistro(
          JugadasComercialMercadeoDto jugadas,
          List<JugadaComercialMercadeoDto> model,
          JuegoComercialMercadeoDto datosSimulacion);
    }
}
