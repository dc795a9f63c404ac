-- Organization reference data: menu 200-299, states, cities, zone, Odoo parameters, dollar rate.
-- (The CDN settings in CONFIGURACIONGENERAL are seeded by seed/catalogue.sql.)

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
