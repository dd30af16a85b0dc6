/*
 * Keeps the configuration of a banking simulation game and turns each student's saved plays into
 * monthly financial statements. The configuration is one JSON document per simulator id.
 * SelectParametrizacion loads it. The selectData helpers expand each stored first rate row into a
 * table of selectable rates, and selectJson gathers those tables and today's play calendar.
 * saveDataJson writes the document back with newly drawn monthly random series, and saveData
 * stores one student's choices per play number. playResult replays those choices against the
 * expanded tables to build named rows of figures, and ranking scores every student of a group from
 * three of those rows.
 */
using Cytevia.Dal;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Cytevia.Dto.TransaccionesBancarias;
using Jugadas = Cytevia.Dto.TransaccionesBancarias.Jugadas;
using System.Globalization;
using Cytevia.Ado;
using System.Data.SqlClient;
namespace Cytevia.Bl.TransaccionesBancarias
{
    /// <summary>
    /// Holds no game state of its own: every method reads and writes through the data-access fields
    /// below, so two instances see the same stored data.
    /// </summary>
    public class TransaccionesBancariasBl : ITransaccionesBancariasBl
    {
        #region Fields

        /// <summary>
        /// Gateway for the simulator JSON document and for the per-student play records that
        /// saveData, selectPlayUser and playResult read and write.
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();

        /// <summary>
        /// Supplies the users of a group, which ranking scores one by one.
        /// </summary>
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        private readonly IGenericBl _genericBI = new GenericBl();
        #endregion
        private readonly JugadaDal _jugada = new JugadaDal();
        /// <summary>
        /// Builds the configuration the client sees, keyed by simulator id. The calendar comes with
        /// Estado flags recomputed for today. Each rate list is the expanded table, not the stored
        /// single row. Each helper loads the stored document on its own, so one call reads and
        /// parses it 16 times. The parts are consistent with each other only while nothing writes
        /// the document between those reads.
        /// </summary>
        public DataJson selectJson(int idSimulador)
        {
            // jugadas is filled by SelectFechasJugadas, so the play open today is already flagged
            // here. The other plays keep the flags set by that method.
            DataJson data = new DataJson
            {
                parametrizacion = new Parametrizacion(),
                idSimulador = idSimulador,
                jugadas = SelectFechasJugadas(idSimulador)
            };

            // Each rate helper keeps only the stored first row and appends generated rows.
            // playResult calls this method and matches the chosen rates against these same
            // expanded tables, so they must stay in step with what the client offers.
            List<Consumo> consumo = selectDataConsumo(idSimulador);
            data.parametrizacion.consumo = consumo;
            List<Ordinario> ordinario = selectDataOrdinario(idSimulador);
            data.parametrizacion.ordinario = ordinario;
            List<Microcredito> microcredito = selectDataMicrocredito(idSimulador);
            data.parametrizacion.microcredito = microcredito;
            List<Corporativo> corporativo = selectDataCorporativo(idSimulador);
            data.parametrizacion.corporativo = corporativo;
            List<Tesoreria> tesoreria = selectDataTesoreria(idSimulador);
            data.parametrizacion.tesoreria = tesoreria;
            List<Vivienda> vivienda = selectDataVivienda(idSimulador);
            data.parametrizacion.vivienda = vivienda;
            List<TarjetasCredito> tarjetaCredito = selectDataTarjetasCredito(idSimulador);
            data.parametrizacion.tarjetascredito = tarjetaCredito;

            // Paper-cost factors and the random series are copied as stored. Only the rate tables
            // are generated.
            FactoresCostoPapeleria factoresCostoPapeleria = SelectDataFactoresCostoPapeleria(idSimulador);
            data.parametrizacion.factorescostopapeleria = factoresCostoPapeleria;
            List<CaptacionCuentaAhorros> captacionCuentaAhorros = selectDataCaptacionCuentaAhorros(idSimulador);
            data.parametrizacion.captacionCuentaAhorros = captacionCuentaAhorros;
            List<CaptacionCuentaCorriente> captacionCuentaCorriente = selectCaptacionCuentaCorriente(idSimulador);
            data.parametrizacion.captacionCuentaCorriente = captacionCuentaCorriente;

            List<CaptacionSMeses> captacion6Meses = selectCaptacionSMeses(idSimulador);
            data.parametrizacion.captacion6Meses = captacion6Meses;

            List<CaptacionDMeses> captacion12Meses = selectCaptacionDMeses(idSimulador);
            data.parametrizacion.captacion12Meses = captacion12Meses;

            // These monthly random values are the ones last drawn by saveDataJson. Reading them
            // here draws nothing new.
            dataRandom dataRandom = SelectDataRadmon(idSimulador);
            data.parametrizacion.dataRandom = dataRandom;
            // dineroUniverso and Estado are taken unchanged from the stored document. playResult
            // reads dineroUniverso at indices 0 to 3, so the stored list needs at least four
            // entries.
            data.parametrizacion.dineroUniverso = SelectParametrizacion(idSimulador).parametrizacion.dineroUniverso;
            data.Estado = SelectParametrizacion(idSimulador).Estado;
            return data;
        }

        /// <summary>
        /// Reads the stored JSON text for the simulator and passes it to
        /// Util.GetDataJsonTransaccionesBancarias to get a DataJson. Every other reader in this
        /// class goes through here. Nothing is cached, so each call reflects the stored row at that
        /// moment.
        /// </summary>
        public DataJson SelectParametrizacion(int idSimulador)
        {
            var dataDb = _genericDal.SelectJsonByIdSimulator(idSimulador).JsonData;
            return Util.GetDataJsonTransaccionesBancarias(dataDb);
        }

        /// <summary>
        /// Returns the stored play calendar with Estado recomputed against today's date. The stored
        /// document is not written here.
        /// </summary>
        public List<Jugadas> SelectFechasJugadas(int idSimulador)
        {
            var data = new List<Jugadas>();

            // Formatting now with the culture's short date pattern and parsing it back drops the
            // time of day. All comparisons below are therefore by calendar day, so a play whose
            // FechaFin is today stays open for the whole day.
            var dateNow = DateTime.Now.ToString(dateFormat());
            var parameterData = SelectParametrizacion(idSimulador).jugadas;

            // Finds the first play that is open today and not yet marked Modificado. Example: if
            // today is 10 March, a play running from 1 to 15 March with Modificado false matches.
            // The same play with Modificado true does not.
            var dataUpd = parameterData
                .Where(x =>
                        Convert.ToDateTime(Convert.ToDateTime(x.FechaInicio).ToString(dateFormat())) <= Convert.ToDateTime(dateNow)
                     && Convert.ToDateTime(Convert.ToDateTime(x.FechaFin).ToString(dateFormat())) >= Convert.ToDateTime(dateNow)
                    && x.Modificado == false)
                .FirstOrDefault();

            foreach (var item in parameterData)
            {
                var FechaInicio = Convert.ToDateTime(item.FechaInicio).ToString(dateFormat());
                var FechaFin = Convert.ToDateTime(item.FechaFin).ToString(dateFormat());



                // When an open, unmodified play exists, every play is first switched off. The next
                // check then turns Estado back on only for the plays open today. When no such play
                // exists, every stored Estado passes through unchanged, so plays already closed by
                // saveDataJson keep the flag they were saved with.
                if (dataUpd != null)
                {
                    item.Estado = false;
                }

                // Same test as the query above, applied to each item. More than one play can end
                // up true if their date ranges overlap today.
                if (Convert.ToDateTime(FechaInicio) <= Convert.ToDateTime(dateNow) && Convert.ToDateTime(FechaFin) >= Convert.ToDateTime(dateNow) && item.Modificado == false)
                {
                    item.Estado = true;
                }
                data.Add(item);
            }

            return data;
        }

        public void pruebaData()
        {

        }
        /// <summary>
        /// Expands the consumer-credit rate table to eight rows: the stored first row plus seven
        /// generated ones. Each new row adds 1 to valConsumo, subtracts 2 from valX and adds 0.20
        /// to valICV, starting from the previous row. Example: a first row (20, 90, 1.0) gives (21,
        /// 88, 1.2), (22, 86, 1.4) and so on up to (27, 76, 2.4). Throws if the stored list is
        /// empty.
        /// </summary>
        public List<Consumo> selectDataConsumo(int idSimulador)
        {
            List<Consumo> dataConsumoReturn = new List<Consumo>();
            List<Consumo> dataConsumo = SelectParametrizacion(idSimulador).parametrizacion.consumo;
            dataConsumoReturn.Add(dataConsumo[0]);
            for (int i = 0; i < 7; i++)
            {

                // Both branches of the conditional read the same row, because at i == 0 the
                // previous row is index 0. Each step therefore builds on the row added just before
                // it. playResult matches rates exactly against valConsumo, so only these eight
                // rates resolve.
                Consumo datax = new Consumo
                {
                    valConsumo = dataConsumoReturn[i].valConsumo + 1,
                    valX = i == 0 ? dataConsumoReturn[0].valX - 2 : dataConsumoReturn[i].valX - 2,
                    valICV = i == 0 ? dataConsumoReturn[0].valICV + (Convert.ToDecimal(20) / 100) : dataConsumoReturn[i].valICV + (Convert.ToDecimal(20) / 100),
                };

                dataConsumoReturn.Add(datax);
            }
            return dataConsumoReturn;
        }
        /// <summary>
        /// Same scheme for ordinary credit with five rows in all. ValOrdinario steps by +1, valX by
        /// −5 and valICV by +0.20. Example: a first row (15, 80, 1.0) ends at (19, 60, 1.8).
        /// </summary>
        public List<Ordinario> selectDataOrdinario(int idSimulador)
        {
            List<Ordinario> dataOrdinarioReturn = new List<Ordinario>();
            List<Ordinario> dataOrdinario = SelectParametrizacion(idSimulador).parametrizacion.ordinario;
            dataOrdinarioReturn.Add(dataOrdinario[0]);
            for (int i = 0; i < 4; i++)
            {
                Ordinario datax = new Ordinario
                {
                    ValOrdinario = dataOrdinarioReturn[i].ValOrdinario + 1,
                    valX = i == 0 ? dataOrdinarioReturn[0].valX - 5 : dataOrdinarioReturn[i].valX - 5,
                    valICV = i == 0 ? dataOrdinarioReturn[0].valICV + (Convert.ToDecimal(20) / 100) : dataOrdinarioReturn[i].valICV + (Convert.ToDecimal(20) / 100),
                };

                dataOrdinarioReturn.Add(datax);
            }

            return dataOrdinarioReturn;
        }

        /// <summary>
        /// Returns a new object holding the seven stored paper-cost factors, one per credit line.
        /// playResult charges each factor divided by 10000 against the matching loan balance.
        /// </summary>
        public FactoresCostoPapeleria SelectDataFactoresCostoPapeleria(int idSimulador)
        {
            FactoresCostoPapeleria dataFactoresCostoPapeleria = SelectParametrizacion(idSimulador).parametrizacion.factorescostopapeleria;
            FactoresCostoPapeleria data = new FactoresCostoPapeleria
            {
                consumo = dataFactoresCostoPapeleria.consumo,
                ordinario = dataFactoresCostoPapeleria.ordinario,
                microcredito = dataFactoresCostoPapeleria.microcredito,
                corporativo = dataFactoresCostoPapeleria.corporativo,
                tesoreria = dataFactoresCostoPapeleria.tesoreria,
                tarjetasCredito = dataFactoresCostoPapeleria.tarjetasCredito,
                vivienda = dataFactoresCostoPapeleria.vivienda
            };
            return data;
        }
        /// <summary>
        /// Microcredit table with 18 rows: the stored first row plus 17 generated ones. Each row
        /// steps by +1 in value, −3 in valX and +0.25 in valICV. Example: (30, 95, 2.0) ends at
        /// (47, 44, 6.25).
        /// </summary>
        public List<Microcredito> selectDataMicrocredito(int idSimulador)
        {
            List<Microcredito> dataMicrocreditoReturn = new List<Microcredito>();
            List<Microcredito> dataMicrocredito = SelectParametrizacion(idSimulador).parametrizacion.microcredito;
            dataMicrocreditoReturn.Add(dataMicrocredito[0]);
            for (int i = 0; i < 17; i++)
            {
                Microcredito datax = new Microcredito
                {
                    valMicrocredito = dataMicrocreditoReturn[i].valMicrocredito + 1,
                    valX = i == 0 ? dataMicrocreditoReturn[0].valX - 3 : dataMicrocreditoReturn[i].valX - 3,
                    valICV = i == 0 ? dataMicrocreditoReturn[0].valICV + (Convert.ToDecimal(25) / 100) : dataMicrocreditoReturn[i].valICV + (Convert.ToDecimal(25) / 100),
                };

                dataMicrocreditoReturn.Add(datax);
            }

            return dataMicrocreditoReturn;
        }
        /// <summary>
        /// Corporate table with five rows. Each row steps by +1 in value, −10 in valX and +0.25 in
        /// valICV. Example: (10, 90, 0.5) ends at (14, 50, 1.5).
        /// </summary>
        public List<Corporativo> selectDataCorporativo(int idSimulador)
        {
            List<Corporativo> dataCorporativoReturn = new List<Corporativo>();
            List<Corporativo> dataCorporativo = SelectParametrizacion(idSimulador).parametrizacion.corporativo;
            dataCorporativoReturn.Add(dataCorporativo[0]);
            for (int i = 0; i < 4; i++)
            {
                Corporativo datax = new Corporativo
                {
                    valCorporativo = dataCorporativoReturn[i].valCorporativo + 1,
                    valX = i == 0 ? dataCorporativoReturn[0].valX - 10 : dataCorporativoReturn[i].valX - 10,
                    valICV = i == 0 ? dataCorporativoReturn[0].valICV + (Convert.ToDecimal(25) / 100) : dataCorporativoReturn[i].valICV + (Convert.ToDecimal(25) / 100),
                };

                dataCorporativoReturn.Add(datax);
            }

            return dataCorporativoReturn;
        }

        /// <summary>
        /// Treasury table with five rows. Each row steps by +1 in value, −20 in valX and +0.15 in
        /// valICV. Example: (8, 100, 0.3) ends at (12, 20, 0.9). A low starting valX turns negative
        /// within these steps.
        /// </summary>
        public List<Tesoreria> selectDataTesoreria(int idSimulador)
        {
            List<Tesoreria> dataTesoreriaReturn = new List<Tesoreria>();
            List<Tesoreria> dataTesoreria = SelectParametrizacion(idSimulador).parametrizacion.tesoreria;
            dataTesoreriaReturn.Add(dataTesoreria[0]);
            for (int i = 0; i < 4; i++)
            {
                Tesoreria datax = new Tesoreria
                {
                    valTesoreria = dataTesoreriaReturn[i].valTesoreria + 1,
                    valX = i == 0 ? dataTesoreriaReturn[0].valX - 20 : dataTesoreriaReturn[i].valX - 20,
                    valICV = i == 0 ? dataTesoreriaReturn[0].valICV + (Convert.ToDecimal(15) / 100) : dataTesoreriaReturn[i].valICV + (Convert.ToDecimal(15) / 100),
                };

                dataTesoreriaReturn.Add(datax);
            }

            return dataTesoreriaReturn;

        }
        /// <summary>
        /// Credit-card table with nine rows. Each row steps by +1 in value, −2 in valX and +0.38 in
        /// valICV. Example: (25, 70, 1.0) ends at (33, 54, 4.04).
        /// </summary>
        public List<TarjetasCredito> selectDataTarjetasCredito(int idSimulador)
        {
            List<TarjetasCredito> dataTarjetasCreditoReturn = new List<TarjetasCredito>();
            List<TarjetasCredito> dataTarjetasCredito = SelectParametrizacion(idSimulador).parametrizacion.tarjetascredito;

            dataTarjetasCreditoReturn.Add(dataTarjetasCredito[0]);

            for (int i = 0; i < 8; i++)
            {
                TarjetasCredito datax = new TarjetasCredito
                {
                    ValTerjetasCredito = dataTarjetasCreditoReturn[i].ValTerjetasCredito + 1,
                    valX = i == 0 ? dataTarjetasCreditoReturn[0].valX - 2 : dataTarjetasCreditoReturn[i].valX - 2,
                    valICV = i == 0 ? dataTarjetasCreditoReturn[0].valICV + (Convert.ToDecimal(38) / 100) : dataTarjetasCreditoReturn[i].valICV + (Convert.ToDecimal(38) / 100),
                };

                dataTarjetasCreditoReturn.Add(datax);
            }

            return dataTarjetasCreditoReturn;
        }
        /// <summary>
        /// Housing table with eight rows. Each row steps by +1 in value, −10 in valX and +0.25 in
        /// valICV. Example: (12, 95, 0.5) ends at (19, 25, 2.25).
        /// </summary>
        public List<Vivienda> selectDataVivienda(int idSimulador)
        {
            List<Vivienda> dataViviendaReturn = new List<Vivienda>();
            List<Vivienda> dataVivienda = SelectParametrizacion(idSimulador).parametrizacion.vivienda;
            dataViviendaReturn.Add(dataVivienda[0]);
            for (int i = 0; i < 7; i++)
            {
                Vivienda datax = new Vivienda
                {
                    valVivienda = dataViviendaReturn[i].valVivienda + 1,
                    valX = i == 0 ? dataViviendaReturn[0].valX - 10 : dataViviendaReturn[i].valX - 10,
                    valICV = i == 0 ? dataViviendaReturn[0].valICV + (Convert.ToDecimal(25) / 100) : dataViviendaReturn[i].valICV + (Convert.ToDecimal(25) / 100),
                };

                dataViviendaReturn.Add(datax);
            }

            return dataViviendaReturn;

        }

        /// <summary>
        /// Savings-account table with six rows. The stored first row is rescaled into a rate, then
        /// five rows follow in steps of 0.5. valX is always ten times the rate.
        /// </summary>
        public List<CaptacionCuentaAhorros> selectDataCaptacionCuentaAhorros(int idSimulador)
        {
            List<CaptacionCuentaAhorros> dataCaptacionCuentaAhorrosReturn = new List<CaptacionCuentaAhorros>();
            List<CaptacionCuentaAhorros> dataCaptacionCuentaAhorros = SelectParametrizacion(idSimulador).parametrizacion.captacionCuentaAhorros;
            decimal num = 0.5m;
            dataCaptacionCuentaAhorrosReturn.Add(dataCaptacionCuentaAhorros[0]);
            // Divides the stored amount by 100000 and multiplies by 100, which is the same as
            // dividing by 1000. Trailing zeros are then trimmed from its text form before parsing
            // it back. Example: 2500 becomes 2.500, then "2.5", then 2.5. This writes into the
            // freshly loaded element, not into the stored JSON.
            dataCaptacionCuentaAhorrosReturn[0].valCaptacionCuentaAhorros = Convert.ToDecimal(((dataCaptacionCuentaAhorrosReturn[0].valCaptacionCuentaAhorros / 100000) * 100).ToString().TrimEnd('0'));
            // valX is the rate times 10, so 2.5 gives 25. playResult later uses valX / 100 as the
            // share of base money captured.
            dataCaptacionCuentaAhorrosReturn[0].valX = dataCaptacionCuentaAhorrosReturn[0].valCaptacionCuentaAhorros * 10;
            for (int i = 0; i < 5; i++)
            {
                // Each step adds 0.5, so from 2.5 the rows are 3.0, 3.5, 4.0, 4.5 and 5.0, with
                // valX 30 to 50. playResult matches the chosen savings rate exactly against these
                // values. A nonzero rate such as 2.75 finds no row, and reading its valX throws.
                decimal val = dataCaptacionCuentaAhorrosReturn[i].valCaptacionCuentaAhorros + num;
                CaptacionCuentaAhorros datax = new CaptacionCuentaAhorros
                {
                    valCaptacionCuentaAhorros = val,
                    valX = val * 10
                };
                dataCaptacionCuentaAhorrosReturn.Add(datax);
            }

            return dataCaptacionCuentaAhorrosReturn;
        }

        /// <summary>
        /// Returns only the stored first current-account row. playResult reads its valX as the
        /// percentage of the other three captures held in current accounts.
        /// </summary>
        public List<CaptacionCuentaCorriente> selectCaptacionCuentaCorriente(int idSimulador)
        {
            List<CaptacionCuentaCorriente> dataCaptacionCuentaCorrienteReturn = new List<CaptacionCuentaCorriente>();
            List<CaptacionCuentaCorriente> dataCaptacionCuentaCorriente = SelectParametrizacion(idSimulador).parametrizacion.captacionCuentaCorriente;
            dataCaptacionCuentaCorrienteReturn.Add(dataCaptacionCuentaCorriente[0]);
            return dataCaptacionCuentaCorrienteReturn;
        }
        /// <summary>
        /// Six-month deposit table with five rows. The rate steps by +1 and valX by +10, and there
        /// is no valICV here. Example: (5, 40) ends at (9, 80).
        /// </summary>
        public List<CaptacionSMeses> selectCaptacionSMeses(int idSimulador)
        {
            List<CaptacionSMeses> dataCaptacionSMesesReturn = new List<CaptacionSMeses>();
            List<CaptacionSMeses> dataCaptacionSMeses = SelectParametrizacion(idSimulador).parametrizacion.captacion6Meses;
            dataCaptacionSMesesReturn.Add(dataCaptacionSMeses[0]);
            for (int i = 0; i < 4; i++)
            {
                CaptacionSMeses datax = new CaptacionSMeses
                {
                    valCaptacion6Meses = dataCaptacionSMesesReturn[i].valCaptacion6Meses + 1,
                    valX = i == 0 ? dataCaptacionSMesesReturn[0].valX + 10 : dataCaptacionSMesesReturn[i].valX + 10
                };
                dataCaptacionSMesesReturn.Add(datax);
            }

            return dataCaptacionSMesesReturn;
        }

        /// <summary>
        /// Twelve-month deposit table with five rows, same steps as the six-month one. Example: (6,
        /// 50) ends at (10, 90).
        /// </summary>
        public List<CaptacionDMeses> selectCaptacionDMeses(int idSimulador)
        {
            List<CaptacionDMeses> dataCaptacionDMes = new List<CaptacionDMeses>();
            List<CaptacionDMeses> captacion12Meses = SelectParametrizacion(idSimulador).parametrizacion.captacion12Meses;
            dataCaptacionDMes.Add(captacion12Meses[0]);
            for (int i = 0; i < 4; i++)
            {
                CaptacionDMeses datax = new CaptacionDMeses
                {
                    valCaptacion12Meses = dataCaptacionDMes[i].valCaptacion12Meses + 1,
                    valX = i == 0 ? dataCaptacionDMes[0].valX + 10 : dataCaptacionDMes[i].valX + 10
                };
                dataCaptacionDMes.Add(datax);
            }
            return dataCaptacionDMes;
        }

        /// <summary>
        /// Returns a new dataRandom whose six properties reference the lists of the loaded
        /// document. Its monthly values are the ones last saved by saveDataJson.
        /// </summary>
        public dataRandom SelectDataRadmon(int idSimulador)
        {
            dataRandom dataRandom = SelectParametrizacion(idSimulador).parametrizacion.dataRandom;
            dataRandom data = new dataRandom()
            {
                tasaUsura = dataRandom.tasaUsura,
                encajeCuentaAhorros = dataRandom.encajeCuentaAhorros,
                encajeCuentaCorriente = dataRandom.encajeCuentaCorriente,
                encaje6Meses = dataRandom.encaje6Meses,
                encaje12Meses = dataRandom.encaje12Meses,
                tes = dataRandom.tes
            };

            return data;
        }

        /// <summary>
        /// Draws new monthly values for the six random series and returns them without saving. The
        /// new object shares its lists with the loaded document, so the writes below change those
        /// same element objects. Only element 0 of each series is filled; any further elements keep
        /// their stored values. saveDataJson is the only caller here that persists the result.
        /// </summary>
        public dataRandom SaveDataRandom(int idSimulador)
        {
            //parametrización para datatRadom
            dataRandom dataRandom = SelectParametrizacion(idSimulador).parametrizacion.dataRandom;

            //Nuevo data random
            dataRandom data = new dataRandom()
            {
                tasaUsura = dataRandom.tasaUsura,
                encajeCuentaAhorros = dataRandom.encajeCuentaAhorros,
                encajeCuentaCorriente = dataRandom.encajeCuentaCorriente,
                encaje6Meses = dataRandom.encaje6Meses,
                encaje12Meses = dataRandom.encaje12Meses,
                tes = dataRandom.tes
            };


            // One generator serves all 72 draws of this call.
            Random ran = new Random();
            decimal num;decimal num2;
            //Data tasaUsura
            num = data.tasaUsura[0].minimo;
            // Each month gets minimo + NextDouble × (maximo − minimo), which lies from minimo up
            // to maximo. The arithmetic runs in double and is converted back to decimal. Example:
            // minimo 10, maximo 20 and a draw of 0.25 give 12.5. If minimo equals maximo, every
            // month equals it. playResult does not read this series; it reaches the client through
            // selectJson.
            num2 = data.tasaUsura[0].maximo;
            data.tasaUsura[0].mes1 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes2 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes3 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes4 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes5 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes6 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes7 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes8 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes9 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes10 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes11 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tasaUsura[0].mes12 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));

            //Data encajeCuentaAhorros
            num = data.encajeCuentaAhorros[0].minimo;
            // Savings-account reserve series, drawn the same way. playResult picks mes1 to mes12
            // from it by play number and applies that percentage to the savings balance.
            num2 = data.encajeCuentaAhorros[0].maximo;
            data.encajeCuentaAhorros[0].mes1 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes2 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes3 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes4 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes5 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes6 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes7 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes8 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes9 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes10 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes11 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaAhorros[0].mes12 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));

            //Data encajeCuentaCorriente
            num = data.encajeCuentaCorriente[0].minimo;
            // Current-account reserve series. playResult applies its monthly percentage to the
            // current-account balance.
            num2 = data.encajeCuentaCorriente[0].maximo;
            data.encajeCuentaCorriente[0].mes1 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes2 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes3 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes4 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes5 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes6 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes7 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes8 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes9 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes10 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes11 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encajeCuentaCorriente[0].mes12 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));

            //Data encaje6Meses
            num = data.encaje6Meses[0].minimo;
            // Six-month deposit reserve series. playResult applies its monthly percentage to the
            // six-month balance.
            num2 = data.encaje6Meses[0].maximo;
            data.encaje6Meses[0].mes1 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes2 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes3 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes4 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes5 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes6 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes7 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes8 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes9 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes10 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes11 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje6Meses[0].mes12 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));

            //Data encaje12Meses
            num = data.encaje12Meses[0].minimo;
            // Twelve-month deposit reserve series. playResult applies its monthly percentage to
            // the twelve-month balance.
            num2 = data.encaje12Meses[0].maximo;
            data.encaje12Meses[0].mes1 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes2 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes3 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes4 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes5 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes6 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes7 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes8 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes9 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes10 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes11 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.encaje12Meses[0].mes12 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));

            //Data TasaReferencia
            num = data.tes[0].minimo;
            // Series drawn for tes in the same way. playResult does not read it.
            num2 = data.tes[0].maximo;
            data.tes[0].mes1 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes2 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes3 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes4 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes5 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes6 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes7 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes8 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes9 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes10 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes11 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));
            data.tes[0].mes12 = Convert.ToDecimal(((ran.NextDouble() * ((double)num2 - (double)num)) + (double)num));

            return data;
        }

        /// <summary>
        /// Saves the configuration in three steps: it redraws the random series, closes the play
        /// open today, and writes the document back. jugadas and Estado come from the caller and
        /// dataRandom from the new draw. Every other parametrización value is the stored one, so
        /// the expanded rate tables returned by selectJson are not written. Returns true whenever
        /// it finishes.
        /// </summary>
        public bool saveDataJson(DataJson data)
        {
            bool res = true;
            // Drawn before anything else, so each save replaces every month of every series with
            // new values. Results that playResult computes afterwards shift with them.
            dataRandom dataRandom = SaveDataRandom(data.idSimulador); 
            var dateNow = DateTime.Now.ToString(dateFormat());
            var parameters = SelectParametrizacion(data.idSimulador);
            // Same open-today test as SelectFechasJugadas, but applied to the caller's calendar
            // rather than the stored one.
            var resUpd = data.jugadas.Where(x => Convert.ToDateTime(Convert.ToDateTime(x.FechaInicio).ToString(dateFormat())) <= Convert.ToDateTime(dateNow) && Convert.ToDateTime(Convert.ToDateTime(x.FechaFin).ToString(dateFormat())) >= Convert.ToDateTime(dateNow) && x.Modificado == false).FirstOrDefault();

            if (resUpd != null)
            {
                // Removes every entry sharing the open play's Jugada, then adds the matched entry
                // back with Modificado set. The list holds it once, and it moves to the end. Once
                // Modificado is true, the play no longer passes the open-today test. A second save
                // on the same day therefore closes the next unmodified open play, if there is one.
                data.jugadas = data.jugadas.Where(x => x.Jugada != resUpd.Jugada).ToList();
                resUpd.Modificado = true;
                data.jugadas.Add(resUpd);
            }

            // The caller's calendar replaces the stored one entirely, including plays that were
            // not open today.
            parameters.jugadas = data.jugadas;
            parameters.parametrizacion.dataRandom = dataRandom;
            parameters.Estado = data.Estado;

            var dataObje = Util.SetDataJsonTransaccionesBancarias(parameters);

            EstructJsonDto dataSave = new EstructJsonDto
            {
                SimuladorId = data.idSimulador,
                JsonData = dataObje
            };

            // Overwrites the stored JSON for this simulator in a single update. The method's
            // result does not depend on the outcome of this update.
            _genericDal.UpdJsonSimulador(dataSave);

            return res;
        }

        /// <summary>
        /// Stores one play of one student. The method reads DatosVarsJson from the record that
        /// ExistUser returns, so a non-null record is expected even for a student with no data yet.
        /// There are three outcomes. With no JSON yet, a new record holding this play is inserted.
        /// A play with the same numeroJugada has its captacion, colocacion and finalizado
        /// overwritten. Otherwise the play is appended and PasoId is set to its number. Returns
        /// true whenever it finishes.
        /// </summary>
        public bool saveData(SaveData data, DatosUserDto user)
        {
            var resUser = _genericDal.ExistUser(user.SimuladorId, user.IdentAlumno, user.Grupo, false); //Validar jugada usuario existente
            List<SaveData> saveData = new List<SaveData>();
            SaveDataPlay play = new SaveDataPlay();
            // A null DatosVarsJson is the marker for a student who has never saved a play in this
            // simulator and group.
            if (resUser.DatosVarsJson != null)
            {
                SaveDataPlay plays = Util.GetDataUserTransaccionBancarias(resUser.DatosVarsJson);
                var jugada = plays.Jugada.Where(x => x.numeroJugada == data.numeroJugada).FirstOrDefault();
                // The match is on numeroJugada alone, so saving play 3 twice updates the first
                // play 3 found rather than adding a second one.
                if (jugada != null)
                {
                    // Only these three fields are replaced. Sustentacion, GestionGerente and
                    // PasoId of an existing play keep their saved values, and the record returned
                    // by ExistUser is written back with the new JSON.
                    plays.Jugada.Where(x => x.numeroJugada == data.numeroJugada).FirstOrDefault().captacion = data.captacion;
                    plays.Jugada.Where(x => x.numeroJugada == data.numeroJugada).FirstOrDefault().colocacion = data.colocacion;
                    plays.Jugada.Where(x => x.numeroJugada == data.numeroJugada).FirstOrDefault().finalizado = data.finalizado;
                    resUser.DatosVarsJson = Util.SetDataUserTransaccionesBancarias(plays);
                    _genericDal.UpdateUser(resUser);
                }
                else
                {
                    // The appended list is the deserialized one, so earlier plays keep every
                    // field. The update is built from the caller's user fields and not from the
                    // record that ExistUser returned.
                    saveData = plays.Jugada;
                    saveData.Add(data);
                    play.Jugada = saveData;
                    _genericDal.UpdateUser(new DatosUserDto
                    {
                        DatosVarsJson = Util.SetDataUserTransaccionesBancarias(play),
                        IdentAlumno = user.IdentAlumno,
                        SimuladorId = user.SimuladorId,
                        PasoId = data.numeroJugada,
                        Grupo = user.Grupo
                    });
                }
            }
            else
            {
                // First play for this student, so the record is created with a one-element list
                // and PasoId set to this play number.
                saveData.Add(data);
                play.Jugada = saveData;
                _genericDal.InsertSimulacion(new DatosUserDto
                {
                    DatosVarsJson = Util.SetDataUserTransaccionesBancarias(play),
                    IdentAlumno = user.IdentAlumno,
                    SimuladorId = user.SimuladorId,
                    PasoId = data.numeroJugada,
                    Grupo = user.Grupo
                });
            } 


            return true;
        }

        /// <summary>
        /// Returns the student's saved plays as deserialized by Util, or null when the record holds
        /// no JSON yet. Nothing is recomputed here.
        /// </summary>
        public SaveDataPlay selectPlayUser(DatosUserDto user)
        {
            var resUser = _genericDal.ExistUser(user.SimuladorId, user.IdentAlumno, user.Grupo, false);
            if (resUser.DatosVarsJson != null)
            {
                var plays = Util.GetDataUserTransaccionBancarias(resUser.DatosVarsJson);

                return plays;
            }

            return null;

        }
        /// <summary>
        /// Recomputes every saved play of a student into a results table. Each row holds one value
        /// per play, keyed by numeroJugada. Returns null when the student has no saved plays. Rate
        /// lookups use the expanded tables from selectJson, and reserve percentages use the random
        /// series last drawn by saveDataJson, so results change after each configuration save.
        /// </summary>
        public listData playResult(DatosUserDto user)
        {
            var resUser = _genericDal.ExistUser(user.SimuladorId, user.IdentAlumno, user.Grupo, false); //Validar jugada usuario existente
            if (resUser.DatosVarsJson != null)
            {
                var plays = Util.GetDataUserTransaccionBancarias(resUser.DatosVarsJson); 
                // The configuration is loaded once per call here. Every play in the loop reads
                // from this same object.
                var jsonData = selectJson(user.SimuladorId);
  
                // result collects one ItemResult per play. Only data, the table of rows, is
                // returned.
                Resultados result = new Resultados{

                    jugada = new List<ItemResult>()
                };
                listData data = new listData
                {
                    filaData = new List<ItemResultData>()
                };

                // Each ItemResultData is one output row: an id, a display name and a list of
                // values, one per play. Rows 1 to 26 form the income statement. Rows 27 to 54 hold
                // cash, reserve, portfolio, loan balances and overdue amounts. The later rows hold
                // totals, captures, equity, money and ratios.
                ItemResultData fila1 = new ItemResultData()
                {
                    id = 1,
                    name = "Ingresos",
                    data = new List<value>()
                };
                ItemResultData fila2 = new ItemResultData()
                {
                    id = 2,
                    name = "Consumo",
                    data = new List<value>()
                };
                ItemResultData fila3 = new ItemResultData()
                {
                    id = 3,
                    name = "Ordinario",
                    data = new List<value>()
                };
                ItemResultData fila4 = new ItemResultData()
                {
                    id = 4,
                    name = "Microcrédito",
                    data = new List<value>()
                };
                ItemResultData fila5 = new ItemResultData()
                {
                    id = 5,
                    name = "Corporativo",
                    data = new List<value>()
                };
                ItemResultData fila6 = new ItemResultData()
                {
                    id = 6,
                    name = "Tesorería",
                    data = new List<value>()
                };
                ItemResultData fila7 = new ItemResultData()
                {
                    id = 7,
                    name = "Tarjetas de crédito",
                    data = new List<value>()
                };
                ItemResultData fila8 = new ItemResultData()
                {
                    id = 8,
                    name = "Vivienda",
                    data = new List<value>()
                };
                ItemResultData fila10 = new ItemResultData()
                {
                    id = 10,
                    name = "Costo de ventas",
                    data = new List<value>()
                };
                ItemResultData fila11 = new ItemResultData()
                {
                    id = 11,
                    name = "Cuentas de ahorros",
                    data = new List<value>()
                };
                ItemResultData fila12 = new ItemResultData()
                {
                    id = 12,
                    name = "Cuentas Corrientes (R)",
                    data = new List<value>()
                };
                ItemResultData fila13 = new ItemResultData()
                {
                    id = 13,
                    name = "CDT's 6 Meses",
                    data = new List<value>()
                };
                ItemResultData fila14 = new ItemResultData()
                {
                    id = 14,
                    name = "CDT's 12 Meses",
                    data = new List<value>()
                };
                ItemResultData fila15 = new ItemResultData()
                {
                    id = 15,
                    name = "Papeleria y MOD",
                    data = new List<value>()
                };
                ItemResultData fila16 = new ItemResultData()
                {
                    id = 16,
                    name = "Gasto por cartera vencida",
                    data = new List<value>()
                };
                ItemResultData fila17 = new ItemResultData()
                {
                    id = 17,
                    name = "Utilidad Bruta (R)",
                    data = new List<value>()
                };
                ItemResultData fila18 = new ItemResultData()
                {
                    id = 18,
                    name = "Gastos Administrativos",
                    data = new List<value>()
                };
                ItemResultData fila19 = new ItemResultData()
                {
                    id = 19,
                    name = "Depreciaciones",
                    data = new List<value>()
                };
                ItemResultData fila20 = new ItemResultData()
                {
                    id = 20,
                    name = "EBIT",
                    data = new List<value>()
                };
                ItemResultData fila24 = new ItemResultData()
                {
                    id = 24,
                    name = "EBT",
                    data = new List<value>()
                };
                ItemResultData fila25 = new ItemResultData()
                {
                    id = 25,
                    name = "Impuestos",
                    data = new List<value>()
                };
                ItemResultData fila26 = new ItemResultData()
                {
                    id = 26,
                    name = "UNF",
                    data = new List<value>()
                };
                ItemResultData fila27 = new ItemResultData()
                {
                    id = 27,
                    name = "Disponible y Caja",
                    data = new List<value>()
                };
                ItemResultData fila28 = new ItemResultData()
                {
                    id = 28,
                    name = "Encaje",
                    data = new List<value>()
                };
                ItemResultData fila29 = new ItemResultData()
                {
                    id = 29,
                    name = "Titulos Deuda Pública",
                    data = new List<value>()
                };
                ItemResultData fila30 = new ItemResultData()
                {
                    id = 30,
                    name = "Cartera",
                    data = new List<value>()
                };
                ItemResultData fila41 = new ItemResultData
                {
                    id = 41,
                    name = "Consumo",
                    data = new List<value>()
                };

                ItemResultData fila42 = new ItemResultData
                {
                    id = 42,
                    name = "Ordinario",
                    data = new List<value>()
                };
                ItemResultData fila43 = new ItemResultData
                {
                    id = 43,
                    name = "Microcredito",
                    data = new List<value>()
                };
                ItemResultData fila44 = new ItemResultData
                {
                    id = 44,
                    name = "Corporativo",
                    data = new List<value>()
                };
                ItemResultData fila45 = new ItemResultData
                {
                    id = 45,
                    name = "Tesoreria",
                    data = new List<value>()
                };
                ItemResultData fila46 = new ItemResultData
                {
                    id = 46,
                    name = "Tarjeta de crédito",
                    data = new List<value>()
                };
                ItemResultData fila47 = new ItemResultData
                {
                    id = 47,
                    name = "Vivienda",
                    data = new List<value>()
                };
                ItemResultData fila48 = new ItemResultData
                {
                    id = 48,
                    name = "Consumo ICV",
                    data = new List<value>()
                };
                ItemResultData fila49 = new ItemResultData
                {
                    id = 49,
                    name = "Ordinario ICV",
                    data = new List<value>()
                };
                ItemResultData fila50 = new ItemResultData
                {
                    id = 50,
                    name = "Microcrédito ICV",
                    data = new List<value>()
                };
                ItemResultData fila51 = new ItemResultData
                {
                    id = 51,
                    name = "Corporativo ICV",
                    data = new List<value>()
                };
                ItemResultData fila52 = new ItemResultData
                {
                    id = 52,
                    name = "Tesorería ICV",
                    data = new List<value>()
                };
                ItemResultData fila53 = new ItemResultData
                {
                    id = 53,
                    name = "Tarjeta de crédito ICV",
                    data = new List<value>()
                };
                ItemResultData fila54 = new ItemResultData
                {
                    id = 54,
                    name = "Vivienda ICV",
                    data = new List<value>()
                };
                ItemResultData fila55 = new ItemResultData
                {
                    id = 49,
                    name = "TOTAL ACTIVOS",
                    data = new List<value>()
                };
                ItemResultData fila56 = new ItemResultData()
                {
                    id = 50,
                    name = "Captaciones",
                    data = new List<value>()
                };
                ItemResultData fila57 = new ItemResultData()
                {
                    id = 51,
                    name = "Cuenta de Ahorros",
                    data = new List<value>()
                };
                ItemResultData fila58 = new ItemResultData()
                {
                    id = 52,
                    name = "Cuentas Corrientes",
                    data = new List<value>()
                };
                ItemResultData fila59 = new ItemResultData()
                {
                    id = 53,
                    name = "CDT's 6 Meses",
                    data = new List<value>()
                };
                ItemResultData fila60 = new ItemResultData()
                {
                    id = 54,
                    name = "CDT's 12 Meses",
                    data = new List<value>()
                };
                ItemResultData fila62 = new ItemResultData()
                {
                    id = 56,
                    name = "Capital Social",
                    data = new List<value>()
                };
                ItemResultData fila63 = new ItemResultData()
                {
                    id = 57,
                    name = "Utilidades Acumuladas",
                    data = new List<value>()
                };
                ItemResultData fila64 = new ItemResultData()
                {
                    id = 58,
                    name = "Resultado del ejercicio",
                    data = new List<value>()
                };
                ItemResultData fila65 = new ItemResultData()
                {
                    id = 59,
                    name = "Total Patrimonio",
                    data = new List<value>()
                };
                ItemResultData fila66 = new ItemResultData()
                {
                    id = 60,
                    name = "Dinero Cero",
                    data = new List<value>()
                };
                ItemResultData fila67 = new ItemResultData()
                {
                    id = 61,
                    name = "Dinero Inicio",
                    data = new List<value>()
                };
                ItemResultData fila68 = new ItemResultData()
                {
                    id = 62,
                    name = "Dinero Captación",
                    data = new List<value>()
                };
                ItemResultData fila69 = new ItemResultData()
                {
                    id = 63,
                    name = "Dinero Total",
                    data = new List<value>()
                };
                ItemResultData fila70 = new ItemResultData()
                {
                    id = 64,
                    name = "Margen Solvencia",
                    data = new List<value>()
                };
                ItemResultData fila71 = new ItemResultData()
                {
                    id = 65,
                    name = "ROE",
                    data = new List<value>()
                };
                ItemResultData fila72 = new ItemResultData()
                {
                    id = 66,
                    name = "ROA",
                    data = new List<value>()
                };
                // The relation row carries text labels in dataRelacion instead of numbers in data.
                ItemResultData fila73 = new ItemResultData()
                {
                    id = 67,
                    name = "Relación ROA/ROE",
                    dataRelacion = new List<valueText>()
                };
                // These four rows carry text in descripcion, filled from fields of the plays below
                // instead of from numbers.
                ItemResultData fila74 = new ItemResultData()
                {
                    id = 68,
                    name = "Estrategia del cuatrimestre",
                    descripcion = ""
                };
                ItemResultData fila75 = new ItemResultData()
                {
                    id = 69,
                    name = "Estrategia del cuatrimestre",
                    descripcion = ""
                };
                ItemResultData fila76 = new ItemResultData()
                {
                    id = 70,
                    name = "Estrategia del cuatrimestre",
                    descripcion = ""
                };
                ItemResultData fila77 = new ItemResultData()
                {
                    id = 71,
                    name = "Informe Anual",
                    descripcion = ""
                };


                // Running sum of the net result of every play processed so far, including the
                // current one. It feeds the accumulated-profit row.
                decimal constDividendos = 0;
                // Plays are processed in ascending play number, which the running sum depends on.
                // A play saved out of order still lands under its own number.
                foreach (SaveData jugada in plays.Jugada.OrderBy(j => j.numeroJugada))
                {
                    // ==== CAPATACIÓN ==== //
                    SaveDataCaptacion captacion = jugada.captacion;

                    // ==== COLOCACIÓN ==== //
                    SaveDataColocacion colocacion = jugada.colocacion;

                    // The three strategy texts come from plays 4, 8 and 12. If one of those plays
                    // is missing, its row keeps the empty description.
                    if (jugada.numeroJugada == 4) {
                        fila74.descripcion = jugada.Sustentacion;
                    }
                    if (jugada.numeroJugada == 8) {
                        fila75.descripcion = jugada.Sustentacion;
                    }
                    if (jugada.numeroJugada == 12) {
                        fila76.descripcion = jugada.Sustentacion;
                    }

                    // Overwritten on every play, so the annual report text is the one from the
                    // highest play number saved.
                    fila77.descripcion = jugada.GestionGerente;

                     ItemResult ResultReturn = new ItemResult
                     {
                         idJugada = jugada.numeroJugada,
                         estadoResultadoIntegral = new EstadoResultadoIntegral(),
                         estadoSituacionFinanciera = new EstadoSituacionFinanciera(),
                         TotalActivos = new TotalActivos(),
                         TotalPasivos = new TotalPasivos(),
                         IndicadoresInternos = new IndicadoresInternos()
                     };

                    EstadoSituacionFinanciera estadoSituacionFinanciera = new EstadoSituacionFinanciera()
                    {
                        TitulosDeudaPublica = 0
                    };

                    // ==== PARÁMETROS ==== //
                    
                    // Consumo
                    List<Consumo> ParamConsumo = jsonData.parametrizacion.consumo;

                    // Ordinario
                    List<Ordinario> ParamOrdinario = jsonData.parametrizacion.ordinario;

                    // Microcrédito
                    List<Microcredito> ParamMicrocredito = jsonData.parametrizacion.microcredito;

                    // Corporativo
                    List<Corporativo> ParamCorporativo = jsonData.parametrizacion.corporativo;

                    // Tesoreria
                    List<Tesoreria> ParamTesoreria = jsonData.parametrizacion.tesoreria;

                    // Tarjetas de crédito
                    List<TarjetasCredito> ParamTarjetasCredito = jsonData.parametrizacion.tarjetascredito;

                    // Vivienda
                    List<Vivienda> ParamVivienda = jsonData.parametrizacion.vivienda;

                    // Factores Costo Papeleria
                    FactoresCostoPapeleria ParamFactorCostoPapeleria = jsonData.parametrizacion.factorescostopapeleria;

                    // === Total Activos === //
                    TotalActivos totalActivos = new TotalActivos();

                    // CAPTACIÓN
                    List<CaptacionCuentaAhorros> ParamCaptacionCuentaAhorros = jsonData.parametrizacion.captacionCuentaAhorros;

                    List<CaptacionSMeses> ParamCaptacionCuentaMeses6  = jsonData.parametrizacion.captacion6Meses;

                    List<CaptacionDMeses> ParamCaptacionCuentaMeses12 = jsonData.parametrizacion.captacion12Meses;

                    List<DineroUniverso> DineroUniverso = jsonData.parametrizacion.dineroUniverso;


                    // A rate of 0 means the product is unused and yields 0 without a lookup. Any
                    // other rate must equal a row of the expanded savings table, or FirstOrDefault
                    // returns null and reading valX throws. valX is a percentage, so 30 becomes
                    // 0.30.
                    decimal CaptacionCuentaAhorrosICV = captacion.captacionCuentaAhorros.tasa == 0 ? 0 :
                        (ParamCaptacionCuentaAhorros.Where(x => x.valCaptacionCuentaAhorros == captacion.captacionCuentaAhorros.tasa).FirstOrDefault().valX / 100);


                    // Savings balance = valX share × first dineroUniverso value × participation
                    // share. Example: 0.30 × 10000 × (50 / 100) = 1500.
                    totalActivos.CuentasAhorros = CaptacionCuentaAhorrosICV
                        * (DineroUniverso[0].val
                        * (captacion.captacionCuentaAhorros.participacion / 100));

                    fila57.data.Add(new value { id = jugada.numeroJugada, data = totalActivos.CuentasAhorros });


                    // Six-month deposits follow the same rule against their own table, with the
                    // same rate-0 shortcut and the same failure on an unmatched rate.
                    decimal CaptacionCMeses6ICV = captacion.captacion6Meses.tasa == 0 ? 0 :
                        (ParamCaptacionCuentaMeses6.Where(x => x.valCaptacion6Meses == captacion.captacion6Meses.tasa).FirstOrDefault().valX / 100);

                    // Example: valX 40, base 10000 and participation 20 give 0.40 × 10000 × 0.20 =
                    // 800.
                    totalActivos.Capatacion6Meses = CaptacionCMeses6ICV
                        * (DineroUniverso[0].val
                        * (captacion.captacion6Meses.participacion / 100));

                    fila59.data.Add(new value { id = jugada.numeroJugada, data = totalActivos.Capatacion6Meses });

                    // Twelve-month deposits follow the same rule against their own table.
                    decimal CaptacionCMeses12ICV = captacion.captacion12Meses.tasa == 0 ? 0 :
                        (ParamCaptacionCuentaMeses12.Where(x => x.valCaptacion12Meses == captacion.captacion12Meses.tasa).FirstOrDefault().valX / 100);

                    totalActivos.Captacion12Meses = CaptacionCMeses12ICV
                        * (DineroUniverso[0].val
                        * (captacion.captacion12Meses.participacion / 100));

                    fila60.data.Add(new value { id = jugada.numeroJugada, data = totalActivos.Captacion12Meses });

                    // Current accounts carry no choice of their own. They are the stored valX
                    // percentage of the single current-account row, applied to the three chosen
                    // captures. Example: captures of 1500, 800 and 700 with valX 10 give 300.
                    totalActivos.CuentasCorrientes = (totalActivos.CuentasAhorros + totalActivos.Capatacion6Meses + totalActivos.Captacion12Meses) * (jsonData.parametrizacion.captacionCuentaCorriente[0].valX / 100);

                    fila58.data.Add(new value { id = jugada.numeroJugada, data = totalActivos.CuentasCorrientes });

                    // Total captured money. With the example above this is 1500 + 800 + 700 + 300
                    // = 3300.
                    totalActivos.Captaciones = totalActivos.CuentasAhorros + totalActivos.Capatacion6Meses + totalActivos.Captacion12Meses + totalActivos.CuentasCorrientes;

                    fila56.data.Add(new value { id = jugada.numeroJugada, data = totalActivos.Captaciones });

                    // DINERO
                    TotalPatrimonio totalPatrimonio = new TotalPatrimonio()
                    {
                        DineroCero = 5000,
                        DineroInicio = 0,
                        DineroCaptacion = totalActivos.Captaciones
                    };

                    fila66.data.Add(new value { id = jugada.numeroJugada, data = totalPatrimonio.DineroCero });
                    fila67.data.Add(new value { id = jugada.numeroJugada, data = totalPatrimonio.DineroInicio });
                    fila68.data.Add(new value { id = jugada.numeroJugada, data = totalPatrimonio.DineroCaptacion });

                    // Money available to lend = the fixed 5000 starting money + 0 + captures. With
                    // captures of 3300 this is 8300, and every loan balance below is a share of
                    // it.
                    totalPatrimonio.DineroTotal = totalPatrimonio.DineroCero + totalPatrimonio.DineroInicio + totalPatrimonio.DineroCaptacion;

                    fila69.data.Add(new value { id = jugada.numeroJugada, data = totalPatrimonio.DineroTotal });

                    // COLOCACIÓN
                    decimal ConsumoICVR = colocacion.consumo.tasa == 0 ? 0 :      
                        (ParamConsumo.Where(x => x.valConsumo == colocacion.consumo.tasa).FirstOrDefault().valX);

                    // Each loan balance = valX% of the matched row × participation% × DineroTotal.
                    // A rate of 0 gives 0 without a lookup, and an unmatched rate throws. Example:
                    // valX 88, participation 25 and DineroTotal 8300 give 0.88 × 0.25 × 8300 =
                    // 1826.
                    estadoSituacionFinanciera.Consumo = (ConsumoICVR / 100)
                        * ((colocacion.consumo.participacion / 100) * totalPatrimonio.DineroTotal);


                    fila41.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.Consumo });


                    // Ordinary credit follows the consumer rule against its own table and
                    // participation.
                    decimal OrdinarioICVR = colocacion.ordinario.tasa == 0 ? 0 :
                       (ParamOrdinario.Where(x => x.ValOrdinario == colocacion.ordinario.tasa).FirstOrDefault().valX);

                    estadoSituacionFinanciera.Ordinario = (OrdinarioICVR / 100)
                        * ((colocacion.ordinario.participacion / 100) * totalPatrimonio.DineroTotal);


                    fila42.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.Ordinario });


                    // Microcredit follows the same rule against the 18-row microcredit table.
                    decimal MicrocreditoICVR = colocacion.microcredito.tasa == 0 ? 0 :
                        (ParamMicrocredito.Where(x => x.valMicrocredito == colocacion.microcredito.tasa).FirstOrDefault().valX);

                    estadoSituacionFinanciera.Microcredito = (MicrocreditoICVR / 100)
                        * ((colocacion.microcredito.participacion / 100) * totalPatrimonio.DineroTotal);


                    fila43.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.Microcredito });                

                    // Corporate balance follows the same rule. Only its overdue lookup further
                    // down differs.
                    decimal CorporativoICVR = colocacion.corporativo.tasa == 0 ? 0 :
                        (ParamCorporativo.Where(x => x.valCorporativo == colocacion.corporativo.tasa).FirstOrDefault().valX);

                    estadoSituacionFinanciera.Corporativo = (CorporativoICVR / 100)
                        * ((colocacion.corporativo.participacion / 100) * totalPatrimonio.DineroTotal);


                    fila44.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.Corporativo });    

                    // Treasury balance follows the same rule against its five-row table.
                    decimal TesoreriaICVR = colocacion.tesoreria.tasa == 0 ? 0 :
                        (ParamTesoreria.Where(x => x.valTesoreria == colocacion.tesoreria.tasa).FirstOrDefault().valX);

                    estadoSituacionFinanciera.Tesoreria = (TesoreriaICVR / 100)
                        * ((colocacion.tesoreria.participacion / 100) * totalPatrimonio.DineroTotal);


                    fila45.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.Tesoreria });   


                    // Credit-card balance is matched on ValTerjetasCredito, spelled as in the DTO.
                    decimal TarjetasCreditoICVR = colocacion.tarjetascredito.tasa == 0 ? 0 :
                        (ParamTarjetasCredito.Where(x => x.ValTerjetasCredito == colocacion.tarjetascredito.tasa).FirstOrDefault().valX);

                    estadoSituacionFinanciera.TarjetasCredito = (TarjetasCreditoICVR / 100)
                        * ((colocacion.tarjetascredito.participacion / 100) * totalPatrimonio.DineroTotal);

                    fila46.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.TarjetasCredito });   


                    // Housing balance follows the same rule against its eight-row table.
                    decimal ViviendaICVR = colocacion.vivienda.tasa == 0 ? 0 :
                        (ParamVivienda.Where(x => x.valVivienda == colocacion.vivienda.tasa).FirstOrDefault().valX);

                    estadoSituacionFinanciera.Vivienda = (ViviendaICVR / 100)
                        * ((colocacion.vivienda.participacion / 100) * totalPatrimonio.DineroTotal);

                    fila47.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.Vivienda });   


                    // These are the same lists as the Param variables above, read again from
                    // jsonData under shorter names for the overdue step.
                    List<Consumo> Consumo = jsonData.parametrizacion.consumo;
                    List<Ordinario> Ordinario = jsonData.parametrizacion.ordinario;
                    List<Microcredito> Microcredito = jsonData.parametrizacion.microcredito;
                    List<Corporativo> Corporativo = jsonData.parametrizacion.corporativo;
                    List<Tesoreria> Tesoreria = jsonData.parametrizacion.tesoreria;
                    List<TarjetasCredito> TarjetasCredito = jsonData.parametrizacion.tarjetascredito;
                    List<Vivienda> Vivienda = jsonData.parametrizacion.vivienda;
         

                    // CONTABILIDAD
                    decimal ConsumoICV = colocacion.consumo.tasa == 0 ? 0 :
                        (Consumo.Where(x => x.valConsumo == colocacion.consumo.tasa).FirstOrDefault().valICV);

                    // Overdue portion = valICV% of the balance. Example: valICV 1.2 on 1826 gives
                    // 21.912. A zero rate gives 0, and an unmatched nonzero rate throws as in the
                    // balance lookup.
                    estadoSituacionFinanciera.ConsumoIcv = (ConsumoICV / 100) * estadoSituacionFinanciera.Consumo;

                    fila48.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.ConsumoIcv });


                    // Ordinary overdue portion follows the same rule.
                    decimal OrdinarioICV = colocacion.ordinario.tasa == 0 ? 0 :
                        (Ordinario.Where(x => x.ValOrdinario == colocacion.ordinario.tasa).FirstOrDefault().valICV);

                    estadoSituacionFinanciera.OrdinarioIcv = (OrdinarioICV / 100) * estadoSituacionFinanciera.Ordinario;


                    fila49.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.OrdinarioIcv });

                    // Microcredit overdue portion follows the same rule.
                    decimal MicrocreditoICV = colocacion.microcredito.tasa == 0 ? 0 :
                        (Microcredito.Where(x => x.valMicrocredito == colocacion.microcredito.tasa).FirstOrDefault().valICV);

                    estadoSituacionFinanciera.MicrocreditoIcv = (MicrocreditoICV / 100) * estadoSituacionFinanciera.Microcredito;

                    fila50.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.MicrocreditoIcv });
       

                    // The corporate lookup has no rate-0 shortcut. An unmatched rate gives a null
                    // row, and its valICV falls back to 0 instead of throwing. A rate of 0 still
                    // resolves if the table holds a row with value 0.
                    Corporativo CorporativoICV = Corporativo.Where(x => x.valCorporativo == colocacion.corporativo.tasa).FirstOrDefault();

                    estadoSituacionFinanciera.CorporativoIcv = estadoSituacionFinanciera.Corporativo * ((CorporativoICV?.valICV ?? 0) / 100);

                    fila51.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.CorporativoIcv });

                    // Treasury overdue portion follows the shortcut-and-throw rule of the other
                    // lines.
                    decimal TesoreriaICV = colocacion.tesoreria.tasa == 0 ? 0 :
                        (Tesoreria.Where(x => x.valTesoreria == colocacion.tesoreria.tasa).FirstOrDefault().valICV);

                    estadoSituacionFinanciera.TesoreriaIcv = (TesoreriaICV / 100) * estadoSituacionFinanciera.Tesoreria;

                    fila52.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.TesoreriaIcv });     

                    // Credit-card overdue portion follows the same rule.
                    decimal TarjetasCreditoICV = colocacion.tarjetascredito.tasa == 0 ? 0 :
                       (TarjetasCredito.Where(x => x.ValTerjetasCredito == colocacion.tarjetascredito.tasa).FirstOrDefault().valICV);

                    estadoSituacionFinanciera.TarjetasCreditoIcv = (TarjetasCreditoICV / 100) * estadoSituacionFinanciera.TarjetasCredito;

                    fila53.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.TarjetasCreditoIcv });         

                    // Housing overdue portion follows the same rule.
                    decimal ViviendaICV = colocacion.vivienda.tasa == 0 ? 0 :
                        (Vivienda.Where(x => x.valVivienda == colocacion.vivienda.tasa).FirstOrDefault().valICV);

                    estadoSituacionFinanciera.ViviendaIcv = (ViviendaICV / 100) * estadoSituacionFinanciera.Vivienda;

                    fila54.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.ViviendaIcv });            


                    // Total loan portfolio, the sum of the seven balances. It is subtracted from
                    // money to give cash and added back into total assets.
                    estadoSituacionFinanciera.Cartera = estadoSituacionFinanciera.Consumo
                        + estadoSituacionFinanciera.Ordinario
                        + estadoSituacionFinanciera.Microcredito
                        + estadoSituacionFinanciera.Corporativo
                        + estadoSituacionFinanciera.Tesoreria
                        + estadoSituacionFinanciera.TarjetasCredito
                        + estadoSituacionFinanciera.Vivienda;
                    fila30.data.Add(new value { id = jugada.numeroJugada, data = estadoSituacionFinanciera.Cartera });

                    // ESTADO DE RESULTADO INTEGRAL

                    EstadoResultadoIntegral estadoResultadoIntegral = new EstadoResultadoIntegral();

                    // Monthly interest = balance × ((1 + annual rate / 100)^(1/12) − 1). The
                    // exponent is 1/12 written out, and the power is taken in double before
                    // returning to decimal. Example: rate 21 gives 1.21^(1/12) ≈ 1.016012, so a
                    // balance of 1826 earns about 29.24.
                    estadoResultadoIntegral.Consumo =
                        estadoSituacionFinanciera.Consumo * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (colocacion.consumo.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );                

                    fila2.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Consumo });


                    // Ordinary interest uses the same monthly conversion of the chosen ordinary
                    // rate.
                    estadoResultadoIntegral.Ordinario =
                        estadoSituacionFinanciera.Ordinario * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (colocacion.ordinario.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );
           

                    fila3.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Ordinario });

                    // Microcredit interest uses the same monthly conversion.
                    estadoResultadoIntegral.Microcredito =
                        estadoSituacionFinanciera.Microcredito * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (colocacion.microcredito.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );

                    fila4.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Microcredito });

                    // Corporate interest uses the same monthly conversion.
                    estadoResultadoIntegral.Corporativo =
                        estadoSituacionFinanciera.Corporativo * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (colocacion.corporativo.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );
                 

                    fila5.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Corporativo });

                    // Treasury interest uses the same monthly conversion.
                    estadoResultadoIntegral.Tesoreria =
                        estadoSituacionFinanciera.Tesoreria * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (colocacion.tesoreria.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );                

                    fila6.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Tesoreria });

                    // Credit-card interest uses the same monthly conversion.
                    estadoResultadoIntegral.TarjetasCredito =
                        estadoSituacionFinanciera.TarjetasCredito * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (colocacion.tarjetascredito.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );        

                    fila7.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.TarjetasCredito });

                    // Housing interest uses the same monthly conversion.
                    estadoResultadoIntegral.Vivienda =
                        estadoSituacionFinanciera.Vivienda * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (colocacion.vivienda.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );        

                    fila8.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Vivienda });

                    // Interest paid on savings uses the same monthly conversion of the chosen
                    // savings rate. A rate of 0 gives 0.
                    estadoResultadoIntegral.CuentasAhorros =
                        totalActivos.CuentasAhorros * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (captacion.captacionCuentaAhorros.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );        

                    fila11.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.CuentasAhorros });

                    // Current-account interest is computed with the savings-account rate.
                    estadoResultadoIntegral.CuentaCorriente =
                        totalActivos.CuentasCorrientes * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (captacion.captacionCuentaAhorros.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );                

                    fila12.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.CuentaCorriente });

                    // Six-month deposit interest uses its own chosen rate.
                    estadoResultadoIntegral.Captacion6Meses =
                        totalActivos.Capatacion6Meses * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (captacion.captacion6Meses.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );                

                    fila13.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Captacion6Meses });

                    // Twelve-month deposit interest uses its own chosen rate.
                    estadoResultadoIntegral.Captacion12Meses =
                        totalActivos.Captacion12Meses * (
                            Convert.ToDecimal(
                                Math.Pow(
                                    Convert.ToDouble(1 + (captacion.captacion12Meses.tasa / 100)), 0.0833333333333333) - 1
                                )
                            );                

                    fila14.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Captacion12Meses });

                    // Paper and direct labour cost = each balance × factor / 100 / 100, which is
                    // factor / 10000 of each line. Example: a factor of 50 on 1826 gives 9.13.
                    decimal PapeleriaMO = ((estadoSituacionFinanciera.Consumo * (ParamFactorCostoPapeleria.consumo / 100)) / 100) +
                       ((estadoSituacionFinanciera.Ordinario * (ParamFactorCostoPapeleria.ordinario / 100)) / 100) +
                        ((estadoSituacionFinanciera.Microcredito * (ParamFactorCostoPapeleria.microcredito / 100)) / 100) +
                        ((estadoSituacionFinanciera.Corporativo * (ParamFactorCostoPapeleria.corporativo / 100)) / 100) +
                        ((estadoSituacionFinanciera.Tesoreria * (ParamFactorCostoPapeleria.tesoreria / 100)) / 100) +
                        ((estadoSituacionFinanciera.TarjetasCredito * (ParamFactorCostoPapeleria.tarjetasCredito / 100)) / 100) +
                        ((estadoSituacionFinanciera.Vivienda * (ParamFactorCostoPapeleria.vivienda / 100)) / 100);

                    fila15.data.Add(new value { id = jugada.numeroJugada, data = PapeleriaMO });

                    // Sum of the seven overdue amounts, reported as the expense for overdue
                    // portfolio.
                    decimal CarteraVincenda = estadoSituacionFinanciera.ConsumoIcv +
                        estadoSituacionFinanciera.OrdinarioIcv +
                        estadoSituacionFinanciera.MicrocreditoIcv +
                        estadoSituacionFinanciera.CorporativoIcv +
                        estadoSituacionFinanciera.TesoreriaIcv +
                        estadoSituacionFinanciera.TarjetasCreditoIcv +
                        estadoSituacionFinanciera.ViviendaIcv;

                    fila16.data.Add(new value { id = jugada.numeroJugada, data = CarteraVincenda });

                    // Cost of sales is the sum of five terms: interest on savings, interest on
                    // six-month deposits, interest on twelve-month deposits, paper cost and
                    // overdue expense.
                    decimal CostoVentas = (estadoResultadoIntegral.CuentasAhorros +
                        estadoResultadoIntegral.Captacion6Meses +
                        estadoResultadoIntegral.Captacion12Meses +
                        PapeleriaMO +
                        CarteraVincenda
                    );

                    fila10.data.Add(new value { id = jugada.numeroJugada, data = CostoVentas });


                    // Income is the monthly interest of the seven credit lines plus the Tes
                    // property of the statement object.
                    estadoResultadoIntegral.Ingresos = estadoResultadoIntegral.Consumo +
                        estadoResultadoIntegral.Ordinario +
                        estadoResultadoIntegral.Microcredito +
                        estadoResultadoIntegral.Corporativo +
                        estadoResultadoIntegral.Tesoreria +
                        estadoResultadoIntegral.TarjetasCredito +
                        estadoResultadoIntegral.Vivienda +
                        estadoResultadoIntegral.Tes;

                    fila1.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.Ingresos });

                    // Gross profit = income − cost of sales. Example: income 120 and cost 70 give
                    // 50.
                    estadoResultadoIntegral.UtilidadBruta = estadoResultadoIntegral.Ingresos - CostoVentas;

                    fila17.data.Add(new value { id = jugada.numeroJugada, data = estadoResultadoIntegral.UtilidadBruta });



                    // Administrative expense is a tier fee chosen by total captures. Thresholds
                    // are checked from dineroUniverso index 3 down to 1, and the first one met
                    // supplies its por value. Below index 1's threshold the fee is 0. Example:
                    // thresholds 1000, 5000 and 10000 at indices 1 to 3 with captures of 6000
                    // select index 2.
                    decimal GastosAdministrativos = totalActivos.Captaciones >= DineroUniverso[3].val ? DineroUniverso[3].por :
                        totalActivos.Captaciones >= DineroUniverso[2].val ? DineroUniverso[2].por :
                        totalActivos.Captaciones >= DineroUniverso[1].val ? DineroUniverso[1].por :
                        0;

                    fila18.data.Add(new value { id = jugada.numeroJugada, data = GastosAdministrativos });

                    // Depreciation is 10% of the administrative fee, so 200 gives 20.
                    decimal Depreciaciones = (GastosAdministrativos * 10) / 100;

                    fila19.data.Add(new value { id = jugada.numeroJugada, data = Depreciaciones });

                    // EBIT = gross profit − administrative expense − depreciation. Example: 50 −
                    // 200 − 20 = −170.
                    decimal fila22Result = estadoResultadoIntegral.UtilidadBruta - GastosAdministrativos - Depreciaciones;

                    fila20.data.Add(new value { id = jugada.numeroJugada, data = fila22Result });

                    // The added and subtracted zeros leave EBT equal to EBIT.
                    decimal fila24Result = fila22Result + 0 - 0 - 0;

                    fila24.data.Add(new value { id = jugada.numeroJugada, data = fila24Result });

                    decimal Impuestos = 0;

                    // Taxes are 30% of a positive EBT only, and a loss pays nothing. EBT 100 gives
                    // 30, and EBT −170 gives 0.
                    if (fila24Result > 0)
                    {
                        Impuestos = (fila24Result * 30) / 100;
                    }

                    fila25.data.Add(new value { id = jugada.numeroJugada, data = Impuestos });

                    // Net result = EBT − taxes. It goes to the row named UNF and drives equity and
                    // ratios below.
                    decimal fila27Result = fila24Result - Impuestos;

                    fila26.data.Add(new value { id = jugada.numeroJugada, data = fila27Result });


                    // Reserve percentages come from element 0 of each random series, and the month
                    // is picked by play number.
                    minMax minMaxAhorro = jsonData.parametrizacion.dataRandom.encajeCuentaAhorros[0];
                // Play n reads mesn, so play 5 uses mes5. A play numbered outside 1 to 12 gets 0,
                // and its reserve is zero.
                decimal valEncajeMes1 = jugada.numeroJugada == 1 ? minMaxAhorro.mes1 :
                    jugada.numeroJugada == 2 ? minMaxAhorro.mes2 :
                    jugada.numeroJugada == 3 ? minMaxAhorro.mes3 :
                    jugada.numeroJugada == 4 ? minMaxAhorro.mes4 :
                    jugada.numeroJugada == 5 ? minMaxAhorro.mes5 :
                    jugada.numeroJugada == 6 ? minMaxAhorro.mes6 :
                    jugada.numeroJugada == 7 ? minMaxAhorro.mes7 :
                    jugada.numeroJugada == 8 ? minMaxAhorro.mes8 :
                    jugada.numeroJugada == 9 ? minMaxAhorro.mes9 :
                    jugada.numeroJugada == 10 ? minMaxAhorro.mes10 :
                    jugada.numeroJugada == 11 ? minMaxAhorro.mes11 :
                    jugada.numeroJugada == 12 ? minMaxAhorro.mes12 :
                    0;

                // Savings reserve = savings balance × month% / 100. Example: 1500 at 8.5 gives
                // 127.5.
                decimal EncajeCuentas1Result = totalActivos.CuentasAhorros * (Convert.ToDecimal(valEncajeMes1) / 100);


                minMax minMaxCorriente = jsonData.parametrizacion.dataRandom.encajeCuentaCorriente[0];
                // The current-account month is picked the same way from its own series.
                decimal valEncajeMes2 = jugada.numeroJugada == 1 ? minMaxCorriente.mes1 :
                    jugada.numeroJugada == 2 ? minMaxCorriente.mes2 :
                    jugada.numeroJugada == 3 ? minMaxCorriente.mes3 :
                    jugada.numeroJugada == 4 ? minMaxCorriente.mes4 :
                    jugada.numeroJugada == 5 ? minMaxCorriente.mes5 :
                    jugada.numeroJugada == 6 ? minMaxCorriente.mes6 :
                    jugada.numeroJugada == 7 ? minMaxCorriente.mes7 :
                    jugada.numeroJugada == 8 ? minMaxCorriente.mes8 :
                    jugada.numeroJugada == 9 ? minMaxCorriente.mes9 :
                    jugada.numeroJugada == 10 ? minMaxCorriente.mes10 :
                    jugada.numeroJugada == 11 ? minMaxCorriente.mes11 :
                    jugada.numeroJugada == 12 ? minMaxCorriente.mes12 :
                    0;

                // Applied to the current-account balance derived from the other captures.
                decimal EncajeCuentas2Result = totalActivos.CuentasCorrientes * (Convert.ToDecimal(valEncajeMes2) / 100);


                minMax minMax6Meses = jsonData.parametrizacion.dataRandom.encaje6Meses[0];
                // The six-month deposit month is picked the same way.
                decimal valEncajeMes3 = jugada.numeroJugada == 1 ? minMax6Meses.mes1 :
                    jugada.numeroJugada == 2 ? minMax6Meses.mes2 :
                    jugada.numeroJugada == 3 ? minMax6Meses.mes3 :
                    jugada.numeroJugada == 4 ? minMax6Meses.mes4 :
                    jugada.numeroJugada == 5 ? minMax6Meses.mes5 :
                    jugada.numeroJugada == 6 ? minMax6Meses.mes6 :
                    jugada.numeroJugada == 7 ? minMax6Meses.mes7 :
                    jugada.numeroJugada == 8 ? minMax6Meses.mes8 :
                    jugada.numeroJugada == 9 ? minMax6Meses.mes9 :
                    jugada.numeroJugada == 10 ? minMax6Meses.mes10 :
                    jugada.numeroJugada == 11 ? minMax6Meses.mes11 :
                    jugada.numeroJugada == 12 ? minMax6Meses.mes12 :
                    0;

                decimal EncajeCuentas3Result = totalActivos.Capatacion6Meses * (Convert.ToDecimal(valEncajeMes3) / 100);


                minMax minMax12Meses = jsonData.parametrizacion.dataRandom.encaje12Meses[0];
                // The twelve-month deposit month is picked the same way.
                decimal valEncajeMes4 = jugada.numeroJugada == 1 ? minMax12Meses.mes1 :
                    jugada.numeroJugada == 2 ? minMax12Meses.mes2 :
                    jugada.numeroJugada == 3 ? minMax12Meses.mes3 :
                    jugada.numeroJugada == 4 ? minMax12Meses.mes4 :
                    jugada.numeroJugada == 5 ? minMax12Meses.mes5 :
                    jugada.numeroJugada == 6 ? minMax12Meses.mes6 :
                    jugada.numeroJugada == 7 ? minMax12Meses.mes7 :
                    jugada.numeroJugada == 8 ? minMax12Meses.mes8 :
                    jugada.numeroJugada == 9 ? minMax12Meses.mes9 :
                    jugada.numeroJugada == 10 ? minMax12Meses.mes10 :
                    jugada.numeroJugada == 11 ? minMax12Meses.mes11 :
                    jugada.numeroJugada == 12 ? minMax12Meses.mes12 :
                    0;

                decimal EncajeCuentas4Result = totalActivos.Captacion12Meses * (Convert.ToDecimal(valEncajeMes4) / 100);


                // Total reserve, the sum of the four capture reserves. It lowers cash and counts
                // in total assets.
                decimal EncajeResult = EncajeCuentas1Result +
                    EncajeCuentas2Result +
                    EncajeCuentas3Result +
                    EncajeCuentas4Result;

                fila28.data.Add(new value { id = jugada.numeroJugada, data = EncajeResult });


                // Only positive play numbers add to the sum, and the current play is included
                // before the row is written. Example: net results 40, −10 and 25 for plays 1 to 3
                // give accumulated values 40, 30 and 55.
                constDividendos += jugada.numeroJugada > 0 ? fila27Result : 0;

                // Share capital is a fixed 5000 for every play, matching the fixed starting money.
                TotalPasivos CapitalResult = new TotalPasivos
                {
                    CapitalSocial = 5000,
                    UtilidadesAcumuladas = constDividendos
                };

                fila62.data.Add(new value { id = jugada.numeroJugada, data = CapitalResult.CapitalSocial });

                fila63.data.Add(new value { id = jugada.numeroJugada, data = CapitalResult.UtilidadesAcumuladas });

                CapitalResult.ResultadoEjercicio = fila27Result;

                fila64.data.Add(new value { id = jugada.numeroJugada, data = CapitalResult.ResultadoEjercicio });

                // Total equity = capital + this play's result. Accumulated profits are reported
                // but not added. Example: 5000 + 25 = 5025.
                decimal fila30Result = CapitalResult.CapitalSocial + CapitalResult.ResultadoEjercicio;

                fila65.data.Add(new value { id = jugada.numeroJugada, data = fila30Result });

                // Cash = money − portfolio − reserve + result. The added zeros change nothing.
                decimal fila31Result = totalPatrimonio.DineroTotal - estadoSituacionFinanciera.Cartera - EncajeResult + 0 + 0 + CapitalResult.ResultadoEjercicio;

                fila27.data.Add(new value { id = jugada.numeroJugada, data = fila31Result });

                // Total assets = cash + reserve + portfolio. This reduces to money + result, so
                // 8300 + 25 = 8325.
                decimal final = fila31Result + EncajeResult + estadoSituacionFinanciera.Cartera;

                fila55.data.Add(new value { id = jugada.numeroJugada, data = final });


                // Equity divided by total assets, stored in the row named Margen Solvencia.
                // Example: 5025 / 8325 ≈ 0.6036. Decimal division throws if total assets are 0.
                decimal ROE = fila30Result / final;

                fila70.data.Add(new value { id = jugada.numeroJugada, data = ROE });

                // Net result divided by equity times 100, stored in the row named ROE. Example: 25
                // / 5025 × 100 ≈ 0.4975. It throws when equity is 0, which happens when the result
                // is −5000.
                decimal ROA = (fila27Result / fila30Result) * 100;

                fila71.data.Add(new value { id = jugada.numeroJugada, data = ROA });

                // EBIT divided by total assets times 100, stored in the row named ROA.
                decimal fila47value = (fila22Result / final) * 100;

                fila72.data.Add(new value { id = jugada.numeroJugada, data = fila47value });

                // Compares the two percentages written just above. The label is Positivo when the
                // ROA row value is below the ROE row value, Neutro when they are equal, and
                // Negativo otherwise.
                string RelacionROAROE = fila47value < ROA ? "Positivo"
                    : fila47value == ROA ? "Neutro" : "Negativo";

                valueText fila54value = new valueText
                {
                    id = jugada.numeroJugada,
                    data = RelacionROAROE
                };
                // One label per play, keyed by play number like the numeric rows.
                fila73.dataRelacion.Add(fila54value);

                // ASIGNACIÓN DE TODOS LOS OBJETOS CREADOS
                ResultReturn.TotalActivos = totalActivos;
                ResultReturn.TotalPatrimonio = totalPatrimonio;
                ResultReturn.estadoSituacionFinanciera = estadoSituacionFinanciera;


                result.jugada.Add(ResultReturn);

                }

                // Rows are added in this fixed order whether or not every play exists. ranking
                // finds rows by name, so a rename here changes its lookups.
                data.filaData.Add(fila1);
                data.filaData.Add(fila2);
                data.filaData.Add(fila3);
                data.filaData.Add(fila4);
                data.filaData.Add(fila5);
                data.filaData.Add(fila6);
                data.filaData.Add(fila7);
                data.filaData.Add(fila8);
                data.filaData.Add(fila10);
                data.filaData.Add(fila11);
                data.filaData.Add(fila13);
                data.filaData.Add(fila14);
                data.filaData.Add(fila15);
                data.filaData.Add(fila16);
                data.filaData.Add(fila17);
                data.filaData.Add(fila18);
                data.filaData.Add(fila19);
                data.filaData.Add(fila20);
                data.filaData.Add(fila24);
                data.filaData.Add(fila25);
                data.filaData.Add(fila26);
                data.filaData.Add(fila27);
                data.filaData.Add(fila28);
                data.filaData.Add(fila30);
                data.filaData.Add(fila41);
                data.filaData.Add(fila42);
                data.filaData.Add(fila43);
                data.filaData.Add(fila44);
                data.filaData.Add(fila45);
                data.filaData.Add(fila46);
                data.filaData.Add(fila47);
                data.filaData.Add(fila48);
                data.filaData.Add(fila49);
                data.filaData.Add(fila50);
                data.filaData.Add(fila51);
                data.filaData.Add(fila52);
                data.filaData.Add(fila53);
                data.filaData.Add(fila54);
                data.filaData.Add(fila55);
                data.filaData.Add(fila56);
                data.filaData.Add(fila57);
                data.filaData.Add(fila58);
                data.filaData.Add(fila59);
                data.filaData.Add(fila60);
                data.filaData.Add(fila62);
                data.filaData.Add(fila63);
                data.filaData.Add(fila64);
                data.filaData.Add(fila65);
                data.filaData.Add(fila66);
                data.filaData.Add(fila67);
                data.filaData.Add(fila68);
                data.filaData.Add(fila69);
                data.filaData.Add(fila70);
                data.filaData.Add(fila71);
                data.filaData.Add(fila72);
                data.filaData.Add(fila73);
                data.filaData.Add(fila74);
                data.filaData.Add(fila75);
                data.filaData.Add(fila76);
                data.filaData.Add(fila77);
                return data;
            }

            // No saved plays gives null. ranking treats null as a user without a score.
            return null;

        }
        
        /// <summary>
        /// Ranks the students of a group. For each user, playResult recomputes every saved play,
        /// and the best monthly score becomes the user's ranking. The list is then sorted by
        /// ranking from highest to lowest, and positions are numbered from 1.
        /// </summary>
        public List<RankingGame> ranking(string idGrupo, int numeroJugada)
        {
            List<RankingGame> resl = new List<RankingGame>();
            List<UserDto> users = _usuarioAdo.SelectListUserByGrupo(idGrupo);

            foreach (UserDto user in users)
            {

                decimal rentabilidad = 0;
                RankingGame rank = new RankingGame
                {
                    nombre = user.Nombre,
                    ranking = null
                };

                // The simulator id is fixed at 34 here rather than taken from a parameter. Every
                // user of the group is scored against that simulator's configuration.
                DatosUserDto datosUser = new DatosUserDto
                {
                    SimuladorId = 34,
                    IdentAlumno = user.Id,
                    Grupo = idGrupo
                };

                listData result = playResult(datosUser); 
                // Users with no saved plays skip scoring and keep a null ranking.
                if (result != null)
                {
                    var roe = result.filaData.Where(x => x.name == "ROE").FirstOrDefault();
                    var roa = result.filaData.Where(x => x.name == "ROA").FirstOrDefault();
                    var margenSol = result.filaData.Where(x => x.name == "Margen Solvencia").FirstOrDefault();
                    // Rows are found by name. The ROE row holds net result / equity × 100, the ROA
                    // row holds EBIT / total assets × 100, and Margen Solvencia holds equity /
                    // total assets, as written by playResult.
                    if (roe.data.Count > 0)
                    {
                        // Only play numbers 1 to 12 are scored. A number with no value in the ROE
                        // row is skipped.
                        for (int i = 1; i <= 12; i++)
                        {
                            if (result.filaData.Where(x => x.name == "ROE").FirstOrDefault().data.Where(x => x.id == i).FirstOrDefault() != null)
                            {
                                // Each trimestre field ends as the highest existing play number in
                                // its band: 1 to 4, 5 to 8 or 9 to 12. Example: plays 1, 2, 3 and
                                // 6 leave trimestre1 = 3 and trimestre2 = 6, and trimestre3 is not
                                // set.
                                if (i < 5)
                                {
                                    rank.trimestre1 = i;
                                }
                                if (i > 4 && i < 9)
                                {
                                    rank.trimestre2 = i;
                                }
                                if (i > 8)
                                {
                                    rank.trimestre3 = i;
                                }
                                // Monthly score = 0.5 × ROE row + 0.25 × ROA row + 0.25 × Margen
                                // Solvencia row. Example: values 0.50, 2.0 and 0.60 give 0.25 +
                                // 0.5 + 0.15 = 0.90.
                                decimal resultado = result.filaData.Where(x => x.name == "ROE").FirstOrDefault().data.Where(x => x.id == i).FirstOrDefault().data * Convert.ToDecimal(0.5) +
                                                    result.filaData.Where(x => x.name == "ROA").FirstOrDefault().data.Where(x => x.id == i).FirstOrDefault().data * Convert.ToDecimal(0.25) +
                                                    result.filaData.Where(x => x.name == "Margen Solvencia").FirstOrDefault().data.Where(x => x.id == i).FirstOrDefault().data * Convert.ToDecimal(0.25);

                                // Keeps the highest score. The zero check lets the first score
                                // replace the starting 0 even when it is negative, so scores −4
                                // and −2 end at −2 rather than 0.
                                if (resultado > rentabilidad)
                                {
                                    rentabilidad = resultado;
                                }
                                if(rentabilidad == 0)
                                {
                                    rentabilidad = resultado;
                                }
                            }
                        }
                        // Set only when the ROE row has values. A user with a record but nothing
                        // scored keeps a null ranking and no usuario.
                        rank.ranking = rentabilidad;
                        rank.usuario = user.Id;
                    }
                   

                }

                resl.Add(rank);
            }

            // Descending order puts null rankings after every numeric one, because nullable
            // comparison ranks null lowest.
            var resultOt = resl.OrderByDescending(o => o.ranking).ToList();
            int position = 1;
            // Positions run 1, 2, 3 and so on in the sorted order.
            foreach (RankingGame item in resultOt)
            {
                resultOt.Where(x => x.nombre == item.nombre).FirstOrDefault().position = position;
                position++;
            }
            return resultOt;

        }
        /// <summary>
        /// Short date pattern of the current culture. Callers format dates with it and parse them
        /// back with the same culture to drop the time of day, so the round trip matches whatever
        /// culture the process runs under.
        /// </summary>
        public string dateFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToString();
        }


    }
}
