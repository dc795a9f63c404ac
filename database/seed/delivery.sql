-- Delivery reference data: order statuses, client types, phone area codes, the menu 400-499.

-- The descriptions are the keys of DeliveryOrderStatus in wwwroot/js/site.js (label colours).
INSERT IGNORE INTO ORDENESTATUS (IORDENESTATUS, VDESCRIPCION, VMENSAJEEXITO, VICONO, IESTATUSANT, ITIEMPOOPT, IORDEN, BPRINCIPAL, BFINALIZADO) VALUES
  (1, 'CREADA', 'Hemos recibido tu orden.', '📝', NULL, 0, 1, 1, 0),
  (2, 'CONFIRMADA', 'La farmacia confirmó tu orden.', '✅', 1, 10, 2, 1, 0),
  (3, 'PAGADA', 'Recibimos tu pago.', '💳', 2, 15, 3, 1, 0),
  (4, 'DESPACHADA', 'Tu orden va en camino.', '🛵', 3, 20, 4, 1, 0),
  (5, 'ENTREGADA', 'Tu orden fue entregada.', '📦', 4, 30, 5, 1, 1),
  (6, 'ANULADA', 'La orden fue anulada.', '❌', NULL, 0, 6, 0, 1);

INSERT IGNORE INTO CLIENTETIPO (ICLIENTETIPO, VDESCRIPCION) VALUES
  (1, 'PERSONA NATURAL'),
  (2, 'PERSONA JURIDICA');

INSERT IGNORE INTO CODIGOAREATELEFONO (VCODIGO, VDESCRIPCION) VALUES
  ('0412', 'DIGITEL'),
  ('0414', 'MOVISTAR'),
  ('0424', 'MOVISTAR'),
  ('0416', 'MOVILNET'),
  ('0426', 'MOVILNET'),
  ('0212', 'CARACAS');

INSERT IGNORE INTO MENU (IMENU, INIVEL, IMENUPADRE, VNOMBRE, VIMAGENHTML, VACCION, IORDEN, BPADRE) VALUES
  (400, 1, 0, 'Delivery', 'fa fa-motorcycle', '', 400, 1),
  (401, 2, 400, 'Nueva orden', '', '/Delivery/Index', 1, 0),
  (402, 2, 400, 'Órdenes', '', '/DeliveryViewOrder/Index', 2, 0),
  (403, 2, 400, 'Clientes', '', '/DeliveryClient/Index', 3, 0);

-- Every group takes and follows orders; client maintenance is the administrator's and the
-- service desk's.
INSERT IGNORE INTO GRUPOMENU (IGRUPO, IMENU) VALUES
  (1, 400), (1, 401), (1, 402), (1, 403),
  (2, 400), (2, 401), (2, 402),
  (3, 400), (3, 401), (3, 402),
  (4, 400), (4, 401), (4, 402),
  (5, 400), (5, 401), (5, 402), (5, 403),
  (6, 400), (6, 401), (6, 402), (6, 403);
