-- Foresight simulator (api/prospectiva), simulator 1 (ProspectivaController.AddSimulation stores
-- the first variable under SimuladorId 1). Its structure: the list of variables whose first
-- element receives a student's first variable; its steps 1-10 as the routes set PasoId.
INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES ('[{"IdVar":1,"UltimoPaso":[]}]', 1);

INSERT INTO Pasos (Descripcion, UrlPaso, SimuladorId, urlVideo, paso, texto, title) VALUES
  ('Identificación de variables', '/prospectiva/variables', 1, NULL, 1, 'Registra las tendencias que afectarán tu negocio.', 'Variables'),
  ('Ranking de variables', '/prospectiva/ranking', 1, NULL, 2, 'Elige las diez variables clave.', 'Ranking'),
  ('Resumen de variables', '/prospectiva/resumen', 1, NULL, 3, 'Revisa las variables clave.', 'Resumen'),
  ('Matriz de impactos', '/prospectiva/matriz', 1, NULL, 4, 'Califica la influencia entre variables.', 'Matriz de impactos'),
  ('Reporte MICMAC', '/prospectiva/micmac', 1, NULL, 5, 'Plano de influencia y dependencia.', 'MICMAC'),
  ('Zonas de poder y conflicto', '/prospectiva/zonas', 1, NULL, 6, 'Variables de poder y de conflicto.', 'Zonas'),
  ('Hipótesis de dependencia baja', '/prospectiva/depbaja', 1, NULL, 7, 'Hipótesis de las variables de poder.', 'Dependencia baja'),
  ('Hipótesis de dependencia alta', '/prospectiva/depalta', 1, NULL, 8, 'Hipótesis de las variables de conflicto.', 'Dependencia alta'),
  ('Rutas de escenarios', '/prospectiva/rutas', 1, NULL, 9, 'Elige el escenario meta.', 'Rutas'),
  ('Escenario meta', '/prospectiva/escenario', 1, NULL, 10, 'Plan de acción del escenario meta.', 'Escenario meta');
