-- Made-up sample data for the SQL Server stand-in, loaded after src/AccesoABD/esquema.sql.
-- Dates that the statements compare with GETDATE() are written relative to the current date.

-- Employees (rhum)
INSERT INTO rhum.V_RHUM_NOMBRE_EMPLEADO VALUES
 (1001, 'JUANA', 'PÉREZ', 'LÓPEZ', 'jperez@universidad.example', 'IMSS', 'Activo', 'Dra.', 1),
 (1002, 'MARIO', 'GARCÍA', 'RUIZ', 'mgarcia@universidad.example', 'ISSSTE', 'Activo', 'Dr.', 2),
 (1003, 'LUISA', 'HERNÁNDEZ', NULL, 'lhernandez@universidad.example', 'IMSS', 'Activo', 'Mtra.', 1),
 (1004, 'PEDRO', 'SOTO', 'VEGA', 'psoto@universidad.example', 'IMSS', 'Baja', 'Ing.', 2),
 (1005, 'ANA', 'RAMOS', 'DÍAZ', 'aramos@privorix.mx', 'Seguro institucional', 'Activo', 'Lic.', 1);

-- Medical service (SM)
INSERT INTO sm.CLINICAS_SM VALUES (0, 'SIN CLÍNICA', ''), (1, 'CLÍNICA CENTRAL', 'AV. UNIVERSIDAD 100'), (2, 'PARTICULAR', 'NO APLICA');
INSERT INTO sm.ESPECIALIDADES_MEDICAS_SM VALUES (1, 'MEDICINA GENERAL'), (2, 'GINECOLOGÍA Y OBSTETRICIA'), (3, 'PEDIATRÍA');
INSERT INTO sm.MEDICOS_SM VALUES
 (1, 'ROSA', 'MARTÍNEZ', 'LUNA', 1, 1, NULL, '12', '(644) 410-0001', 'LUNES A VIERNES', true, true),
 (2, 'JORGE', 'ALVAREZ', 'PAZ', 2, 2, 'CALLE HIDALGO 25', '3', '(   )    -  -', NULL, true, true),
 (3, 'ELENA', 'CRUZ', NULL, 1, 3, NULL, '5', '(644) 410-0003', NULL, true, true),
 (4, 'RAÚL', 'DÍAZ', 'MORA', 1, 1, NULL, '7', '(644) 410-0004', NULL, false, true),
 (5, 'SARA', 'LEÓN', 'RÍOS', 1, 3, NULL, '8', '(644) 410-0005', NULL, true, false);

-- Research projects (pinv)
INSERT INTO pinv.PROYECTOS_PINV VALUES
 (1, 'Agua y energía en zonas áridas', date_trunc('year', localtimestamp) - interval '2 years', date_trunc('year', localtimestamp) + interval '2 years', 'Ingeniería', 'Financiamiento Externo', 'En Proceso', 1001, extract(year FROM localtimestamp)),
 (2, 'Biotecnología de cultivos', date_trunc('year', localtimestamp) - interval '1 year', date_trunc('year', localtimestamp) + interval '1 year', 'Ciencias Biológicas', 'Financiamiento Externo', 'En Proceso', 1002, extract(year FROM localtimestamp)),
 (3, 'Historia oral de la región', date_trunc('year', localtimestamp) - interval '1 year', date_trunc('year', localtimestamp) + interval '6 months', 'Humanidades', 'Sin Financiamiento', 'En Proceso', 1003, extract(year FROM localtimestamp)),
 (4, 'Modelos de aprendizaje', date_trunc('year', localtimestamp) - interval '2 years', date_trunc('year', localtimestamp) + interval '1 month', 'Educación', 'Financiamiento Interno', 'Concluido', 1001, extract(year FROM localtimestamp) - 1),
 (5, 'Suelos salinos', date_trunc('year', localtimestamp) - interval '4 years', date_trunc('year', localtimestamp) - interval '1 year', 'Agronomía', 'Financiamiento Externo', 'Concluido', 1002, extract(year FROM localtimestamp) - 3);

-- Graduate theses (TUTORIA): nine distinct theses, two tesinas, one trabajo recepcional, one without URI.
INSERT INTO tutoria.ALUMNOS_TESIS_POSG_TUTORIA (MATRICULA, TIPO_ALUMNO, TIPO_PROYECTO, NOMBRE_PROYECTO, ESTATUS_TESIS, URI, ID_PERIODO_CE)
SELECT 5000 + n, 'P', 'Tesis', 'Tesis número ' || n, 'Titulado', 'http://repositorio.example/handle/123456789/' || (900 + n), 3 FROM generate_series(1, 9) n;
INSERT INTO tutoria.ALUMNOS_TESIS_POSG_TUTORIA (MATRICULA, TIPO_ALUMNO, TIPO_PROYECTO, NOMBRE_PROYECTO, ESTATUS_TESIS, URI, ID_PERIODO_CE) VALUES
 (5010, 'P', 'Tesis', 'Tesis número 1', 'Titulado', 'http://repositorio.example/handle/123456789/901', 2),
 (5011, 'P', 'Tesina', 'Tesina de mercados', 'Titulado', 'http://repositorio.example/handle/123456789/911', 3),
 (5012, 'P', 'Tesina', 'Tesina de suelos', 'Titulado', 'http://repositorio.example/handle/123456789/912', 3),
 (5013, 'P', 'Trabajo recepcional', 'Trabajo sobre redes', 'Titulado', 'http://repositorio.example/handle/123456789/913', 3),
 (5014, 'P', 'Tesis', 'Tesis en curso', 'En proceso', NULL, 3);

-- Event attendance counter (provisional)
INSERT INTO provisional.CONTADOR_ASISTENCIA_EVENTOS_PROV VALUES (120);
