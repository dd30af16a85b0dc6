/*
 * Reads and updates each student's simulation state, stored as a JSON string per simulator,
 * student and group. SelectDatosSimulacion underlies the other methods: it reads the student's
 * record and, when none holds JSON, seeds one from the simulator's template JSON. SelectCountry
 * makes a subgroup share the LineasProgramaticas of the first classmate with stored data, using
 * CreaDatoEstudiantes to draw random values when Pais is 3. Changes are saved through
 * GenericDal.UpdateUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Ado;

namespace Cytevia.Bl
{
    public class PoliticaFiscalBl : IPoliticaFiscalBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        /// <summary>
        /// Returns the stored state, creating it on first access; primerInicio is only copied into
        /// the result, and the recursive call after an insert passes true so the caller can see the
        /// record is new.
        /// </summary>
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var resultado = new DatosSimulacionDto();

            DatosUserDto simulacion = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);
            if(simulacion.DatosVarsJson != null)
            {
                resultado.PrimerInicio = primerInicio;
                resultado.DatosVarsJson = simulacion.DatosVarsJson;
                resultado.IdSimulacion = simulacion.IdSimulacion;
                resultado.IdentAlumno = simulacion.IdentAlumno;
            }
            else
            {
                // No stored JSON yet: the simulator's template becomes the student's starting
                // state; with no template an empty result comes back and nothing is inserted.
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
        /// Classmates are scanned in roster order and the first with stored JSON supplies its
        /// LineasProgramaticas; if none has any, data.DatosVarsJson stays as the caller passed it.
        /// </summary>
        public PoliticaFiscalDto SelectCountry(DatosUserDto data)
        {
            var estudiantes = _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList();
            var estudianteSeleccionar = new SeleccionEmpresaEstudiantes();
            estudianteSeleccionar.Estudiantes = estudiantes;
            PoliticaFiscalDto politicaCompartida = null;

            foreach (var estudiante in estudiantes)
            {
                var datosEstudiante = _genericDal.ExistUser(data.SimuladorId, estudiante.Id, data.Grupo, false);
                if (datosEstudiante.DatosVarsJson != null)
                {
                    var politicaEstudiante = Util.GetJsonPoliticaFiscal(datosEstudiante.DatosVarsJson);
                    var politicaActual = Util.GetJsonPoliticaFiscal(SelectDatosSimulacion(data, false).DatosVarsJson);
                    politicaActual.Valores.Presentacion.LineasProgramaticas = politicaEstudiante.Valores.Presentacion.LineasProgramaticas;
                    politicaCompartida = politicaEstudiante;
                    data.DatosVarsJson = Util.SetJsonPoliticaFiscal(politicaActual);
                    break;
                }

            }



            var integracion = Util.GetJsonPoliticaFiscal(data.DatosVarsJson);
            // Pais 3 lies outside the 0 to 2 that CreaDatoEstudiantes draws, so here fresh random
            // values are drawn, but a classmate's lines win when that classmate's Pais is not 3.
            if (integracion.Pais == 3)
            {
                var politicaEstudiante = CreaDatoEstudiantes(data);
                if (politicaCompartida != null && politicaCompartida.Pais != 3)
                {
                    politicaEstudiante.Valores.Presentacion.LineasProgramaticas = politicaCompartida.Valores.Presentacion.LineasProgramaticas;
                }
                data.DatosVarsJson = Util.SetJsonPoliticaFiscal(politicaEstudiante);
            }
            _genericDal.UpdateUser(data);
            return Util.GetJsonPoliticaFiscal(data.DatosVarsJson);
        }

        /// <summary>
        /// Appends five random entries to the stored LineasProgramaticas without saving: the first
        /// is 0 to 2 when Pais is 0, else 0 to 3 (Pais 1 gives ciclo 4, so Next(0, 4)); the rest
        /// are 0 to 3.
        /// </summary>
        public PoliticaFiscalDto CreaDatoEstudiantes(DatosUserDto data)
        {
            var integracion = Util.GetJsonPoliticaFiscal(SelectDatosSimulacion(data, false).DatosVarsJson);
            Random rnd = new Random();
            integracion.Pais = rnd.Next(0, 3);
            int ciclo = integracion.Pais == 0 ? 3 : 4;
            integracion.Valores.Presentacion.LineasProgramaticas.Add(rnd.Next(0, ciclo));
            integracion.Valores.Presentacion.LineasProgramaticas.Add(rnd.Next(0, 4));
            integracion.Valores.Presentacion.LineasProgramaticas.Add(rnd.Next(0, 4));
            integracion.Valores.Presentacion.LineasProgramaticas.Add(rnd.Next(0, 4));
            integracion.Valores.Presentacion.LineasProgramaticas.Add(rnd.Next(0, 4));

            return integracion;

        }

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

                // The group is passed as null here, unlike the per-student lookups.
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

    }
}
