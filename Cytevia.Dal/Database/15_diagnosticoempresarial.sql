-- Business diagnosis simulator (api/diagnosticoempresarial), simulator id 20 (chosen here: the
-- client sends it). Its procedure, its 14 steps, its structure JSON and the factor lists.
DELIMITER //

CREATE PROCEDURE Sp_Lista_Factor(IN nomLista INT, IN idTipo INT)
BEGIN
  SELECT l.Valor, l.Texto FROM Listas l JOIN NombreListas n ON n.IdNombre = l.NombreLista
  WHERE n.IdNombre = nomLista AND l.IdTipo = idTipo ORDER BY l.Valor;
END //

DELIMITER ;

-- Steps 1-2 environment factors (type 1), 3-4 sector factors (type 2), 5 external ranking
-- (type 3), 6-8 internal factors (type 4), 9 external matrix, then MPC, DOFA, SPACE, CPE.
INSERT INTO Pasos (Descripcion, UrlPaso, SimuladorId, urlVideo, paso, texto, title) VALUES
  ('Factores del entorno', '/diagnostico/paso-1', 20, '', 1, 'Registre los factores PESTEL', 'Entorno'),
  ('Ranking del entorno', '/diagnostico/paso-2', 20, '', 2, 'Ordene los factores del entorno', 'Ranking entorno'),
  ('Factores del sector', '/diagnostico/paso-3', 20, '', 3, 'Registre las fuerzas del sector', 'Sector'),
  ('Ranking del sector', '/diagnostico/paso-4', 20, '', 4, 'Ordene los factores del sector', 'Ranking sector'),
  ('Ranking externo', '/diagnostico/paso-5', 20, '', 5, 'Ordene los factores externos', 'Ranking externo'),
  ('Factores internos', '/diagnostico/paso-6', 20, '', 6, 'Registre los factores internos', 'Interno'),
  ('Ranking interno', '/diagnostico/paso-7', 20, '', 7, 'Ordene los factores internos', 'Ranking interno'),
  ('Matriz EFI', '/diagnostico/paso-8', 20, '', 8, 'Pondere los factores internos', 'EFI'),
  ('Matriz EFE', '/diagnostico/paso-9', 20, '', 9, 'Pondere los factores externos', 'EFE'),
  ('Matriz MPC', '/diagnostico/paso-10', 20, '', 10, 'Compare con la competencia', 'MPC'),
  ('Matriz DOFA', '/diagnostico/paso-11', 20, '', 11, 'Formule las estrategias', 'DOFA'),
  ('Matriz SPACE', '/diagnostico/paso-12', 20, '', 12, 'Califique los cuadrantes', 'SPACE'),
  ('Gráfico SPACE', '/diagnostico/paso-13', 20, '', 13, 'Revise la posición estratégica', 'Gráfico SPACE'),
  ('Matriz CPE', '/diagnostico/paso-14', 20, '', 14, 'Califique las estrategias', 'CPE');

INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES ('{"Tipos":[{"Id":1,"Nombre":"Entorno","CantidadRegistros":10,"RegistrosEspecificos":2,"TopRanking":5},{"Id":2,"Nombre":"Sector","CantidadRegistros":10,"RegistrosEspecificos":2,"TopRanking":5},{"Id":3,"Nombre":"Externo","CantidadRegistros":20,"RegistrosEspecificos":0,"TopRanking":5},{"Id":4,"Nombre":"Interno","CantidadRegistros":10,"RegistrosEspecificos":2,"TopRanking":5}],
"Indicadores":[{"IdSimulador":20,"IdTipo":1,"Valor":"1","Texto":"Rentabilidad del patrimonio"},{"IdSimulador":20,"IdTipo":2,"Valor":"2","Texto":"Satisfacción del cliente"}],
"BalancedScoreCard":{"Perspectivas":[],"Seguimientos":[],"IndicadoresAdicionales":[]},
"DataDiagnostico":[{"IdVar":0,"IdTipo":0}],
"Matrices":[{"IdTipo":3,"MatrizTop":{"Factores":[]},"MatrizBottom":{"Factores":[]}},{"IdTipo":4,"MatrizTop":{"Factores":[]},"MatrizBottom":{"Factores":[]}}],
"MatrizMPC":{},"MatrizDOFA":{},"MatrizSpace":{"Cuadrantes":[]},"MatrizCPE":null}', 20);

-- The lists of getlist (codes as Util.SelectFactor / SelectDofa / SelectMagnitud map them),
-- by factor type: 1 environment, 2 sector, 4 internal.
INSERT INTO NombreListas (IdNombre, Nombre) VALUES (1, 'Factores'), (2, 'Dofa'), (3, 'Magnitud');
INSERT INTO Listas (Valor, Texto, NombreLista, IdTipo) VALUES
  (1, 'Político', 1, 1), (2, 'Económico', 1, 1), (3, 'Social', 1, 1), (4, 'Tecnológico', 1, 1), (5, 'Ecológico', 1, 1), (6, 'Legal', 1, 1),
  (9, 'Poder de Negociación de Clientes', 1, 2), (10, 'Poder de Negociación de proveedores', 1, 2), (11, 'Amenaza de Nuevos Competidores Entrantes', 1, 2),
  (12, 'Rivalidad Entre Competidores', 1, 2), (19, 'Amenaza de nuevos productos sustitutos', 1, 2),
  (13, 'Finanzas', 1, 4), (14, 'Producción', 1, 4), (15, 'Mercadeo', 1, 4), (16, 'Talento Humano', 1, 4), (17, 'Administración', 1, 4), (18, 'Tecnología', 1, 4),
  (2, 'Oportunidad', 2, 1), (4, 'Amenaza', 2, 1), (2, 'Oportunidad', 2, 2), (4, 'Amenaza', 2, 2), (1, 'Debilidad', 2, 4), (3, 'Fortaleza', 2, 4),
  (0, 'Nulo', 3, 1), (1, 'Bajo', 3, 1), (2, 'Medio', 3, 1), (3, 'Alto', 3, 1), (0, 'Nulo', 3, 2), (1, 'Bajo', 3, 2), (2, 'Medio', 3, 2), (3, 'Alto', 3, 2),
  (0, 'Nulo', 3, 4), (1, 'Bajo', 3, 4), (2, 'Medio', 3, 4), (3, 'Alto', 3, 4);
