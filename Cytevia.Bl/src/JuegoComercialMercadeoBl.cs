using System.Collections.Generic;
using System.Linq;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Ado;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    /// <summary>
    /// Business rules for the commercial-marketing game: student state, shared products and the
    /// group's six round dates. The student state, the round dates and the group's students are
    /// handled as in ProgramacionBl.
    /// </summary>
    public class JuegoComercialMercadeoBl : IJuegoComercialMercadeoBl
    {
        private const int SIMULADORID = 30;
        private const int JUGADAS = 6;

        private readonly ProgramacionBl _programacionBl = new ProgramacionBl();
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        private readonly JugadaDal _jugadaDal = new JugadaDal();

        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            return _programacionBl.SelectDatosSimulacion(data, primerInicio);
        }

        public void ActualizarSimulacion(DatosUserDto data)
        {
            _programacionBl.ActualizarSimulacion(data);
        }

        /// <summary>
        /// The first subgroup member who already has products supplies them, so the subgroup
        /// shares the same products; the student's own rounds and evaluation data are kept.
        /// </summary>
        public JuegoComercialMercadeoDto SeleccionDatos(DatosUserDto data)
        {
            var estudiantes = _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList();
            var juegoComercial = Util.GetJsonJuegoComercialMercadeo(SelectDatosSimulacion(data, false).DatosVarsJson);

            foreach (var estudiante in estudiantes)
            {
                var simulacion = _genericDal.ExistUser(data.SimuladorId, estudiante.Id, data.Grupo, false);
                if (simulacion.DatosVarsJson != null)
                {
                    var companero = Util.GetJsonJuegoComercialMercadeo(simulacion.DatosVarsJson);
                    if (companero.Productos.Count > 0)
                    {
                        juegoComercial.Productos = companero.Productos;
                        break;
                    }
                }
            }

            data.DatosVarsJson = Util.SetJsonJuegoComercialMercadeo(juegoComercial);
            _genericDal.UpdateUser(data);
            return juegoComercial;
        }

        public void InsertFechasJugadas(JugadaGrupoDto input)
        {
            _programacionBl.InsertFechasJugadas(input);
        }

        public void UpdJugadas(JugadaGrupoDto input)
        {
            _programacionBl.UpdJugadas(input);
        }

        public List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo)
        {
            return _programacionBl.SelectGrupoEstudiantes(idSimulador, idGrupo);
        }

        /// <summary>
        /// Keeps only the group's plays whose id falls between the first and sixth orders of this
        /// simulator.
        /// </summary>
        public List<JugadaGrupoDto> SelectJugadas(string idGrupo)
        {
            var jugadas = OrdenesJugada(SIMULADORID);
            return _jugadaDal.SelectJugadaGrupo(idGrupo).Where(x => x.IdJugada >= jugadas[0].Id && x.IdJugada <= jugadas[JUGADAS - 1].Id).ToList();
        }

        /// <summary>
        /// When the simulator has no plays, orders 1..6 are created and the list is read again.
        /// </summary>
        public List<JugadaGenericDto> OrdenesJugada(int simulador)
        {
            var datosJugadas = _jugadaDal.SelectListJugada(simulador);
            if (datosJugadas.Count == 0)
            {
                for (int i = 1; i <= JUGADAS; i++)
                {
                    var jugada = new JugadaGenericDto
                    {
                        Orden = i,
                        IdSimulador = simulador
                    };
                    _jugadaDal.InsertJugada(jugada);
                }
                datosJugadas = _jugadaDal.SelectListJugada(simulador);
            }
            return datosJugadas;
        }

        /// <summary>
        /// Puts the round into the state's rounds, replacing the one with the same round number or
        /// appending it, and returns the round. The caller sets jugadas.Jugada to model.
        /// </summary>
        public JugadasComercialMercadeoDto GuardaJugada(
          JugadasComercialMercadeoDto jugadas,
          List<JugadaComercialMercadeoDto> model,
          JuegoComercialMercadeoDto datosSimulacion)
        {
            int indice = datosSimulacion.Jugadas.FindIndex(x => x.Jugada[0].NumeroJugada == model[0].NumeroJugada);
            if (indice >= 0)
            {
                datosSimulacion.Jugadas[indice] = jugadas;
            }
            else
            {
                datosSimulacion.Jugadas.Add(jugadas);
            }
            return jugadas;
        }

        /// <summary>
        /// Same as GuardaJugada, but returns the whole state.
        /// </summary>
        public JuegoComercialMercadeoDto GuardaRegistro(
          JugadasComercialMercadeoDto jugadas,
          List<JugadaComercialMercadeoDto> model,
          JuegoComercialMercadeoDto datosSimulacion)
        {
            GuardaJugada(jugadas, model, datosSimulacion);
            return datosSimulacion;
        }
    }
}
