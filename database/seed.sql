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
