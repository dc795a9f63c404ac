-- Reference data. Explicit ids and INSERT IGNORE: safe to run twice, stored changes are kept.

INSERT IGNORE INTO GRUPO (IGRUPO, VNOMBRE, IFARMACIA) VALUES
  (1, 'ADMINISTRADOR', 0),
  (2, 'CADENA', 0),
  (3, 'CORPORACION', 0),
  (4, 'FARMACIA', 1),
  (5, 'SERVICIO', 0),
  (6, 'SERVICIO MAESTRO', 0);

-- admin / Obvaria2026* (bcrypt, cost 12)
INSERT IGNORE INTO USUARIO (IUSUARIO, VLOGIN, VNOMBRE, VCORREO, VPASSWORD, IGRUPO, BACTIVO) VALUES
  (1, 'admin', 'Administrador', 'admin@obvaria.local', '$2y$12$hKNKeEd/gLkW1NSoNg9vcObL.X2mGdiufm4JH3ScOtik8Qcvl8TrG', 1, 1);

-- Menu ids by area: 1 Inicio; 100-199 Seguridad; each later area takes its own hundred
-- (the parent at N00, its pages from N01).
INSERT IGNORE INTO MENU (IMENU, INIVEL, IMENUPADRE, VNOMBRE, VIMAGENHTML, VACCION, IORDEN, BPADRE) VALUES
  (1, 1, 0, 'Inicio', 'fa fa-home', '/Home/Index', 1, 0),
  (100, 1, 0, 'Seguridad', 'fa fa-lock', '', 100, 1),
  (101, 2, 100, 'Menú', '', '/Menu/Index', 1, 0);

INSERT IGNORE INTO GRUPOMENU (IGRUPO, IMENU) VALUES
  (1, 1), (2, 1), (3, 1), (4, 1), (5, 1), (6, 1),
  (1, 100), (1, 101);

-- Organization reference data: menu 200-299, states, cities, zone, Odoo parameters, dollar rate.
-- (The CDN settings in CONFIGURACIONGENERAL are seeded with the catalogue rows below.)

INSERT IGNORE INTO MENU (IMENU, INIVEL, IMENUPADRE, VNOMBRE, VIMAGENHTML, VACCION, IORDEN, BPADRE) VALUES
  (200, 1, 0, 'Organización', 'fa fa-sitemap', '', 200, 1),
  (201, 2, 200, 'Corporaciones', '', '/Corporacion/Index', 1, 0),
  (202, 2, 200, 'Cadenas', '', '/Cadena/Index', 2, 0),
  (203, 2, 200, 'Farmacias', '', '/Pharmacy/Index', 3, 0),
  (204, 2, 200, 'Zonas', '', '/Zone/Index', 4, 0),
  (205, 2, 200, 'Parámetros', '', '/Parameter/Index', 5, 0),
  (206, 2, 200, 'Ubicación de la farmacia', '', '/Pharmacy/OnGetLocationActivePharmacy', 6, 0);

INSERT IGNORE INTO GRUPOMENU (IGRUPO, IMENU) VALUES
  (1, 200), (1, 201), (1, 202), (1, 203), (1, 204), (1, 205),
  (4, 200), (4, 206);

INSERT IGNORE INTO ESTADO (IESTADO, VDESCRIPCION) VALUES
  (1, 'DISTRITO CAPITAL'),
  (2, 'MIRANDA'),
  (3, 'CARABOBO'),
  (4, 'ZULIA'),
  (5, 'LARA');

INSERT IGNORE INTO CIUDAD (ICIUDAD, IESTADO, VDESCRIPCION) VALUES
  (1, 1, 'CARACAS'),
  (2, 2, 'LOS TEQUES'),
  (3, 2, 'GUARENAS'),
  (4, 2, 'PETARE'),
  (5, 3, 'VALENCIA'),
  (6, 3, 'PUERTO CABELLO'),
  (7, 4, 'MARACAIBO'),
  (8, 4, 'CABIMAS'),
  (9, 5, 'BARQUISIMETO');

-- Zone 1 is the one the pharmacy form offers when no zone exists.
INSERT IGNORE INTO ZONA (IZONA, VDESCRIPCION) VALUES
  (1, 'NO DEFINIDO');

-- The Odoo pharmacy API: its stand-in in stubs/ (bash stubs/start.sh).
INSERT IGNORE INTO PARAMETRO (IPARAMETRO, VCODIGO, VDESCRIPCION, VTIPODATO, ILONGITUDDATO, VVALOR, BREQUERIDO, BEDITABLE, VMODULO) VALUES
  (1, 'OBVARIA_ODOO_URL', 'URL base de la API de farmacias de Odoo', 'STRING', 300, 'http://127.0.0.1:5101', 1, 1, 'SINCRONIZACION_ODOO'),
  (2, 'OBVARIA_ODOO_API_KEY', 'Clave (X-API-KEY) de la API de farmacias de Odoo', 'STRING', 100, 'obvaria-odoo-key', 1, 1, 'SINCRONIZACION_ODOO');

INSERT IGNORE INTO TASADOLAR (ITASADOLAR, NTASA, DFECHA) VALUES
  (1, 36.5000, '2026-01-01 00:00:00');

-- Catalogue reference data: shipping types, shop order statuses, the picture folder, the menu.

INSERT IGNORE INTO TIPOENVIO (ITIPOENVIO, VDESCRIPCION, VDETALLE, BACTIVO) VALUES
  (1, 'DELIVERY', 'Entrega a domicilio', 1),
  (2, 'RETIRO EN FARMACIA', 'El cliente retira el pedido en la farmacia', 1),
  (3, 'ENCOMIENDA', 'Envio nacional por encomienda', 1);

INSERT IGNORE INTO PEDIDOESTATUS (IESTATUS, VDESCRIPCION) VALUES
  (1, 'NUEVO'),
  (2, 'CONFIRMADO'),
  (3, 'DESPACHADO'),
  (4, 'ENTREGADO'),
  (5, 'ANULADO');

-- Product pictures are written under FISICAL_DIR_CDN (relative to the site's folder, where
-- start.sh runs it) and served from VIRTUAL_DIR_CDN.
INSERT IGNORE INTO CONFIGURACIONGENERAL (ICONFIGURACION, VNOMBRE, VDESCRIPCION, VTIPO, VVALOR) VALUES
  (300, 'FISICAL_DIR_CDN', 'Carpeta fisica de las imagenes de productos', 'STRING', 'wwwroot/cdn'),
  (301, 'VIRTUAL_DIR_CDN', 'Direccion publica de las imagenes de productos', 'STRING', '/cdn');

INSERT IGNORE INTO MENU (IMENU, INIVEL, IMENUPADRE, VNOMBRE, VIMAGENHTML, VACCION, IORDEN, BPADRE) VALUES
  (300, 1, 0, 'Catálogo', 'fa fa-shopping-bag', '', 300, 1),
  (301, 2, 300, 'Productos', '', '/Products/Index', 1, 0),
  (302, 2, 300, 'Envíos', '', '/Shipping/Index', 2, 0),
  (303, 2, 300, 'Redes Sociales', '', '/SocialMedia/Index', 3, 0),
  (304, 2, 300, 'Clientes', '', '/Clients/Index', 4, 0);

-- Shipping, social networks and clients are the signed-in pharmacy's own; the administrator
-- reaches a pharmacy's from the pharmacy list.
INSERT IGNORE INTO GRUPOMENU (IGRUPO, IMENU) VALUES
  (1, 300), (1, 301),
  (4, 300), (4, 301), (4, 302), (4, 303), (4, 304);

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

-- Reports menu (block 600-699). Report pages for the administrator, chains and pharmacies (their
-- data actions scope by the user's group; a corporation's selection reaches none of them). The
-- sales, purchases and inventory lists also for corporations, who pick among their pharmacies.

INSERT IGNORE INTO MENU (IMENU, INIVEL, IMENUPADRE, VNOMBRE, VIMAGENHTML, VACCION, IORDEN, BPADRE) VALUES
  (600, 1, 0, 'Reportes', 'fa fa-bar-chart', '', 600, 1),
  (601, 2, 600, 'Ventas Acumuladas', '', '/Reportes/VentasAcumuladasClientes', 1, 0),
  (602, 2, 600, 'Ventas por Día', '', '/Reportes/VentasAcumuladasXDias', 2, 0),
  (603, 2, 600, 'Productos sin Ventas', '', '/Reportes/ProductoSinVentas', 3, 0),
  (604, 2, 600, 'Compras Acumuladas', '', '/Reportes/ComprasAcumuladasClientes', 4, 0),
  (605, 2, 600, 'Ventas por Línea', '', '/Reportes/VentasXLineas', 5, 0),
  (606, 2, 600, 'Inventario por Farmacia', '', '/Reportes/InventarioClientes', 6, 0),
  (607, 2, 600, 'Relación Compra/Venta', '', '/Reportes/RelacionCompraVenta', 7, 0),
  (608, 2, 600, 'Ventas', '', '/Ventas/Index', 8, 0),
  (609, 2, 600, 'Compras', '', '/Compras/Index', 9, 0),
  (610, 2, 600, 'Inventario', '', '/Inventory/Index', 10, 0);

INSERT IGNORE INTO GRUPOMENU (IGRUPO, IMENU) VALUES
  (1, 600), (1, 601), (1, 602), (1, 603), (1, 604), (1, 605), (1, 606), (1, 607), (1, 608), (1, 609), (1, 610),
  (2, 600), (2, 601), (2, 602), (2, 603), (2, 604), (2, 605), (2, 606), (2, 607), (2, 608), (2, 609), (2, 610),
  (4, 600), (4, 601), (4, 602), (4, 603), (4, 604), (4, 605), (4, 606), (4, 607), (4, 608), (4, 609), (4, 610),
  (3, 600), (3, 608), (3, 609), (3, 610);

-- Delivery administration: the menu 500-599.

INSERT IGNORE INTO MENU (IMENU, INIVEL, IMENUPADRE, VNOMBRE, VIMAGENHTML, VACCION, IORDEN, BPADRE) VALUES
  (500, 1, 0, 'Administración Delivery', 'fa fa-truck', '', 500, 1),
  (501, 2, 500, 'Estados de orden', '', '/DeliveryOrderStatus/Index', 1, 0),
  (502, 2, 500, 'Mensajes predefinidos', '', '/DeliveryResource/Index', 2, 0),
  (503, 2, 500, 'Tiempos de atención', '', '/DeliveryTimeline/Index', 3, 0),
  (504, 2, 500, 'Demanda insatisfecha', '', '/DeliveryUnsatisfiedProducts/Index', 4, 0),
  (505, 2, 500, 'Ventas delivery por farmacia', '', '/DeliveryReport/DeliveryXFarmacia', 5, 0),
  (506, 2, 500, 'Ventas delivery por vendedor', '', '/DeliveryReport/DeliveryXVendedor', 6, 0),
  (507, 2, 500, 'Gestión por vendedor', '', '/DeliveryReport/GestionXVendedor', 7, 0),
  (508, 2, 500, 'Ventas delivery por hora', '', '/DeliveryReport/VentasXHora', 8, 0);

-- The set-up pages (statuses, messages) and the service-wide ones (timeline, unmet demand) are
-- the administrator's and the service desk's; the reports, which scope the pharmacies by the
-- user's group, also the chains', corporations' and pharmacies'.
INSERT IGNORE INTO GRUPOMENU (IGRUPO, IMENU) VALUES
  (1, 500), (1, 501), (1, 502), (1, 503), (1, 504), (1, 505), (1, 506), (1, 507), (1, 508),
  (2, 500), (2, 505), (2, 506), (2, 507), (2, 508),
  (3, 500), (3, 505), (3, 506), (3, 507), (3, 508),
  (4, 500), (4, 505), (4, 506), (4, 507), (4, 508),
  (5, 500), (5, 502), (5, 503), (5, 504),
  (6, 500), (6, 501), (6, 502), (6, 503), (6, 504), (6, 505), (6, 506), (6, 507), (6, 508);

-- Dashboard reference data: the menu 700-799 and the e-commerce indicator cards.

INSERT IGNORE INTO MENU (IMENU, INIVEL, IMENUPADRE, VNOMBRE, VIMAGENHTML, VACCION, IORDEN, BPADRE) VALUES
  (700, 1, 0, 'Indicadores', 'fa fa-line-chart', '', 700, 1),
  (701, 2, 700, 'E-commerce', '', '/Ecommerce/Index', 1, 0);

-- A pharmacy sees its own shop; the administrator sees all of them.
INSERT IGNORE INTO GRUPOMENU (IGRUPO, IMENU) VALUES
  (1, 700), (1, 701),
  (4, 700), (4, 701);

INSERT IGNORE INTO INDICADOR (IINDICADOR, VNOMBRE, VFUENTE, VFRECUENCIA, IORDEN) VALUES
  (1, 'Visitas a productos', 'VISITAS', 'DIA', 1),
  (2, 'Visitas a productos', 'VISITAS', 'SEMANA', 2),
  (3, 'Visitas a productos', 'VISITAS', 'MES', 3),
  (4, 'Pedidos de la tienda', 'PEDIDOS', 'MES', 4),
  (5, 'Clientes nuevos', 'CLIENTES', 'MES', 5);
