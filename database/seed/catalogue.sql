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
