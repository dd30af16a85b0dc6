/*
 * Stores and scores a simulator's management-skills tests. Test definitions are read from a JSON
 * blob held per simulator, and each user's progress is a separate JSON string (DatosVarsJson) read
 * through GenericDal.ExistUser. The save methods first look up the user's current record, then
 * either update it or insert a new one. GetTest supplies the definition that ProcesoEvaluacion
 * scores, using the stored answer scheme selected by the test's TipoProceso.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using Cytevia.Dto.HabilidadesGerenciales;

namespace Cytevia.Bl
{
    public class HabilidadesGerencialesBl: IHabilidadesGerencialesBl
    {
        /// <summary>
        /// Data-access helpers created once per instance and shared by every method; each lookup
        /// goes through _genericDal.ExistUser with the simulator, user and group ids.
        /// </summary>
        readonly GenericDal _genericDal = new GenericDal();
        readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();

        /// <summary>
        /// Parses the simulator's JSON and returns the test whose Id equals idTest, or null when
        /// none matches. For test 6 it also attaches the user's stored professional-motivation
        /// values.
        /// </summary>
        public TestDto GetTest(int idSimulator, int idTest, UserDto user)
        {
            var result = Util.GetJsonHabilidadesGerenciales(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData).ListTest.FirstOrDefault(x => x.Id == idTest);
            if (result?.ListOpcion != null)
            {
                // Reorders options by Id descending; for example, options with ids 1, 2, 3 come
                // back as 3, 2, 1.
                result.ListOpcion = result.ListOpcion.OrderByDescending(x => x.Id).ToList();
            }
            // Test 6 maps its first three questions to stored motivation entries 3, 0 and 1, in
            // that order. This needs at least three questions and at least four stored entries, or
            // the indexing throws.
            if (idTest == 6)
            {
                var data = _genericDal.ExistUser(idSimulator, user.Id, user.Grupo, false);
                if (result != null)
                {
                    var motivacionPro = Util.GetJsonHabilidadesGerenciales(data.DatosVarsJson).ListMotivacionProfesional;
                    result.ListMotivacionProfesional = new Dictionary<object, object>
                    {
                        {result.ListPregunta[0].Id, motivacionPro[3]},
                        {result.ListPregunta[1].Id, motivacionPro[0]},
                        {result.ListPregunta[2].Id, motivacionPro[1]}
                    };
                }
            }
        
            return result;
        }

        /// <summary>
        /// Reports whether the user has stored JSON, and returns the stored Sexo flag through
        /// genero when it does.
        /// </summary>
        public bool ValidUser(int idSimulador, string idUser, string idSeccion, out bool genero)
        {
            var data =  _genericDal.ExistUser(idSimulador, idUser, idSeccion, false);
            // An out parameter must be assigned on every path, so genero defaults to false when
            // the user has no stored data.
            genero = false;
            if (data.DatosVarsJson != null)
            {
                genero = Util.GetJsonHabilidadesGerenciales(data.DatosVarsJson).Sexo;
            }
            // Only null is checked here, so a stored empty string still counts as a valid user.
            return data.DatosVarsJson != null;
        }

        /// <summary>
        /// Returns the user's finished tests whose IdTest lies in the inclusive range
        /// indexInit..indexLast, sorted by IdTest. For example, with range 1..5 and stored ids 7,
        /// 3, 1, the result is 1, 3.
        /// </summary>
        public List<TestFinalizadoDto> SelectPathTestFinalizado(string idUsuario, string idGrupo, int idSimulador, int indexInit, int indexLast)
        {
            var userData =  _genericDal.ExistUser(idSimulador, idUsuario, idGrupo, false);
            var listTestFinalizado = new List<TestFinalizadoDto>();
            if (!string.IsNullOrEmpty(userData.DatosVarsJson))
            {
                // A stored document with no ListTestFinalizado is treated as an empty list, so it
                // yields no results instead of throwing.
                listTestFinalizado = (Util.GetJsonHabilidadesGerenciales(userData.DatosVarsJson).ListTestFinalizado ?? new List<TestFinalizadoDto>()).Where(x => x.IdTest >= indexInit && x.IdTest <= indexLast).ToList();
            }
            return listTestFinalizado.OrderBy(x => x.IdTest).ToList();
        }

        /// <summary>
        /// Builds one report row per user in the group, each holding that user's finished tests
        /// padded so that test ids 1 to 16 are all present.
        /// </summary>
        public List<ReportDto> SelectReportTutor(string idGrupo, int idSimulador)
        {
            var report = new List<ReportDto>();
            var listUser = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            foreach (var user in listUser)
            {
                var userData = _genericDal.ExistUser(idSimulador, user.Id, idGrupo, false);
                var listTestFinalizado = new List<TestFinalizadoDto>();
                if (!string.IsNullOrEmpty(userData.DatosVarsJson))
                {
                    listTestFinalizado = Util.GetJsonHabilidadesGerenciales(userData.DatosVarsJson).ListTestFinalizado ?? new List<TestFinalizadoDto>();
                }
                // Appends a placeholder with null image and time for each id from 1 to 16 that has
                // no entry. The list is not re-sorted, so stored entries 2 and 5 give the order 2,
                // 5, 1, 3, 4, 6 … 16. Stored entries outside 1–16 are kept as they are.
                for (var i = 0; i < 16; i++)
                {
                    if (listTestFinalizado.Count(x => x.IdTest == i+1) == 0)
                    {
                        listTestFinalizado.Add(new TestFinalizadoDto()
                        {
                            IdTest = i + 1,
                            ImageRetro = null,
                            TiempoTest = null
                        });
                    }
                }
                
                report.Add(new ReportDto
                {
                    Usuario = user,
                    ListTest = listTestFinalizado
                });
            }
            return report;
        }

        /// <summary>
        /// Creates or updates the user's simulation record and returns true. The existing record
        /// supplies IdSimulacion.
        /// </summary>
        public bool SaveSimulacion(JHabilidadesGerenciales model)
        {
            var data = _genericDal.ExistUser(model.IdSimulador, model.IdUser, model.IdSeccion, false);
            var user = new DatosUserDto
            {
                IdSimulacion = data.IdSimulacion,
                SubGrupo = model.IdSubGrupo,
                SimuladorId = model.IdSimulador,
                Grupo = model.IdSeccion,
                SimulacionPrueba = model.SimulacionPrueba,
                PasoId = model.IdPaso,
                Grupal = false,
                IdentAlumno = model.IdUser
            };
            // For an existing record, the stored JSON is kept and only ListMotivacionProfesional
            // is replaced, and only when the model carries one. All other model fields are ignored
            // on this path.
            if (!string.IsNullOrEmpty(data.DatosVarsJson))
            {
                var json = Util.GetJsonHabilidadesGerenciales(data.DatosVarsJson);
                if (model.ListMotivacionProfesional != null)
                {
                    json.ListMotivacionProfesional = model.ListMotivacionProfesional;
                }
                user.DatosVarsJson = Util.SetJsonHabilidadesGerenciales(json);
                _genericDal.UpdateUser(user);
            }
            else
            {
                // For a first save, the whole model is serialized as the user's JSON and inserted.
                user.DatosVarsJson = Util.SetJsonHabilidadesGerenciales(model);
                _genericDal.InsertSimulacion(user);
            }
            return true;
        }

        /// <summary>
        /// Records one finished test in the user's stored JSON and writes the record back with
        /// UpdateUser. This parses the existing DatosVarsJson without checking it, so it expects
        /// SaveSimulacion to have created the record first.
        /// </summary>
        public bool SaveTestFinalizado(JHabilidadesGerenciales model)
        {
            var res  = _genericDal.ExistUser(model.IdSimulador, model.IdUser, model.IdSeccion, false);
            var data = Util.GetJsonHabilidadesGerenciales(res.DatosVarsJson);
           
           if (data.ListTestFinalizado != null && data.ListTestFinalizado.Count > 0)
           {
               // Removing any earlier entry with the same IdTest before adding keeps at most one
               // entry per test. The newest entry ends up last; for example, stored 1, 2, 3
               // resaved with 2 becomes 1, 3, 2.
               if (data.ListTestFinalizado.Count(x => x.IdTest == model.TestFinalizado.IdTest) > 0)
               {
                   data.ListTestFinalizado.RemoveAll(x => x.IdTest == model.TestFinalizado.IdTest);
               }
               data.ListTestFinalizado.Add(model.TestFinalizado);
           }
           else
           {
               data.ListTestFinalizado = new List<TestFinalizadoDto>{ model.TestFinalizado };
           }

           var user = new DatosUserDto()
           {
               DatosVarsJson = Util.SetJsonHabilidadesGerenciales(data),
               Grupo = model.IdSeccion,
               SubGrupo =  model.IdSubGrupo,
               IdentAlumno = model.IdUser,
               PasoId = model.IdPaso,
               SimuladorId = model.IdSimulador,
               SimulacionPrueba = model.SimulacionPrueba,
               Grupal = false
           };
            _genericDal.UpdateUser(user);
            return true;
        }

        /// <summary>
        /// Scores submitted answers against the test loaded by GetTest, branching on TipoProceso 1
        /// to 7, and returns an anonymous object shaped per type. The submitted answers replace any
        /// answers in the definition before scoring.
        /// </summary>
        public object ProcesoEvaluacion(CalificacionEvalDto input)
        {
            var test = GetTest(input.IdSimulator, input.IdTest, input.User);
            test.ListRespuesta = input.ListRespuesta;
            var tipoProceso = test.TipoProceso;

            switch (tipoProceso)
            {
                // Type 1: each formula is a comma list of question ids, and its score is the sum
                // of Valor over the answers to those questions; unanswered questions add 0.
                // Feedback and images come from the first formula with the top score. Example:
                // formulas "1,2" and "3" with answers 1→2, 2→1, 3→4 score 3 and 4, so index 1 is
                // chosen.
                case 1:
                    var listcompetencia = new List<string>();
                    var listpuntuacion = new List<int>();
                    foreach (var item in test.ListFormula)
                    {
                        var value = 0;
                        var stringformulas = item.Formula.Split(',');
                        foreach (var formula in stringformulas)
                        {
                            // With no answers every score stays 0, the maximum is 0 at index 0,
                            // and the first feedback entry is returned.
                            if (test.ListRespuesta != null && test.ListRespuesta.Count > 0)
                            {
                                var resultado = test.ListRespuesta.FirstOrDefault(x => x.IdPregunta == int.Parse(formula));
                                value = value + (resultado == null ? 0:resultado.Valor);
                            }
                        }
                        listcompetencia.Add(item.Competencia);
                        listpuntuacion.Add(value);
                    }
                    return new {
                        Competencias = listcompetencia,
                        Resultados = listpuntuacion,
                        Retroalimentacion = test.ListRetroAlimentacion[listpuntuacion.IndexOf(listpuntuacion.Max())].Enunciado,
                        Path = test.ListFormula[listpuntuacion.IndexOf(listpuntuacion.Max())].ImagenHombre,
                        Path2 = test.ListFormula[listpuntuacion.IndexOf(listpuntuacion.Max())].ImagenMujer
                    };
                // Type 2 counts yes (Valor 1) and no (Valor 0) answers. The first formula whose
                // inclusive "min,max" range holds the yes count wins, and its RangoRetro "a,b"
                // selects feedback with Id a..b. Example: 4 yes, formula "3,5", RangoRetro "2,3" →
                // feedback ids 2 and 3.
                case 2:
                    var contadorSi = test.ListRespuesta.Where(x => x.Valor == 1).ToList().Count;
                    var contadorNo = test.ListRespuesta.Where(x => x.Valor == 0).ToList().Count;
                    foreach (var item in test.ListFormula)
                    {
                        var rango = item.Formula.Split(',');
                        var min = int.Parse(rango[0]);
                        var max = int.Parse(rango[1]);
                        if (contadorSi >= min && contadorSi <= max)
                        {
                            var intervaloRetro = item.RangoRetro.Split(',');
                            return new
                            {
                                Respuestas = test.ListOpcion.Select(a => a.Label).ToList(),
                                Cantidad = new List<int>{contadorSi, contadorNo},
                                Retroalimentacion = test.ListRetroAlimentacion.Where(a => a.Id >= int.Parse(intervaloRetro[0]) && a.Id <= int.Parse(intervaloRetro[1])).Select(a => a.Enunciado).ToList()
                            };
                        }
                    }
                    // When no range matches, control leaves the switch and the method returns
                    // null.
                    break;
                // Type 3 sums all Valor values and uses the same first-matching-range lookup as
                // type 2, also returning the colour and images of the matching formula.
                case 3:
                    var total = test.ListRespuesta.Sum(x => x.Valor);
                    foreach (var item in test.ListFormula)
                    {
                        var rango = item.Formula.Split(',');
                        var min = int.Parse(rango[0]);
                        var max = int.Parse(rango[1]);
                        if (total >= min && total <= max)
                        {
                            var intervaloRetro = item.RangoRetro.Split(',');
                            return new
                            {
                                Total = total,
                                Retroalimentacion = test.ListRetroAlimentacion.Where(a => a.Id >= int.Parse(intervaloRetro[0]) && a.Id <= int.Parse(intervaloRetro[1])).Select(a => a.Enunciado).ToList(),
                                ColorCirculos = item.Color,
                                Path = item.ImagenHombre,
                                Path2 = item.ImagenMujer
                                
                            };
                        }
                    }
                    break;
                // Type 4 counts Valor 1 answers separately for even and odd question ids; summing
                // Valor over answers filtered to Valor 1 equals that count.
                case 4:
                    var totalPar = test.ListRespuesta.Where(a => a.Valor == 1 && a.IdPregunta % 2 == 0).Sum(x => x.Valor);
                    var totalImpar = test.ListRespuesta.Where(a => a.Valor == 1 && a.IdPregunta % 2 != 0).Sum(x => x.Valor);
                    var listRetro = new List<string>();
                    // Unlike the range types, every matching formula adds feedback here. Formulas
                    // marked Impar "1" test the odd total, and all others test the even total.
                    // RangoRetro is a single feedback Id, and a missing Id adds a null entry.
                    foreach (var item in test.ListFormula)
                    {
                        var rango = item.Formula.Split(',');
                        if (item.Impar != null && item.Impar == "1")
                        {
                            if (totalImpar >= int.Parse(rango[0]) && totalImpar <= int.Parse(rango[1]))
                            {
                                listRetro.Add(test.ListRetroAlimentacion.FirstOrDefault(x => x.Id == int.Parse(item.RangoRetro))?.Enunciado);
                            }
                        }
                        else
                        {
                            if (totalPar >= int.Parse(rango[0]) && totalPar <= int.Parse(rango[1]))
                            {
                                listRetro.Add(test.ListRetroAlimentacion.FirstOrDefault(x => x.Id == int.Parse(item.RangoRetro))?.Enunciado);
                            }
                        }
                    }
                    return new
                    {
                        TotalPar = totalPar,
                        TotalImpar = totalImpar,
                        Retroalimentacion = listRetro
                    };
                // Type 5 counts answers whose Valor equals the question's RespuestaCorrecta parsed
                // as an int. Answers to unknown question ids are skipped, and the total then goes
                // through the same range lookup as type 3.
                case 5:
                    var totalcorrecto = 0;
                    foreach (var item in test.ListRespuesta)
                    {
                        var pregunta = test.ListPregunta.FirstOrDefault(x => x.Id == item.IdPregunta);
                        if (pregunta == null || int.Parse(pregunta.RespuestaCorrecta) != item.Valor)
                        {
                            continue;
                        }

                        totalcorrecto++;
                    }
                    foreach (var item in test.ListFormula)
                    {
                        var rango = item.Formula.Split(',');
                        var min = int.Parse(rango[0]);
                        var max = int.Parse(rango[1]);
                        if (totalcorrecto >= min && totalcorrecto <= max)
                        {
                            var intervaloRetro = item.RangoRetro.Split(',');
                            return new
                            {
                                Total = totalcorrecto,
                                Retroalimentacion = test.ListRetroAlimentacion.Where(a => a.Id >= int.Parse(intervaloRetro[0]) && a.Id <= int.Parse(intervaloRetro[1])).Select(a => a.Enunciado).ToList(),
                                ColorCirculos = item.Color,
                                Path = item.ImagenHombre,
                                Path2 = item.ImagenMujer
                            };
                        }
                    }
                    break;
                // Type 6 counts answers of value 1, 2 and 3 (A, B, C) and picks a feedback Id.
                case 6:
                    var idFeedBack = 0;
                    var totalOpcionA = test.ListRespuesta.Count(x => x.Valor == 1);
                    var totalOpcionB = test.ListRespuesta.Count(x => x.Valor == 2);
                    var totalOpcionC = test.ListRespuesta.Count(x => x.Valor == 3);

                    // The checks run in order: A strictly largest → 1, else B strictly smallest →
                    // 2, else C strictly smallest → 3, else ties A=B → 1, B=C → 3, A=C → 3.
                    // Example: A=2, B=1, C=3 gives 2. Counts A=1, B=2, C=3 pass none of the
                    // checks, so the Id stays 0.
                    if (totalOpcionA > totalOpcionB && totalOpcionA > totalOpcionC)
                    {
                        idFeedBack = 1;
                    }
                    else if(totalOpcionB < totalOpcionA && totalOpcionB < totalOpcionC)
                    {
                        idFeedBack = 2;
                    }
                    else if (totalOpcionC < totalOpcionB && totalOpcionC < totalOpcionA)
                    {
                        idFeedBack = 3;
                    }
                    else  if (totalOpcionA == totalOpcionB)
                    {
                        idFeedBack = 1;
                    }
                    else if (totalOpcionB == totalOpcionC)
                    {
                        idFeedBack = 3;
                    }
                    else if (totalOpcionA == totalOpcionC)
                    {
                        idFeedBack = 3;
                    }
                    // Retroalimentacion is null when no feedback entry has the chosen Id.
                    return new
                    {
                        Users = idFeedBack,
                        Retroalimentacion = test.ListRetroAlimentacion.Where(a => a.Id == idFeedBack).Select(a => a.Enunciado).FirstOrDefault()
                    };
                // Type 7 splits each formula into ';' blocks of question ids. Answers with Valor 1
                // count in the first block and answers with Valor 2 count in the later blocks.
                // Example: "1,2;3" with answers 1→1, 2→2, 3→2 scores 2.
                case 7:
                    var totalesCompetencias = new List<int>();
                    var listRetroEnunciado = new List<string>();
                    foreach (var item in test.ListFormula)
                    {

                        var value = 0;
                        var isPregunta = 0;
                        // isPregunta counts blocks, so only index 0 uses the Valor 1 rule.
                        var bloqueFormulas = item.Formula.Split(';');
                        foreach(var bloques in bloqueFormulas)
                        {
                            foreach (var respuesta in test.ListRespuesta)
                            {
                                var formulaDivididaPragunta = bloques.Split(',');
                                foreach (var formula in formulaDivididaPragunta){
                                    if(isPregunta == 0){
                                        if (respuesta.IdPregunta == int.Parse(formula) && respuesta.Valor == 1)
                                        {
                                            value = value + 1;
                                        }
                                    }else{
                                        if (respuesta.IdPregunta == int.Parse(formula) && respuesta.Valor == 2)
                                        {
                                            value = value + 1;
                                        }
                                    }
                                }
                            }
                            isPregunta++;
                        }
                        totalesCompetencias.Add(value);
                    }
                    // Feedback entry i pairs with formula i, so there must be at least as many
                    // formulas as feedback entries. Every entry tied for the top score is
                    // returned.
                    for (var i = 0; i < test.ListRetroAlimentacion.Count; i++)
                    {
                        if (totalesCompetencias[i] == totalesCompetencias.Max())
                        {
                            listRetroEnunciado.Add(test.ListRetroAlimentacion[i].Enunciado);
                        }
                    }
                    return new
                    {
                        Users = totalesCompetencias,
                        Retroalimentacion = listRetroEnunciado
                    };
            }
            // Reached for a TipoProceso outside 1–7, and when types 2, 3 or 5 find no matching
            // range.
            return null;
        }
    }
}
