-- Stand-in for the learning platform's user directory (outside this program): one group with a
-- tutor and four students in two subgroups, an administrator, and a session token each.
INSERT INTO Usuario (IdUsuario, Nombre, Apellido, Correo, RolId, Rol, Guid, Grupo, SubGrupo, IsGrupal) VALUES
  ('admin1', 'Andrea', 'Mora', 'andrea.mora@example.com', 1, 'Administrador', 'a0000000-0000-0000-0000-000000000001', 'G1', NULL, 0),
  ('tutor1', 'Tomás', 'Ríos', 'tomas.rios@example.com', 4, 'Tutor', 't0000000-0000-0000-0000-000000000001', 'G1', NULL, 0),
  ('est1', 'Elena', 'Pardo', 'elena.pardo@example.com', 5, 'Estudiante', 'e0000000-0000-0000-0000-000000000001', 'G1', 'S1', 0),
  ('est2', 'Esteban', 'Gil', 'esteban.gil@example.com', 5, 'Estudiante', 'e0000000-0000-0000-0000-000000000002', 'G1', 'S1', 0),
  ('est3', 'Eva', 'Luna', 'eva.luna@example.com', 5, 'Estudiante', 'e0000000-0000-0000-0000-000000000003', 'G1', 'S2', 0),
  ('est4', 'Emilio', 'Soto', 'emilio.soto@example.com', 5, 'Estudiante', 'e0000000-0000-0000-0000-000000000004', 'G1', 'S2', 0);

INSERT INTO TokenUsuario (IdUsuario, Token) SELECT u.IdUsuario, CONCAT('sesion-', u.IdUsuario) FROM Usuario u;
