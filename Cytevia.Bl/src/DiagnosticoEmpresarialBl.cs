/*
 * Drives a multi-step strategic-analysis simulator. Each user's progress is one stored record
 * holding a step number (PasoId) and a JSON document that Util converts to and from an
 * EntidadDiagnosticoDto. Read methods load or seed that record through SelectDatosSimulation. Each
 * step's working matrix is rebuilt from the ranked factors until the stored step has moved past
 * it. AddUpdateSimulation routes a submitted model by the stored step to one save helper, and each
 * save reserializes the whole entity and writes it back with UpdateUser. Factors of types 1, 2 and
 * 4 feed the per-type matrices (type 3 merges 1 and 2), which feed the DOFA, SPACE and CPE
 * matrices, while GenerateExcel exports the balanced scorecard through EPPlus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Cytevia.Dal;
using Cytevia.Dto;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using Cytevia.Ado;

namespace Cytevia.Bl
{
    /// <summary>
    /// Holds no state beyond the three data-access objects below. Each method takes the user record
    /// or an already deserialized entity as input, so calls share data only through the stored JSON
    /// or through objects the caller passes to both.
    /// </summary>
    public class DiagnosticoEmpresarialBl : IDiagnosticoEmpresarialBl
    {
        /// <summary>
        /// Used only for the option lists returned by GetList.
        /// </summary>
        private readonly DiagnosticoEmpresarialDal _diagnosticDal = new DiagnosticoEmpresarialDal();

        /// <summary>
        /// Reads and writes the per-user simulation record and the step definitions; each update in
        /// this class ends in its UpdateUser.
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();
        /// <summary>
        /// Supplies the member list of a group for SelectUsers.
        /// </summary>
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        /// <summary>
        /// Builds one step's view from the step row in the database plus the factor type that
        /// Util.SelectType maps the step number to, looked up in the user's stored JSON. Tipo is
        /// null when that JSON has no type with the mapped id. The call may insert a new user
        /// record, because SelectDatosSimulation seeds one on first access.
        /// </summary>
        public EscenarioDiagnosticoDto GetStep(int idSimulator, int stepNumber, DatosUserDto data)
        {
            var step = _genericDal.GetPaso(stepNumber, idSimulator);
            var idType = Util.SelectType(stepNumber);
            var type = Util.GetDataJsonDiagnostico(SelectDatosSimulation(data).DatosVarsJson).Tipos.FirstOrDefault(x => x.Id == idType);

            var stepDiagnostic = new EscenarioDiagnosticoDto
            {
                Paso = step.Paso,
                Descripcion = step.Descripcion,
                PasoId = step.PasoId,
                Texto = step.Texto,
                Title = step.Title,
                UrlPaso = step.UrlPaso,
                UrlVideo = step.UrlVideo,
                Tipo = type
            };

            return stepDiagnostic;
        }

        /// <summary>
        /// Returns the simulator's steps in the order the data layer gives them, each marked
        /// Completado when it is at most one past the stored step. Example: stored PasoId 3 gives
        /// Completado true for Paso 1 to 4 and false from Paso 5 on, so the next open step also
        /// counts as reachable.
        /// </summary>
        public List<EscenarioDiagnosticoDto> GetSteps(int idSimulator, DatosUserDto data)
        {
            var steps = _genericDal.GetPasosSimulador(idSimulator);
            var list = new List<EscenarioDiagnosticoDto>();
            foreach (var item in steps)
            {
                var idType = Util.SelectType(item.Paso);
                // Reloaded on each iteration; the first pass may insert the record, and later
                // passes find it.
                var dataSimulation = SelectDatosSimulation(data);
                var type = Util.GetDataJsonDiagnostico(dataSimulation.DatosVarsJson).Tipos.FirstOrDefault(x => x.Id == idType);
                var completed = (dataSimulation.PasoId + 1) >= item.Paso;

                var stepDiagnostic = new EscenarioDiagnosticoDto
                {
                    Paso = item.Paso,
                    Descripcion = item.Descripcion,
                    PasoId = item.PasoId,
                    Texto = item.Texto,
                    Title = item.Title,
                    UrlPaso = item.UrlPaso,
                    UrlVideo = item.UrlVideo,
                    Completado = completed,
                    Tipo = type
                };

                list.Add(stepDiagnostic);
            }

            return list;
        }

        /// <summary>
        /// Returns the stored record for this simulator, user, group and group flag when it already
        /// holds JSON. Otherwise it copies the simulator's template JSON into the given object,
        /// inserts it as a new record and returns it. Callers therefore parse either the saved JSON
        /// or the simulator's starting template.
        /// </summary>
        public DatosUserDto SelectDatosSimulation(DatosUserDto data)
        {
            var newData = data;
            var exist = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno, data.Grupo, data.Grupal);
            // Presence is judged by the JSON, not by the returned object, so a stored row whose
            // JSON is null is treated as missing and goes down the insert path.
            if (exist.DatosVarsJson != null)
                return exist;

            newData.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
            _genericDal.InsertSimulacion(newData);
            return newData;
        }

        /// <summary>
        /// Discards the user's answers by overwriting the stored JSON with the simulator's
        /// template. PasoId is written as the caller set it, so whether progress resets depends on
        /// the value passed in. Returns true whenever no exception is thrown; errors from the data
        /// layer propagate.
        /// </summary>
        public bool RestartDataSimulation(DatosUserDto data)
        {
            data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
            _genericDal.UpdateUser(data);

            return true;
        }

        /// <summary>
        /// Passes through to the diagnosis data layer for the option list identified by id and
        /// type.
        /// </summary>
        public List<ListaDto> GetList(int id, int idTipo)
        {
            return _diagnosticDal.GetListas(id, idTipo);
        }

        /// <summary>
        /// Builds a progress grid for each member of a group. For each member, the individual
        /// (non-group) record of this simulator is read and turned into 14 cells, one per step
        /// index 0 to 13. A member with no JSON counts as step 0, so all of its cells show the
        /// cross icon. A null or empty member list yields an empty report.
        /// </summary>
        public List<ReporteDiagnosticoDto> SelectUsers(string idGrupo, int idSimulador)
        {
            var list = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            var reportList = new List<ReporteDiagnosticoDto>();
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    var user = _genericDal.ExistUser(idSimulador, item.Id, idGrupo, false);
                    var paso = 0;
                    if (!string.IsNullOrEmpty(user.DatosVarsJson))
                        paso = user.PasoId;
                    var listaData = new List<ListaDto>();
                    // Cell i is marked done when the stored step exceeds i. Example: PasoId 3
                    // checks cells 0, 1 and 2 and crosses out 3 to 13. The values are icon CSS
                    // class strings for the page to render.
                    for (var i = 0; i < 14; i++)
                    {
                        var text = "fa fa-times red";
                        if (paso > i)
                            text = "fa fa-check green";
                        var result = new ListaDto
                        {
                            Valor = i,
                            Texto = text
                        };
                        listaData.Add(result);
                    }
                    var reporte = new ReporteDiagnosticoDto
                    {
                        Nombre = item.Nombre,
                        DataEscenario = listaData
                    };
                    reportList.Add(reporte);
                }
            }
            return reportList;
        }

        /// <summary>
        /// For type 3 it merges the ten best-ranked type-1 and ten best-ranked type-2 factors
        /// (lowest positive Ranking first) and returns them by descending Magnitud. Any other type
        /// returns all factors of that type by descending Magnitud. In the type-3 path the factor
        /// objects are the ones inside entityDiagnostico, so their values change on the entity
        /// itself.
        /// </summary>
        public List<FactorDiagnosticoDto> GetRankings(EntidadDiagnosticoDto entityDiagnostico, int idTipo)
        {
            var rankingsTop = new List<FactorDiagnosticoDto>();
            if (idTipo == 3)
            {
                // A Ranking of 0 means not ranked and is excluded. Take(10) caps each side, so the
                // result holds at most 20 factors.
                var tops = entityDiagnostico.DataDiagnostico.Where(x => x.IdTipo == 1 && x.Ranking > 0).OrderBy(x => x.Ranking).Take(10);
                foreach (var item in tops)
                {
                    // The selection above used the per-type Ranking; from here on the returned
                    // objects carry the composite rank in Ranking.
                    item.Ranking = item.RankingCompuesto;
                    rankingsTop.Add(item);
                }

                var botton = entityDiagnostico.DataDiagnostico.Where(x => x.IdTipo == 2 && x.Ranking > 0).OrderBy(x => x.Ranking).Take(10);
                foreach (var item in botton)
                {
                    item.Ranking = item.RankingCompuesto;
                    rankingsTop.Add(item);
                }
                // Runs only after both copies, so no composite value is zeroed before it is moved
                // into Ranking.
                foreach (var item in rankingsTop)
                {
                    item.RankingCompuesto = 0;
                }

                return rankingsTop.OrderByDescending(x => x.Magnitud).ToList();
            }

            // This path keeps factors with Ranking 0 and applies no count limit.
            rankingsTop = entityDiagnostico.DataDiagnostico.Where(x => x.IdTipo == idTipo).OrderByDescending(x => x.Magnitud).ToList();
            return rankingsTop;
        }

        /// <summary>
        /// Once the user is past the type's step, returns the stored matrix for that type;
        /// otherwise it builds a two-part matrix from the ranked factors. Type 4 counts as past
        /// after step 7 and other types after step 8. For type 3, a call at paso 8 rebuilds, while
        /// paso 9 returns the stored matrix if its top part has factors. Returns null when no
        /// factor qualifies, and First throws if Tipos has no entry for idTipo.
        /// </summary>
        public MatrizDto GetMatrix(EntidadDiagnosticoDto entityDiagnostico, int idTipo, int paso)
        {
            var topRanking = entityDiagnostico.Tipos.First(x => x.Id == idTipo).TopRanking;
            var step = new MatrizDto();
            // When a stored matrix exists, the rebuild below writes into that same object, so the
            // entity's matrix is replaced in memory; nothing here saves it.
            step = entityDiagnostico.Matrices.FirstOrDefault(m => m.IdTipo == idTipo) ?? step;
            var validStep = false;
            if (idTipo == 4)
                validStep = paso > 7;
            else
                validStep = paso > 8;

            var factores = new List<FactorDiagnosticoDto>();
            // A type with no matrix in Matrices is rebuilt.
            if (step.MatrizTop?.Factores == null || step.MatrizTop.Factores.Count == 0 || !validStep)
            {
                // Type 3 combines types 1 and 2 and ranks them by RankingCompuesto; other types
                // use their own Ranking. Zero in either field means not ranked.
                if (idTipo == 3)
                    factores = entityDiagnostico.DataDiagnostico.Where(x => (new int[] { 1, 2 }).Contains(x.IdTipo) && x.RankingCompuesto > 0).ToList();
                else
                    factores = entityDiagnostico.DataDiagnostico.Where(x => x.IdTipo == idTipo && x.Ranking > 0).ToList();

                foreach (var item in factores)
                {
                    // Util.SelectDofa rewrites each factor's Dofa on the shared objects in
                    // DataDiagnostico before grouping, so the groups below use the converted
                    // values.
                    item.Dofa = Util.SelectDofa(item.Dofa);
                }

                if (factores.Count() > 0)
                {
                    var matrizTop = new SubMatrizDto();
                    var matrizBottom = new SubMatrizDto();
                    // This takes one factor per distinct Dofa value, sorted in descending order.
                    // Index 0 becomes the top sub-matrix and index 1 the bottom one, which stays
                    // empty when all factors share one Dofa value.
                    List<FactorDiagnosticoDto> constDofas = factores.GroupBy(x => x.Dofa).Select(gr => gr.First()).OrderByDescending(d => d.Dofa).ToList();
                    // Example: converted Dofa values "1" and "2" give constDofas in the order "2",
                    // "1", so the top part takes the "2" factors and the bottom part the "1"
                    // factors.
                    matrizTop.Dofa = constDofas[0].Dofa; matrizBottom.Dofa = constDofas.ElementAtOrDefault(1)?.Dofa;
                    if (idTipo == 3)
                    {
                        // Each part keeps at most TopRanking factors, best (lowest) rank first.
                        // Example: TopRanking 5 with eight matching factors keeps the five with
                        // the lowest RankingCompuesto.
                        matrizTop.Factores = factores.Where(t => t.Dofa == constDofas[0].Dofa).OrderBy(rc => rc.RankingCompuesto).Take(topRanking).ToList();
                        matrizBottom.Factores = factores.Where(t => t.Dofa == constDofas.ElementAtOrDefault(1)?.Dofa).OrderBy(rc => rc.RankingCompuesto).Take(topRanking).ToList();
                    }
                    else
                    {
                        matrizTop.Factores = factores.Where(t => t.Dofa == constDofas[0].Dofa).OrderBy(r => r.Ranking).Take(topRanking).ToList();
                        matrizBottom.Factores = factores.Where(t => t.Dofa == constDofas.ElementAtOrDefault(1)?.Dofa).OrderBy(r => r.Ranking).Take(topRanking).ToList();
                    }
                    step.MatrizTop = matrizTop;
                    step.MatrizBottom = matrizBottom;
                }
                else
                    return null;
            }

            return step;
        }

        /// <summary>
        /// Returns the stored MPC matrix once paso exceeds 9 and it holds factors. Otherwise it
        /// resets MatrizMPC on the entity to a blank template: ten unnamed factors with IdVar 1 to
        /// 10 and four companies scored 0, the first labelled as the selected company. MatrizMPC
        /// itself must not be null, since its Factores is read first.
        /// </summary>
        public MatrizMPCDto GetMatrixMPC(EntidadDiagnosticoDto entityDiagnostico, int paso)
        {
            var validStep = paso > 9;
            var step = entityDiagnostico.MatrizMPC;
            if (step.Factores == null || step.Factores.Count() == 0 || !validStep)
            {
                var factors = new List<FactorDiagnosticoDto>();
                // First throws InvalidOperationException when no type-3 matrix is stored, so this
                // step needs the type-3 matrix saved first.
                var matMBM = entityDiagnostico.Matrices.First(x => x.IdTipo == 3);
                for (int i = 1; i < 11; i++)
                {
                    factors.Add(new FactorDiagnosticoDto
                    {
                        IdVar = i,
                        FactorCritico = ""
                    });
                }
                // One list instance is built here and assigned to all four companies below, so a
                // change to one company's factor entries through these objects shows in all four.
                var factoresEmpresa = new List<FactorEmpresaDto>();
                foreach (var factor in factors)
                {
                    var item = new FactorEmpresaDto
                    {
                        IdFactor = factor.IdVar,
                        Clasificacion = 0,
                        Puntuacion = 0,
                        Peso = 0
                    };
                    factoresEmpresa.Add(item);
                }
                var empresas = new List<EmpresaMPCDto>
                {
                    new EmpresaMPCDto{ Puntuacion = 0, Nombre = "Empresa Seleccionada"},
                    new EmpresaMPCDto{ Puntuacion = 0, Nombre = ""},
                    new EmpresaMPCDto{ Puntuacion = 0, Nombre = ""},
                    new EmpresaMPCDto{ Puntuacion = 0, Nombre = ""}
                };
                step.Empresas = empresas;
                foreach (var item in step.Empresas)
                {
                    item.Factores = factoresEmpresa;
                }
                // None of the ten has RankingCompuesto set, so all share the same value; OrderBy
                // is stable, and the order stays IdVar 1 to 10.
                step.Factores = factors.OrderBy(r => r.RankingCompuesto).ToList();
            }

            return step;
        }

        /// <summary>
        /// Returns the stored DOFA matrix once paso exceeds 10 and its factors are set. Otherwise
        /// it rebuilds the factors grouped by Dofa and resets the four strategy lists (FO, DO, FA,
        /// DA) to four empty slots each, overwriting whatever the entity held.
        /// </summary>
        public MatrizDOFADto GetMatrixDOFA(EntidadDiagnosticoDto entityDiagnostico, int paso)
        {
            var validStep = paso > 10;
            var step = entityDiagnostico.MatrizDOFA;
            if (step.Factores == null || !validStep)
            {
                var factores = new List<FactorDiagnosticoDto>();
                // Takes up to 16 type-1 and type-2 factors by composite rank, then up to 16 type-4
                // factors by their own rank, so at most 32 factors enter the grouping.
                foreach (var item in entityDiagnostico.DataDiagnostico.Where(x => (new int[] { 1, 2 }).Contains(x.IdTipo) && x.RankingCompuesto > 0).OrderBy(r => r.RankingCompuesto).Take(16).ToList())
                {
                    factores.Add(item);
                }
                foreach (var item in entityDiagnostico.DataDiagnostico.Where(x => x.IdTipo == 4 && x.Ranking > 0).OrderBy(r => r.Ranking).Take(16).ToList())
                {
                    factores.Add(item);
                }

                // Groups come out in the order their Dofa value first appears in the list above,
                // not sorted. Each group's IdDofa is parsed from that value, so a non-numeric Dofa
                // makes int.Parse throw FormatException and a null one ArgumentNullException.
                List<IGrouping<string, FactorDiagnosticoDto>> by = factores.GroupBy(x => x.Dofa).ToList();
                var subMat = new List<FactorDofaDto>();
                foreach (var item in by)
                {
                    var dofa = new FactorDofaDto
                    {
                        IdDofa = int.Parse(item.First().Dofa),
                        Factores = item.ToList()
                    };
                    subMat.Add(dofa);
                }
                step.Factores = subMat;

                List<EstrategiasDofaDto> estrateg = new List<EstrategiasDofaDto>
                {
                    new EstrategiasDofaDto { Tipo = "FO", Estrategias = new List<string>{ "", "", "", "" } },
                    new EstrategiasDofaDto { Tipo = "DO", Estrategias = new List<string>{ "", "", "", "" } },
                    new EstrategiasDofaDto { Tipo = "FA", Estrategias = new List<string>{ "", "", "", "" } },
                    new EstrategiasDofaDto { Tipo = "DA", Estrategias = new List<string>{ "", "", "", "" } }
                };
                step.Estrategias = estrateg;
            }

            return step;
        }

        /// <summary>
        /// Returns the stored SPACE matrix once paso exceeds 11 and some quadrant has factors.
        /// Otherwise it rebuilds four quadrants, FF, VC, EA and FI, each with zero ratings and a
        /// zero average. The loop over Cuadrantes needs a non-null list, so the entity must come
        /// with MatrizSpace and its quadrants set.
        /// </summary>
        public MatrizSpaceDto GetMatrixSpace(EntidadDiagnosticoDto entityDiagnostico, int paso)
        {
            var validStep = paso > 11;
            var step = entityDiagnostico.MatrizSpace;
            var flag = false;
            foreach (var item in step.Cuadrantes)
            {
                if (item.Factores != null && item.Factores.Count > 0)
                    flag = true;
            }

            if (!flag || !validStep)
            {
                var cuadrantes = new List<CuadranteSpaceDto>();
                // Type-4 factors (top 16 by Ranking) fill FF and VC, split by whether Factor
                // equals "13". Type-1 and type-2 factors (top 16 by RankingCompuesto, both types
                // together) fill EA and FI by type. Both queries are deferred and run again on
                // each ToList below.
                var regex = entityDiagnostico.DataDiagnostico.Where(x => x.IdTipo == 4 && x.Ranking > 0).OrderBy(r => r.Ranking).Take(16);
                var regexFFVC = entityDiagnostico.DataDiagnostico.Where(x => (new int[] { 1, 2 }).Contains(x.IdTipo) && x.RankingCompuesto > 0).OrderBy(r => r.RankingCompuesto).Take(16);
                var cuadrante = new CuadranteSpaceDto { Tipo = "FF", Promedio = 0 };
                var factores = new List<FactorSpaceDto>();
                foreach (var item in regex.Where(x => x.Factor == "13").ToList())
                {
                    var factor = new FactorSpaceDto
                    {
                        IdFactor = item.IdVar,
                        FactorCritico = item.FactorCritico,
                        Calificacion = 0
                    };
                    factores.Add(factor);
                    // Factores is assigned only inside the loop, so a quadrant with no matching
                    // factor is added with whatever Factores value a new CuadranteSpaceDto starts
                    // with.
                    cuadrante.Factores = factores;
                }
                cuadrantes.Add(cuadrante);
                cuadrante = new CuadranteSpaceDto { Tipo = "VC", Promedio = 0 };
                factores = new List<FactorSpaceDto>();
                foreach (var item in regex.Where(x => x.Factor != "13").ToList())
                {
                    var factor = new FactorSpaceDto
                    {
                        IdFactor = item.IdVar,
                        FactorCritico = item.FactorCritico,
                        Calificacion = 0
                    };
                    factores.Add(factor);
                    cuadrante.Factores = factores;
                }
                cuadrantes.Add(cuadrante);
                cuadrante = new CuadranteSpaceDto { Tipo = "EA", Promedio = 0 };
                factores = new List<FactorSpaceDto>();
                // The 16 are picked across both types together, so one type can take most of them.
                // Example: with 12 ranked type-1 and 10 ranked type-2 factors, EA gets 12 and FI 4
                // when the type-1 ones hold the best composite ranks.
                foreach (var item in regexFFVC.Where(x => x.IdTipo == 1).ToList())
                {
                    var factor = new FactorSpaceDto
                    {
                        IdFactor = item.IdVar,
                        FactorCritico = item.FactorCritico,
                        Calificacion = 0
                    };
                    factores.Add(factor);
                    cuadrante.Factores = factores;
                }
                cuadrantes.Add(cuadrante);
                cuadrante = new CuadranteSpaceDto { Tipo = "FI", Promedio = 0 };
                factores = new List<FactorSpaceDto>();
                foreach (var item in regexFFVC.Where(x => x.IdTipo == 2).ToList())
                {
                    var factor = new FactorSpaceDto
                    {
                        IdFactor = item.IdVar,
                        FactorCritico = item.FactorCritico,
                        Calificacion = 0
                    };
                    factores.Add(factor);
                    cuadrante.Factores = factores;
                }
                cuadrantes.Add(cuadrante);

                step.Cuadrantes = cuadrantes;
            }

            return step;
        }

        /// <summary>
        /// Places the company on the SPACE chart from the four stored quadrant averages and picks
        /// the DOFA strategy list for the resulting quadrant. Returns null until the DOFA factors
        /// are set and at least one SPACE quadrant has factors. All four quadrant types must be
        /// present, and the DOFA strategies must include the chosen type, since First throws
        /// otherwise.
        /// </summary>
        public GraficoSpaceDto GetGraphicSpace(EntidadDiagnosticoDto entityDiagnostico)
        {
            var graphicSpace = new GraficoSpaceDto();
            decimal xAxe; decimal yAxe;
            var step = entityDiagnostico.MatrizSpace;
            var stepDofa = entityDiagnostico.MatrizDOFA;
            var flag = false;
            foreach (var item in step.Cuadrantes)
            {
                if (item.Factores != null && item.Factores.Count > 0)
                    flag = true;
            }
            // & evaluates both sides; that has no effect here because both are plain booleans
            // already computed.
            if (stepDofa.Factores != null & flag)
            {
                graphicSpace.FF = step.Cuadrantes.Where(x => x.Tipo == "FF").First().Promedio;
                graphicSpace.FI = step.Cuadrantes.Where(x => x.Tipo == "FI").First().Promedio;
                graphicSpace.EA = step.Cuadrantes.Where(x => x.Tipo == "EA").First().Promedio;
                graphicSpace.VC = step.Cuadrantes.Where(x => x.Tipo == "VC").First().Promedio;
                // x adds FF and EA, y adds FI and VC. Example: FF 2 and EA -1 give x 1, and FI -3
                // and VC 1 give y -2, which GetQuadrant maps to COMPETITIVO and the FA strategies.
                xAxe = graphicSpace.FF + graphicSpace.EA; yAxe = graphicSpace.FI + graphicSpace.VC;
                graphicSpace.Estrategias = stepDofa.Estrategias.Where(x => x.Tipo == GetQuadrant(xAxe, yAxe, graphicSpace)).First().Estrategias;

                return graphicSpace;
            }
            return null;
        }

        /// <summary>
        /// Returns the stored CPE matrix once paso exceeds 13. Otherwise it assembles a new one
        /// from the saved type-3 and type-4 matrices and the strategies chosen by the SPACE chart;
        /// the new matrix is returned but not set on the entity. Building it needs both matrices
        /// with top and bottom parts, and GetGraphicSpace must not return null, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public MatrizCpeDto GetMatrixCpe(EntidadDiagnosticoDto entityDiagnostico, int paso)
        {
            var validStep = paso > 13;
            var step = entityDiagnostico.MatrizCPE;
            if (step == null || !validStep)
            {
                var contenedores = new List<DofaContenedorDto>();
                var stepTrm = entityDiagnostico.Matrices.FirstOrDefault(x => x.IdTipo == 4);
                var stepMbm = entityDiagnostico.Matrices.FirstOrDefault(x => x.IdTipo == 3);
                // This one list is assigned as Clasificaciones to each factor in all four
                // containers. subT likewise serves every container and TotalEstrategia, so all of
                // these are shared instances rather than per-row copies.
                var estrategias = new List<ClasificacionEstrategiaDto>
                {
                    new ClasificacionEstrategiaDto{ IdEstrategia = 1, Clasificacion = 0, Puntuacion = 0},
                    new ClasificacionEstrategiaDto{ IdEstrategia = 2, Clasificacion = 0, Puntuacion = 0},
                    new ClasificacionEstrategiaDto{ IdEstrategia = 3, Clasificacion = 0, Puntuacion = 0},
                    new ClasificacionEstrategiaDto{ IdEstrategia = 4, Clasificacion = 0, Puntuacion = 0}
                };
                var subT = new List<ListaDto>
                {
                    new ListaDto{ Valor = 1, Texto = "0"},
                    new ListaDto{ Valor = 2, Texto = "0"},
                    new ListaDto{ Valor = 3, Texto = "0"},
                    new ListaDto{ Valor = 4, Texto = "0"},
                };
                var factores = new List<FactorCpeDto>();
                decimal subT1 = 0; decimal tot = 0;
                // Containers follow a fixed order: type-3 top as Oportunidades, type-3 bottom as
                // Amenazas, type-4 top as Fortalezas and type-4 bottom as Debilidades. Each sums
                // its weights into SubTotalPeso and into the grand total. Example: weights 0.10,
                // 0.15 and 0.05 give a subtotal of 0.30.
                foreach (var item in stepMbm.MatrizTop.Factores)
                {
                    subT1 += item.Peso;
                    var itemCpe = new FactorCpeDto
                    {
                        IdFactor = item.IdVar,
                        FactorClave = item.FactorCritico,
                        Peso = item.Peso,
                        Clasificaciones = estrategias
                    };
                    factores.Add(itemCpe);
                }

                tot += subT1;
                var cont = new DofaContenedorDto
                {
                    Factores = factores,
                    Nombre = "Oportunidades",
                    SubTotalEstrategia = subT,
                    SubTotalPeso = subT1
                };
                contenedores.Add(cont);

                factores = new List<FactorCpeDto>();
                // Reset before each container so subtotals do not carry over, while tot keeps the
                // running sum.
                subT1 = 0;
                foreach (var item in stepMbm.MatrizBottom.Factores)
                {
                    subT1 += item.Peso;
                    var itemCpe = new FactorCpeDto
                    {
                        IdFactor = item.IdVar,
                        FactorClave = item.FactorCritico,
                        Peso = item.Peso,
                        Clasificaciones = estrategias
                    };
                    factores.Add(itemCpe);
                }
                tot += subT1;
                cont = new DofaContenedorDto
                {
                    Factores = factores,
                    Nombre = "Amenazas",
                    SubTotalEstrategia = subT,
                    SubTotalPeso = subT1
                };
                contenedores.Add(cont);

                factores = new List<FactorCpeDto>();
                subT1 = 0;
                foreach (var item in stepTrm.MatrizTop.Factores)
                {
                    subT1 += item.Peso;
                    var itemCpe = new FactorCpeDto
                    {
                        IdFactor = item.IdVar,
                        FactorClave = item.FactorCritico,
                        Peso = item.Peso,
                        Clasificaciones = estrategias
                    };
                    factores.Add(itemCpe);
                }
                tot += subT1;
                cont = new DofaContenedorDto
                {
                    Factores = factores,
                    Nombre = "Fortalezas",
                    SubTotalEstrategia = subT,
                    SubTotalPeso = subT1
                };
                contenedores.Add(cont);

                factores = new List<FactorCpeDto>();
                subT1 = 0;
                foreach (var item in stepTrm.MatrizBottom.Factores)
                {
                    subT1 += item.Peso;
                    var itemCpe = new FactorCpeDto
                    {
                        IdFactor = item.IdVar,
                        FactorClave = item.FactorCritico,
                        Peso = item.Peso,
                        Clasificaciones = estrategias
                    };
                    factores.Add(itemCpe);
                }
                tot += subT1;
                cont = new DofaContenedorDto
                {
                    Factores = factores,
                    Nombre = "Debilidades",
                    SubTotalEstrategia = subT,
                    SubTotalPeso = subT1
                };
                contenedores.Add(cont);
                var cont2 = new List<ListaDto>();
                var cont3 = 1;

                // Strategies are numbered from 1 in the order the DOFA list stores them, so four
                // stored strategies get Valor 1 to 4.
                foreach (var item in GetGraphicSpace(entityDiagnostico).Estrategias)
                {
                    var item2 = new ListaDto
                    {
                        Texto = item,
                        Valor = cont3
                    };
                    cont2.Add(item2);
                    cont3++;
                }
                step = new MatrizCpeDto
                {
                    Contenedores = contenedores,
                    Estrategias = cont2,
                    TotalPeso = tot,
                    TotalEstrategia = subT
                };
            }

            return step;
        }

        /// <summary>
        /// Chooses the save helper by the stored step. Steps 1, 3 and 6 save a single factor; 2, 4,
        /// 5 and 7 a list of factors; 8 and 9 a per-type matrix; 10 MPC; 11 DOFA; 12 SPACE; and 14
        /// CPE. Step 13 and any other value return false with nothing saved, and so does any
        /// exception. The result is a ListaDto for a single factor and a bool otherwise.
        /// </summary>
        public Object AddUpdateSimulation(EntidadDiagnosticoDto entityDiagnostic, DatosUserDto dataSimulation, string dataJson, ModelPrincipal model)
        {
            try
            {
                var step = dataSimulation.PasoId;
                switch (step)
                {
                    case 1:
                    case 3:
                    case 6:
                        var model1 = model.FactorDiagnosticoDto;
                        return AddUpdateFactor(dataSimulation, model1, entityDiagnostic);
                    case 2:
                    case 4:
                    case 5:
                    case 7:
                        var flag = true;
                        var model2 = model.ListFactorDiagnosticoDto;
                        foreach (var item in model2)
                        {
                            // Each factor in the list is attempted even after one fails, and the
                            // result is false if any returned Valor 0. Each successful factor is
                            // written to the database separately, so a partial failure leaves the
                            // successful ones saved.
                            if (AddUpdateFactor(dataSimulation, item, entityDiagnostic).Valor == 0)
                                flag = false;
                        }
                        return flag;
                    case 8:
                    case 9:
                        var model3 = model.MatrizDto;
                        return AddUpdateMatrix(dataSimulation, model3, entityDiagnostic);
                    case 10:
                        var model4 = model.MatrizMpcDto;
                        return AddUpdateMPC(dataSimulation, model4, entityDiagnostic);
                    case 11:
                        var model5 = model.MatrizDofaDto;
                        return AddUpdateDOFA(dataSimulation, model5, entityDiagnostic);
                    case 12:
                        var model6 = model.MatrizSpaceDto;
                        return AddUpdateSpaceMatrix(dataSimulation, model6, entityDiagnostic);
                    case 14:
                        var model7 = model.MatrizCpeDto;
                        return AddUpdateCpeMatrix(dataSimulation, model7, entityDiagnostic);
                    default:
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the whole balanced scorecard in the stored JSON with the given model. The
        /// stored PasoId is copied onto the caller's object first so that UpdateUser writes the
        /// step back unchanged. Returns false on any exception instead of throwing.
        /// </summary>
        public bool AddUpdateBalanced(DatosUserDto dataSimulation, BalancedScoreCardDto balancedModel)
        {
            try
            {
                // SelectDatosSimulation inserts a seeded record if none exists, so this save also
                // works for a user with no record yet. The work starts from the stored JSON, not
                // from any DatosVarsJson the caller sent.
                var stored = SelectDatosSimulation(dataSimulation);
                dataSimulation.PasoId = stored.PasoId;
                var dataSim = stored.DatosVarsJson;
                var dataDiagnosticJson = Util.GetDataJsonDiagnostico(dataSim);

                dataDiagnosticJson.BalancedScoreCard = balancedModel;
                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(dataDiagnosticJson);

                _genericDal.UpdateUser(dataSimulation);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Appends one indicator to IndicadoresAdicionales in the stored scorecard and saves, using
        /// the same load, copy-step and save sequence as AddUpdateBalanced. No duplicate check is
        /// made. A null scorecard or list makes the call return false through the catch.
        /// </summary>
        public bool AddIndicator(DatosUserDto dataSimulation, IndicadorListaDto newIndicator)
        {
            try
            {
                var stored = SelectDatosSimulation(dataSimulation);
                dataSimulation.PasoId = stored.PasoId;
                var dataSim = stored.DatosVarsJson;
                var dataDiagnosticJson = Util.GetDataJsonDiagnostico(dataSim);
                var indicators = dataDiagnosticJson.BalancedScoreCard.IndicadoresAdicionales;
                indicators.Add(newIndicator);
                dataDiagnosticJson.BalancedScoreCard.IndicadoresAdicionales = indicators;
                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(dataDiagnosticJson);

                _genericDal.UpdateUser(dataSimulation);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Upserts a follow-up entry by PeriodoEvaluado. An existing period gets the new
        /// perspectives and date while its other fields keep their stored values; a new period is
        /// appended. Example: saving period 2 twice leaves one entry for period 2 holding the
        /// second call's data.
        /// </summary>
        public bool AddTrace(DatosUserDto dataSimulation, BSCSeguimientoDto balancedModel)
        {
            try
            {
                var stored = SelectDatosSimulation(dataSimulation);
                dataSimulation.PasoId = stored.PasoId;
                var dataSim = stored.DatosVarsJson;
                var dataDiagnosticJson = Util.GetDataJsonDiagnostico(dataSim);
                var traceList = dataDiagnosticJson.BalancedScoreCard.Seguimientos;
                if (traceList.Any(x => x.PeriodoEvaluado == balancedModel.PeriodoEvaluado))
                {
                    var traceEdit = traceList.FirstOrDefault(x => x.PeriodoEvaluado == balancedModel.PeriodoEvaluado);
                    traceEdit.Perspectivas = balancedModel.Perspectivas;
                    traceEdit.FechaSeguimiento = balancedModel.FechaSeguimiento;
                }
                else
                {
                    traceList.Add(balancedModel);
                }
                dataDiagnosticJson.BalancedScoreCard.Seguimientos = traceList;
                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(dataDiagnosticJson);

                _genericDal.UpdateUser(dataSimulation);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saves one factor into the entity's DataDiagnostico and writes the whole entity back. A
        /// factor whose IdVar already exists is updated, and one with IdVar 0 and no match is added
        /// under a new id. Any other IdVar with no match returns Valor 0 with no text and saves
        /// nothing. Valor 1 means saved and Valor 0 means rejected.
        /// </summary>
        private ListaDto AddUpdateFactor(DatosUserDto dataSimulation, FactorDiagnosticoDto entry, EntidadDiagnosticoDto entityDiagnostic)
        {
            var dataDiagnostico = entityDiagnostic.DataDiagnostico;
            if (dataDiagnostico.Any(x => x.IdVar == entry.IdVar))
            {
                var variable = dataDiagnostico.First(x => x.IdVar == entry.IdVar);
                variable.Factor = entry.Factor;
                variable.Descripcion = entry.Descripcion;
                variable.Dofa = entry.Dofa;
                variable.FactorCritico = entry.FactorCritico;
                variable.Magnitud = entry.Magnitud;
                // At step 5 the incoming Ranking is stored as the composite rank, leaving the
                // per-type Ranking from earlier steps intact; at other steps it overwrites
                // Ranking.
                if (dataSimulation.PasoId == 5)
                    variable.RankingCompuesto = entry.Ranking;
                else
                    variable.Ranking = entry.Ranking;

                // Reached only when a stored factor also has IdVar 0; that entry is given IdVar 1
                // and the incoming type.
                if (entry.IdVar == 0)
                {
                    variable.IdVar = 1;
                    variable.IdTipo = entry.IdTipo;
                }

                entityDiagnostic.DataDiagnostico = dataDiagnostico;

                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(entityDiagnostic);

                _genericDal.UpdateUser(dataSimulation);

                return new ListaDto
                {
                    Texto = "El factor ha sido modificada exitosamente",
                    Valor = 1
                };
            }

            if (entry.IdVar == 0)
            {
                // Duplicates are judged by identical FactorCritico text within the same type, so
                // the same text under another type is accepted.
                if (dataDiagnostico.Any(x => x.FactorCritico == entry.FactorCritico && x.IdTipo == entry.IdTipo))
                    return new ListaDto
                    {
                        Texto = "Ya se encuentra registrado este factor crítico",
                        Valor = 0
                    };

                // The cap comes from the type's CantidadRegistros. Example: with a cap of 10 and
                // ten factors of this type already stored, the new one is rejected.
                var countRegister = dataDiagnostico.Where(x => x.IdTipo == entry.IdTipo).ToList().Count();
                var id = dataDiagnostico.Max(x => x.IdVar);
                var countRegisterMax = entityDiagnostic.Tipos.First(x => x.Id == entry.IdTipo).CantidadRegistros;

                if (countRegister == countRegisterMax)
                    return new ListaDto
                    {
                        Texto = string.Format("Ya se encuentran registradas los {0} factores", countRegisterMax),
                        Valor = 0
                    };

                // New ids are one past the highest id of any type. Example: stored ids 1, 2 and 5
                // give 6.
                entry.IdVar = id == 0 ? 1 : id + 1;
                dataDiagnostico.Add(entry);
                entityDiagnostic.DataDiagnostico = dataDiagnostico;

                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(entityDiagnostic);

                _genericDal.UpdateUser(dataSimulation);

                return new ListaDto
                {
                    Texto = "La variable ha sido guardada exitosamente",
                    Valor = 1
                };
            }

            return new ListaDto
            {
                Valor = 0
            };
        }

        /// <summary>
        /// Stores a per-type matrix by overwriting the first matrix whose IdTipo equals the entry's
        /// or is 0, claiming a 0 placeholder for this type. When neither exists, it appends a new
        /// matrix. Returns true when it completes; errors reach AddUpdateSimulation as exceptions.
        /// </summary>
        private bool AddUpdateMatrix(DatosUserDto dataSimulation, MatrizDto entry, EntidadDiagnosticoDto entityDiagnostic)
        {
            var matrices = entityDiagnostic.Matrices;
            if (matrices.Any(x => x.IdTipo == entry.IdTipo || x.IdTipo == 0))
            {
                var matrix = matrices.First(x => x.IdTipo == entry.IdTipo || x.IdTipo == 0);

                if (matrix.IdTipo == 0)
                    matrix.IdTipo = entry.IdTipo;

                matrix.MatrizBottom = entry.MatrizBottom;
                matrix.MatrizTop = entry.MatrizTop;
                matrix.Puntuacion = entry.Puntuacion;
            }
            else
            {
                var matrixAdd = new MatrizDto
                {
                    IdTipo = entry.IdTipo,
                    MatrizBottom = entry.MatrizBottom,
                    MatrizTop = entry.MatrizTop,
                    Puntuacion = entry.Puntuacion
                };
                matrices.Add(matrixAdd);
            }

            entityDiagnostic.Matrices = matrices;
            dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(entityDiagnostic);

            _genericDal.UpdateUser(dataSimulation);

            return true;
        }

        /// <summary>
        /// Replaces the stored MPC matrix with the entry only when it carries at least one factor
        /// and one company. An incomplete entry returns false and leaves the stored data untouched.
        /// </summary>
        private bool AddUpdateMPC(DatosUserDto dataSimulation, MatrizMPCDto entry, EntidadDiagnosticoDto entityDiagnostic)
        {
            var matrizMpc = entityDiagnostic.MatrizMPC;
            if (entry.Factores != null && entry.Empresas != null && entry.Factores.Count() > 0 && entry.Empresas.Count > 0)
            {
                matrizMpc = entry;
                entityDiagnostic.MatrizMPC = matrizMpc;
                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(entityDiagnostic);

                _genericDal.UpdateUser(dataSimulation);

                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// Applies the same all-or-nothing replacement to the DOFA matrix, requiring at least one
        /// factor group and one strategy list.
        /// </summary>
        private bool AddUpdateDOFA(DatosUserDto dataSimulation, MatrizDOFADto entry, EntidadDiagnosticoDto entityDiagnostic)
        {
            var matrizDOFA = entityDiagnostic.MatrizDOFA;
            if (entry.Factores != null && entry.Estrategias != null && entry.Factores.Count() > 0 && entry.Estrategias.Count() > 0)
            {
                matrizDOFA = entry;
                entityDiagnostic.MatrizDOFA = matrizDOFA;
                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(entityDiagnostic);

                _genericDal.UpdateUser(dataSimulation);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Replaces the SPACE matrix when at least one quadrant is sent; the quadrants' contents
        /// are not checked.
        /// </summary>
        private bool AddUpdateSpaceMatrix(DatosUserDto dataSimulation, MatrizSpaceDto entry, EntidadDiagnosticoDto entityDiagnostic)
        {
            var matrizSpace = entityDiagnostic.MatrizSpace;
            if (entry.Cuadrantes != null && entry.Cuadrantes.Count() > 0)
            {
                matrizSpace = entry;
                entityDiagnostic.MatrizSpace = matrizSpace;
                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(entityDiagnostic);

                _genericDal.UpdateUser(dataSimulation);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Replaces the CPE matrix when it has at least one container and one strategy.
        /// </summary>
        private bool AddUpdateCpeMatrix(DatosUserDto dataSimulation, MatrizCpeDto entry, EntidadDiagnosticoDto entityDiagnostic)
        {
            var matrizCpe = entityDiagnostic.MatrizCPE;
            if (entry.Contenedores != null && entry.Contenedores.Count() > 0 && entry.Estrategias != null && entry.Estrategias.Count() > 0)
            {
                matrizCpe = entry;
                entityDiagnostic.MatrizCPE = matrizCpe;
                dataSimulation.DatosVarsJson = Util.SetDataToJsonDiagnostico(entityDiagnostic);

                _genericDal.UpdateUser(dataSimulation);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Maps the SPACE vector to a posture label, written onto graphic, and returns the Tipo of
        /// the DOFA strategy list to show. Branches are tried in order, so boundary points go to
        /// the first that fits. Example: (0, 3) is AGRESIVO, (0, 0) and (-2, 0) are CONSERVADOR,
        /// and (3, 0) is COMPETITIVO. Every pair of values meets one branch, so the empty string at
        /// the end is not reached.
        /// </summary>
        private string GetQuadrant(decimal x, decimal y, GraficoSpaceDto graphic)
        {
            if (x >= 0 && y > 0)
            {
                graphic.Cuadrante = "AGRESIVO";
                return "FO";
            }
            else if (x <= 0 && y >= 0)
            {
                graphic.Cuadrante = "CONSERVADOR";
                return "DO";
            }
            else if (x < 0 && y < 0)
            {
                graphic.Cuadrante = "DEFENSIVO";
                return "DA";
            }
            else if (x >= 0 && y <= 0)
            {
                graphic.Cuadrante = "COMPETITIVO";
                return "FA";
            }
            return "";
        }

        /// <summary>
        /// Builds a one-sheet workbook from the stored balanced scorecard and returns its bytes.
        /// fileName sets both the sheet name and the layout, and a name other than the three
        /// handled ones gives an empty sheet. evaluatedPeriod matters only for the follow-up
        /// export. Like the other reads, this may first insert a seeded user record.
        /// </summary>
        public byte[] GenerateExcel(string fileName, DatosUserDto dataSimulation, int evaluatedPeriod)
        {
            var dataSim = SelectDatosSimulation(dataSimulation).DatosVarsJson;
            var dataDiagnosticJson = Util.GetDataJsonDiagnostico(dataSim);
            var balanced = dataDiagnosticJson.BalancedScoreCard;

            using (ExcelPackage package = new ExcelPackage())
            {
                ExcelWorksheet workSheet = package.Workbook.Worksheets.Add(fileName);

                DataSet dataSet = new DataSet();
                switch (fileName)
                {
                    case "mapa-estrategico":
                        dataSet = ExportMap(balanced);

                        // LoadFromDataTable with true writes the column names as a header row, so
                        // each table takes its header row plus one row per data row. The strategy
                        // fills B1:B2, mission and vision fill B3:C4, and the perspectives start
                        // with their header at A5.
                        workSheet.Cells["B1"].LoadFromDataTable(dataSet.Tables["Strategy"], true);
                        workSheet.Cells["B3"].LoadFromDataTable(dataSet.Tables["Header"], true);
                        workSheet.Cells["A5"].LoadFromDataTable(dataSet.Tables["Perspectives"], true);

                        // The single strategy column is widened across B to D for both its header
                        // and its value, and the Objetivos header is spread over the three
                        // objective columns.
                        workSheet.Cells["B1:D1"].Merge = true;
                        workSheet.Cells["B2:D2"].Merge = true;
                        workSheet.Cells["B5:D5"].Merge = true;
                        workSheet.Cells["B2:D2"].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;

                        AddTitleStyle(workSheet.Cells["B1:D1"]);
                        AddTitleStyle(workSheet.Cells["B3:D3"]);
                        AddTitleStyle(workSheet.Cells["A5:D5"]);
                        break;
                    case "bsc-objetivos":
                        dataSet = ExportObjectives(balanced);

                        // The Date table has no rows; its second column name is the formatted
                        // start date, so the date appears as header cell B1 next to its label.
                        workSheet.Cells["A1"].LoadFromDataTable(dataSet.Tables["Date"], true);
                        workSheet.Cells["A3"].LoadFromDataTable(dataSet.Tables["Data"], true);

                        // The twenty data columns span A to T, matching the table built by
                        // ExportObjectives.
                        AddTitleStyle(workSheet.Cells["A3:T3"]);
                        AddTitleStyle(workSheet.Cells["A1:B1"]);

                        // Merges are fixed, not driven by the data: column A in four blocks of six
                        // rows (4-9, 10-15, 16-21, 22-27) and the objective-level columns in
                        // twelve pairs (4-5 up to 26-27). They line up with the rows only when
                        // there are four perspectives, each with three objectives of two
                        // indicators.
                        for (int i = 4; i < 28; i += 6)
                        {
                            MergeCenter(workSheet.Cells[$"A{i}:A{i + 5}"]);
                        }

                        for (int i = 4; i < 28; i += 2)
                        {
                            // B and C hold the objective and its quantification, and Q to T hold
                            // the plan, investment detail, investment and owner. All of these
                            // repeat on each indicator row, so each pair is merged into one cell
                            // per objective.
                            MergeCenter(workSheet.Cells[$"B{i}:B{i + 1}"]);
                            MergeCenter(workSheet.Cells[$"C{i}:C{i + 1}"]);
                            MergeCenter(workSheet.Cells[$"Q{i}:Q{i + 1}"]);
                            MergeCenter(workSheet.Cells[$"R{i}:R{i + 1}"]);
                            MergeCenter(workSheet.Cells[$"S{i}:S{i + 1}"]);
                            MergeCenter(workSheet.Cells[$"T{i}:T{i + 1}"]);
                        }
                        break;
                    case "bsc-seguimiento":
                        dataSet = ExportTrace(balanced, evaluatedPeriod);

                        // Both tables exist only when a follow-up for evaluatedPeriod was found.
                        // DataSet.Tables returns null for a missing name, and the sheet then stays
                        // empty.
                        if (dataSet.Tables["Date"] != null && dataSet.Tables["Data"] != null)
                        {
                            // Date fills rows 1 and 2 (the date header, then the evaluated-period
                            // row), leaving row 3 blank. The data header is row 4, and the merges
                            // start at row 5 with the same block sizes as the objectives sheet,
                            // ending at row 28.
                            workSheet.Cells["A1"].LoadFromDataTable(dataSet.Tables["Date"], true);
                            workSheet.Cells["A4"].LoadFromDataTable(dataSet.Tables["Data"], true);

                            AddTitleStyle(workSheet.Cells["A4:T4"]);
                            AddTitleStyle(workSheet.Cells["A1:B1"]);

                            for (int i = 5; i < 28; i += 6)
                            {
                                MergeCenter(workSheet.Cells[$"A{i}:A{i + 5}"]);
                            }

                            for (int i = 5; i < 28; i += 2)
                            {
                                MergeCenter(workSheet.Cells[$"B{i}:B{i + 1}"]);
                                MergeCenter(workSheet.Cells[$"C{i}:C{i + 1}"]);
                            }
                        }
                        break;
                }

                // Runs after every value and merge is in place, so the column widths reflect the
                // final contents.
                workSheet.Cells.AutoFitColumns();

                return package.GetAsByteArray();
            }


        }

        /// <summary>
        /// Packs the scorecard into three named tables that GenerateExcel places by name: the
        /// strategy, the mission and vision, and one row per perspective with its first three
        /// objectives. Each perspective needs at least three objectives, or the indexing throws.
        /// </summary>
        private DataSet ExportMap(BalancedScoreCardDto balanced)
        {
            var dataSet = new DataSet();
            var strategy = new DataTable("Strategy");
            strategy.Columns.Add("Estrategia", typeof(string));
            strategy.Rows.Add(balanced.Estrategia);

            dataSet.Tables.Add(strategy);

            var header = new DataTable("Header");
            header.Columns.Add("Misión", typeof(string));
            header.Columns.Add("Visión", typeof(string));
            header.Rows.Add(balanced.Mision, balanced.Vision);

            dataSet.Tables.Add(header);


            var perspectives = new DataTable("Perspectives");
            perspectives.Columns.Add("Perspectiva", typeof(string));
            perspectives.Columns.Add("Objetivos", typeof(string));
            perspectives.Columns.Add("Objetivo2", typeof(string));
            perspectives.Columns.Add("Objetivo3", typeof(string));

            foreach (var item in balanced.Perspectivas)
            {
                perspectives.Rows.Add(item.Nombre, item.Objetivos[0].Objetivo, item.Objetivos[1].Objetivo, item.Objetivos[2].Objetivo);
            }

            dataSet.Tables.Add(perspectives);

            return dataSet;
        }

        /// <summary>
        /// Flattens the scorecard to one row per indicator, repeating its perspective and objective
        /// fields on each row. FechaLimite and FechaInicial are parsed with DateTime.Parse in the
        /// current culture and written with the full month name. A null FechaLimite gives an empty
        /// cell, while a null or unparseable FechaInicial throws.
        /// </summary>
        private DataSet ExportObjectives(BalancedScoreCardDto balanced)
        {
            var dataSet = new DataSet();
            var table = new DataTable("Data");
            table.Columns.Add("Perspectiva", typeof(string));
            table.Columns.Add("Objetivos", typeof(string));
            table.Columns.Add("Cuantifiación del Objetivo", typeof(string));
            table.Columns.Add("Indicador", typeof(string));
            table.Columns.Add("Formula", typeof(string));
            table.Columns.Add("Unidad de Medida", typeof(string));
            table.Columns.Add("Periocidad de la Medición", typeof(string));
            table.Columns.Add("Resultado del Último Periodo", typeof(string));
            table.Columns.Add("Promedio de la Industria", typeof(string));
            table.Columns.Add("Concepto", typeof(string));
            table.Columns.Add("Año 1", typeof(string));
            table.Columns.Add("Año 2", typeof(string));
            table.Columns.Add("Año 3", typeof(string));
            table.Columns.Add("Año 4", typeof(string));
            table.Columns.Add("Año 5", typeof(string));
            table.Columns.Add("Fecha Límite", typeof(string));
            table.Columns.Add("Plan Táctico", typeof(string));
            table.Columns.Add("Detalle de Inversiones requeridas", typeof(string));
            table.Columns.Add("Inversión Requerida", typeof(string));
            table.Columns.Add("Responsable", typeof(string));

            foreach (var item in balanced.Perspectivas)
            {
                foreach (var objective in item.Objetivos)
                {
                    foreach (var indicator in objective.Indicadores)
                    {
                        table.Rows.Add(item.Nombre, objective.Objetivo, objective.CuantificacionObjetivo, indicator.Indicador, indicator.Formula, indicator.UnidadMedida, indicator.PeriocidadMedicion, indicator.ResultadoUltimoPeriodo, indicator.PromedioIndustria, indicator.Concepto, indicator.Anio1, indicator.Anio2, indicator.Anio3, indicator.Anio4, indicator.Anio5, indicator.FechaLimite == null ? "" : DateTime.Parse(indicator.FechaLimite).ToString("dd-MMMM-yyyy"), objective.PlanTactico, objective.DetalleInversiones, objective.InversionRequerida, objective.Responsable);
                    }
                }
            }

            dataSet.Tables.Add(table);


            var date = new DataTable("Date");
            date.Columns.Add("Fecha de Laboración", typeof(string));
            date.Columns.Add(DateTime.Parse(balanced.FechaInicial).ToString("dd-MMMM-yyyy"), typeof(string));

            dataSet.Tables.Add(date);

            return dataSet;
        }

        /// <summary>
        /// Flattens the follow-up entry for evaluatedPeriod to one row per indicator, adding the
        /// Data and Date tables only when that entry exists; otherwise the returned set is empty.
        /// The Date table carries the follow-up date as a column name and one row naming the
        /// evaluated year, so period 3 gives "Año 3".
        /// </summary>
        private DataSet ExportTrace(BalancedScoreCardDto balanced, int evaluatedPeriod)
        {
            var dataSet = new DataSet();
            var table = new DataTable("Data");
            table.Columns.Add("Perspectiva", typeof(string));
            table.Columns.Add("Objetivos", typeof(string));
            table.Columns.Add("Cuantifiación del Objetivo", typeof(string));
            table.Columns.Add("Indicador", typeof(string));
            table.Columns.Add("Concepto", typeof(string));
            table.Columns.Add("Meta", typeof(string));
            table.Columns.Add("Resultado", typeof(string));
            table.Columns.Add("Unidad de Medida", typeof(string));
            table.Columns.Add("Resultado del Último Periodo", typeof(string));
            table.Columns.Add("Promedio de la Industria", typeof(string));
            table.Columns.Add("Porcentaje de Avance Esperado", typeof(string));
            table.Columns.Add("Porcentaje de Avance Real", typeof(string));
            table.Columns.Add("Semaforo", typeof(string));

            // Takes the first follow-up of that period; AddTrace keeps one entry per period.
            var trace = balanced.Seguimientos.FirstOrDefault(x => x.PeriodoEvaluado == evaluatedPeriod);
            if (trace != null)
            {

                foreach (var item in trace.Perspectivas)
                {
                    foreach (var objective in item.Objetivos)
                    {
                        foreach (var indicator in objective.Indicadores)
                        {
                            table.Rows.Add(item.Nombre, objective.Objetivo, objective.CuantificacionObjetivo, indicator.Indicador, indicator.Concepto, indicator.Meta, indicator.Resultado, indicator.UnidadMedida, indicator.ResultadoUltimoPeriodo, indicator.PromedioIndustria, indicator.PorcentajeAvanceEsperado, indicator.PorcentajeAvanceReal, indicator.Semaforo);
                        }
                    }
                }

                dataSet.Tables.Add(table);

                var date = new DataTable("Date");
                date.Columns.Add("Fecha del Seguimiento", typeof(string));
                date.Columns.Add(DateTime.Parse(trace.FechaSeguimiento).ToString("dd-MMMM-yyyy"), typeof(string));
                date.Rows.Add("Periodo que se evalua", $"Año {evaluatedPeriod}");

                dataSet.Tables.Add(date);
            }
            return dataSet;
        }

        /// <summary>
        /// Applies the header look used by the exports: bold, centred text, a light-grey fill and
        /// double purple rules above and below.
        /// </summary>
        private void AddTitleStyle(ExcelRange range)
        {
            range.Style.Font.Bold = true;
            range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            range.Style.Fill.PatternType = ExcelFillStyle.Solid;
            range.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
            range.Style.Border.Top.Style = ExcelBorderStyle.Double;
            range.Style.Border.Bottom.Style = ExcelBorderStyle.Double;
            range.Style.Border.Top.Color.SetColor(Color.Purple);
            range.Style.Border.Bottom.Color.SetColor(Color.Purple);
        }

        /// <summary>
        /// Merges a block into one cell and centres it vertically; the exports use it for the
        /// repeated perspective and objective values.
        /// </summary>
        private void MergeCenter(ExcelRange range)
        {
            range.Merge = true;
            range.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
        }

        /// <summary>
        /// Draws a thick border on all four sides of each cell in the range.
        /// </summary>
        private void AddBorder(ExcelRange range)
        {
            range.Style.Border.Top.Style = ExcelBorderStyle.Thick;
            range.Style.Border.Right.Style = ExcelBorderStyle.Thick;
            range.Style.Border.Bottom.Style = ExcelBorderStyle.Thick;
            range.Style.Border.Left.Style = ExcelBorderStyle.Thick;
        }
    }
}
