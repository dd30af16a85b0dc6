/*
 * Business layer for the financial analysis simulator. It loads or creates a student's saved
 * simulation state, assigns companies to students or subgroups, and passes financial-statement,
 * question and user queries through to the data classes. Simulation state travels as a JSON string
 * that Util turns into an object and back. Methods that change it read it through
 * SelectDatosSimulacion, edit the object, re-serialize it and save it with GenericDal.UpdateUser.
 * Reading through SelectDatosSimulacion creates the row on first use, so those callers always have
 * a row to update.
 */
using System.Collections.Generic;
using System.Linq;
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dal.AnalisisFinanciero;
using Cytevia.Dto;

namespace Cytevia.Bl.AnalisisFinanciero
{
    public class AnalisisFinancieroBl : IAnalisisFinancieroBl
    {
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly AnalisisFinancieroDal _analisisFinancieroDal = new AnalisisFinancieroDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        /// <summary>
        /// Returns one student's saved state for a simulator and group, creating it when absent.
        /// When ExistUser finds no JSON, the simulator's default JSON is copied into data, inserted
        /// as a new simulation, and the method calls itself with primerInicio true. That second
        /// call finds the row, so the flag tells callers the simulation was just created.
        /// </summary>
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var result = new DatosSimulacionDto();
            var resultDatosSimulacion = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, false);

            if (resultDatosSimulacion.DatosVarsJson != null)
            {
                var dataSimulador = Util.GetDataSimulador(resultDatosSimulacion.DatosVarsJson);
                // The step URL loses its first 12 characters before being stored as Paso, so
                // UrlPaso must be at least that long for Substring to succeed.
                dataSimulador.Paso = _genericDal.GetPaso(resultDatosSimulacion.PasoId, 6).UrlPaso.Substring(12);
                result.PrimerInicio = primerInicio;
                result.DatosVarsJson = Util.SetJson(dataSimulador);
                result.IdSimulacion = resultDatosSimulacion.IdSimulacion;
                result.IdentAlumno = resultDatosSimulacion.IdentAlumno;
            }
            else
            {
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                _genericDal.InsertSimulacion(data);
                return SelectDatosSimulacion(data, true);
            }

            return result;
        }
        public void ActualizarSimulacion(DatosUserDto data)
        {
            _genericDal.UpdateUser(data);
        }

        /// <summary>
        /// Draws a company, using the test query when prueba is true, writes its id and name into
        /// the student's saved state and returns it. data.DatosVarsJson is replaced by the updated
        /// JSON before saving.
        /// </summary>
        public EmpresaEstudianteDto SelectEmpresaEstudiante(DatosUserDto data, bool prueba)
        {
            var resultDatosSimulacionEmpresa = prueba ? _analisisFinancieroDal.SelectEmpresaPruebaEstudiante() : _analisisFinancieroDal.SelectEmpresaEstudiante();

            var dataSimulacion = Util.GetDataSimulador(SelectDatosSimulacion(data, false).DatosVarsJson);
            dataSimulacion.Estudiante.EmpresaId = resultDatosSimulacionEmpresa.EmpresaId;
            dataSimulacion.Estudiante.EmpresaNombre = resultDatosSimulacionEmpresa.EmpresaNombre;

            data.DatosVarsJson = Util.SetJson(dataSimulacion);
            _genericDal.UpdateUser(data);

            return resultDatosSimulacionEmpresa;
        }

        public ListaEstadosFinancierosDto SelectInformacionEmpresa(int empresaId, string tipovariacion)
        {

            return new ListaEstadosFinancierosDto()
            {
                ListadoAnalisis = _analisisFinancieroDal.SelectInformacionEmpresa(empresaId, tipovariacion)
            };
        }

        /// <summary>
        /// Appends each analysis type's rows in list order with Concat, keeping duplicates. An
        /// empty list yields an empty ListadoAnalisis rather than null.
        /// </summary>
        public ListaEstadosFinancierosDto SelectInformacionEmpresaList(int empresaId, List<string> analisisList)
        {
            var listaEstaFinaciero = new ListaEstadosFinancierosDto()
            {
                ListadoAnalisis = new List<EstadosFinancierosDto>()
            };

            for (var i = 0; i < analisisList.Count; i++)
            {

                listaEstaFinaciero.ListadoAnalisis =
                    listaEstaFinaciero.ListadoAnalisis.Concat(
                        _analisisFinancieroDal.SelectInformacionEmpresa(empresaId,
                            analisisList[i])).ToList();


            }

            return listaEstaFinaciero;
        }

        public List<EstadosResultadosDto> SelectEstadosResultados(int empresaId, string analisis)
        {
            return _analisisFinancieroDal.SelectEstadosResultados(empresaId, analisis);
        }
        public List<EstadosResultadosDto> SelectEstadosResultadosList(int empresaId, List<string> analisisList)
        {
            var listaEstaFinaciero = new List<EstadosResultadosDto>();

            for (var i = 0; i < analisisList.Count; i++)
            {

                // Union, unlike the Concat in SelectInformacionEmpresaList, drops rows equal under
                // the type's default equality and keeps first-seen order.
                listaEstaFinaciero =
                    listaEstaFinaciero.Union(_analisisFinancieroDal.SelectEstadosResultados(empresaId,
                        analisisList[i])).ToList();


            }

            return listaEstaFinaciero;
        }

        public List<CuestionarioDto> SelectPregruntas(int cantidad, string banco)
        {
            return _analisisFinancieroDal.SelectPregruntas(cantidad, banco);
        }
        public PreguntasDto SelectRespuestas(CuestionarioDto data)
        {
            return _analisisFinancieroDal.SelectRespuestas(data);
        }

        /// <summary>
        /// Lists every group member as a JugadorDto and makes one ExistUser call per member.
        /// Members with a simulation get its JSON and id, and the rest come back with those fields
        /// unset.
        /// </summary>
        public List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo)
        {
            var listaInformacion = new List<JugadorDto>();

            var estudiantesGrupo = _usuarioAdo.SelectListUserByGrupo(idGrupo);

            for (var i = 0; i < estudiantesGrupo.Count; i++)
            {
                var estudiante = new JugadorDto()
                {
                    Id = estudiantesGrupo[i].Id,
                    Nombre = estudiantesGrupo[i].Nombre,
                    Apellido = estudiantesGrupo[i].Apellido,
                    SubGrupo = estudiantesGrupo[i].SubGrupo
                };
                var existeEstudiante = _genericDal.ExistUser(idSimulador, estudiante.Id, idGrupo, false);

                if (existeEstudiante != null)
                {
                    estudiante.DatosVarsJson = existeEstudiante.DatosVarsJson;
                    estudiante.IdSimulacion = existeEstudiante.IdSimulacion;
                }

                listaInformacion.Add(estudiante);
            }

            return listaInformacion;
        }

        /// <summary>
        /// Gives a whole subgroup one company. The first subgroup member, in SelectListUserByGrupo
        /// order, whose saved state has a nonzero GrupoEmpresa decides the answer. If none has one,
        /// a company is drawn and stored as GrupoEmpresa in the calling user's state only, and
        /// later callers from that subgroup find it through that user.
        /// </summary>
        public SeleccionEmpresaEstudiantes SelectEmpresaGrupo(DatosUserDto data)
        {
            var estuduantesGrupo = _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList();
            var seccionEmpresa = new SeleccionEmpresaEstudiantes()
            {
                Estudiantes = estuduantesGrupo
            };
            foreach (var estudiante in estuduantesGrupo)
            {
                var validarEmpresa = _genericDal.ExistUser(data.SimuladorId, estudiante.Id, data.Grupo, false);

                // Members without saved JSON are skipped here rather than created.
                if (validarEmpresa.DatosVarsJson != null)
                {
                    if (Util.GetDataSimulador(validarEmpresa.DatosVarsJson).GrupoEmpresa != 0)
                    {
                        var EmpresaGrupo = Util.GetDataSimulador(validarEmpresa.DatosVarsJson).GrupoEmpresa;
                        seccionEmpresa.Empresa = EmpresaGrupo;
                        return seccionEmpresa;
                    }
                }
            }

            var resultDatosSimulacionEmpresa = _analisisFinancieroDal.SelectEmpresaEstudiante();
            var dataSimulacion = Util.GetDataSimulador(SelectDatosSimulacion(data, false).DatosVarsJson);
            dataSimulacion.GrupoEmpresa = resultDatosSimulacionEmpresa.EmpresaId;
            data.DatosVarsJson = Util.SetJson(dataSimulacion);
            _genericDal.UpdateUser(data);

            seccionEmpresa.Empresa = resultDatosSimulacionEmpresa.EmpresaId;

            return seccionEmpresa;
        }



        public UserDto InformationUser(string guid)
        {
            return _usuarioAdo.InformationUser(guid);
        }
  
    }
}
