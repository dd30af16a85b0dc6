-- Tourism product (api/productoturistico, simulator 36): the parametrisation the routes read
-- (market segments, distribution channels, traveller questionnaire, product definition form).
-- The student's work is one DataSimulacion row kept by the generic procedures.
INSERT INTO EstructuJson (JsonData, SimuladorId) VALUES ('{"idSimulador":"36","Estado":true,
"segmentacionMercado":[{"id":"1","type":"radio","visible":"true","label":"Edad","options":[{"id":1,"label":"18 a 30"},{"id":2,"label":"31 a 60"}]}],
"distribucionProducto":[{"id":"1","type":"checkbox","visible":"true","label":"Canal de venta","options":[{"id":1,"label":"Agencia de viajes"},{"id":2,"label":"Venta en línea"}]}],
"cuestionariosViajeros":[{"id":"1","type":"radio","visible":"true","label":"Motivo del viaje","options":[{"id":1,"label":"Ocio"},{"id":2,"label":"Negocios"}]},
{"id":"2","type":"number","visible":"true","label":"Noches de estadía","options":[{"id":1,"label":"Noches"}]}],
"defincionProducto":[{"id":1,"type":"text","name":"nombre","visible":true,"validation":[{"name":"required","validator":"required","message":"Obligatorio"}],"label":"Nombre del producto","options":[],"primary":true}]}', 36);
