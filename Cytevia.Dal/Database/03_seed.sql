-- Seed rows the program needs to start: the simulators that the controllers and business
-- classes name (ids 20, 21, 22 and 30 are chosen here: the client sends them, see README),
-- and the origins allowed to call the API in each environment (setting CorsEnvironment).
INSERT INTO Categoria (IdCategoria, NomCat, Descripcio) VALUES (1, 'Simuladores de negocios', 'Simuladores de entrenamiento empresarial');

INSERT INTO Simulador (IdSimulador, NomSimulador, Descripcion, Categoria) VALUES
  (1, 'Prospectiva', 'Prospectiva estratégica', 1),
  (4, 'Juego Gerencial', 'Juego gerencial', 1),
  (6, 'Análisis Financiero', 'Análisis financiero', 1),
  (9, 'Industrial', 'Simulador industrial', 1),
  (10, 'Simulador de Costos', 'Costos', 1),
  (13, 'Calidad', 'Gestión de la calidad', 1),
  (20, 'Diagnóstico Empresarial', 'Diagnóstico empresarial', 1),
  (21, 'Habilidades Gerenciales', 'Habilidades gerenciales', 1),
  (22, 'Comunicación Estratégica', 'Comunicación estratégica', 1),
  (30, 'Juego Comercial y de Mercadeo', 'Juego comercial y de mercadeo', 1),
  (31, 'Programación', 'Programación', 1),
  (32, 'Auditoría Operativa', 'Auditoría operativa', 1),
  (34, 'Transacciones Bancarias', 'Transacciones bancarias', 1),
  (35, 'Introducción a la Logística', 'Introducción a la logística', 1),
  (36, 'Producto Turístico', 'Producto turístico', 1);

INSERT INTO OrigenCors (Ambiente, Origenes) VALUES (1, 'http://localhost:4200,http://127.0.0.1:4200');
