-- Commercial game (30), programming (31) and costs (10): the simulators' structure JSON, the
-- costs steps read by api/simuladorcostos/obtenervideo and the costs rounds read by its
-- obtenerfecha. The rounds (Jugada) of 30 and 31 are created by their OrdenesJugada on first use.
INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES
  ('{"DatosGeneralesComercialYMercadeo":{"Empresa":"","NombreProductos":[]},"Productos":[],"Jugadas":[],"DatosDeEvaluacionJuegoComercial":{"JugadaActual":0,"JugadaSeleccionada":0}}', 30),
  ('{"PruebasRealizadas":0,"Puntuacion":0,"Monedas":0,"Avatar":0,"PreguntasAsignadas":false,"Ayudas":[{"Tipo1":0,"Tipo2":0,"Tipo3":0}],"PreguntasSeleccionadas":[{"ID":0},{"ID":0}],"Niveles":[{"ID":1,"Descripcion":"Suma","Nivel":1,"Prueba":1,"Entrada":"2 3","Salida":"5","Respuestas":[]},{"ID":2,"Descripcion":"Resta","Nivel":1,"Prueba":2,"Entrada":"5 3","Salida":"2","Respuestas":[]}]}', 31),
  ('{"PasoId":0,"Escena":"","Empresa":0,"Notas":[]}', 10);

INSERT INTO Pasos (Descripcion, UrlPaso, SimuladorId, urlVideo, paso, texto, title) VALUES
  ('Elementos del costo', '/costos/elementos', 10, 'videos/costos/elementos.mp4', 1, 'Elementos del costo', 'Elementos'),
  ('Costeo directo', '/costos/costeo', 10, 'videos/costos/costeo.mp4', 2, 'Costeo directo', 'Costeo');

INSERT INTO Jugadas (FechaInicial, FechaFinal, FechaRegistro, Orden, DineroInicial, SimuladorId) VALUES
  ('2026-01-05', '2026-01-09 23:59:59', '2026-01-01', 1, 0, 10),
  ('2026-01-12', '2026-01-16 23:59:59', '2026-01-01', 2, 0, 10);
