/*
 * Builds, stores and hands out per-student case data for a corporate-finance simulator, kept as
 * one JSON document per simulator, student and group. SelectDatosSimulacion loads a student's
 * stored JSON, and on a first visit it copies the simulator's template JSON into a new row.
 * SeleccionEmpresa and ModificaDatos parse that JSON into a FinanzasCorporativasDto and fill in
 * derived figures: the bank rate, the opening balance sheet, input ratios, a five-year loan
 * schedule, projected sales and CAPM inputs. Each of them then serializes the result and writes it
 * back through GenericDal.UpdateUser. SelectGrupoEstudiantes lists a group's users together with
 * any simulation data they have.
 */
using Cytevia.Dal;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cytevia.Bl
{
    /// <summary>
    /// Holds no state across calls apart from the two data-access objects, so every method reads
    /// and writes the database directly.
    /// </summary>
    public class FinanzasCorporativasBl: IFinanzasCorporativasBl
    {
        /// <summary>
        /// Used for simulation rows: lookup by simulator, student and group, insert, update and
        /// template JSON retrieval.
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();
        /// <summary>
        /// Used only to list the users of a group, from which SeleccionEmpresa and
        /// SelectGrupoEstudiantes work.
        /// </summary>
        private readonly Ado.UsuarioAdo _usuarioAdo = new Ado.UsuarioAdo();
        /// <summary>
        /// Returns the student's stored simulation, creating it from the simulator template when
        /// none exists yet. ExistUser is expected to return an object even when no simulation is
        /// stored; a null DatosVarsJson on that object marks "no simulation". If the template JSON
        /// is also null, an empty DatosSimulacionDto comes back. Otherwise the row is inserted and
        /// the method calls itself once with primerInicio true, so the caller sees PrimerInicio set
        /// on a first visit.
        /// </summary>
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            var result = new DatosSimulacionDto();
            var user = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno,data.Grupo, false);
            if(user.DatosVarsJson != null)
            {
                // primerInicio is only true when this result comes from the recursive call that
                // follows an insert.
                result.PrimerInicio = primerInicio;
                result.DatosVarsJson = user.DatosVarsJson;
                result.IdSimulacion = user.IdSimulacion;
                result.IdentAlumno = user.IdentAlumno;
            }
            else
            {
                // The template's JSON is put on data so that InsertSimulacion stores it as the
                // student's starting document.
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                if (data.DatosVarsJson == null)
                {
                    return result;
                }
                _genericDal.InsertSimulacion(data);
                // The second call finds the row that was just inserted and takes the first branch,
                // so the recursion stops after one level.
                return SelectDatosSimulacion(data, true);
            }
            return result;
        }

        /// <summary>
        /// Stores data as given, including whatever DatosVarsJson the caller set, with no
        /// recomputation.
        /// </summary>
        public void ActualizarSimulacion(DatosUserDto data)
        {
            _genericDal.UpdateUser(data);
        }

        /// <summary>
        /// Picks the company case for a student, builds the derived figures and saves them. When
        /// RolId is 5, it first tries to copy the case from another student in the same subgroup,
        /// so that the whole subgroup works the same company. If nothing is copied, it draws a new
        /// case at random from the ValoresRandom tables. Either way, the result is serialized into
        /// data.DatosVarsJson, persisted with UpdateUser and returned.
        /// </summary>
        public FinanzasCorporativasDto SeleccionEmpresa(DatosUserDto data)
        {
            var dataJson = new FinanzasCorporativasDto();
            // Only RolId 5 takes part in subgroup sharing; any other role goes straight to a
            // random draw.
            if (data.RolId == 5)
            {
                // Takes the group's users and keeps those whose SubGrupo equals the caller's.
                foreach (var alumno in _usuarioAdo.SelectListUserByGrupo(data.Grupo).Where(x => x.SubGrupo == data.SubGrupo).ToList())
                {
                    // Looks up each subgroup member's stored simulation under the caller's
                    // simulator and group.
                    var dataAlumnt = _genericDal.ExistUser(data.SimuladorId, alumno.Id, data.Grupo, false);
                    // A member counts as a source only if they have stored JSON and its
                    // NumeroEmpresa is not 4.
                    if (dataAlumnt.DatosVarsJson != null && Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.InformacionCaso.NumeroEmpresa != 4)
                    {
                        // The caller's own stored document is the base, created from the template
                        // if needed; the lines below overwrite only the case-defining fields with
                        // the member's values.
                        dataJson = Util.GetJsonFinanzasCorporativas(SelectDatosSimulacion(data, false).DatosVarsJson);
                        // Each of these lines parses the member's JSON again and copies one part:
                        // random indices, value tables, case info, company schedule, obligation
                        // rates, CAPM Rf/Em/Ba, and bank.
                        dataJson.Valores.Random = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.Random;
                        dataJson.Valores.ValoresRandom = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.ValoresRandom;
                        dataJson.Valores.InformacionCaso = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.InformacionCaso;
                        dataJson.Valores.DatosSimulacion.DatosEmpresa = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.DatosEmpresa;
                        dataJson.Valores.DatosSimulacion.Obligaciones[0].Tasa = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.Obligaciones[0].Tasa;
                        dataJson.Valores.DatosSimulacion.Obligaciones[1].Tasa = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.Obligaciones[1].Tasa;
                        dataJson.Valores.DatosSimulacion.CAPM[0].Rf = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.CAPM[0].Rf;
                        dataJson.Valores.AnalisisSensibilidad.CAPM[0].Rf = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.AnalisisSensibilidad.CAPM[0].Rf;
                        dataJson.Valores.AnalisisSensibilidadUnificado.CAPM[0].Rf = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.AnalisisSensibilidadUnificado.CAPM[0].Rf;
                        dataJson.Valores.DatosSimulacion.CAPM[0].Em = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.CAPM[0].Em;
                        dataJson.Valores.AnalisisSensibilidad.CAPM[0].Em = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.AnalisisSensibilidad.CAPM[0].Em;
                        dataJson.Valores.AnalisisSensibilidadUnificado.CAPM[0].Em = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.AnalisisSensibilidadUnificado.CAPM[0].Em;
                        dataJson.Valores.AnalisisSensibilidadUnificado.CAPM[0].Ba = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.AnalisisSensibilidadUnificado.CAPM[0].Ba;
                        dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.AnalisisSensibilidad.CAPM[0].Ba;
                        dataJson.Valores.DatosSimulacion.Banco = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.Banco;
                        // These loops run over the caller's list lengths, so the member's lists
                        // must be at least as long for the indexing to hold.
                        for (int i = 0; i < dataJson.Valores.DatosSimulacion.EstadoDeResultados.Count; i++)
                        {
                            dataJson.Valores.DatosSimulacion.EstadoDeResultados[i].Ano0 = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.EstadoDeResultados[i].Ano0;
                        }                        
                        for (int i = 0; i < dataJson.Valores.DatosSimulacion.EstadoSituacion.Count; i++)
                        {
                            dataJson.Valores.DatosSimulacion.EstadoSituacion[i].Ano0 = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.EstadoSituacion[i].Ano0;
                        }
                        for (int i = 0; i < dataJson.Valores.DatosSimulacion.DatosEntrada.Count; i++)
                        {
                            dataJson.Valores.DatosSimulacion.DatosEntrada[i].Valor = Util.GetJsonFinanzasCorporativas(dataAlumnt.DatosVarsJson).Valores.DatosSimulacion.DatosEntrada[i].Valor;
                        }
                        // Only the first qualifying member is copied from.
                        break;
                    }
                }                
            }
            // Valores is still null here when no member was copied, either because the role was
            // not 5 or because nobody qualified; this relies on a newly constructed DTO having
            // null Valores.
            if (dataJson.Valores == null)
            {
                dataJson = Util.GetJsonFinanzasCorporativas(SelectDatosSimulacion(data, false).DatosVarsJson);

                Random random = new Random();
                // Next(4) yields 0 to 3, one index per case in the switch further down.
                dataJson.Valores.InformacionCaso.NumeroEmpresa = random.Next(4);

                // Random.NumeroEmpresa and InformacionCaso.NumeroEmpresa hold the same index, so
                // lookups through either reach the same Empresa entry.
                dataJson.Valores.Random.NumeroEmpresa = dataJson.Valores.InformacionCaso.NumeroEmpresa;
                // Next(0, 3) yields 0, 1 or 2, so ValoresRandom.Banco and the other three-choice
                // tables below need at least three entries.
                dataJson.Valores.Random.Banco = random.Next(0, 3);//tres valores
                // Random.Next(0) returns 0, so index 0 of the Credito and Prestamo tables is used.
                dataJson.Valores.Random.Credito = random.Next(0);
                dataJson.Valores.Random.Prestamo = random.Next(0);
                dataJson.Valores.Random.GastosAdministrativos = random.Next(0, 3);//array3
                dataJson.Valores.Random.GastosOperativos = random.Next(0, 3);
                dataJson.Valores.Random.VentasContado = random.Next(0, 3);
                dataJson.Valores.Random.ComprasContado = random.Next(0, 3);
                dataJson.Valores.Random.MontoInversion = random.Next(0, 3);
                // Next(0, 4) yields 0 to 3, so ValoresRandom.Impuesto needs at least four entries.
                dataJson.Valores.Random.Impuesto = random.Next(0, 4); //cuatro valores
                dataJson.Valores.Random.CostoVentas = random.Next(0, 3);

                //Estado de Situcion 1
                dataJson.Valores.DatosSimulacion.Banco[0].Nombre = dataJson.Valores.ValoresRandom.Banco[dataJson.Valores.Random.Banco].Nombre;
                // TipoCredito takes the label at the credit index, and that same index picks the
                // rate just below.
                dataJson.Valores.DatosSimulacion.Banco[0].TipoCredito = dataJson.Valores.ValoresRandom.Credito[dataJson.Valores.Random.Credito].Valor;
                // Index 0 selects the bank's ordinary rate; any other index selects its
                // preferential rate.
                if (dataJson.Valores.Random.Credito == 0)
                {
                    dataJson.Valores.DatosSimulacion.Banco[0].Credito = dataJson.Valores.ValoresRandom.Banco[dataJson.Valores.Random.Banco].TasaOrdinaria;
                }
                else
                {
                    dataJson.Valores.DatosSimulacion.Banco[0].Credito = dataJson.Valores.ValoresRandom.Banco[dataJson.Valores.Random.Banco].TasaPreferencial;
                }

                //Estado de Situcion 2
                dataJson.Valores.DatosSimulacion.EstadoDeResultados[3].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Compra;
                // Row 4 of the income statement mirrors row 3, the company's purchase figure.
                dataJson.Valores.DatosSimulacion.EstadoDeResultados[4].Ano0 = dataJson.Valores.DatosSimulacion.EstadoDeResultados[3].Ano0;

                //Estado de Situcion 3
                dataJson.Valores.DatosSimulacion.EstadoSituacion[1].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Efectivo;
                // The balance sheet rows depend on each other, so the order of these assignments
                // matters: sums must come after their parts. Example: Efectivo 200 and Compra 300
                // give row 0 = 500; an investment of 1000 sets rows 5, 4 and 7 to 1000, and row 8
                // = 1000 + 500 = 1500.
                dataJson.Valores.DatosSimulacion.EstadoSituacion[3].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Compra;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[0].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[1].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[3].Ano0;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].MontoInversion[dataJson.Valores.Random.MontoInversion].Valor;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[4].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[7].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[8].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[4].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[0].Ano0;
                // Splits the investment by the loan fraction. With 1000 and a fraction of 0.6, row
                // 15 = 600 and row 16 = 400, so row 13 adds back to 1000.
                dataJson.Valores.DatosSimulacion.EstadoSituacion[15].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0 * dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[16].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0 * (1 - dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor);
                dataJson.Valores.DatosSimulacion.EstadoSituacion[13].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[15].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[16].Ano0;
                // Row 9 is not set here and keeps its template value.
                dataJson.Valores.DatosSimulacion.EstadoSituacion[17].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[13].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[9].Ano0;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[18].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Capital;
                dataJson.Valores.DatosSimulacion.EstadoSituacion[21].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[18].Ano0;
                // Row 22 adds capital (row 21) and row 17.
                dataJson.Valores.DatosSimulacion.EstadoSituacion[22].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[21].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[17].Ano0;

                //Estado de Situcion 4
                dataJson.Valores.DatosSimulacion.DatosEntrada[0].Valor = dataJson.Valores.ValoresRandom.Impuesto[dataJson.Valores.Random.Impuesto].Valor;
                // DatosEntrada[1] is computed after entries 2, 3 and 4, because it is their sum.
                dataJson.Valores.DatosSimulacion.DatosEntrada[2].Valor = dataJson.Valores.ValoresRandom.CostoVentas[dataJson.Valores.Random.CostoVentas].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[3].Valor = dataJson.Valores.ValoresRandom.GastosAdministrativos[dataJson.Valores.Random.GastosAdministrativos].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[4].Valor = dataJson.Valores.ValoresRandom.GastosOperativos[dataJson.Valores.Random.GastosOperativos].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[1].Valor = dataJson.Valores.DatosSimulacion.DatosEntrada[2].Valor + dataJson.Valores.DatosSimulacion.DatosEntrada[3].Valor + dataJson.Valores.DatosSimulacion.DatosEntrada[4].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[5].Valor = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].MontoInversion[dataJson.Valores.Random.MontoInversion].Valor;
                // Entries 6/7, 8/9 and 10/11 are complementary pairs: each pair adds up to 1.
                dataJson.Valores.DatosSimulacion.DatosEntrada[6].Valor = dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[7].Valor = 1 - dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[8].Valor = dataJson.Valores.ValoresRandom.VentasContado[dataJson.Valores.Random.VentasContado].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[9].Valor = 1 - dataJson.Valores.ValoresRandom.VentasContado[dataJson.Valores.Random.VentasContado].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[10].Valor = dataJson.Valores.ValoresRandom.ComprasContado[dataJson.Valores.Random.ComprasContado].Valor;
                dataJson.Valores.DatosSimulacion.DatosEntrada[11].Valor = 1 - dataJson.Valores.ValoresRandom.ComprasContado[dataJson.Valores.Random.ComprasContado].Valor;

                //datos empresa
                for (int i = 0; i < 6; i++)
                {
                    // Builds six rows, year 0 to year 5, of a five-payment loan schedule. The loop
                    // fills them in order because each year reads the previous year's Saldo.
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Periodo = "Año " + i;
                    if (i == 0)
                    {
                        dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Cuota = 0;
                        dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Interes = 0;
                        // The opening balance is the investment times the loan fraction. For
                        // example, 1000 × 0.6 = 600, which matches EstadoSituacion[15].
                        dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Saldo = dataJson.Valores.DatosSimulacion.DatosEntrada[5].Valor * dataJson.Valores.DatosSimulacion.DatosEntrada[6].Valor;
                    }
                    else
                    {
                        // Fixed annuity payment over 5 periods, computed as Saldo0·r / (1 −
                        // (1+r)^−5) in double because Math.Pow needs it, then cast back to
                        // decimal. With 600 at r = 0.10, the payment is 60 / 0.379079 ≈ 158.28
                        // each year.
                        dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Cuota = (decimal)((double)(dataJson.Valores.DatosSimulacion.DatosEmpresa[0].Saldo *
                            dataJson.Valores.DatosSimulacion.Banco[0].Credito) / (1 - Math.Pow((double)(1 + dataJson.Valores.DatosSimulacion.Banco[0].Credito), -5)));
                        // Interest is charged on the previous year's balance: in year 1, 600 ×
                        // 0.10 = 60.
                        dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Interes = dataJson.Valores.DatosSimulacion.DatosEmpresa[i - 1].Saldo *
                            dataJson.Valores.DatosSimulacion.Banco[0].Credito;
                    }
                    // Year 0 gets 0 here, since both its payment and its interest are 0. Year 1 in
                    // the example: 158.28 − 60 = 98.28.
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Amortizacion = dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Cuota -
                        dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Interes;
                    if (i != 0)
                    {
                        // Year 1 closes at 600 − 98.28 = 501.72. By year 5 the balance comes down
                        // to about zero, up to rounding.
                        dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Saldo = dataJson.Valores.DatosSimulacion.DatosEmpresa[i - 1].Saldo
                            - dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Amortizacion;
                    }
                }

                //informacion
                dataJson.Valores.InformacionCaso.Conjugada.Add(new PIBDto { Variable = "Conjugada", Ano0 = 0.0334m, Ano1 = 0.06502204m,
                    Ano2 = 0.06956640m, Ano3 = 0.07174100m, Ano4 = 0.06863900m,Ano5 = 0.065020m });

                //informacion Ventas y PIB
                decimal venta = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.InformacionCaso.NumeroEmpresa].Ventas;

                // Grows sales year over year using the rates of the Conjugada entry at index 0.
                // For example, sales of 1000 become 1000 × 1.0695664 ≈ 1069.57, and each following
                // year compounds on the one before.
                decimal PIB1 = venta * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano2);
                decimal PIB2 = PIB1 * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano3);
                decimal PIB3 = PIB2 * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano4);
                decimal PIB4 = PIB3 * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano5);
                
                // Year 1 holds the base sales figure and years 2 to 5 hold the compounded
                // projections; year 0 is 0.
                dataJson.Valores.InformacionCaso.Ventas.Add(new PIBDto { Variable = "Ventas", Ano0 = 0, Ano1 = venta, Ano2 = PIB1, Ano3 = PIB2, Ano4 = PIB3,Ano5 = PIB4 });

                // The first obligation's rate follows the bank credit rate chosen above; the
                // second uses a fixed 0.15.
                dataJson.Valores.DatosSimulacion.Obligaciones[0].Tasa = dataJson.Valores.DatosSimulacion.Banco[0].Credito;
                dataJson.Valores.DatosSimulacion.Obligaciones[1].Tasa = 0.15m;

                //analisis de sencibilidad
                dataJson.Valores.DatosSimulacion.CAPM[0].Rf = Convert.ToDecimal(random.Next(3, 6)) / 100;
                // Rf is drawn from 0.03, 0.04 or 0.05, and Em from 0.09, 0.10 or 0.11. The
                // simulation and the sensitivity analysis each get their own draw, so their values
                // can differ.
                dataJson.Valores.DatosSimulacion.CAPM[0].Em = Convert.ToDecimal(random.Next(9, 12)) / 100;
                dataJson.Valores.AnalisisSensibilidad.CAPM[0].Rf = Convert.ToDecimal(random.Next(3, 6)) / 100;
                dataJson.Valores.AnalisisSensibilidad.CAPM[0].Em = Convert.ToDecimal(random.Next(9, 12)) / 100;

                // Sets the sensitivity beta for the drawn company index; values 0 to 3 each have a
                // case.
                switch (dataJson.Valores.InformacionCaso.NumeroEmpresa)
                {
                    case 0:
                        dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 0.52m;
                        break;
                    case 1:
                        dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 1.39m;
                        break;
                    case 2:
                        dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 0.60m;
                        break;
                    case 3:
                        dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 0.66m;
                        break;
                }
                // The unified sensitivity analysis takes the same CAPM entry as the plain one.
                dataJson.Valores.AnalisisSensibilidadUnificado.CAPM[0] = dataJson.Valores.AnalisisSensibilidad.CAPM[0];
            }

            var datos = Util.GetJsonFinanzasCorporativas(SelectDatosSimulacion(data, false).DatosVarsJson);
            datos = dataJson;
            // The DTO is serialized back into data so that UpdateUser writes the new document to
            // the student's row.
            data.DatosVarsJson = Util.SetJsonFinanzasCorporativas(datos);
            _genericDal.UpdateUser(data);
            return dataJson;
        }

        /// <summary>
        /// Rebuilds the case from the simulator template, using the company and random indices
        /// found in data.DatosVarsJson. Only the indices are taken from the caller's JSON; every
        /// other value starts again from the template. The derived figures are recalculated with
        /// the same steps as SeleccionEmpresa, and the CAPM Rf/Em values are drawn afresh. The
        /// result is saved and returned.
        /// </summary>
        public FinanzasCorporativasDto ModificaDatos(DatosUserDto data)
        {
            FinanzasCorporativasDto dataJson = new FinanzasCorporativasDto();
            // This call also makes sure a simulation row exists for the student; the parsed value
            // it returns is replaced by the template load just below.
            dataJson = Util.GetJsonFinanzasCorporativas(SelectDatosSimulacion(data, false).DatosVarsJson);

            

            // Used only for the CAPM draws further down.
            Random random = new Random();
            // A fresh template keeps derived values left over from the caller's JSON out of the
            // new document.
            dataJson = Util.GetJsonFinanzasCorporativas(_genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData);

            // The caller's JSON must parse and must contain InformacionCaso and Random, since
            // their fields are read directly.
            var temp = Util.GetJsonFinanzasCorporativas(data.DatosVarsJson);
            dataJson.Valores.InformacionCaso.NumeroEmpresa = temp.Valores.InformacionCaso.NumeroEmpresa;
            // Kept equal to InformacionCaso.NumeroEmpresa so that both index paths point to the
            // same Empresa entry.
            dataJson.Valores.Random.NumeroEmpresa = dataJson.Valores.InformacionCaso.NumeroEmpresa;
            dataJson.Valores.Random.Banco = temp.Valores.Random.Banco;
            dataJson.Valores.Random.Credito = temp.Valores.Random.Credito;
            dataJson.Valores.Random.Prestamo = temp.Valores.Random.Prestamo;
            dataJson.Valores.Random.GastosAdministrativos = temp.Valores.Random.GastosAdministrativos;
            dataJson.Valores.Random.GastosOperativos = temp.Valores.Random.GastosOperativos;
            dataJson.Valores.Random.VentasContado = temp.Valores.Random.VentasContado;
            dataJson.Valores.Random.ComprasContado = temp.Valores.Random.ComprasContado;
            dataJson.Valores.Random.MontoInversion = temp.Valores.Random.MontoInversion;
            dataJson.Valores.Random.Impuesto = temp.Valores.Random.Impuesto;
            dataJson.Valores.Random.CostoVentas = temp.Valores.Random.CostoVentas;

            //Estado de Situcion 1
            dataJson.Valores.DatosSimulacion.Banco[0].Nombre = dataJson.Valores.ValoresRandom.Banco[dataJson.Valores.Random.Banco].Nombre;
            dataJson.Valores.DatosSimulacion.Banco[0].TipoCredito = dataJson.Valores.ValoresRandom.Credito[dataJson.Valores.Random.Credito].Valor;
            // As in SeleccionEmpresa, credit index 0 picks the ordinary rate and any other index
            // picks the preferential one.
            if (dataJson.Valores.Random.Credito == 0)
            {
                dataJson.Valores.DatosSimulacion.Banco[0].Credito = dataJson.Valores.ValoresRandom.Banco[dataJson.Valores.Random.Banco].TasaOrdinaria;
            }
            else
            {
                dataJson.Valores.DatosSimulacion.Banco[0].Credito = dataJson.Valores.ValoresRandom.Banco[dataJson.Valores.Random.Banco].TasaPreferencial;
            }

            //Estado de Situcion 2
            dataJson.Valores.DatosSimulacion.EstadoDeResultados[3].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Compra;
            // The derivations from here to the CAPM section follow SeleccionEmpresa step for step,
            // in the same order, because later rows read earlier ones.
            dataJson.Valores.DatosSimulacion.EstadoDeResultados[4].Ano0 = dataJson.Valores.DatosSimulacion.EstadoDeResultados[3].Ano0;

            //Estado de Situcion 3
            dataJson.Valores.DatosSimulacion.EstadoSituacion[1].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Efectivo;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[3].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Compra;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[0].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[1].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[3].Ano0;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].MontoInversion[dataJson.Valores.Random.MontoInversion].Valor;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[4].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[7].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[8].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[4].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[0].Ano0;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[15].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0 * dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[16].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[5].Ano0 * (1 - dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor);
            dataJson.Valores.DatosSimulacion.EstadoSituacion[13].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[15].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[16].Ano0;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[17].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[13].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[9].Ano0;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[18].Ano0 = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].Capital;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[21].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[18].Ano0;
            dataJson.Valores.DatosSimulacion.EstadoSituacion[22].Ano0 = dataJson.Valores.DatosSimulacion.EstadoSituacion[21].Ano0 + dataJson.Valores.DatosSimulacion.EstadoSituacion[17].Ano0;

            //Estado de Situcion 4
            dataJson.Valores.DatosSimulacion.DatosEntrada[0].Valor = dataJson.Valores.ValoresRandom.Impuesto[dataJson.Valores.Random.Impuesto].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[2].Valor = dataJson.Valores.ValoresRandom.CostoVentas[dataJson.Valores.Random.CostoVentas].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[3].Valor = dataJson.Valores.ValoresRandom.GastosAdministrativos[dataJson.Valores.Random.GastosAdministrativos].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[4].Valor = dataJson.Valores.ValoresRandom.GastosOperativos[dataJson.Valores.Random.GastosOperativos].Valor;
            // Must follow entries 2, 3 and 4, since it adds them.
            dataJson.Valores.DatosSimulacion.DatosEntrada[1].Valor = dataJson.Valores.DatosSimulacion.DatosEntrada[2].Valor + dataJson.Valores.DatosSimulacion.DatosEntrada[3].Valor + dataJson.Valores.DatosSimulacion.DatosEntrada[4].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[5].Valor = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.Random.NumeroEmpresa].MontoInversion[dataJson.Valores.Random.MontoInversion].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[6].Valor = dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[7].Valor = 1 - dataJson.Valores.ValoresRandom.Prestamo[dataJson.Valores.Random.Prestamo].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[8].Valor = dataJson.Valores.ValoresRandom.VentasContado[dataJson.Valores.Random.VentasContado].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[9].Valor = 1 - dataJson.Valores.ValoresRandom.VentasContado[dataJson.Valores.Random.VentasContado].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[10].Valor = dataJson.Valores.ValoresRandom.ComprasContado[dataJson.Valores.Random.ComprasContado].Valor;
            dataJson.Valores.DatosSimulacion.DatosEntrada[11].Valor = 1 - dataJson.Valores.ValoresRandom.ComprasContado[dataJson.Valores.Random.ComprasContado].Valor;

            //datos empresa
            for (int i = 0; i < 6; i++)
            {
                // Loan schedule built in year order; see the worked example in SeleccionEmpresa.
                dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Periodo = "Año " + i;
                if (i == 0)
                {
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Cuota = 0;
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Interes = 0;
                    // The opening loan balance is the investment times the loan fraction.
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Saldo = dataJson.Valores.DatosSimulacion.DatosEntrada[5].Valor * dataJson.Valores.DatosSimulacion.DatosEntrada[6].Valor;
                }
                else
                {
                    // The same five-period annuity payment applies to every year from 1 to 5.
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Cuota = (decimal)((double)(dataJson.Valores.DatosSimulacion.DatosEmpresa[0].Saldo *
                        dataJson.Valores.DatosSimulacion.Banco[0].Credito) / (1 - Math.Pow((double)(1 + dataJson.Valores.DatosSimulacion.Banco[0].Credito), -5)));
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Interes = dataJson.Valores.DatosSimulacion.DatosEmpresa[i - 1].Saldo *
                        dataJson.Valores.DatosSimulacion.Banco[0].Credito;
                }
                dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Amortizacion = dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Cuota -
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Interes;
                if (i != 0)
                {
                    dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Saldo = dataJson.Valores.DatosSimulacion.DatosEmpresa[i - 1].Saldo
                        - dataJson.Valores.DatosSimulacion.DatosEmpresa[i].Amortizacion;
                }
            }

            //informacion
            dataJson.Valores.InformacionCaso.Conjugada.Add(new PIBDto { Variable = "Conjugada", Ano0 = 0.0334m, Ano1 = 0.06502204m,
                Ano2 = 0.06956640m, Ano3 = 0.07174100m, Ano4 = 0.06863900m,Ano5 = 0.065020m });

            //informacion Ventas y PIB
            decimal venta = dataJson.Valores.ValoresRandom.Empresa[dataJson.Valores.InformacionCaso.NumeroEmpresa].Ventas;

            // Compounds the base sales figure with the Conjugada rates, as in SeleccionEmpresa.
            decimal PIB1 = venta * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano2);
            decimal PIB2 = PIB1 * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano3);
            decimal PIB3 = PIB2 * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano4);
            decimal PIB4 = PIB3 * (1 + dataJson.Valores.InformacionCaso.Conjugada[0].Ano5);
            
            dataJson.Valores.InformacionCaso.Ventas.Add(new PIBDto { Variable = "Ventas", Ano0 = 0, Ano1 = venta, Ano2 = PIB1, Ano3 = PIB2, Ano4 = PIB3,Ano5 = PIB4 });

            dataJson.Valores.DatosSimulacion.Obligaciones[0].Tasa = dataJson.Valores.DatosSimulacion.Banco[0].Credito;
            dataJson.Valores.DatosSimulacion.Obligaciones[1].Tasa = 0.15m;

            //analisis de sencibilidad
            dataJson.Valores.DatosSimulacion.CAPM[0].Rf = Convert.ToDecimal(random.Next(3, 6)) / 100;
            dataJson.Valores.DatosSimulacion.CAPM[0].Em = Convert.ToDecimal(random.Next(9, 12)) / 100;
            // Rf and Em are drawn again here, so each call can give different CAPM inputs even
            // when the indices are the same.
            dataJson.Valores.AnalisisSensibilidad.CAPM[0].Rf = Convert.ToDecimal(random.Next(3, 6)) / 100;
            dataJson.Valores.AnalisisSensibilidad.CAPM[0].Em = Convert.ToDecimal(random.Next(9, 12)) / 100;

            // The index comes from the caller's JSON. Values other than 0 to 3 match no case, and
            // Ba keeps its template value.
            switch (dataJson.Valores.InformacionCaso.NumeroEmpresa)
            {
                case 0:
                    dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 0.52m;
                    break;
                case 1:
                    dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 1.39m;
                    break;
                case 2:
                    dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 0.60m;
                    break;
                case 3:
                    dataJson.Valores.AnalisisSensibilidad.CAPM[0].Ba = 0.66m;
                    break;
            }
            dataJson.Valores.AnalisisSensibilidadUnificado.CAPM[0] = dataJson.Valores.AnalisisSensibilidad.CAPM[0];

            var datos = Util.GetJsonFinanzasCorporativas(SelectDatosSimulacion(data, false).DatosVarsJson);
            datos = dataJson;
            // Serializes the rebuilt DTO into data so that UpdateUser stores it as the student's
            // document.
            data.DatosVarsJson = Util.SetJsonFinanzasCorporativas(datos);
            _genericDal.UpdateUser(data);
            return dataJson;
        }

        /// <summary>
        /// Returns one entry for each user in the group, in the order the user listing returns
        /// them, with their name, subgroup and, where present, their stored simulation for the
        /// given simulator.
        /// </summary>
        public List<JugadorDto> SelectGrupoEstudiantes(int idSimulador, string idGrupo)
        {
            List<JugadorDto> result = new List<JugadorDto>();
            // Every user in the group is included, regardless of subgroup.
            List<UserDto> lstUsuariosGrupo = _usuarioAdo.SelectListUserByGrupo(idGrupo);
            for (int i = 0; i < lstUsuariosGrupo.Count; i++)
            {
                JugadorDto jugador = new JugadorDto()
                {
                    Id = lstUsuariosGrupo[i].Id,
                    Nombre = lstUsuariosGrupo[i].Nombre,
                    Apellido = lstUsuariosGrupo[i].Apellido,
                    SubGrupo = lstUsuariosGrupo[i].SubGrupo
                };

                // Looks up the user's simulation under this simulator and group.
                var user = _genericDal.ExistUser(idSimulador, jugador.Id, idGrupo, false);
                // When the lookup returns null, the entry keeps only its identity fields;
                // DatosVarsJson and IdSimulacion stay unset.
                if (user != null)
                {
                    jugador.DatosVarsJson = user.DatosVarsJson;
                    jugador.IdSimulacion = user.IdSimulacion;
                }

                // Users without a stored simulation are still added, so the list length always
                // equals the group size.
                result.Add(jugador);
            }
            return result;
        }
    }
}
