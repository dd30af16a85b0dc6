-- Strategic communication (api/comunicacionestrategica), simulator 22: its structure JSON
-- (JComunicacionEstrategicaDto): the technical-sheet lists, the ten technical-sheet feedback
-- entries (Id 1..10), one scored question each of the directive and management forms, and the
-- operative form with its users (the client sends a user's Id as step to saveformuser).
INSERT INTO EstructuJson (SimuladorId, JsonData) VALUES (22, '{
"TipoEmpresa":[{"Id":1,"Nombre":"Privada","Enunciado":"Empresa de capital privado"}],
"Tamanio":[{"Id":1,"Nombre":"Pequeña","Enunciado":"De 11 a 50 trabajadores"}],
"TiempoConstitucion":[{"Id":1,"Nombre":"Menos de 5 años","Enunciado":""}],
"Clasificacion":[{"Id":1,"Nombre":"Servicios","Enunciado":""}],
"Ambito":[{"Id":1,"Nombre":"Nacional","Enunciado":""}],
"RetroFichaTecnica":[
{"Id":1,"Nombre":"Comunicación externa","Enunciado":"La empresa comunica hacia afuera."},
{"Id":2,"Nombre":"Comunicación externa","Enunciado":"Falta comunicación externa."},
{"Id":3,"Nombre":"Comunicación interna","Enunciado":"La empresa comunica hacia adentro."},
{"Id":4,"Nombre":"Comunicación interna","Enunciado":"Falta comunicación interna."},
{"Id":5,"Nombre":"Cultura organizacional","Enunciado":"Hay una cultura definida."},
{"Id":6,"Nombre":"Cultura organizacional","Enunciado":"Falta definir la cultura."},
{"Id":7,"Nombre":"Relacionamiento estratégico","Enunciado":"Hay aliados estratégicos."},
{"Id":8,"Nombre":"Relacionamiento estratégico","Enunciado":"Faltan aliados estratégicos."},
{"Id":9,"Nombre":"Marketing","Enunciado":"Hay un plan de marketing."},
{"Id":10,"Nombre":"Marketing","Enunciado":"Falta un plan de marketing."}],
"Directive":[{"Id":11,"IdForm":2,"Type":"radio","Name":"p11","Label":"¿Quién comunica a los clientes?","Visible":true,
"Options":[{"Id":1,"Label":"Nadie","Value":null,"Content":null},{"Id":2,"Label":"La gerencia","Value":null,"Content":null}],"Validations":[]}],
"Management":[{"Id":4,"IdForm":2,"Type":"radio","Name":"p4","Label":"¿Cómo se informa a los proveedores?","Visible":true,
"Options":[{"Id":1,"Label":"No se informa","Value":null,"Content":null},{"Id":2,"Label":"Por escrito","Value":null,"Content":null}],"Validations":[]}],
"Operative":[{"Id":1,"IdForm":5,"Type":"users","Name":"operativo","Label":"Entrevistas al personal","Visible":true,
"User":[{"Id":1,"Nombre":"Ana","Cargo":"Recepcionista","Question":[]},{"Id":2,"Nombre":"Luis","Cargo":"Vendedor","Question":[]}]}]
}');
