-- Tourism product (api/productoturistico, simulator 36): the parametrisation the routes read
-- (technical sheet and inventory choices, market segments, distribution channels, traveller
-- questionnaire, product definition form).
-- The student's work is one DataSimulacion row kept by the generic procedures.
INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES ('{"idSimulador":"36","Estado":true,
"TiposClima":[{"id":1,"label":"Cálido","options":[{"id":1,"label":"Seco"},{"id":2,"label":"Húmedo"}]},{"id":2,"label":"Frío","options":[{"id":1,"label":"Seco"},{"id":2,"label":"Húmedo"}]}],
"tipologiaDestino":[{"id":"1","destino":"solPlaya","label":"Sol y playa"},{"id":"2","destino":"cultural","label":"Cultural"}],
"inventarioRecursosTuristicos":[{"id":"1","titulo":"Patrimonio cultural","label":"Bienes materiales","TipoPatrimonio":"Cultural","ClasificacionPatrimonio":[{"id":"1","Label":"Arquitectura","Subclasificacion":[{"id":"1","label":"Iglesia","value":"iglesia"},{"id":"2","label":"Museo","value":"museo"}]},{"id":"2","Label":"Fiestas","Subclasificacion":[{"id":"1","label":"Carnaval","value":"carnaval"},{"id":"2","label":"Feria","value":"feria"}]}]},
{"id":"2","titulo":"Patrimonio natural","label":"Sitios naturales","TipoPatrimonio":"Natural","ClasificacionPatrimonio":[{"id":"1","Label":"Montañas","Subclasificacion":[{"id":"1","label":"Páramo","value":"paramo"},{"id":"2","label":"Volcán","value":"volcan"}]},{"id":"2","Label":"Costas","Subclasificacion":[{"id":"1","label":"Playa","value":"playa"},{"id":"2","label":"Bahía","value":"bahia"}]}]}],
"actividadAtractivo":[{"id":"turismoSolPlaya","label":"Turismo de sol y playa","options":[{"id":1,"label":"Buceo"},{"id":2,"label":"Paseo en lancha"}]},{"id":"turismoCultura","label":"Turismo cultural","options":[{"id":1,"label":"Visita a museos"},{"id":2,"label":"Recorrido histórico"}]}],
"serviciosTuristicos":[{"id":"mediosTransporte","label":"Medios de transporte","options":[{"id":1,"label":"Bus"},{"id":2,"label":"Taxi"}]},{"id":"hospitalidad","label":"Hospitalidad","options":[{"id":1,"label":"Hotel"},{"id":2,"label":"Restaurante"}]}],
"infraestructuraAtractivo":[{"id":"serviviosBasicos","label":"Servicios básicos","options":[{"id":1,"label":"Agua potable"},{"id":2,"label":"Energía eléctrica"}]},{"id":"salud","label":"Salud","options":[{"id":1,"label":"Hospital"},{"id":2,"label":"Farmacia"}]}],
"caracteristicas":{"label":"Registro del atractivo","foto":"Fotografía","video":"Video","foto360":"Foto 360"},
"regiones":[{"id":"1","region":"Caribe","departamentos":[{"id":"1","departamento":"Bolívar","value":"bolivar"},{"id":"2","departamento":"Magdalena","value":"magdalena"}]},{"id":"2","region":"Andina","departamentos":[{"id":"1","departamento":"Boyacá","value":"boyaca"},{"id":"2","departamento":"Cundinamarca","value":"cundinamarca"}]}],
"InventarioDestino":[{"id":1,"type":"text","name":"nombre","visible":true,"validation":[{"name":"required","validator":"required","message":"Obligatorio"}],"label":"Nombre del atractivo","options":[],"primary":true},
{"id":2,"type":"select","name":"departemento","visible":true,"validation":[],"label":"Departamento","options":[{"id":1,"label":"Bolívar","value":"bolivar"},{"id":2,"label":"Magdalena","value":"magdalena"}],"primary":false}],
"estaciones":[{"id":"1","label":"Temporada alta","select":false},{"id":"2","label":"Temporada baja","select":false}],
"segmentacionMercado":[{"id":"1","type":"radio","visible":"true","label":"Edad","options":[{"id":1,"label":"18 a 30"},{"id":2,"label":"31 a 60"}]}],
"distribucionProducto":[{"id":"1","type":"checkbox","visible":"true","label":"Canal de venta","options":[{"id":1,"label":"Agencia de viajes"},{"id":2,"label":"Venta en línea"}]}],
"cuestionariosViajeros":[{"id":"1","type":"radio","visible":"true","label":"Motivo del viaje","options":[{"id":1,"label":"Ocio"},{"id":2,"label":"Negocios"}]},
{"id":"2","type":"number","visible":"true","label":"Noches de estadía","options":[{"id":1,"label":"Noches"}]}],
"defincionProducto":[{"id":1,"type":"text","name":"nombre","visible":true,"validation":[{"name":"required","validator":"required","message":"Obligatorio"}],"label":"Nombre del producto","options":[],"primary":true}]}', 36);
