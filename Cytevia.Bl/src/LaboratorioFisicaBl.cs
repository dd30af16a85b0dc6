/*
 * Creates and stores per-student random data for three physics lab simulators.
 * SelectDatosSimulacion finds a student's simulation record through GenericDal, or creates it from
 * the simulator's default JSON and then reads it again. Each SeleccionaDatosFisica method draws
 * fresh random parameters with System.Random, serializes them through Util into data.DatosVarsJson
 * and saves them with UpdateUser, so calling one again replaces what the student had stored.
 * Corrige reloads the stored third-lab JSON and redraws one value, and ActualizarSimulacion saves
 * the caller's data unchanged.
 */
using FluentDateTime;
using OfficeOpenXml;
using Cytevia.Ado;
using Cytevia.Dal;
using Cytevia.Dto;
using System;
using System.Collections.Generic;
using System.Web.Caching;

namespace Cytevia.Bl
{
    public class LaboratorioFisicaBl : ILaboratorioFisicaBl
    {
        /// <summary>
        /// All reads and writes of simulation records go through this one GenericDal instance.
        /// </summary>
        private readonly GenericDal _genericDal = new GenericDal();
        private readonly UsuarioAdo _usuarioAdo = new UsuarioAdo();
        /// <summary>
        /// Returns the student's stored simulation state and sets PrimerInicio from the argument.
        /// If no JSON is stored yet, it creates the record and calls itself with primerInicio true,
        /// so the caller can tell a new session from a resumed one. If the simulator has no default
        /// JSON, it returns an empty DTO.
        /// </summary>
        public DatosSimulacionDto SelectDatosSimulacion(DatosUserDto data, bool primerInicio)
        {
            DatosSimulacionDto datos = new DatosSimulacionDto();
            // The lookup keys are the simulator id, the student identifier and the group, and the
            // same three values in data are used again for the insert below.
            DatosUserDto user = _genericDal.ExistUser(data.SimuladorId, data.IdentAlumno,data.Grupo, false);
            if (user.DatosVarsJson != null)
            {
                datos.PrimerInicio = primerInicio;
                datos.DatosVarsJson = user.DatosVarsJson;
                datos.IdSimulacion = user.IdSimulacion;
                datos.IdentAlumno = user.IdentAlumno;
                datos.PasoId = user.PasoId;
            }
            else
            {
                // Seeds the new record with the simulator's template JSON by writing it into the
                // caller's data before the insert.
                data.DatosVarsJson = _genericDal.SelectJsonByIdSimulator(data.SimuladorId).JsonData;
                if (data.DatosVarsJson == null)
                {
                    return datos;
                }
                _genericDal.InsertSimulacion(data);
                // The recursive call runs the lookup again so the returned DTO carries the values
                // stored by the insert, such as IdSimulacion and PasoId, and not only what data
                // held.
                return SelectDatosSimulacion(data, true);
            }
            return datos;
        }
        /// <summary>
        /// Draws a new set of parameters for each section of the first lab, saves them as JSON on
        /// the student's record and returns them. Random.Next excludes its upper bound, so Next(7,
        /// 10) yields 7, 8 or 9.
        /// </summary>
        public LaboratorioFisicaIDto SeleccionaDatosFisicaI(DatosUserDto data)
        {
            LaboratorioFisicaIDto datos = new LaboratorioFisicaIDto();
            Random numero = new Random();

            // EXPERIMENTOS

            datos.Experimentos = new ExperimentosDto();
            // Resets progress: step 1, and six experiment entries with IDs 0 to 5, each with no
            // video watched and zero simulations run.
            datos.Experimentos.PasoId = 1;
            datos.Experimentos.Experimentos = new List<DatosSimulacionExperimentoDto>();

            for (int i = 0; i < 6; i++)
            {
                DatosSimulacionExperimentoDto experimento = new DatosSimulacionExperimentoDto();
                experimento.ID = i;
                experimento.VideoVisto = false;
                experimento.SimulacionesRealizadas = 0;
                datos.Experimentos.Experimentos.Add(experimento);
            }

            // MOVIMIENTO 1D

            datos.Movimiento1D = new Movimiento1DimensionDto();
            datos.Movimiento1D.Carros = new List<int>();
            // The three car values fall in overlapping ranges of 7 to 9, 9 to 11 and 11 to 13.
            datos.Movimiento1D.Carros.Add(numero.Next(7, 10));
            datos.Movimiento1D.Carros.Add(numero.Next(9, 12));
            datos.Movimiento1D.Carros.Add(numero.Next(11, 14));

            // MOVIMIENTO 2D

            datos.Movimiento2D = new Movimiento2DimensionesDto();
            datos.Movimiento2D.Tejo = new TejoDto();
            datos.Movimiento2D.Tejo.Lanzamientos = new List<LanzamientoDto>();
            datos.Movimiento2D.Tejo.Gravedad = (numero.Next(365, 375)) / 100;

            // DINAMICA

            datos.Dinamica = new DinamicaDto();
            datos.Dinamica.Registros = new List<RegistrosDto>();

            List<int> angulos = new List<int>();

            for (int i = 40; i <= 70; i += 5)
            {
                angulos.Add(i);
            }

            // The angle list holds 40, 45, …, 70 (seven values), so the index is 0 to 6 and each
            // angle is equally likely.
            int aleatorio = numero.Next(0, angulos.Count);

            datos.Dinamica.Angulo = angulos[aleatorio];

            // ENERGIA

            datos.Energia = new EnergiaDto();
            datos.Energia.Resultados = new List<ResultadosEnergiaDto>();

            // Calculamos la alutra de rebote.
            List<int> alturas = new List<int>();
            for (int i = 40; i <= 60; i += 5)
            {
                alturas.Add(i);
            }

            // Five heights (40 to 60 in steps of 5), and index 0 to 4.
            aleatorio = numero.Next(0, alturas.Count);
            datos.Energia.Altura = alturas[aleatorio];
            
            var carros = new List<string> { "curvabus", "curvafurgon", "curvacarrofamiliar" };
            var masas = new List<int>() { 7000, 5000, 2500 };
            // carros and masas are parallel lists matched by index, so both must keep the same
            // length and order.
            for (int i = 0; i < carros.Count; i++)
            {
                var resultados = new ResultadosEnergiaDto();
                resultados.Carro = carros[i];
                resultados.Masa = masas[i];
                resultados.X1 = 2;
                if (i == 0)
                {
                    // Integer division of 100 to 149 by 10 gives 10 to 14. The other two branches
                    // give 6 to 8 and 3 to 4.
                    resultados.X2 = (numero.Next(100, 150) / 10);
                }
                if (i == 1)
                {
                    resultados.X2 = (numero.Next(60, 90) / 10);
                }
                if (i == 2)
                {
                    resultados.X2 = (numero.Next(30, 50) / 10);
                }

                datos.Energia.Resultados.Add(resultados);
            }

            //COLISIONES

            datos.Colisiones = new ColisionesDto();
            datos.Colisiones.Carros = new List<CarroDto>();

            // The mass is 30 to 39. Each of the two cars below gets a mass of 100 to 149, an
            // initial speed of 4 to 6, and two final speeds of 1 to 2 and 4 to 5.
            datos.Colisiones.MasaMiguel = numero.Next(30, 40);

            for (int i = 0; i < 2; i++)
            {
                CarroDto carro = new CarroDto();
                carro.Masa = (numero.Next(100, 150));
                carro.VelocidadInicial = (numero.Next(4, 7));
                carro.VelocidadFinal = new List<int>();
                carro.VelocidadFinal.Add(numero.Next(1, 3));
                carro.VelocidadFinal.Add(numero.Next(4, 6));
                datos.Colisiones.Carros.Add(carro);
            }

            // ESTATICA

            datos.Estatica = new EstaticaDto { Resultados = new List<ResultadosEstaticaDto>() };
            List<int> longitudes = new List<int>();

            for (int i = 100; i <= 200; i += 5)
            {
                longitudes.Add(i);
            }

            // Twenty-one lengths from 100 to 200 in steps of 5.
            aleatorio = numero.Next(0, longitudes.Count);
            datos.Estatica.Longitud = longitudes[aleatorio];
            // Mass is 7.5 × length × 1000, so a length of 100 gives 750000. The control point is
            // half the length, so 100 gives 50.
            datos.Estatica.Masa = Math.Round(7.5f * datos.Estatica.Longitud * (Math.Pow(10, 3)), 2);
            datos.Estatica.PuntoControl = datos.Estatica.Longitud / 2;

            var carrosEstatica = new List<string> { "Bus", "Furgon", "Familiar" };
            var masasEstatica = new List<int>() { 7000, 5000, 2500 };

            for (int i = 0; i < carrosEstatica.Count; i++)
            {
                var resultadosEstatica = new ResultadosEstaticaDto();
                resultadosEstatica.Carro = carrosEstatica[i];
                // Force is 4.9 × (vehicle mass + mass from the length). With length 100 and the
                // 7000 bus, that is 4.9 × 757000, about 3709300.
                resultadosEstatica.Fuerza = Math.Round((9.8f / 2) * (masasEstatica[i] + datos.Estatica.Masa), 2);

                datos.Estatica.Resultados.Add(resultadosEstatica);
            }

            // Serializes the whole DTO and saves it, so what is stored matches the returned
            // object.
            data.DatosVarsJson = Util.SetJsonSimuladorFisicaI(datos);
            _genericDal.UpdateUser(data);
            return datos;
        }
        /// <summary>
        /// Builds the third lab's random parameters the same way as the first lab, with the same
        /// six-experiment reset, then saves them as JSON and returns them.
        /// </summary>
        public LaboratorioFisicaIIIDto SeleccionaDatosFisicaIII(DatosUserDto data)
        {
            var datos = new LaboratorioFisicaIIIDto();
            Random numero = new Random();

            // EXPERIMENTOS

            datos.Experimentos = new ExperimentosDto();
            datos.Experimentos.PasoId = 1;
            datos.Experimentos.Experimentos = new List<DatosSimulacionExperimentoDto>();

            for (int i = 0; i < 6; i++)
            {
                DatosSimulacionExperimentoDto experimento = new DatosSimulacionExperimentoDto();
                experimento.ID = i;
                experimento.VideoVisto = false;
                experimento.SimulacionesRealizadas = 0;
                datos.Experimentos.Experimentos.Add(experimento);
            }

            //Gases

            datos.Presion = new PresionDto
            {
                Presion = numero.Next(750, 900)
            };

            // Next(9, 15) / 10f gives 0.9 to 1.4 in steps of 0.1. Corrige uses the same rule.
            datos.Gas = new GasDto
            {
                Masa = Math.Round(numero.Next(9, 15) / 10f, 1),
                GasIdeal = new GasesDto()
            };

            datos.Gas.Temperaturas = new List<int>() { 300, 325, 350, 375, 400 };
            datos.Gas.Gases = new List<GasesDto>
            {
                new GasesDto {Nombre = "Oxígeno", Constante = .2598f},
                new GasesDto {Nombre = "Neón", Constante = .4119f},
                new GasesDto {Nombre = "Argón", Constante = .2081f},
                new GasesDto {Nombre = "Helio", Constante = 2.0769f},
                new GasesDto {Nombre = "Nitrógeno", Constante = .2968f}
            };

            // Replaces the empty GasesDto set in the initializer with one entry from the gas list.
            datos.Gas.GasIdeal= datos.Gas.Gases[numero.Next(0, 4)];

            // Sistemas Cerrados

            datos.SistemasCerrados = new SistemasCerradosDto();

            // Each of the three entries draws its values from its own ranges, for example 8 to 11,
            // 6 to 9 and 90 to 109 for the first.
            datos.SistemasCerrados.Recetas = new List<RecetasDto>()
            {
                new RecetasDto
                {
                    Mt = numero.Next(8, 12),
                    Ml = numero.Next(6, 10),
                    Tsat = numero.Next(90, 110)
                },
                new RecetasDto
                {
                    Mt = numero.Next(6, 9),
                    Ml = numero.Next(5, 8),
                    Tsat = numero.Next(80, 100)
                },
                new RecetasDto
                {
                    Mt = numero.Next(5, 10),
                    Ml = numero.Next(4, 8),
                    Tsat = numero.Next(70, 90)
                }
            };

            // Sistemas Abiertos

            datos.SistemasAbiertos = new SistemasAbiertosDto();

            datos.SistemasAbiertos.Grados = new List<int>()
            {
                numero.Next(2, 10),
                numero.Next(70, 90),
                numero.Next(40, 50)
            };

            // Máquinas

            datos.Maquinas = new MaquinasDto();
            // Next(15, 46) gives 15 to 45 inclusive. Each of the five values below is 50 to 100
            // inclusive.
            datos.Maquinas.Porcentaje = numero.Next(15, 46);
            datos.Maquinas.Quin = new List<int>()
            {
                numero.Next(50,101),
                numero.Next(50,101),
                numero.Next(50,101),
                numero.Next(50,101),
                numero.Next(50,101)
            };
            //Ciclos 
            int[] temperaturasL = { 20, 60, 100 };
            int[] temperaturasH = { 300, 350, 400 };
            float[] alturas = { 1.5f, 1.8f, 2f };
            int[] fuerzas = { 3, 4, 5 };
            int[] masas = { 50, 100, 150 };
            datos.Ciclos = new CiclosDto();
            // Each field picks its own index 0 to 2, so the values are drawn independently and any
            // combination can occur.
            datos.Ciclos.Low = temperaturasL[numero.Next(0, 3)];
            datos.Ciclos.High = temperaturasH[numero.Next(0, 3)];
            datos.Ciclos.Altura = alturas[numero.Next(0, 3)];
            datos.Ciclos.Fuerza = fuerzas[numero.Next(0, 3)];
            datos.Ciclos.Masa = masas[numero.Next(0, 3)];

            data.DatosVarsJson = Util.SetJsonSimuladorFisicaIII(datos);
            _genericDal.UpdateUser(data);
            return datos;
        }
        /// <summary>
        /// Builds the second lab's random parameters with the same experiment reset, saves them as
        /// JSON on the student's record and returns them.
        /// </summary>
        public LaboratorioFisicaIIDto SeleccionaDatosFisicaII(DatosUserDto data)
        {
            LaboratorioFisicaIIDto datos = new LaboratorioFisicaIIDto();
            Random numero = new Random();

            // EXPERIMENTOS

            datos.Experimentos = new ExperimentosDto();
            datos.Experimentos.PasoId = 1;
            datos.Experimentos.Experimentos = new List<DatosSimulacionExperimentoDto>();

            for (int i = 0; i < 6; i++)
            {
                DatosSimulacionExperimentoDto experimento = new DatosSimulacionExperimentoDto();
                experimento.ID = i;
                experimento.VideoVisto = false;
                experimento.SimulacionesRealizadas = 0;
                datos.Experimentos.Experimentos.Add(experimento);
            }

            // COULOMB 

            datos.Coulomb = new CoulombDto();

            //LEY DE OHM

            datos.Ohm = new OhmDto();

            // KIRCHHOFF

            datos.Kirchhoff = new KirchhoffDto();
            datos.Kirchhoff.Energias = new List<double>();
            datos.Kirchhoff.Resistencias = new List<ResistenciasDto>();
            datos.Kirchhoff.Voltajes = new List<int>();

            List<int> voltajes = new List<int>();

            int limiteInicial = 36, limiteFinal = 48;

            // Each pass fills the list with even voltages from a window, picks one, clears the
            // list and shifts the window down by 12. The windows are 36–48, 24–36 and 12–24, so
            // the three voltages come out in descending bands.
            for (int i = 0; i < 3; i++)
            {
                for (int j = limiteInicial; j <= limiteFinal; j += 2)
                {
                    voltajes.Add(j);
                }

                int aleatorio = numero.Next(0, voltajes.Count - 1);

                datos.Kirchhoff.Voltajes.Add(voltajes[aleatorio]);

                voltajes.Clear();
                limiteInicial -= 12;
                limiteFinal -= 12;
            }

            // The names, nominal values and true values are parallel arrays of nine entries
            // matched by index. Changing one without the others misaligns the resistors.
            var resistenciasNominales = new string[] { "café, negro, rojo, dorado", "café, verde, rojo, dorado", "rojo, rojo, rojo, dorado", "naranja, naranja, rojo, dorado", "amarillo, violeta, rojo, dorado", "verde, café, rojo, dorado", "azul, blanco, rojo, dorado", "violeta, verde, rojo, dorado", "gris, naranja, rojo, dorado" };
            var resitenciasNominalesR1R2R3 = new float[] { 1.0f, 1.5f, 2.2f, 3.3f, 4.7f, 5.1f, 6.9f, 7.5f, 8.2f };
            var resistenciasVerdaderasR1R2R3 = new float[] { 1.23f, 1.51f, 2.19f, 3.29f, 4.65f, 5.12f, 6.85f, 7.52f, 8.25f };
            for (int i = 0; i < resistenciasNominales.Length; i++)
            {
                ResistenciasDto resistencia = new ResistenciasDto()
                {
                    Nombre = resistenciasNominales[i],
                    ValorNominal = resitenciasNominalesR1R2R3[i],
                    ValorVerdadero = resistenciasVerdaderasR1R2R3[i]
                };
                datos.Kirchhoff.Resistencias.Add(resistencia);
            }

            //Inducción Magnética

            datos.Induccion = new InduccionDto();
            datos.Induccion.CampoMagnetico = 0;
            datos.Induccion.Ciclistas = new List<CiclistaDto>();

            List<double> camposMagneticos = new List<double>();

            // Accumulates 1, 1.2, 1.4 and so on by floating-point addition.
            for (double i = 1; i <= 2; i += 0.2)
            {
                camposMagneticos.Add(i);
            }

            // Always takes the second entry, about 1.2, so the field is fixed and not random.
            datos.Induccion.CampoMagnetico = camposMagneticos[1];

            var ciclistas = new string[] { "MarioMan", "Atalince", "Chapulin", "Trigo", "Beltran" };
            var frecuenciaPedaleo = new int[] { 110, 100, 80,  90,  95};

            for (int i = 0; i < ciclistas.Length; i++)
            {
                // Vrms is 0.1185 × pedalling rate × field, rounded to 2 decimals. For 110 that is
                // 0.1185 × 110 × 1.2, about 15.64.
                CiclistaDto ciclista = new CiclistaDto()
                {
                    Nombre = ciclistas[i],
                    Vrms = Math.Round(0.1185f * frecuenciaPedaleo[i] * datos.Induccion.CampoMagnetico, 2),
                    FrecuenciaPedaleo = frecuenciaPedaleo[i]
                };
                datos.Induccion.Ciclistas.Add(ciclista);
            }

            //Capacitancia

            datos.Capacitancia = new CapacitanciaDto();
            datos.Capacitancia.Resistencias = new List<ResistenciasDto>();

            List<int> voltajesCap = new List<int>();

            for (int i = 14; i <= 48; i += 2)
            {
                voltajesCap.Add(i);
            }

            // Eighteen even voltages from 14 to 48, any of which can be chosen.
            datos.Capacitancia.Voltaje = voltajesCap[numero.Next(0, voltajesCap.Count)];

            List<int> condensadores = new List<int>() { 1000, 2200, 3300, 4700 };

            datos.Capacitancia.Condensador = condensadores[numero.Next(0, condensadores.Count)];

            var resitenciasNominalesR1R2R3Cap = new float[] { 0.95f, 1.51f, 2.19f, 3.29f, 4.65f, 5.12f, 6.85f, 7.52f, 8.25f };

            // Reuses the Kirchhoff names and nominal values but takes true values from the
            // capacitance array. All three arrays have nine entries, so the loop bound fits each
            // of them.
            for (int i = 0; i < resistenciasVerdaderasR1R2R3.Length; i++)
            {
                ResistenciasDto resistencia = new ResistenciasDto()
                {
                    Nombre = resistenciasNominales[i],
                    ValorNominal = resitenciasNominalesR1R2R3[i],
                    ValorVerdadero = resitenciasNominalesR1R2R3Cap[i]
                };
                datos.Capacitancia.Resistencias.Add(resistencia);
            }

            // Circuitos RCL

            datos.Circuitos = new CircuitosDto();
            datos.Circuitos.Emisora = new EmisoraDto();

            var frecuenciasEmisoras = new List<double> { 37.51, 29.06, 32.49, 25.16, 45.94, 35.59 };
            List<EmisoraDto> emisoras = new List<EmisoraDto>();
            var resistencias = new List<int> { 22, 33, 47 };

            for (int i = 0; i < frecuenciasEmisoras.Count; i++)
            {
                // Capacitor is 3 for even i and 5 for odd i. Inductor is 6 for i 0 and 1, 8 for i
                // 2 and 3, and 4 for i 4 and 5.
                int capacitor = (i % 2 == 0) ? 3 : 5;
                int inductor = (i > 1 && i <= 3) ? 8 : (i <= 1) ? 6 : 4;
                EmisoraDto emisora = new EmisoraDto()
                {
                    Id = i,
                    Capacitor = capacitor,
                    Inductor = inductor,
                    Frecuencia = frecuenciasEmisoras[i]
                };
                emisoras.Add(emisora);
            }

            datos.Circuitos.Resistencia = resistencias[numero.Next(0, 2)];
            int indiceEmisora = numero.Next(0, emisoras.Count - 1);

            datos.Circuitos.Emisora = emisoras[indiceEmisora];
            // Computes 1000 / (2π√(L·C)) for the chosen station. Station 0 (L 6, C 3) gives 1000 /
            // (2π·√18), about 37.51, which matches its listed frequency.
            datos.Circuitos.Frecuencia = ((1 / (2*Math.PI*Math.Sqrt(datos.Circuitos.Emisora.Inductor*datos.Circuitos.Emisora.Capacitor)))) * 1000;

            data.DatosVarsJson = Util.SetJsonSimuladorFisicaII(datos);
            _genericDal.UpdateUser(data);
            return datos;
        }
        /// <summary>
        /// Needs data.DatosVarsJson to hold JSON saved by SeleccionaDatosFisicaIII. It redraws only
        /// the gas mass, using the same 0.9 to 1.4 rule, and keeps every other stored value before
        /// saving.
        /// </summary>
        public LaboratorioFisicaIIIDto Corrige(DatosUserDto data)
        {
            var datos = Util.GetJsonSimuladorFisicaIII(data.DatosVarsJson);
            Random numero = new Random();
            datos.Gas.Masa = Math.Round(numero.Next(9, 15) / 10f, 1);
            data.DatosVarsJson = Util.SetJsonSimuladorFisicaIII(datos);
            _genericDal.UpdateUser(data);
            return datos;
        }
        /// <summary>
        /// Saves the caller's data as given, with no changes or checks here.
        /// </summary>
        public void ActualizarSimulacion(DatosUserDto data)
        {
            _genericDal.UpdateUser(data);
        }
    }
}
