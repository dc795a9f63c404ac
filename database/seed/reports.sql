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
