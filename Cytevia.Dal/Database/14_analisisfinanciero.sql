-- Financial analysis simulator (api/analisisfinanciero, simulator 6 as AnalisisFinancieroBl names it):
-- its procedures, structure JSON, steps, companies, statements, indicators and question banks.
DELIMITER //

-- A company drawn for a student (Elegida = 1) and the test company of test mode (Elegida = 0).
CREATE PROCEDURE Sp_Empresa_Select()
BEGIN
  SELECT e.Id AS EmpresaId, e.RazonSocial AS EmpresaNombre FROM Empresas e WHERE e.Elegida = 1 ORDER BY RAND() LIMIT 1;
END //

CREATE PROCEDURE Sp_Empresa_Prueba_Select()
BEGIN
  SELECT e.Id AS EmpresaId, e.RazonSocial AS EmpresaNombre FROM Empresas e WHERE e.Elegida = 0 ORDER BY e.Id LIMIT 1;
END //

CREATE PROCEDURE Sp_EstadosFinancieros_Select(IN empresaId INT, IN tipoVariacion VARCHAR(255))
BEGIN
  SELECT f.* FROM EstadosFinancieros f WHERE f.Empresa = empresaId AND f.TipoVariacion = tipoVariacion ORDER BY f.Anio;
END //

CREATE PROCEDURE Sp_EstadosResultados_Select(IN empresaId INT, IN analisis VARCHAR(255))
BEGIN
  SELECT r.* FROM EstadosResultados r WHERE r.Empresa = empresaId AND r.TipoAnalisis = analisis ORDER BY r.Anio;
END //

CREATE PROCEDURE Sp_Preguntas_Select(IN cantidad INT, IN banco VARCHAR(255))
BEGIN
  SELECT p.Id, p.Banco, p.Pregunta, p.Anio, p.TipoAnalisis, p.Tabla, p.Campo, p.Realimentacion FROM Preguntas p WHERE p.Banco = banco ORDER BY RAND() LIMIT cantidad;
END //

-- The value of one field of a company's statement (or indicators), year and analysis type. The
-- table and field are names of the three tables' own columns; the values stay parameters.
CREATE PROCEDURE Sp_Respuestas_Select(IN empresaId VARCHAR(255), IN campo VARCHAR(255), IN tabla VARCHAR(255), IN anio INT, IN tipoAnalisis VARCHAR(255))
BEGIN
  IF EXISTS (SELECT 1 FROM information_schema.COLUMNS c WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = tabla AND c.COLUMN_NAME = campo
             AND c.TABLE_NAME IN ('EstadosFinancieros', 'EstadosResultados', 'IndicadoresFinancieros') AND c.COLUMN_NAME NOT IN ('Id', 'Empresa', 'Anio', 'TipoVariacion', 'TipoAnalisis')) THEN
    PREPARE respuesta FROM CONCAT('SELECT t.`', campo, '` FROM `', tabla, '` t WHERE t.Empresa = ? AND t.Anio = ?',
      CASE tabla WHEN 'EstadosFinancieros' THEN ' AND t.TipoVariacion = ?' WHEN 'EstadosResultados' THEN ' AND t.TipoAnalisis = ?' ELSE '' END);
    IF tabla = 'IndicadoresFinancieros' THEN EXECUTE respuesta USING empresaId, anio; ELSE EXECUTE respuesta USING empresaId, anio, tipoAnalisis; END IF;
    DEALLOCATE PREPARE respuesta;
  ELSE
    SELECT CAST(NULL AS CHAR) LIMIT 0;
  END IF;
END //

DELIMITER ;

-- Structure JSON: test mode off, the roles on offer and the student's empty answers; Rol must
-- be '' for insertrolempresa to store the chosen role.
INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES ('{"Parametrizacion":{"Prueba":false,"Roles":[{"Nombre":"Analista financiero","Descripcion":"Analiza los estados financieros"},{"Nombre":"Gerente financiero","Descripcion":"Decide con los indicadores"}]},"Estudiante":{"Rol":"","EmpresaNombre":"","EmpresaId":0,"AnalisisVertical":[],"AnalisisHorizontal":[],"ValoresRelativos":[],"GaoGat":[]},"GrupoEmpresa":0}', 6);

-- Steps: the code stores the step number (paso) and returns UrlPaso from its 13th character.
INSERT INTO Pasos (Descripcion, UrlPaso, SimuladorId, paso, title) VALUES
  ('Presentación', '/financiero/presentacion', 6, 0, 'Presentación'),
  ('Inicio', '/financiero/inicio', 6, 1, 'Inicio'),
  ('Rol y empresa', '/financiero/empresa', 6, 2, 'Empresa'),
  ('Preguntas de análisis vertical', '/financiero/preguntas-vertical', 6, 3, 'Análisis vertical'),
  ('Análisis horizontal', '/financiero/horizontal', 6, 4, 'Análisis horizontal'),
  ('Preguntas de análisis horizontal', '/financiero/preguntas-horizontal', 6, 5, 'Análisis horizontal'),
  ('Indicadores financieros', '/financiero/indicadores', 6, 6, 'Indicadores'),
  ('Preguntas de indicadores financieros', '/financiero/preguntas-indicadores', 6, 7, 'Indicadores'),
  ('GAO y GAT', '/financiero/gao-gat', 6, 8, 'GAO y GAT'),
  ('Preguntas de GAO y GAT', '/financiero/preguntas-gao-gat', 6, 9, 'GAO y GAT'),
  ('Etapa grupal', '/financiero/grupal', 6, 10, 'Etapa grupal');

-- Company 1 is the test company, company 2 the one drawn for students. Figures in millions of
-- pesos: 'Vertical' rows are the statements of 2022 and 2023, 'Porcentual' each account as a
-- percentage of total assets (income: of operating income), 'Horizontal' the 2023 change in
-- percent, 'Absoluta' the 2023 change in millions, 'Sector' the sector's structure in percent;
-- the indicators are computed from them.
INSERT INTO Empresas (Id, Nit, RazonSocial, Elegida) VALUES (1, '900000001-1', 'Empresa de Prueba S.A.S.', 0), (2, '900000002-2', 'Comercializadora Andina S.A.S.', 1);
INSERT INTO EstadosFinancieros (Empresa, TipoVariacion, Anio, Disponible, InversionesCP, DeudoresCP, InventariosCP, OtrosActivosCp, TotalActivoCorriente, InversionesLp, DeudoresLp, PropiedadesPlantaYEquipo, OtrosActivosLp, TotalActivoNoCorriente, TotalActivo, ObligacionesBancarias, Proveedores, OtrosPasivosCp, ObligacionesLaboralesCp, EstimadosYProvisionesCp, TotalPasivoCorriente, ObligacionesFinancieras, CtasXPagarLp, EstimadosYProvisionesLp, OtrosPasivosLp, TotalPasivoNoCorriente, TotalPasivo, CapitalSocial, SuperavitDeCapital, Reservas, RevalorizacionDelPatrimonio, UtilidadesDelEjercicio, UtilidadesRetenidas, SuperavitPorValorizaciones, TotalPatrimonio, TotalPasivoYPatrimonio) VALUES
  (1, 'Vertical', 2022, '60', '10', '150', '180', '10', '410', '20', '10', '540', '20', '590', '1000', '120', '130', '10', '20', '20', '300', '250', '30', '10', '10', '300', '600', '220', '20', '30', '20', '78', '12', '20', '400', '1000'),
  (1, 'Porcentual', 2022, '6', '1', '15', '18', '1', '41', '2', '1', '54', '2', '59', '100', '12', '13', '1', '2', '2', '30', '25', '3', '1', '1', '30', '60', '22', '2', '3', '2', '7.80', '1.20', '2', '40', '100'),
  (1, 'Vertical', 2023, '70', '10', '160', '200', '10', '450', '20', '10', '580', '20', '630', '1080', '130', '140', '10', '20', '20', '320', '240', '30', '10', '10', '290', '610', '220', '20', '38', '20', '98', '54', '20', '470', '1080'),
  (1, 'Porcentual', 2023, '6.48', '0.93', '14.81', '18.52', '0.93', '41.67', '1.85', '0.93', '53.70', '1.85', '58.33', '100', '12.04', '12.96', '0.93', '1.85', '1.85', '29.63', '22.22', '2.78', '0.93', '0.93', '26.85', '56.48', '20.37', '1.85', '3.52', '1.85', '9.07', '5', '1.85', '43.52', '100'),
  (1, 'Horizontal', 2023, '16.67', '0', '6.67', '11.11', '0', '9.76', '0', '0', '7.41', '0', '6.78', '8', '8.33', '7.69', '0', '0', '0', '6.67', '-4', '0', '0', '0', '-3.33', '1.67', '0', '0', '26.67', '0', '25.64', '350', '0', '17.50', '8'),
  (1, 'Absoluta', 2023, '10', '0', '10', '20', '0', '40', '0', '0', '40', '0', '40', '80', '10', '10', '0', '0', '0', '20', '-10', '0', '0', '0', '-10', '10', '0', '0', '8', '0', '20', '42', '0', '70', '80'),
  (2, 'Vertical', 2022, '120', '40', '300', '400', '20', '880', '50', '30', '1000', '40', '1120', '2000', '200', '250', '30', '40', '30', '550', '350', '60', '20', '20', '450', '1000', '600', '50', '80', '40', '156', '44', '30', '1000', '2000'),
  (2, 'Porcentual', 2022, '6', '2', '15', '20', '1', '44', '2.50', '1.50', '50', '2', '56', '100', '10', '12.50', '1.50', '2', '1.50', '27.50', '17.50', '3', '1', '1', '22.50', '50', '30', '2.50', '4', '2', '7.80', '2.20', '1.50', '50', '100'),
  (2, 'Vertical', 2023, '150', '50', '345', '450', '25', '1020', '60', '30', '1050', '40', '1180', '2200', '210', '270', '30', '45', '35', '590', '330', '60', '20', '20', '430', '1020', '600', '50', '96', '40', '234', '130', '30', '1180', '2200'),
  (2, 'Porcentual', 2023, '6.82', '2.27', '15.68', '20.45', '1.14', '46.36', '2.73', '1.36', '47.73', '1.82', '53.64', '100', '9.55', '12.27', '1.36', '2.05', '1.59', '26.82', '15', '2.73', '0.91', '0.91', '19.55', '46.36', '27.27', '2.27', '4.36', '1.82', '10.64', '5.91', '1.36', '53.64', '100'),
  (2, 'Horizontal', 2023, '25', '25', '15', '12.50', '25', '15.91', '20', '0', '5', '0', '5.36', '10', '5', '8', '0', '12.50', '16.67', '7.27', '-5.71', '0', '0', '0', '-4.44', '2', '0', '0', '20', '0', '50', '195.45', '0', '18', '10'),
  (2, 'Absoluta', 2023, '30', '10', '45', '50', '5', '140', '10', '0', '50', '0', '60', '200', '10', '20', '0', '5', '5', '40', '-20', '0', '0', '0', '-20', '20', '0', '0', '16', '0', '78', '86', '0', '180', '200'),
  (2, 'Sector', 2023, '8', '2', '16', '20', '2', '48', '4', '2', '44', '2', '52', '100', '10', '12', '2', '2', '2', '28', '16', '4', '2', '2', '24', '52', '24', '2.40', '4', '2', '12', '2', '1.60', '48', '100');
INSERT INTO EstadosResultados (Empresa, TipoAnalisis, Anio, IngresosOperacionales, CostoDeVentas, UtilidadBruta, GastosDeAdministracion, GastosDeComercializacion, UtilidadOperacional, IngresosNoOperacionales, GastosFinancieros, GastosNoOperacionales, UtilidadAntesDeImpuestos, ImpuestoDeRenta, UtilidadNetaUdi) VALUES
  (1, 'Vertical', 2022, '1600', '1040', '560', '200', '200', '160', '10', '50', '0', '120', '42', '78'),
  (1, 'Porcentual', 2022, '100', '65', '35', '12.50', '12.50', '10', '0.63', '3.13', '0', '7.50', '2.63', '4.88'),
  (1, 'Vertical', 2023, '1760', '1144', '616', '210', '214', '192', '10', '52', '0', '150', '52', '98'),
  (1, 'Porcentual', 2023, '100', '65', '35', '11.93', '12.16', '10.91', '0.57', '2.95', '0', '8.52', '2.95', '5.57'),
  (1, 'Horizontal', 2023, '10', '10', '10', '5', '7', '20', '0', '4', '0', '25', '23.81', '25.64'),
  (1, 'Absoluta', 2023, '160', '104', '56', '10', '14', '32', '0', '2', '0', '30', '10', '20'),
  (2, 'Vertical', 2022, '3000', '1800', '1200', '400', '500', '300', '20', '70', '10', '240', '84', '156'),
  (2, 'Porcentual', 2022, '100', '60', '40', '13.33', '16.67', '10', '0.67', '2.33', '0.33', '8', '2.80', '5.20'),
  (2, 'Vertical', 2023, '3450', '2070', '1380', '420', '540', '420', '25', '75', '10', '360', '126', '234'),
  (2, 'Porcentual', 2023, '100', '60', '40', '12.17', '15.65', '12.17', '0.72', '2.17', '0.29', '10.43', '3.65', '6.78'),
  (2, 'Horizontal', 2023, '15', '15', '15', '5', '8', '40', '25', '7.14', '0', '50', '50', '50'),
  (2, 'Absoluta', 2023, '450', '270', '180', '20', '40', '120', '5', '5', '0', '120', '42', '78'),
  (2, 'Sector', 2023, '100', '62.50', '37.50', '11.25', '13.75', '12.50', '0.75', '2.25', '0.50', '10.50', '3.50', '7');
INSERT INTO IndicadoresFinancieros (Empresa, Anio, RotacionDeCartera, RotacionInventarios, RotacionProveedores, RazonCorriente, PruebaAcida, CapitalDeTrabajo, NivelDeEndeudamiento, CrecimientoVentas, CrecimientoUtilidad, MargenDeUtilidad, RentabilidadDelActivo, RentabilidadDelPatrimonio, CoberturaDeIntereses, Gao, Gaf, Gat) VALUES
  (1, 2023, '11', '5.72', '8.17', '1.41', '0.78', '130', '56.48', '10', '25.64', '5.57', '9.07', '20.85', '3.69', '2', '1.25', '2.50'),
  (2, 2023, '10', '4.60', '7.67', '1.73', '0.97', '430', '46.36', '15', '50', '6.78', '10.64', '19.83', '5.60', '2.67', '1.25', '3.33');

INSERT INTO Preguntas (Banco, Pregunta, Anio, TipoAnalisis, Tabla, Campo, Realimentacion) VALUES
  ('Análisis Vertical', '¿Qué porcentaje del activo total representa el disponible en 2023?', 2023, 'Porcentual', 'EstadosFinancieros', 'Disponible', 'Se divide la cuenta por el activo total'),
  ('Análisis Vertical', '¿Qué porcentaje del activo total representan los inventarios en 2023?', 2023, 'Porcentual', 'EstadosFinancieros', 'InventariosCP', 'Se divide la cuenta por el activo total'),
  ('Análisis Vertical', '¿Qué porcentaje del activo total representa el pasivo total en 2023?', 2023, 'Porcentual', 'EstadosFinancieros', 'TotalPasivo', 'Se divide la cuenta por el activo total'),
  ('Análisis Vertical', '¿Qué porcentaje del activo total representan las propiedades, planta y equipo en 2022?', 2022, 'Porcentual', 'EstadosFinancieros', 'PropiedadesPlantaYEquipo', 'Se divide la cuenta por el activo total'),
  ('Análisis Vertical', '¿Qué porcentaje de los ingresos operacionales representa el costo de ventas en 2023?', 2023, 'Porcentual', 'EstadosResultados', 'CostoDeVentas', 'Se divide la cuenta por los ingresos operacionales'),
  ('Análisis Vertical', '¿Qué porcentaje de los ingresos operacionales representa la utilidad operacional en 2023?', 2023, 'Porcentual', 'EstadosResultados', 'UtilidadOperacional', 'Se divide la cuenta por los ingresos operacionales'),
  ('Análisis Horizontal', '¿Cuántos millones variaron los deudores de corto plazo de 2022 a 2023?', 2023, 'Absoluta', 'EstadosFinancieros', 'DeudoresCP', 'Es el valor de 2023 menos el de 2022'),
  ('Análisis Horizontal', '¿Cuántos millones varió el activo total de 2022 a 2023?', 2023, 'Absoluta', 'EstadosFinancieros', 'TotalActivo', 'Es el valor de 2023 menos el de 2022'),
  ('Análisis Horizontal', '¿Cuántos millones variaron las obligaciones financieras de 2022 a 2023?', 2023, 'Absoluta', 'EstadosFinancieros', 'ObligacionesFinancieras', 'Es el valor de 2023 menos el de 2022'),
  ('Análisis Horizontal', '¿Cuántos millones variaron los ingresos operacionales de 2022 a 2023?', 2023, 'Absoluta', 'EstadosResultados', 'IngresosOperacionales', 'Es el valor de 2023 menos el de 2022'),
  ('Análisis Horizontal', '¿Cuántos millones varió la utilidad neta de 2022 a 2023?', 2023, 'Absoluta', 'EstadosResultados', 'UtilidadNetaUdi', 'Es el valor de 2023 menos el de 2022'),
  ('Indicadores Financieros', '¿Cuál es la razón corriente en 2023?', 2023, NULL, 'IndicadoresFinancieros', 'RazonCorriente', 'Activo corriente dividido por pasivo corriente'),
  ('Indicadores Financieros', '¿Cuál es el nivel de endeudamiento (%) en 2023?', 2023, NULL, 'IndicadoresFinancieros', 'NivelDeEndeudamiento', 'Pasivo total dividido por activo total'),
  ('Indicadores Financieros', '¿Cuál es el margen de utilidad neta (%) en 2023?', 2023, NULL, 'IndicadoresFinancieros', 'MargenDeUtilidad', 'Utilidad neta dividida por ingresos operacionales'),
  ('GAO-GAT', '¿Cuál es el grado de apalancamiento operativo (GAO) en 2023?', 2023, NULL, 'IndicadoresFinancieros', 'Gao', 'Variación de la utilidad operacional sobre variación de las ventas'),
  ('GAO-GAT', '¿Cuál es el grado de apalancamiento total (GAT) en 2023?', 2023, NULL, 'IndicadoresFinancieros', 'Gat', 'Variación de la utilidad antes de impuestos sobre variación de las ventas');
