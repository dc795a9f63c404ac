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
