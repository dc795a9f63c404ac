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
