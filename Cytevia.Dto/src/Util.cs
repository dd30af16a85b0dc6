/*
 * Static helpers for the DTO layer. Most methods are extension pairs: a Get… method parses a JSON
 * string into one DTO type, and a Set… method writes it back, each making one call to Newtonsoft's
 * JsonConvert with default settings. A second group uses switch statements to map short numeric or
 * text codes to Spanish labels or to group numbers, and returns an empty string or 0 when a code
 * is not listed. GetEnumDescription reads an enum member's Description attribute, and
 * RemoveDiacritics strips accent marks. No method keeps state, so calls can come in any order, but
 * a saved string is only read back correctly by the Get… for the same DTO type.
 */
using Newtonsoft.Json;
using Cytevia.Dto.ComunicacionEstrategica;
using Cytevia.Dto.HabilidadesGerenciales;
using Cytevia.Dto.JuegoGerencialFinanciero;
using Cytevia.Dto.ProductoTuristico;
using Cytevia.Dto.TransaccionesBancarias;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Text;

namespace Cytevia.Dto
{
    public static class Util
    {
        /// <summary>
        /// Finds the enum field whose name equals value.ToString() and returns the text of its
        /// first DescriptionAttribute, without searching inherited attributes. If the member has no
        /// such attribute, the member name itself is returned, so a member Alto with no attribute
        /// yields "Alto".
        /// </summary>
        public static string GetEnumDescription(System.Enum value)
        {
            DescriptionAttribute[] da = (DescriptionAttribute[])(value.GetType().GetField(value.ToString())).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return da.Length > 0 ? da[0].Description : value.ToString();
        }

        /// <summary>
        /// Generic counterpart of the typed Get… helpers. With JsonConvert defaults, a null string
        /// throws ArgumentNullException, malformed JSON throws JsonReaderException, and the JSON
        /// literal null yields null for a reference type T.
        /// </summary>
        public static T GetObjectFromJson<T>(this string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }


        /// <summary>
        /// Default JsonConvert settings apply: no indentation, property names as declared, null
        /// properties written out. A null value produces the text "null".
        /// </summary>
        public static string GetJsonFromObject<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Reads a JSON array of VarsDataJsonDto records. SetDataToJson below writes the same array
        /// shape, so the two round-trip a variable list.
        /// </summary>
        public static IList<VarsDataJsonDto> GetDataJson(this string value)
        {
            return JsonConvert.DeserializeObject<IList<VarsDataJsonDto>>(value);
        }

        public static string SetDataToJson(this IList<VarsDataJsonDto> value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Matching is exact, case-sensitive text. "1" gives "Político" and "19" gives the last
        /// label, while "01", " 1", "20" or null fall through to an empty string.
        /// </summary>
        public static string SelectFactor(string idFactor)
        {
            var factor = string.Empty;

            switch (idFactor)
            {
                case "1": factor = "Político"; break;
                case "2": factor = "Económico"; break;
                case "3": factor = "Social"; break;
                case "4": factor = "Tecnológico"; break;
                case "5": factor = "Ecológico"; break;
                case "6": factor = "Legal"; break;
                case "7": factor = "Interno"; break;
                case "8": factor = "Sectorial"; break;
                case "9": factor = "Poder de Negociación de Clientes"; break;
                case "10": factor = "Poder de Negociación de proveedores"; break;
                case "11": factor = "Amenaza de Nuevos Competidores Entrantes"; break;
                case "12": factor = "Rivalidad Entre Competidores"; break;
                case "13": factor = "Finanzas"; break;
                case "14": factor = "Producción"; break;
                case "15": factor = "Mercadeo"; break;
                case "16": factor = "Talento Humano"; break;
                case "17": factor = "Administración"; break;
                case "18": factor = "Tecnología"; break;
                case "19": factor = "Amenaza de nuevos productos sustitutos"; break;
            }

            return factor;
        }

        /// <summary>
        /// Codes follow the letters of DOFA in order: "1" Debilidad, "2" Oportunidad, "3"
        /// Fortaleza, "4" Amenaza. Any other code, including null, returns an empty string.
        /// </summary>
        public static string SelectDofa(string idDofa)
        {
            var dofa = string.Empty;

            switch (idDofa)
            {
                case "1": dofa = "Debilidad"; break;
                case "2": dofa = "Oportunidad"; break;
                case "3": dofa = "Fortaleza"; break;
                case "4": dofa = "Amenaza"; break;
            }

            return dofa;
        }

        /// <summary>
        /// Unlike the other code tables, this one starts at "0" (Nulo), so valid inputs are "0" to
        /// "3". Anything else returns an empty string, the same result a caller gets for a missing
        /// value.
        /// </summary>
        public static string SelectMagnitud(string idMagnitud)
        {
            var magnitud = string.Empty;

            switch (idMagnitud)
            {
                case "0": magnitud = "Nulo"; break;
                case "1": magnitud = "Bajo"; break;
                case "2": magnitud = "Medio"; break;
                case "3": magnitud = "Alto"; break;
            }

            return magnitud;
        }

        /// <summary>
        /// Groups steps into four types: 1–2 give 1, 3–4 give 2, 5 and 9 give 3, and 6–8 give 4.
        /// Step 9 joins step 5 rather than 6–8, and any other step, such as 0 or 10, returns 0.
        /// </summary>
        public static int SelectType(int step)
        {
            var type = 0;

            switch (step)
            {
                case 1:
                case 2:
                    type = 1; break;
                case 3:
                case 4:
                    type = 2; break;
                case 5:
                case 9:
                    type = 3; break;
                case 6:
                case 7:
                case 8:
                    type = 4; break;
            }

            return type;
        }

        /// <summary>
        /// From here on the Get…/Set… pairs differ only in DTO type. Newtonsoft ignores JSON
        /// members the target type lacks and leaves absent members at their defaults, so reading
        /// text with the wrong Get… usually returns a half-empty object instead of failing.
        /// </summary>
        public static EntidadDiagnosticoDto GetDataJsonDiagnostico(this string value)
        {
            return JsonConvert.DeserializeObject<EntidadDiagnosticoDto>(value);
        }

        public static string SetDataToJsonDiagnostico(this EntidadDiagnosticoDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Reads one FactorDiagnosticoUserDto object. Text holding a JSON array must go through
        /// GetDataJsonFactorDiagnosticoUserList, because Newtonsoft throws when asked to turn an
        /// array into a single object.
        /// </summary>
        public static FactorDiagnosticoUserDto GetDataJsonFactorDiagnosticoUser(this string value)
        {
            return JsonConvert.DeserializeObject<FactorDiagnosticoUserDto>(value);
        }

        public static List<FactorDiagnosticoUserDto> GetDataJsonFactorDiagnosticoUserList(this string value)
        {
            return JsonConvert.DeserializeObject<List<FactorDiagnosticoUserDto>>(value);
        }

        public static FactorDiagnosticoDto GetDataJsonFactorDiagnostico(this string value)
        {
            return JsonConvert.DeserializeObject<FactorDiagnosticoDto>(value);
        }

        /// <summary>
        /// List form of GetDataJsonFactorDiagnostico, for text that holds a JSON array of factors
        /// rather than one factor.
        /// </summary>
        public static List<FactorDiagnosticoDto> GetDataJsonFactores(this string value)
        {
            return JsonConvert.DeserializeObject<List<FactorDiagnosticoDto>>(value);
        }

        /// <summary>
        /// Each matrix reader parses a single matrix object. Pick the DTO that matches the matrix
        /// the text was saved from, since a mismatched type is filled only where member names
        /// coincide.
        /// </summary>
        public static MatrizDto GetDataJsonMatrix(this string value)
        {
            return JsonConvert.DeserializeObject<MatrizDto>(value);
        }

        public static MatrizMPCDto GetDataJsonMPC(this string value)
        {
            return JsonConvert.DeserializeObject<MatrizMPCDto>(value);
        }

        public static MatrizDOFADto GetDataJsonDOFA(this string value)
        {
            return JsonConvert.DeserializeObject<MatrizDOFADto>(value);
        }

        public static MatrizSpaceDto GetDataJsonSpaceMatrix(this string value)
        {
            return JsonConvert.DeserializeObject<MatrizSpaceDto>(value);
        }

        public static MatrizCpeDto GetDataJsonCPE(this string value)
        {
            return JsonConvert.DeserializeObject<MatrizCpeDto>(value);
        }

        /// <summary>
        /// Maps 1→1, 2→2, 3/5/6→3, 4/7/8→4, and anything else to 0. This table differs from
        /// SelectType: step 4 gives 4 here but 2 there, so the two are not interchangeable.
        /// </summary>
        public static int SelectTypeOfMove(int step)
        {
            var relation = 0;

            switch (step)
            {
                case 1:
                    relation = 1; break;
                case 2:
                    relation = 2; break;
                case 3:
                case 5:
                case 6:
                    relation = 3; break;
                case 4:
                case 7:
                case 8:
                    relation = 4; break;
            }

            return relation;
        }

        /// <summary>
        /// Several step ids share a name: 6 and 20 give "MEFE", 8 and 18 give "MEFI", and 19 and 21
        /// give "SPACE". Step 3, and any id outside 1–22, returns an empty string, which a caller
        /// using the name as a sheet title must handle.
        /// </summary>
        public static string SelectSheetName(int stepId)
        {
            var name = "";

            switch (stepId)
            {
                case 1: name = "Pestel"; break;
                case 2: name = "Porter"; break;
                case 4: name = "Interno"; break;
                case 5: name = "A Externo"; break;
                case 6: case 20: name = "MEFE"; break;
                case 7: name = "A Interno"; break;
                case 8: case 18: name = "MEFI"; break;
                case 9: name = "MPC"; break;
                case 10: case 11: name = "Estrategias FO"; break;
                case 12: case 13: name = "Estrategias FA"; break;
                case 14: case 15: name = "Estrategias DO"; break;
                case 16: case 17: name = "Estrategias DA"; break;
                case 19: case 21: name = "SPACE"; break;
                case 22: name = "Grafico SPACE"; break;
            }

            return name;
        }

        /// <summary>
        /// Quadrants run 1 FO, 2 DO, 3 DA, 4 FA. SelectQuadrant uses the same numbering, so
        /// quadrant 1 pairs "Agresivo" with FO strategies and quadrant 4 pairs "Competitivo" with
        /// FA.
        /// </summary>
        public static string SelectStrategies(int quadrantName)
        {
            var name = "";

            switch (quadrantName)
            {
                case 1: name = "Estrategias FO"; break;
                case 2: name = "Estrategias DO"; break;
                case 3: name = "Estrategias DA"; break;
                case 4: name = "Estrategias FA"; break;
            }

            return name;
        }

        /// <summary>
        /// Same 1–4 numbering as SelectStrategies. Values such as 0 or 5 return an empty string.
        /// </summary>
        public static string SelectQuadrant(int quadrantName)
        {
            var name = "";

            switch (quadrantName)
            {
                case 1: name = "Agresivo"; break;
                case 2: name = "Conservador"; break;
                case 3: name = "Defensivo"; break;
                case 4: name = "Competitivo"; break;
            }

            return name;
        }

        /// <summary>
        /// Codes are matched case-sensitively, so "PI" expands to "POSICIÓN DE LA INDUSTRIA (PI)"
        /// while "pi" or null gives an empty string.
        /// </summary>
        public static string SelectPosicion(string pos)
        {
            var name = "";

            switch (pos)
            {
                case "PI": name = "POSICIÓN DE LA INDUSTRIA (PI)"; break;
                case "PA": name = "POSICIÓN DEL AMBIENTE (PA)"; break;
                case "PC": name = "POSICIÓN COMPETITIVA (PC)"; break;
                case "PF": name = "POSICIÓN FINANCIERA (PF)"; break;
            }

            return name;
        }

        /// <summary>
        /// Decomposes the text (Unicode form D) into base letters plus combining marks, drops every
        /// non-spacing mark, then recomposes with form C. For example, "Político" becomes
        /// "Politico" and "ñ" becomes "n". Letters with no decomposition, such as "ø", pass through
        /// unchanged, and a null text throws NullReferenceException.
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            var normalized = text.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder();
            foreach (var c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        
        /// <summary>
        /// GetDataJsonFinanciero and GetDataJsonJuegoGerencial both parse
        /// EstructuraJuegoGerencialDto and give the same result. Likewise SetDataToJsonFinanciero
        /// and SetDataToJsonJuegoGerencial produce the same text.
        /// </summary>
        public static EstructuraJuegoGerencialDto GetDataJsonFinanciero(this string value)
        {
            return JsonConvert.DeserializeObject<EstructuraJuegoGerencialDto>(value);
        }

        
        public static string SetDataToJsonFinanciero(this EstructuraJuegoGerencialDto value)
        {
            return JsonConvert.SerializeObject(value);
        }
        

        /// <summary>
        /// JugadaGerencialDto is read by both GetDataJsonJuegoFinanciero and GetDataJsonGerencial,
        /// and written by both SetDataJsonJuegoFinanciero and SetDataToJsonGerencial. Any writer's
        /// output can be read by either reader.
        /// </summary>
        public static JugadaGerencialDto GetDataJsonJuegoFinanciero(this string value)
        {
            return JsonConvert.DeserializeObject<JugadaGerencialDto>(value);
        }

        public static string SetDataJsonJuegoFinanciero(this JugadaGerencialDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static EntidadProcesoEstrategicoDto GetDataJsonProceso(this string value)
        {
            return JsonConvert.DeserializeObject<EntidadProcesoEstrategicoDto>(value);
        }
        
        /// <summary>
        /// Parses ParametrizacionProcesoDto, a different shape from the process entity read above.
        /// Passing it the entity's text leaves unmatched members at their defaults rather than
        /// throwing.
        /// </summary>
        public static ParametrizacionProcesoDto GetDataJsonParamterizacion(this string value)
        {
            return JsonConvert.DeserializeObject<ParametrizacionProcesoDto>(value);
        }

        public static string SetDataToJsonProceso(this EntidadProcesoEstrategicoDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static DataJuegoDto GetDataJsonJuego(this string value)
        {
            return JsonConvert.DeserializeObject<DataJuegoDto>(value);
        }

        public static string SetDataJsonJuego(this DataJuegoDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// A single AnalisisDto and the AnalisisListDto wrapper are separate types. Choose the
        /// reader that matches how the text was written.
        /// </summary>
        public static AnalisisDto GetDataJsonJuegoAnalisis(this string value)
        {
            return JsonConvert.DeserializeObject<AnalisisDto>(value);
        }

        public static AnalisisListDto GetDataJsonJuegoAnalisisList(this string value)
        {
            return JsonConvert.DeserializeObject<AnalisisListDto>(value);
        }

        /// <summary>
        /// Expects a plain JSON array of strings, such as ["a","b"]. An array of objects throws
        /// because an object cannot be read as a string.
        /// </summary>
        public static List<string> GetDataJsonListaEstrategias(this string value)
        {
            return JsonConvert.DeserializeObject<List<string>>(value);
        }

        public static List<EstrategiasDofaProcesoDto> GetDataJsonEstrategiasDofa(this string value)
        {
            return JsonConvert.DeserializeObject<List<EstrategiasDofaProcesoDto>>(value);
        }

        

        public static GraficoSpaceProcesoDto GetDataJsonSpaceGraphic(this string value)
        {
            return JsonConvert.DeserializeObject<GraficoSpaceProcesoDto>(value);
        }

        public static EstructuraJuegoGerencialDto GetDataJsonJuegoGerencial(this string value)
        {
            return JsonConvert.DeserializeObject<EstructuraJuegoGerencialDto>(value);
        }

        public static JugadaGerencialDto GetDataJsonGerencial(this string value)
        {
            return JsonConvert.DeserializeObject<JugadaGerencialDto>(value);
        }

        /// <summary>
        /// Round-trips SimulacionJuegoGerencialDto. Its text is not interchangeable with the
        /// EstructuraJuegoGerencialDto or JugadaGerencialDto helpers.
        /// </summary>
        public static SimulacionJuegoGerencialDto GetSimulacionJuegoGerencial(this string value)
        {
            return JsonConvert.DeserializeObject<SimulacionJuegoGerencialDto>(value);
        }

        public static string SetSimulacionJuegoGerencial(this SimulacionJuegoGerencialDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static string SetDataToJsonJuegoGerencial(this EstructuraJuegoGerencialDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// This pair handles ParametrizacionJuegoGerencialDto. Text written by
        /// SetDataToJsonJuegoGerencial is a different DTO and is only partly filled if read here.
        /// </summary>
        public static string SetDataToJsonEstructureJuegoGerencial(this ParametrizacionJuegoGerencialDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static ParametrizacionJuegoGerencialDto GetDataToJsonEstructureJuegoGerencial(this string value)
        {
            return JsonConvert.DeserializeObject<ParametrizacionJuegoGerencialDto>(value);
        }

        public static string SetDataToJsonGerencial(this JugadaGerencialDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Reads PreguntaDto items. GetPreguntas further down reads PreguntasDto, a different type,
        /// so the two readers are not interchangeable.
        /// </summary>
        public static List<PreguntaDto> GetModelPreguntas(this string value)
        {
            return JsonConvert.DeserializeObject<List<PreguntaDto>>(value);
        }
        public static List<RuedaEstudianteDto> GetRuedaEstudiante(this string value)
        {
            return JsonConvert.DeserializeObject<List<RuedaEstudianteDto>>(value);
        }

        /// <summary>
        /// DeserializeRueda and SerializeRueda round-trip a List&lt;RuedaDto&gt;.
        /// GetRuedaEstudiante above reads RuedaEstudianteDto items instead.
        /// </summary>
        public static List<RuedaDto> DeserializeRueda(this string value)
        {
            return JsonConvert.DeserializeObject<List<RuedaDto>>(value);
        }

        public static string SerializeRueda(this List<RuedaDto> value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static JEvalFinancieraDto GetJsonEvaluacionFinanciera(this string value)
        {
            return JsonConvert.DeserializeObject<JEvalFinancieraDto>(value);
        }

        public static string SetJsonEvaluacionFinanciera(this JEvalFinancieraDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// A JSON null here returns null rather than an empty list, so callers enumerating the
        /// roles need to check for it.
        /// </summary>
        public static IList<ParametrizacionDto> GetRoles(this string value)
        {
            return JsonConvert.DeserializeObject<IList<ParametrizacionDto>>(value);
        }

        public static EntidadesDto GetDataSimulador(this string value)
        {
            return JsonConvert.DeserializeObject<EntidadesDto>(value);
        }

        /// <summary>
        /// SetJson is bound to EntidadesDto only. Other types go through GetJsonFromObject or their
        /// own Set….
        /// </summary>
        public static string SetJson(this EntidadesDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static List<PreguntasDto> GetPreguntas(this string value)
        {
            return JsonConvert.DeserializeObject<List<PreguntasDto>>(value);
        }

        /// <summary>
        /// The three physics labs (I, II, III) each have their own DTO type. Text saved by one
        /// lab's Set… should be read only by that lab's Get….
        /// </summary>
        public static LaboratorioFisicaIDto GetJsonSimuladorFisicaI(this string value)
        {
            return JsonConvert.DeserializeObject<LaboratorioFisicaIDto>(value);
        }

        public static string SetJsonSimuladorFisicaI(this LaboratorioFisicaIDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static LaboratorioFisicaIIDto GetJsonSimuladorFisicaII(this string value)
        {
            return JsonConvert.DeserializeObject<LaboratorioFisicaIIDto>(value);
        }

        public static string SetJsonSimuladorFisicaII(this LaboratorioFisicaIIDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static LaboratorioFisicaIIIDto GetJsonSimuladorFisicaIII(this string value)
        {
            return JsonConvert.DeserializeObject<LaboratorioFisicaIIIDto>(value);
        }

        public static string SetJsonSimuladorFisicaIII(this LaboratorioFisicaIIIDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static JHabilidadesGerenciales GetJsonHabilidadesGerenciales(this string value)
        {
            return JsonConvert.DeserializeObject<JHabilidadesGerenciales>(value);
        }

        public static string SetJsonHabilidadesGerenciales(this JHabilidadesGerenciales value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static Industrial1Dto GetJsonSimuladorIndustrial1(this string value)
        {
            return JsonConvert.DeserializeObject<Industrial1Dto>(value);
        }

        public static string SetJsonSimuladorIndustrial1(this Industrial1Dto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static CalidadDto GetJsonSimuladorCalidad(this string value)
        {
            return JsonConvert.DeserializeObject<CalidadDto>(value);
        }

        public static string SetJsonSimuladorCalidad(this CalidadDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// GetJsonSimuladorProduccion reads the whole ProduccionDto, while GetJsonGrupoProduccion
        /// below reads one EmpresaProdDto.
        /// </summary>
        public static ProduccionDto GetJsonSimuladorProduccion(this string value)
        {
            return JsonConvert.DeserializeObject<ProduccionDto>(value);
        }

        public static string SetJsonSimuladorProduccion(this ProduccionDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static EmpresaProdDto GetJsonGrupoProduccion(this string value)
        {
            return JsonConvert.DeserializeObject<EmpresaProdDto>(value);
        }

        public static string SetJsonGrupoProduccion(this EmpresaProdDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static SimuladorCostosDto GetJsonSimuladorCostos(this string value)
        {
            return JsonConvert.DeserializeObject<SimuladorCostosDto>(value);
        }

        public static string SetJsonSimuladorCostos(this SimuladorCostosDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static PoliticaFiscalDto GetJsonPoliticaFiscal(this string value)
        {
            return JsonConvert.DeserializeObject<PoliticaFiscalDto>(value);
        }

        public static string SetJsonPoliticaFiscal(this PoliticaFiscalDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static FinanzasCorporativasDto GetJsonFinanzasCorporativas(this string value)
        {
            return JsonConvert.DeserializeObject<FinanzasCorporativasDto>(value);
        }

        public static string SetJsonFinanzasCorporativas(this FinanzasCorporativasDto value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static JComunicacionEstrategicaDto GetJsonComunicacionEstrategica(this string value)
        {
            return JsonConvert.DeserializeObject<JComunicacionEstrategicaDto>(value);
        }

        public static string SetJsonComunicacionEstrategica(this JComunicacionEstrategicaDto value)
        {
            return JsonConvert.SerializeObject(value);
        }
        /// <summary>
        /// Reads JSimulationUserDto, a different type from the JComunicacionEstrategicaDto handled
        /// by the pair above.
        /// </summary>
        public static JSimulationUserDto GetJsonComunicacionEstrategicaUser(this string value)
        {
            return JsonConvert.DeserializeObject<JSimulationUserDto>(value);
        }

        public static string SetJsonComunicacionEstrategicaUser(this JSimulationUserDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static MatematicasDto GetJsonSimuladorMatematicas(this string value)
        {
            return JsonConvert.DeserializeObject<MatematicasDto>(value);
        }

        public static string SetJsonSimuladorMatematicas(this MatematicasDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// The game object and its plays are stored separately: this pair handles one
        /// JuegoComercialMercadeoDto, and the next pair handles a JSON array of
        /// JugadaComercialMercadeoDto.
        /// </summary>
        public static JuegoComercialMercadeoDto GetJsonJuegoComercialMercadeo(this string value)
        {
            return JsonConvert.DeserializeObject<JuegoComercialMercadeoDto>(value);
        }

        public static string SetJsonJuegoComercialMercadeo(this JuegoComercialMercadeoDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static List<JugadaComercialMercadeoDto> GetJsonJugadaJuegoComercialMercadeo(this string value)
        {
            return JsonConvert.DeserializeObject<List<JugadaComercialMercadeoDto>>(value);
        }

        public static string SetJsonJugadaJuegoComercialMercadeo(this List<JugadaComercialMercadeoDto> value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static FechasJuegoComercialDto GetFechasJuegoComercial(this string value)
        {
            return JsonConvert.DeserializeObject<FechasJuegoComercialDto>(value);
        }

        public static string SetFechasJuegoComercial(this FechasJuegoComercialDto value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static ProgramacionDto GetJsonProgramacion(this string value)
        {
            return JsonConvert.DeserializeObject<ProgramacionDto>(value);
        }

        public static string SetJsonProgramacion(this ProgramacionDto value)
        {
            return JsonConvert.SerializeObject(value);
        }
        /// <summary>
        /// FechasProgramacionDto is a separate type from ProgramacionDto, so the dates and the
        /// programme are read from separate strings.
        /// </summary>
        public static FechasProgramacionDto GetFechasProgramacion(this string value)
        {
            return JsonConvert.DeserializeObject<FechasProgramacionDto>(value);
        }

        public static string SetFechasProgramacion(this FechasProgramacionDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Uses the same table as SelectTypeOfMove: step 6 gives 3, step 8 gives 4, and step 9
        /// gives 0. The tables are separate copies, so changing one leaves the other as it is.
        /// </summary>
        public static int SelectTypeComunication(int step)
        {
            var relation = 0;

            switch (step)
            {
                case 1:
                    relation = 1; break;
                case 2:
                    relation = 2; break;
                case 3:
                case 5:
                case 6:
                    relation = 3; break;
                case 4:
                case 7:
                case 8:
                    relation = 4; break;
            }

            return relation;
        }
        /// <summary>
        /// Round-trips a JSON array of JugadaGrupoDto. JSON null in gives null out.
        /// </summary>
        public static List<Generic.JugadaGrupoDto> GetDatesPlay(this string value)
        {
            return JsonConvert.DeserializeObject<List<Generic.JugadaGrupoDto>>(value);
        }

        public static string SetDatesPlay(this List<Generic.JugadaGrupoDto> value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Round-trips the TransaccionesBancarias DataJson, whose property names (idSimulador,
        /// jugadas, parametrizacion, Estado) are the JSON keys.
        /// </summary>
        public static DataJson GetDataJsonTransaccionesBancarias(this string value)
        {
            return JsonConvert.DeserializeObject<DataJson>(value);
        }

        public static string SetDataJsonTransaccionesBancarias(this DataJson value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Round-trips SaveDataPlay, kept apart from DataJson above.
        /// </summary>
        public static SaveDataPlay GetDataUserTransaccionBancarias(this string value)
        {
            return JsonConvert.DeserializeObject<SaveDataPlay>(value);
        }

        public static string SetDataUserTransaccionesBancarias(this SaveDataPlay value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static ProductoTuristicoDto GetProductoTuristico(this string value)
        {
            return JsonConvert.DeserializeObject<ProductoTuristicoDto>(value);
        }

        public static string SetProductoTuristico(this ProductoTuristicoDto value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static DataUserProductoTuristicoDto GetDataUserProductoTuristico(this string value)
        {
            return JsonConvert.DeserializeObject<DataUserProductoTuristicoDto>(value);
        }

        public static string SetDataUserProductoTuristico(this DataUserProductoTuristicoDto value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static InventarioTuristicoDto GetInventarioTuristico(this string value)
        {
            return JsonConvert.DeserializeObject<InventarioTuristicoDto>(value);
        }

        public static string SetInventarioTuristico(this InventarioTuristicoDto value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// GetInventarioTuristico reads one inventory object, while GetDataUserInventario reads a
        /// JSON array of them. SetInventarioTuristico and SetDataUserInventario write the matching
        /// shapes.
        /// </summary>
        public static List<InventarioTuristicoDto> GetDataUserInventario(this string value)
        {
            return JsonConvert.DeserializeObject<List<InventarioTuristicoDto>>(value);
        }

        public static string SetDataUserInventario(this List<InventarioTuristicoDto> value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static QuestionProductoInventarioDto GetDataUserInventarioTuristico(this string value)
        {
            return JsonConvert.DeserializeObject<QuestionProductoInventarioDto>(value);
        }

        /// <summary>
        /// Writes a JSON array, which GetDataUserInventarioTuristicoList reads back.
        /// GetDataUserInventarioTuristico above expects a single object and throws on array text.
        /// </summary>
        public static string SetDataUserInventarioTuristico(this List<QuestionProductoInventarioDto> value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static List<QuestionProductoInventarioDto> GetDataUserInventarioTuristicoList(this string value)
        {
            return JsonConvert.DeserializeObject<List<QuestionProductoInventarioDto>>(value);
        }

        /// <summary>
        /// Round-trips a list of cuestionariosViajeros, a different type from the
        /// CuestionarioViajeroDto list handled by the last pair.
        /// </summary>
        public static string SetDataUserCuestionarioViajero(this List<cuestionariosViajeros> value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static List<cuestionariosViajeros> GetDataUserCuestionarioViajero(this string value)
        {
            return JsonConvert.DeserializeObject<List<cuestionariosViajeros>>(value);
        }
        public static string SetDataUserCountCuestionarioViajero(this List<CuestionarioViajeroDto> value)
        {
            return JsonConvert.SerializeObject(value);
        }
        public static List<CuestionarioViajeroDto> GetDataUserCountCuestionarioViajero(this string value)
        {
            return JsonConvert.DeserializeObject<List<CuestionarioViajeroDto>>(value);
        }
    }
}
