/*
 * Manages the question-programming simulator: per-student JSON state, per-simulator template JSON,
 * and rounds (jugadas) with their dates and starting money. SeleccionDatos makes a subgroup share
 * one set of randomly chosen questions: the first classmate whose JSON has PreguntasAsignadas set
 * supplies it, otherwise the caller's own state gets a new draw. Either way the result is written
 * to the caller's record through GenericDal.UpdateUser. SelectJugadas by group depends on
 * OrdenesJugada, which creates four round rows for simulator 31 when it finds none, and then
 * filters the group's rounds to their Id range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Ado;
using Cytevia.Dto.Generic;

namespace Cytevia.Bl
{
    public class ProgramacionBl : IProgramacionBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly ProgramacionDal _programacionDal = new ProgramacionDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        private readonly JugadaDal _jugadaDal = new JugadaDal();

        /// <summary>
        /// Returns the stored state, seeding it from the template JSON on first access; after the
        /// insert the recursive call passes primerInicio true so the result shows the record is
        /// new.
        /// </summary>
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var resultado = new DatosSimulacionDto();

            DatosUserDto simulacion = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo,false);
            if (simulacion.DatosVarsJson != null)
            {
                resultado.PrimerInicio = primerInicio;
                resultado.DatosVarsJson = simulacion.DatosVarsJson;
                resultado.IdSimulacion = simulacion.IdSimulacion;
                resultado.IdentAlumno = simulacion.IdentAlumno;
            }
            else
            {
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                if (data.DatosVarsJson == null)
                {
                    return resultado;
                }
                _genericDal.InsertSimulacion(data);
                return SelectDatosSimulacion(data, true);
            }
            return resultado;
        }
        public void ActualizarSimulacion(DatosUserDto data)
        {
            _genericDal.UpdateUser(data);
        }

        /// <summary>
        /// A classmate's programming is reused with progress reset; when none has questions
        /// assigned, one question is drawn per level and test pair. The outcome is always written
        /// to the caller's own record.
        /// </summary>
        public ProgramacionDto SeleccionDatos(DatosUserDto data)
        {
            var estudiantes = _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList();
            var programacionCompleta = new ProgramacionDto();

            foreach (var estudiante in estudiantes)
            {
                var simulacion = _genericDal.ExistUser(data.SimuladorId, estudiante.Id, data.Grupo, false);
                if (simulacion.DatosVarsJson != null && Util.GetJsonProgramacion(simulacion.DatosVarsJson).PreguntasAsignadas)
                {
                     programacionCompleta = Util.GetJsonProgramacion(simulacion.DatosVarsJson);
                    break;
                }
            }

            if (programacionCompleta.PreguntasAsignadas == false) //Asignar preguntas
            {
                programacionCompleta = Util.GetJsonProgramacion(SelectDatosSimulacion(data, false).DatosVarsJson);
                int nivelMaximo=0, pruebaMaxima=0, contador=0;

                // Finds the highest Nivel and Prueba over all entries; the loops below visit every
                // pair from 1 up to those maxima.
                for (int i = 0; i < programacionCompleta.Niveles.Count; i++)
                {
                    nivelMaximo = programacionCompleta.Niveles[i].Nivel > nivelMaximo ? programacionCompleta.Niveles[i].Nivel : nivelMaximo;
                    pruebaMaxima = programacionCompleta.Niveles[i].Prueba > pruebaMaxima ? programacionCompleta.Niveles[i].Prueba : pruebaMaxima;
                }
                // Slots fill in order level by level, test by test: with maxima 2 and 3, contador
                // runs 0 to 5 for pairs (1,1),(1,2),(1,3),(2,1),(2,2),(2,3).
                // PreguntasSeleccionadas must already hold that many entries and every pair at
                // least one candidate, or the indexing throws.
                for (int nivelActual = 1; nivelActual <= nivelMaximo; nivelActual++)
                {
                    for (int pruebaActual = 1; pruebaActual <= pruebaMaxima; pruebaActual++)
                    {
                        var preguntas = new List<int>();
                        for (int i = 0; i < programacionCompleta.Niveles.Count; i++)
                        {
                            if (programacionCompleta.Niveles[i].Nivel == nivelActual && programacionCompleta.Niveles[i].Prueba == pruebaActual)
                            {
                                preguntas.Add(programacionCompleta.Niveles[i].ID);
                            }
                        }
                        // Seeding from a new Guid's hash gives each draw its own seed, where
                        // Random instances built in quick succession from the clock can repeat the
                        // same sequence.
                        var rn = new Random(Guid.NewGuid().GetHashCode());
                        var random = rn.Next(0, preguntas.Count);
                        programacionCompleta.PreguntasSeleccionadas[contador].ID = preguntas[random];
                        contador++;
                    }
                }
                // Marks the set as assigned so later callers in the subgroup copy it instead of
                // drawing again.
                programacionCompleta.PreguntasAsignadas = true;
            }
            else
            {
                //Reiniciar variables
                for (int i = 0; i < programacionCompleta.PreguntasSeleccionadas.Count; i++)
                {
                    programacionCompleta.PreguntasSeleccionadas[i].Intentos = 0;
                    programacionCompleta.PreguntasSeleccionadas[i].ActividadFinalizada = 0;
                    programacionCompleta.PreguntasSeleccionadas[i].Ayuda1Usada = 0;
                    programacionCompleta.PreguntasSeleccionadas[i].Ayuda2Usada = 0;
                    programacionCompleta.PreguntasSeleccionadas[i].Ayuda3Usada = 0;
                    programacionCompleta.PreguntasSeleccionadas[i].DineroGanado = 0;

                }
                programacionCompleta.PruebasRealizadas= 0;
                programacionCompleta.Puntuacion= 0;
                programacionCompleta.Monedas= 0;
                programacionCompleta.Avatar= 0;
                for (int i = 0; i < programacionCompleta.Ayudas.Count; i++)
                {
                    programacionCompleta.Ayudas[i].Tipo1 = 0;
                    programacionCompleta.Ayudas[i].Tipo2 = 0;
                    programacionCompleta.Ayudas[i].Tipo3 = 0;
                }
            }

            var integracion = Util.GetJsonProgramacion(SelectDatosSimulacion(data, false).DatosVarsJson);
            integracion = programacionCompleta;
            // Serializes the assigned or reset programming into the caller's data and persists it.
            data.DatosVarsJson = Util.SetJsonProgramacion(integracion);
            _genericDal.UpdateUser(data);
            return integracion;
        }

        /// <summary>
        /// Each entry becomes its own DAL call with a fresh DTO of the listed fields; unlike
        /// InsertFechasJugadas, FechaRegistro is carried.
        /// </summary>
        public void UpdJugadas(List<CondicionesInicialesDto> input)
        {
            for (int i = 0; i < input.Count; i++)
            {
                var condicion = new CondicionesInicialesDto
                {
                    FechaInicial = input[i].FechaInicial,
                    FechaFinal = input[i].FechaFinal,
                    FechaRegistro = input[i].FechaRegistro,
                    Orden = input[i].Orden,
                    DineroInicial = input[i].DineroInicial,
                    SimuladorId = input[i].SimuladorId
                };
                _programacionDal.UpdJugadas(condicion);
            }
        }

        public void InsertFechasJugadas(List<CondicionesInicialesDto> input)
        {
            for (int i = 0; i < input.Count; i++)  
            {
                var condicion = new CondicionesInicialesDto
                {
                    FechaInicial = input[i].FechaInicial,
                    FechaFinal = input[i].FechaFinal,
                    Orden = input[i].Orden,
                    DineroInicial = input[i].DineroInicial,
                    SimuladorId = input[i].SimuladorId
                };
                _programacionDal.InsertCondicionesIniciales(condicion);
            }
        }

        public List<CondicionesInicialesDto> SelectJugadas(int SimuladorId)
        {
            return _programacionDal.SelectJugadas(SimuladorId);
        }

        /// <summary>
        /// Builds one JugadorDto per student in roster order, adding stored JSON and IdSimulacion
        /// when ExistUser returns a record.
        /// </summary>
        public List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo)
        {
            var datos = new List<JugadorDto>();
            var estudiantes = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            for (int i = 0; i < estudiantes.Count; i++)
            {
                var jugador = new JugadorDto
                {
                    Id = estudiantes[i].Id,
                    Nombre = estudiantes[i].Nombre,
                    Apellido = estudiantes[i].Apellido,
                    SubGrupo = estudiantes[i].SubGrupo
                };

                var simulacion = _genericDal.ExistUser(idSimulador, jugador.Id, null, false);
                if (simulacion != null)
                {
                    jugador.DatosVarsJson = simulacion.DatosVarsJson;
                    jugador.IdSimulacion = simulacion.IdSimulacion;
                }
                datos.Add(jugador);
            }

            return datos;
        }

        public void InsertFechasJugadas(JugadaGrupoDto input)
        {
            _jugadaDal.InsertJugadaGrupo(input);
        }

        public void UpdJugadas(JugadaGrupoDto input)
        {
            _jugadaDal.UpdateJugadaGrupo(input);
        }

        /// <summary>
        /// Keeps the group's rounds whose IdJugada lies between the Ids of entries 0 and 3 of
        /// simulator 31's list; with Ids 10 to 13, IdJugada 10 to 13 pass. The list must hold at
        /// least four entries.
        /// </summary>
        public List<JugadaGrupoDto> SelectJugadas(string idGrupo)
        {
            var jugadas = OrdenesJugada(31);
            return _jugadaDal.SelectJugadaGrupo(idGrupo).Where(x => x.IdJugada >= jugadas[0].Id && x.IdJugada <= jugadas[3].Id).ToList();
        }

        /// <summary>
        /// With no rows, inserts four rounds with Orden 1 to 4 and IdSimulador 31, then re-reads so
        /// the returned entries carry their stored Ids.
        /// </summary>
        public List<JugadaGenericDto> OrdenesJugada(int simulador)
        {
            var datosJugadas = _jugadaDal.SelectListJugada(simulador);
            if (datosJugadas.Count == 0)
            {
                for (int i = 1; i < 5; i++)
                {
                    var jugada = new JugadaGenericDto
                    {
                        Orden = i,
                        IdSimulador=31
                    };
                    _jugadaDal.InsertJugada(jugada);
                }
                datosJugadas = _jugadaDal.SelectListJugada(simulador);
            }
            return datosJugadas;
        }

        /// <summary>
        /// Stores the template JSON that SelectDatosSimulacion copies into each new student's
        /// record.
        /// </summary>
        public void SetEstructuJsonProgramacion(EstructJsonDto input)
        {
            _genericDal.UpdJsonSimulador(input);
        }

        public EstructJsonDto GetEstructuJsonProgramacion(int id)
        {
            return _genericDal.SelectJsonByIdSimulator(id);
        }
    }
}
