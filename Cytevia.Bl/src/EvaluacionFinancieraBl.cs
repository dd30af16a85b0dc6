/*
 * Business logic for a financial-evaluation simulator that reads two JSON documents. The first is
 * the simulator-wide catalog JSON from GenericDal.SelectJsonByIdSimulator. The second is the
 * per-user saved JSON from GenericDal.ExistUser, looked up by simulator, user and section. Both
 * are parsed by Util.GetJsonEvaluacionFinanciera into the same evaluation shape, and each getter
 * returns a catalog list, a user list, or a merge where user entries replace catalog entries with
 * the same Id. Every call re-reads and re-parses the documents, so nothing is cached between
 * calls. SaveSectorEconomico is the only method here that writes JSON back, replacing the
 * simulation company list inside the catalog document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;

namespace Cytevia.Bl
{
	public partial class EvaluacionFinancieraBl:IEvaluacionFinancieraBl
	{
		/// <summary>
		/// Reads and updates economic variables directly rather than through the JSON documents.
		/// </summary>
		private readonly EvaluacionFinancieraDal _evaluacionFinanciera;
		/// <summary>
		/// Source of both the catalog JSON and the per-user saved JSON, and the writer of the
		/// catalog JSON.
		/// </summary>
		private readonly GenericDal _genericDal;
		/// <summary>
		/// Used only to list the users of a section when choosing an initial company.
		/// </summary>
		private readonly UsuarioAdo _usuarioAdo;

		public bool UpdateVariableEconomica(VariableEconomicaDto input)
		{
			return _evaluacionFinanciera.UpdateVariableEconomica(input);
		}

		public void SaveSectorEconomico(EstructJsonDto input)
		{
			var jsonData = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(input.SimuladorId).JsonData);
			// Only these eight lists are serialized, so any other property of the stored catalog
			// document is not carried into the saved one. The seven catalog lists are kept from
			// storage, and only ListEmpresaSimulacion is taken from the incoming JSON.
			var newData = new
			{
				jsonData.ListTipoEmpresa,
				jsonData.ListEmpresa,
				jsonData.ListActivoFijo,
				jsonData.ListCapitalTrabajo,
				jsonData.ListActivoIntangible,
				jsonData.ListCostoVariable,
				jsonData.ListCostoGastoFijo,
				ListEmpresaSimulacion = Util.GetJsonEvaluacionFinanciera(input.JsonData).ListEmpresaSimulacion
			};
			// The input DTO is reused as the carrier for the update, so its JsonData now holds the
			// whole merged catalog document instead of the caller's fragment.
			input.JsonData=new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(newData);
			_genericDal.UpdJsonSimulador(input);
		}
		public List<EmpresaDto> SelectListSectorEconomico(int idSimulator)
		{
			var jsonData = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData);
			// A catalog without a simulation company list yields an empty list rather than null.
			return jsonData.ListEmpresaSimulacion ?? new List<EmpresaDto>();
		}
		public VariableEconomicaDto SelectVarEconomicaById(int id)
		{
			return _evaluacionFinanciera.SelectVariableEconomicaById(id);
		}

		public InversionDto SelectInversionUser(int idSimulator, string idUser, string idSeccion)
		{
			var res = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
			// When no user row or no saved JSON exists, the result is null without parsing
			// anything.
			return res?.DatosVarsJson == null ? null : Util.GetJsonEvaluacionFinanciera(res.DatosVarsJson).Inversion;
		}
		public VariableEconomicaDto GetPagoDividendo(int idSimulator, string idUser, string idSeccion)
		{
			var res = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
			return res?.DatosVarsJson == null ? null : Util.GetJsonEvaluacionFinanciera(res.DatosVarsJson).PagoDividendo;
		}
		public JEvalFinancieraDto GetSimulacionUser(int idSimulator, string idUser, string idSeccion)
		{
			var res = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
			return res?.DatosVarsJson == null ? null : Util.GetJsonEvaluacionFinanciera(res.DatosVarsJson);
		}
		public List<VariableEconomicaDto> SelectListVariableEconomica()
		{
			return _evaluacionFinanciera.SelectVariableEconomica();
		}

		public List<ActivoFijoDto> GetListActivoFijo(int idSimulator)
		{
			var jsonData = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData);
			// Returns a new list sorted by ascending Id, leaving the parsed catalog order
			// untouched.
			var list = jsonData.ListActivoFijo.OrderBy(x => x.Id).ToList();
			return list;
		}
		public List<ActivoFijoDto> GetListActivoFijoByUser(int idSimulator, string idUser, string idSeccion)
		{
			var list = new List<ActivoFijoDto>();
			var result = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
			// With no saved user JSON, the result is an empty list. Otherwise the user's
			// fixed-asset list is returned exactly as stored.
			if (result.DatosVarsJson != null)
			{
				var jsonData = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
				list = jsonData.ListActivoFijo;
			}
			return list;
		}
		public List<VariableEconomicaDto> GetListMercadoCapital(int idSimulator)
		{
			var jsonData = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData);
			var list = jsonData.ListCapitalTrabajo;
			// Tooltips are assigned by exact, case-sensitive name match, and any unmatched name
			// gets an empty string. "Productos en proceso" and "Productos terminados" receive the
			// same text. The changes apply only to this freshly parsed list and are not saved.
			foreach (var capital in list)
			{
				switch (capital.Nombre)
				{
					case "Materia Prima":
						capital.ToolTip = "Ingrese aquí la política de la empresa en número de días para el stock de materia prima";
						break;
					case "Productos en proceso":
						capital.ToolTip = "Ingrese aquí la política de la empresa en número de días que le brinda financiación a sus clientes";
						break;
					case "Productos terminados":
						capital.ToolTip = "Ingrese aquí la política de la empresa en número de días que le brinda financiación a sus clientes";
						break;
					case "Deudores comerciales":
						capital.ToolTip = "Ingrese aquí la política de la empresa en número de días que le brinda financiación a sus deudores comerciales";
						break;
					case "Acreedores Comerciales":
						capital.ToolTip = "Ingrese aquí el plazo de crédito que la empresa obtiene de sus acreedores comerciales en número de días";
						break;
					default:
						capital.ToolTip = "";
						break;
				}
			}
			return list;
		}
		public List<VariableEconomicaDto> GetListCapitalTrabajoUser(int idSimulator, string idUser, string idSeccion)
		{
			var list = new List<VariableEconomicaDto>();
			var result = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
			if (result.DatosVarsJson != null)
			{
				var jsonData = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
				list = jsonData.ListCapitalTrabajo;
			}
			return list;
		}

		public object GetListEmpresa(int idSimulator)
		{
			var jsonData = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData);
			// Groups companies by IdTipoEmpresa and returns one inner list per type, in the order
			// each type first appears. For example, companies a(type 2), b(type 1), c(type 2) give
			// [[a, c], [b]].
			var empresa = jsonData.ListEmpresa.GroupBy(x => x.IdTipoEmpresa).Select(x => x.ToList()).ToList();
			return empresa;
		}

		public object EmpresaInicial(int idSimulator, string idUser, string idSeccion, string idSubGrupo)
		{
			
			var result = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
			// A user without saved JSON gets a company borrowed from a section peer in another
			// subgroup, or else a random one. A user with saved JSON takes the else branch
			// instead.
			if (result.DatosVarsJson == null)
			{
				var random = new Random();
				// Only users of the same section whose SubGrupo differs from the caller's are
				// considered, in the order the query returns them.
				var listEmpre = _usuarioAdo.SelectListUserByGrupo(idSeccion).Where(x => x.SubGrupo != idSubGrupo).ToList();
				foreach (var item in listEmpre)
				{
					var res = _genericDal.ExistUser(idSimulator, item.Id, item.Grupo, false);
					var value = res?.DatosVarsJson == null ? null : Util.GetJsonEvaluacionFinanciera(res.DatosVarsJson).EmpresaInicial;
					// The first peer with a saved EmpresaInicial wins. Its EmpresaInicial becomes
					// tipoEmpresa, paired with the catalog company for the caller's own subgroup.
					if (value!=null)
					{
						var tipoEmpresa = Util.GetJsonEvaluacionFinanciera(res.DatosVarsJson).EmpresaInicial;
						// Matches the company Id as text against the subgroup, so Id 3 matches
						// "3". No match yields null for empresaInicial.
						var empresaInicial = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData).ListEmpresaSimulacion.FirstOrDefault(x => x.Id.ToString() == idSubGrupo);
						return new
						{
							tipoEmpresa,
							empresaInicial
						};
					}
				}
				var listEmpresas = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData).ListEmpresaSimulacion;
				// Next(0, Count) returns an index from 0 to Count - 1, so ListEmpresaSimulacion
				// must be non-empty here.
				int index = random.Next(0, listEmpresas.Count);
				return new
				{
					tipoEmpresa = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData).ListTipoEmpresa.Where(x => x.Id == listEmpresas[index].IdTipoEmpresa).First(),
					empresaInicial = listEmpresas[index],

				};
			}
			else
			{
				// A user with saved JSON always gets their stored EmpresaInicial, and the catalog
				// company is again looked up by the subgroup Id.
				var tipoEmpresa = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson).EmpresaInicial;
				var empresaInicial = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData).ListEmpresaSimulacion.FirstOrDefault(x => x.Id.ToString() == idSubGrupo);
				return new
				{
					tipoEmpresa,
					empresaInicial
				};
			}
		}
		
		public List<JustificacionPasoDto> GetListJustificacionPaso(int idSimulator, string idUser, string idSeccion)
		{
			var list = new List<JustificacionPasoDto>();
			var result = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false);
			// With no saved user JSON the result is an empty list. Otherwise the stored list is
			// returned as is.
			if (result.DatosVarsJson != null)
			{
				var jsonData = Util.GetJsonEvaluacionFinanciera(result.DatosVarsJson);
				list = jsonData.ListJustificacionPaso;
			}
			return list;
		}
		public List<ActivoIntangibleDto> GetListActivoIntangible(int idSimulator, string idUser, string idSeccion)
		{
			var list = new List<ActivoIntangibleDto>();
			var jsonUser = Util.GetJsonEvaluacionFinanciera(_genericDal.ExistUser(idSimulator, idUser, idSeccion, false).DatosVarsJson);
			var listIntangibleUser = jsonUser.ListActivoIntangible;
			var jsonGeneral = Util.GetJsonEvaluacionFinanciera(_genericDal.SelectJsonByIdSimulator(idSimulator).JsonData);
			var listIntangibleGeneral = jsonGeneral.ListActivoIntangible;
			// The result follows catalog order, and each catalog item is replaced by the user's
			// item with the same Id. User items whose Id is not in the catalog are dropped. For
			// catalog Ids 1, 2, 3 and user Ids 2, 5, the result is [catalog 1, user 2, catalog 3].
			if (listIntangibleUser != null && listIntangibleUser.Count > 0)
			{
				foreach (var item in listIntangibleGeneral)
				{
					list.Add(listIntangibleUser.Exists(x => x.Id == item.Id) ? listIntangibleUser.FirstOrDefault(x => x.Id == item.Id) : item);
				}
			}
			else
			{
				// With no user intangibles, the catalog list itself is returned.
				list = listIntangibleGeneral;
			}
			return list;
		}
		public List<ProductoDto> SelectListProduct(int idSimulator, string idUser, string idSeccion)
		{
			var listPro = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false).DatosVarsJson;
			var evaluacion = Util.GetJsonEvaluacionFinanciera(listPro);
			// A user document without products yields an empty list.
			return evaluacion.ListProducto ?? (new List<ProductoDto>());
		}
		public List<VariableEconomicaDto> GetListCostoVariable(int idSimulator, string idUser, string idSeccion)
		{
			var listCosUserJson = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false).DatosVarsJson;
			var listCostosGeneralesJson = _genericDal.SelectJsonByIdSimulator(idSimulator).JsonData;
			var evaluacionUser = Util.GetJsonEvaluacionFinanciera(listCosUserJson);
			var listVariaGeneral = Util.GetJsonEvaluacionFinanciera(listCostosGeneralesJson).ListCostoVariable;
			var listVariaUser = evaluacionUser.ListCostoVariable;
			var listTotalCvu = evaluacionUser.ListTotalCvu;
			var listVariables = new List<VariableEconomicaDto>();
			// Produces one row per product and per catalog variable cost. For 2 products and 3
			// costs, that is 6 rows. Each row comes first from the user's saved costs, then from
			// ListTotalCvu, and otherwise is a new row seeded with the catalog period values.
			// A missing ListProducto yields an empty list.
			if (evaluacionUser.ListProducto != null && evaluacionUser.ListProducto.Count > 0)
			{
				foreach (var pro in evaluacionUser.ListProducto)
				{
					foreach (var item in listVariaGeneral)
					{
						// Both Exists and FirstOrDefault match on the Id and IdProducto pair.
						// Freshly built rows are stamped with the current time and idUser on every
						// call, so unsaved rows show a new CreadoEn each time.
						if (listVariaUser != null && listVariaUser.Exists(x => x.Id == item.Id && x.IdProducto == pro.Id))
							listVariables.Add(listVariaUser.FirstOrDefault(x => x.Id == item.Id && x.IdProducto == pro.Id));
						else if (listTotalCvu != null && listTotalCvu.Exists(x => x.Id == item.Id && x.IdProducto == pro.Id))
							listVariables.Add(listTotalCvu.FirstOrDefault(x => x.Id == item.Id && x.IdProducto == pro.Id));
						else
							listVariables.Add(new VariableEconomicaDto
							{
								Id = item.Id,
								IdProducto = pro.Id,
								Nombre = item.Nombre,
								CreadoEn = DateTime.Now,
								CreadoPor = idUser,
								Periodo1 = item.Periodo1,
								Periodo2 = item.Periodo2,
								Periodo3 = item.Periodo3,
								Periodo4 = item.Periodo4,
								Periodo5 = item.Periodo5
							});
					}

				}
			}
			return listVariables;
		}
		public List<VariableEconomicaDto> GetListGastoFijo(int idSimulator, string idUser, string idSeccion)
		{
			var listFijoUser = _genericDal.ExistUser(idSimulator, idUser, idSeccion, false).DatosVarsJson;
			var listFijoGeneral = _genericDal.SelectJsonByIdSimulator(idSimulator).JsonData;
			var evaluacionUser = Util.GetJsonEvaluacionFinanciera(listFijoUser);
			var listFijoG = Util.GetJsonEvaluacionFinanciera(listFijoGeneral).ListCostoGastoFijo;
			var listFijoU = evaluacionUser.ListCostoGastoFijo;
			var listFijoSimu = new List<VariableEconomicaDto>();
			foreach (var item in listFijoG)
			{
				// Same merge as for intangible assets, checked per catalog item. For catalog Ids
				// 1, 2 and user Id 2, the result is [catalog 1, user 2]. An empty or absent user
				// list returns the catalog items unchanged.
				if (listFijoU != null && listFijoU.Count>0)
				{
					var gasto = listFijoU.Exists(x => x.Id == item.Id) ? listFijoU.FirstOrDefault(x => x.Id == item.Id) : item;
					listFijoSimu.Add(gasto);
				} 
				else
				{
					listFijoSimu.Add(item);
				}
			}
			return listFijoSimu;
		}
		public List<DeudaDto> GetListDeuda(int idSimulator, string idUser, string idSeccion)
		{
			var list = new List<DeudaDto>();
			var jsonData = Util.GetJsonEvaluacionFinanciera(_genericDal.ExistUser(idSimulator, idUser, idSeccion, false).DatosVarsJson);
			// A missing debt list yields an empty list, so callers never receive null from here.
			if (jsonData.ListDeuda != null)
			{
				list = jsonData.ListDeuda;
			}
			return list;
		}
	}
}
