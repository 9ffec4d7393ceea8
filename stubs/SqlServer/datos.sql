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

-- Programmes (cesc): a master's (diseño 100), an undergraduate programme (200), an unpublished design (300).
INSERT INTO cesc.DEPARTAMENTOS_CE VALUES
 (1, 'Departamento de Ciencias Sociales', 'Instituto de Ciencias Sociales y Administrativas', 'CS'),
 (2, 'Departamento de Computación', 'Instituto de Ingeniería y Tecnología', 'IC'),
 (3, 'Departamento de Diseño', 'Instituto de Arquitectura y Diseño', 'DI');
INSERT INTO cesc.PROGRAMAS_CE VALUES
 (10, '52200', 'Maestría en Ciencias Sociales', 1), (20, '41500', 'Licenciatura en Ingeniería de Software', 2),
 (30, '52800', 'Maestría en Diseño Gráfico', 3);
INSERT INTO cesc.CAMPOS_ORIENTACION_CE VALUES (1, 'Investigación'), (2, 'Profesionalizante');
INSERT INTO cesc.ENCABEZADO_DISENO_CURRICULAR_CE (ID_DISENO_CURRICULAR, ID_PROGRAMA, ID_CAMPO_ORIENTACION, PUBLICADO_OFERTA_EDUCATIVA,
  DESC_PERFIL_INGRESO, DESC_PERFIL_CONOCIMIENTOS, DESC_PERFIL_HABILIDADES, DESC_PERFIL_ACTITUDES,
  DESC_PERFIL_EGRESO, DESC_PERFIL_EGRESO_CONOCIMIENTOS, DESC_PERFIL_EGRESO_HABILIDADES, DESC_PERFIL_EGRESO_ACTITUDES, DESC_PERFIL_EGRESO_VALORES,
  DESC_PROGRAMA_OBJETIVOS, DESC_PROGRAMA_MISION, DESC_PROGRAMA_VISION, DESC_PROGRAMA_ESPECIFICOS, DESC_VINCULACION_CONVENIOS,
  NOMBRE_PROYECTO, CAMPUS, DESC_ORIENTACION_MODALIDAD, DURACION_PROGRAMA, VALOR_CREDITOS, VALOR_CREDITOS_OBLIGATORIOS, VALOR_CREDITOS_OPTATIVOS) VALUES
 (100, 10, 1, true, E'Egresados de licenciatura en ciencias sociales.\nCon interés en la investigación.', 'Teoría social', 'Lectura crítica', 'Compromiso',
  'Investigadores de la realidad social.', 'Métodos de investigación', 'Redacción científica', 'Ética', 'Responsabilidad',
  'Formar investigadores.', 'Ser un programa de calidad.', 'Ser referente regional.', E'Publicar.\nVincular.', 'Convenios con el Colegio de la Región.',
  'Maestría en Ciencias Sociales', 'Campus Norte', 'Escolarizada, ', 'Dos años', 80, 64, 16),
 (200, 20, 2, true, 'Bachillerato concluido.', 'Matemáticas', 'Lógica', 'Trabajo en equipo',
  'Ingenieros de software.', 'Programación', 'Diseño de sistemas', 'Liderazgo', 'Honestidad',
  'Formar ingenieros de software.', 'Formar profesionistas.', 'Ser líderes en tecnología.', 'Desarrollar software.', 'Convenios con la industria.',
  'Licenciatura en Ingeniería de Software', 'Campus Norte', 'Escolarizada', 'Cuatro años', 300.5, 280, 20.5),
 (300, 20, NULL, false, '', NULL, '', NULL, NULL, NULL, '', '', NULL, NULL, NULL, NULL, NULL, NULL,
  'Ingeniería de Software (plan anterior)', NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO cesc.DET_DISENO_CURRICULAR_CAMPUS_IMPARTE_CE VALUES (100, 'ICSA'), (200, 'IIT'), (200, 'CU');
INSERT INTO cesc.DET_DISENO_CURRICULAR_EJE_CE VALUES (1, 'Eje de especialización'), (2, 'Eje metodológico'), (3, 'Eje conceptual');
INSERT INTO cesc.MATERIAS_CE VALUES
 (1, 'CS', 101, 21, 'Teoría Social Clásica', 8, 1), (2, 'CS', 102, 21, 'Metodología de la Investigación', 8, 1),
 (3, 'CS', 201, 21, 'Seminario de Tesis', 8, 1), (4, 'CS', 202, 21, 'Estudios Regionales', 6, 1),
 (5, 'IC', 1101, 9, 'Programación I', 8, 2), (6, 'IC', 1102, 9, 'Estructuras de Datos', 8, 2),
 (7, 'IC', 2101, 9, 'Ingeniería de Requisitos', 6, 2), (8, 'IC', 1001, 9, 'Introducción a la Programación I', 6, 2);
INSERT INTO cesc.ENC_CARTAS_DESCRIPTIVAS_CE (ID_CARTA_DESCRIPTIVA, ID_DEPARTAMENTO, ID_PROGRAMA, ID_MATERIA, ID_ESTATUS, CONDICIONES_NUM_DESEABLE,
  CREDITOS, HORAS_TEORIA, HORAS_PRACTICA, CONDICIONES_LABORATORIO, CLAVE_MATERIA, NOMBRE_MATERIA, CARACTER, INSTITUTO, NIVEL, MODALIDAD, NIVEL_ESTUDIO, TIPO,
  ANTECEDENTES_CONOCIMIENTOS, ANTECEDENTES_HABILIDADES, ANTECEDENTES_ACTITUDES_VALORES, PROPOSITOS_GENERALES, COMPROMISOS_CONOCIMIENTOS,
  COMPROMISOS_HABILIDADES, COMPROMISOS_ACTITUDES, COMPROMISOS_PROBLEMAS, CONDICIONES_ESPACIO, CONDICIONES_MATERIAL, CONDICIONES_CONDICION) VALUES
 (501, 1, 10, 1, 3, 25, 8, 3, 1, false, 'CS-101', 'Teoría Social Clásica', 'Obligatoria', 'ICSA', 'Maestría', 'Presencial', 'Posgrado', 'Curso',
  'Sociología general', 'Lectura', 'Apertura', 'Conocer a los clásicos.', 'Autores clásicos', 'Análisis', 'Rigor', 'Explicar fenómenos sociales', 'Aula', 'Antología', 'Ninguna'),
 (502, 1, 10, 2, 3, 20, 8, 2, 2, false, 'CS-102', 'Metodología de la Investigación', 'Obligatoria', 'ICSA', 'Maestría', 'Presencial', 'Posgrado', 'Taller',
  'Estadística', 'Redacción', 'Disciplina', 'Diseñar proyectos.', 'Métodos', 'Diseño', 'Constancia', 'Plantear problemas', 'Aula', 'Software', 'Ninguna'),
 (503, 1, 10, 3, 1, 15, 8, 1, 3, false, 'CS-201', 'Seminario de Tesis', 'Obligatoria', 'ICSA', 'Maestría', 'Presencial', 'Posgrado', 'Seminario',
  'Metodología', 'Escritura', 'Constancia', 'Avanzar la tesis.', 'Estado del arte', 'Argumentación', 'Ética', 'Concluir la tesis', 'Aula', 'Ninguno', 'Ninguna'),
 (505, 2, 20, 5, 3, 30, 8, 3, 2, true, 'IC-1101', 'Programación I', 'Obligatoria', 'IIT', 'Licenciatura', 'Presencial', 'Licenciatura', 'Curso',
  'Álgebra', 'Lógica', 'Curiosidad', 'Programar.', 'Algoritmos', 'Codificar', 'Orden', 'Resolver problemas', 'Laboratorio', 'Computadoras', 'Red'),
 (506, 2, 20, 6, 3, 30, 8, 3, 2, true, 'IC-1102', 'Estructuras de Datos', 'Obligatoria', 'IIT', 'Licenciatura', 'Presencial', 'Licenciatura', 'Curso',
  'Programación', 'Abstracción', 'Paciencia', 'Organizar datos.', 'Listas y árboles', 'Implementar', 'Precisión', 'Elegir estructuras', 'Laboratorio', 'Computadoras', 'Red'),
 (507, 2, 20, NULL, 3, 25, 6, 3, 0, false, 'IC-OPT1', 'Tópicos Selectos', 'Optativa', 'IIT', 'Licenciatura', 'En línea', 'Licenciatura', 'Curso',
  'Ninguno', 'Autonomía', 'Interés', 'Explorar temas.', 'Temas actuales', 'Investigar', 'Apertura', 'Actualizarse', 'Virtual', 'Plataforma', 'Internet');
INSERT INTO cesc.DET_CARTAS_ANTECEDENTE_CONSECUENTE_CE VALUES (502, 501, NULL), (502, NULL, 503), (506, 505, NULL);
INSERT INTO cesc.DET_DISENO_CURRICULAR_MATERIAS_CE VALUES
 (100, 1, 501, 3, 'Obligatoria', NULL, 1), (100, 2, 502, 2, 'Obligatoria', NULL, 1), (100, 4, NULL, 1, 'Optativa', NULL, 2),
 (100, 3, 503, 2, 'Obligatoria', NULL, 2),
 (200, 5, 505, NULL, 'OBLIGATORIA', 'Principiante', 1), (200, 6, 506, NULL, 'OBLIGATORIA', 'Intermedio', 3),
 (200, 7, NULL, NULL, 'OBLIGATORIA', 'Avanzado', 5), (200, NULL, 507, NULL, NULL, 'Avanzado', 6),
 (200, 8, NULL, NULL, 'OBLIGATORIA', 'Principiante', 1);

-- Contacts (poa, SIANA, sii, cesc)
INSERT INTO sii.DIRECCIONES_UBICS_SII VALUES (1, 'Av. Universidad 100', 'Centro'), (2, 'Calle 5 de Febrero 818', 'Centro Sur');
INSERT INTO sii.UBICACIONES_SII VALUES (1, 1, 'CN-A-101'), (2, 2, 'CS-B-204'), (3, 1, 'CN-LC-3');
INSERT INTO poa.UNIDADES_RESPONSABLES_POA VALUES
 (1, 'RECTORÍA', 1, NULL, 1004, 1, 1000, '644 410 0900'),
 (2, 'VICERRECTORÍA ACADÉMICA', 2, 1, 1002, 1, 1100, '644 410 0901'),
 (3, 'DIRECCIÓN DE CIENCIAS SOCIALES', 3, 2, 1001, 1, 2100, '644 410 0902'),
 (4, 'COORDINACIÓN DE POSGRADO EN CIENCIAS SOCIALES', 4, 3, 1003, 2, 2150, '644 410 0903'),
 (5, 'DIRECCIÓN DE INGENIERÍA', 3, 2, 1005, 2, 3100, '644 410 0904'),
 (6, 'VICERRECTORÍA ADMINISTRATIVA', 2, 1, NULL, 1, 1200, '644 410 0905');
INSERT INTO siana.EXTENSIONES_SIANA VALUES
 (1, 1, 1000, true, true, 1), (2, 2, 1100, true, true, 1), (3, 3, 2100, true, true, 1), (4, 4, 2150, true, true, 2),
 (5, 5, 3100, true, true, 2), (6, 6, 1200, true, false, 1), (7, 5, 3150, false, true, 2);
INSERT INTO siana.UBICACIONES_EXTENSIONES_SIANA VALUES (1, 'Edificio de Rectoría', true), (2, 'Edificio A', true), (3, 'Edificio B', true),
 (4, 'Edificio C', true), (5, 'Edificio D', true), (6, 'Edificio E', true), (7, 'Edificio D', false);
INSERT INTO siana.EMPLEADOS_EXTENSIONES_SIANA VALUES (1, 1004), (2, 1002), (3, 1001), (4, 1003), (5, 1005);
INSERT INTO cesc.PROGRAMAS_UR_CE VALUES (10, extract(year FROM localtimestamp) - 1, 3), (10, extract(year FROM localtimestamp), 4), (20, extract(year FROM localtimestamp), 5);
INSERT INTO cesc.ENC_PARAMETROS_OFERTAWEB VALUES
 ('posgradocs', 4, 'posgrado.cs@universidad.example', 'Posgrado en Ciencias Sociales', 'https://facebook.example/posgradocs', 'https://instagram.example/posgradocs',
  NULL, NULL, NULL, '6444100903', NULL, NULL, 'Lunes a viernes de 8:00 a 15:00');

-- Enrolment (cesc): period 456, blocks for new (N) undergraduates by surname letters, re-enrolment (R) by progress;
-- postgraduate configuration not published.
INSERT INTO cesc.PERIODOS_CE VALUES (456, '20250206'), (455, '20240806');
INSERT INTO cesc.PLANES_ESTUDIO_CE VALUES (1, 20, 1, '2016'), (2, 10, 2, '2021');
INSERT INTO cesc.ALUMNOS VALUES (1, 'ANDREA', 'ACOSTA', 'BELTRÁN', NULL, NULL, NULL), (2, 'BRUNO', 'MORALES', 'SOTO', NULL, NULL, NULL),
 (3, 'CARLA', 'VALDEZ', 'NÚÑEZ', NULL, NULL, NULL), (4, 'DIEGO', 'ZAMORA', 'PAZ', NULL, NULL, NULL);
INSERT INTO cesc.ALUMNOS_MATRICULA VALUES (20001, 'L', 1), (20002, 'L', 2), (20003, 'P', 3), (20004, 'L', 4);
INSERT INTO cesc.DET_ALUMNOS_CE VALUES (20001, 1, 'L', 456, NULL, 'Vigente'), (20002, 1, 'L', 455, NULL, 'Vigente'),
 (20003, 2, 'P', 456, NULL, 'Vigente'), (20004, 1, 'L', 456, NULL, 'Vigente');
INSERT INTO cesc.CFG_INSCRIPCION_AVANCE_CE VALUES (1, true, 456, 1, 'N'), (2, true, 456, 1, 'R'), (3, false, 456, 2, 'N');
INSERT INTO cesc.DET_INSCRIPCION_AVANCE_CE VALUES
 (1, '2027-01-11', '1900-01-01 09:00', 'G1', 'A', 'L', NULL, NULL),
 (1, '2027-01-12', '1900-01-01 14:30', 'Bloque 2', 'M', 'R', NULL, NULL),
 (2, '2027-01-13', '1900-01-01 10:00', 'AV1', NULL, NULL, 75, 85.5),
 (2, '2027-01-14', '1900-01-01 10:00', 'AV2', NULL, NULL, 40, 70);

-- Timetable (cesc) of student 20001 in period 20250206.
INSERT INTO cesc.DOCENTES_CE (DOCENTE, NOMBRE, APELLIDO_PATERNO, APELLIDO_MATERNO, ID_DEPARTAMENTO) VALUES
 (1001, 'JUANA', 'PÉREZ', 'LÓPEZ', 1), (1002, 'MARIO', 'GARCÍA', 'RUIZ', 2), (1005, 'ANA', 'RAMOS', '', 2);
INSERT INTO cesc.GRUPOS_CE VALUES (71, 5, 'A', '01', 'Presencial', 'Teoría', 1), (72, 5, 'A', '51', 'Presencial', 'Laboratorio', 3),
 (73, 6, 'A', '02', 'En línea', 'Teoría', NULL);
INSERT INTO cesc.GRUPO_DOCENTE_CE VALUES (71, 1002), (72, 1005), (73, 1002);
INSERT INTO cesc.GRUPOS_HORARIOS_CE VALUES (71, 'Lunes', '1900-01-01 07:00', '1900-01-01 09:00'), (72, 'Martes', '1900-01-01 11:00', '1900-01-01 13:00'),
 (73, 'Miércoles', '1900-01-01 16:00', '1900-01-01 18:00');
INSERT INTO cesc.GRUPOS_CAMPUS_V VALUES (73, 'https://campusvirtual.example/curso/73');
INSERT INTO cesc.CARDEX_CE VALUES (456, 5, 71, 20001, 'IN'), (456, 5, 72, 20001, 'IN'), (456, 6, 73, 20001, 'IN'), (455, 5, 71, 20002, 'AC');

-- Store (ing): T-shirts in two colours and sizes for men, one for women with an image path holding 8405,
-- a sweatshirt without images; a category with a dot and one of another family are not listed.
INSERT INTO ing.ABREVIATURAS_TIENDA_PRIVORIX_ING VALUES (1, 3, 'CAM', 'CAMISETAS'), (2, 3, 'SUD', 'SUDADERAS'),
 (3, 3, 'CAM.ESP', 'CAMISETAS ESPECIALES'), (4, 2, 'TAZ', 'TAZAS');
INSERT INTO ing.INVENTARIO_CAJA_ESP_ING VALUES
 (101, 'CAM/00101-AZU-M', 'CAMISETA PRIVORIX HOMBRE'), (102, 'CAM/00101-AZU-G', 'CAMISETA PRIVORIX HOMBRE'),
 (103, 'CAM/00101-BLA-M', 'CAMISETA PRIVORIX HOMBRE'), (104, 'CAM/00102-ROJ-C', 'CAMISETA DEPORTIVA MUJER'),
 (201, 'SUD/00201-GRI-G', 'SUDADERA UNIVERSITARIA UNISEX');
INSERT INTO ing.V_INVENTARIO_TIENDA_PRIVORIX_ING VALUES
 (101, 'CAMISETA PRIVORIX HOMBRE', 250, 'AZUL', 'HOMBRE', 'CAM/00101-AZU-M', 'M'),
 (102, 'CAMISETA PRIVORIX HOMBRE', 250, 'AZUL', 'HOMBRE', 'CAM/00101-AZU-G', 'G'),
 (103, 'CAMISETA PRIVORIX MUJER', 250, 'BLANCO', 'MUJER', 'CAM/00101-BLA-M', 'M'),
 (104, 'CAMISETA DEPORTIVA MUJER', 199.5, 'ROJO', 'MUJER', 'CAM/00102-ROJ-C', 'CH'),
 (201, 'SUDADERA UNIVERSITARIA UNISEX', 480, 'GRIS', 'UNISEX', 'SUD/00201-GRI-G', 'G');
INSERT INTO ing.IMAGENES_INV_CAJA_ESP_ING VALUES
 (1, 101, E'C:\\imagenes\\tienda\\CAM\\00101\\azul_frente.jpg'), (2, 101, E'C:\\imagenes\\tienda\\CAM\\00101\\azul_espalda.jpg'),
 (3, 103, E'C:\\imagenes\\tienda\\CAM\\00101\\blanca.jpg'), (4, 104, E'C:\\imagenes\\tienda\\CAM\\8405\\roja.jpg');

-- Teachers, research lines, academic bodies and the basic academic nuclei (rhum, cesc, poa, pinv, sii)
INSERT INTO rhum.V_RHUM_NOMBRE_EMPLEADO VALUES
 (1006, 'SOFÍA', 'NAVARRO', 'GIL', 'snavarro@universidad.example', 'IMSS', 'Activo', 'Dra.', 2),
 (1007, 'TOMÁS', 'REYES', 'LARA', 'treyes@universidad.example', 'IMSS', 'Activo', 'Mtro.', 1);
INSERT INTO sii.NIVELES_ESTUDIO VALUES (1, 'Licenciatura'), (2, 'Maestría'), (3, 'Doctorado');
UPDATE cesc.DOCENTES_CE SET ID_PROGRAMA_ADSCRIPCION = 10, NIVEL_ESTUDIO = 3, INSTITUTO = 'ICSA' WHERE DOCENTE = 1001;
INSERT INTO cesc.DOCENTES_CE (DOCENTE, NOMBRE, APELLIDO_PATERNO, APELLIDO_MATERNO, ID_DEPARTAMENTO, NIVEL_ESTUDIO, ID_PROGRAMA_ADSCRIPCION, INSTITUTO) VALUES
 (1006, 'SOFÍA', 'NAVARRO', 'GIL', 3, 3, 30, 'IADA'), (1007, 'TOMÁS', 'REYES', 'LARA', 3, 2, 30, 'IADA'),
 (1003, 'LUISA', 'HERNÁNDEZ', NULL, 1, 2, 10, 'ICSA');
INSERT INTO poa.NIV_PROF_POA VALUES (1, 'Candidato', 'C'), (2, 'Nivel I', 'I'), (3, 'Nivel II', 'II');
INSERT INTO poa.DET_HIST_PROF_POA VALUES
 (1001, true, true, true, 2, date_trunc('year', localtimestamp) - interval '1 year', date_trunc('year', localtimestamp) + interval '2 years'),
 (1006, true, true, false, 1, date_trunc('year', localtimestamp) - interval '1 year', date_trunc('year', localtimestamp) + interval '2 years'),
 (1007, true, false, false, 3, date_trunc('year', localtimestamp) - interval '5 years', date_trunc('year', localtimestamp) - interval '2 years');
INSERT INTO pinv.LINEAS_GEN_AP_CON_PINV VALUES (1, 'Estudios urbanos', 'Ciudad y territorio'), (2, 'Diseño y sociedad', 'Diseño social'),
 (3, 'Cultura visual', 'Imagen y comunicación');
INSERT INTO pinv.CUERPOS_ACADEMICOS_PINV VALUES
 (0, 'SIN INSTITUTO', 'CA-00', 'Sin cuerpo académico', 1004, false, false, false),
 (1, 'ICSA', 'CA-01', 'Estudios Sociales', 1001, true, false, false),
 (2, 'IADA', 'CA-02', 'Diseño Contemporáneo', 1006, false, true, false),
 (3, 'IIT', 'CA-03', 'Ingeniería de Software', 1003, false, false, true);
INSERT INTO pinv.DOCENTES_CUERPOS_ACAD_PINV VALUES (1, 1001, NULL), (2, 1006, NULL), (2, 1007, NULL), (1, 1007, '2020-01-01');
INSERT INTO pinv.LGAC_CUERPOS_ACAD_PINV VALUES (1, 1), (2, 2), (2, 3);
INSERT INTO pinv.SOLICITUDES_NAB_PINV VALUES (1, 10), (2, 30);
INSERT INTO pinv.DET_SOLICITUDES_NAB_DOCENTES_PINV VALUES (1001, 1, 'TCOM', NULL), (1003, 1, 'TIPI', NULL), (1002, 1, 'TCOM', '2023-01-01'),
 (1006, 2, 'TCOM', NULL), (1007, 2, 'OTRO', NULL);
INSERT INTO pinv.DET_SOLICITUDES_NAB_LGAC_AUX_PINV VALUES (1, 1001, 1), (1, 1003, 1), (2, 1006, 2), (2, 1006, 3), (2, 1007, 3);
INSERT INTO cesc.EXCEP_PUBLIC_PRIVORIX_CE VALUES ('1003', 'TODO'), ('1007', 'FOTO');

-- Graduate products (cesc, TUTORIA): four graduates with their theses' directors, co-directors, readers and tutors.
INSERT INTO cesc.ALUMNOS VALUES (5, 'ELENA', 'ROJAS', 'MEZA', NULL, NULL, NULL), (6, 'FELIPE', 'SALAS', NULL, NULL, NULL, NULL),
 (7, 'GABRIELA', 'TORRES', 'URIBE', NULL, NULL, NULL), (8, 'HUGO', 'ÁVILA', 'BRAVO', NULL, NULL, NULL);
INSERT INTO cesc.ALUMNOS_MATRICULA VALUES (5001, 'P', 5), (5002, 'P', 6), (5011, 'P', 7), (5013, 'P', 8);
INSERT INTO cesc.DET_ALUMNOS_CE VALUES (5001, 2, 'P', 455, 456, 'Egresado'), (5002, 2, 'P', 455, 456, 'Egresado'),
 (5011, 2, 'P', 455, 456, 'Egresado'), (5013, 2, 'P', 455, NULL, 'Vigente');
UPDATE tutoria.ALUMNOS_TESIS_POSG_TUTORIA SET ID_LINEA_GEN_AP_CON = 1 WHERE MATRICULA = 5001;
INSERT INTO tutoria.EXTERNOS_REV_TESIS_TUTORIA VALUES (1, 'LAURA', 'MEDINA', 'ORTIZ'), (2, 'ÓSCAR', 'VIDAL', NULL);
INSERT INTO tutoria.TUTOR_ALUMNOS_REV_TESIS_TUTORIA VALUES
 (5001, 1001, NULL, true, false, false), (5001, NULL, 1, false, false, false), (5001, 1002, NULL, false, true, false),
 (5001, 1003, NULL, false, false, true), (5001, 1007, NULL, false, true, false),
 (5002, NULL, 2, true, false, false), (5011, 1006, NULL, true, false, false);

-- Researchers and their output (cesc, tutoria, RPI, pinv, sii): ORCID, SNI, research lines, products of each
-- type (one validated out), projects with hours, courses taught.
UPDATE cesc.DOCENTES_CE SET ORCID = '0000-0001-0000-0001', DESC_TITULO = 'Doctora en Sociología', CUERPO_ACADEMICO = 'Estudios Sociales', NIVEL_SNI = 'Nivel I' WHERE DOCENTE = 1001;
UPDATE cesc.DOCENTES_CE SET ORCID = '0000-0002-0000-0006', DESC_TITULO = 'Doctora en Diseño', CUERPO_ACADEMICO = 'Diseño Contemporáneo', NIVEL_SNI = 'Candidato' WHERE DOCENTE = 1006;
UPDATE cesc.DOCENTES_CE SET ORCID = '0000-0003-0000-0003', NIVEL_SNI = '' WHERE DOCENTE = 1003;
INSERT INTO tutoria.ENC_HORARIO_TUTOR_TUTORIA VALUES (1001, 'Estudios urbanos; migración', 456), (1006, 'Diseño social', 456);
INSERT INTO sii.LOCALIDADES VALUES (1, 'México'), (2, 'Ciudad de México'), (3, 'Sonora');
INSERT INTO sii.ESCUELAS_PROCEDENCIA_SII VALUES (1, 'Universidad Nacional', 1, 2), (2, 'Instituto Tecnológico', 1, 3);
INSERT INTO rpi.TIPO_PRODUCTOS_RPI VALUES (1, 'Artículo'), (2, 'Libro'), (3, 'capítulo de libro'), (4, 'Software'), (5, 'Patente'),
 (6, 'Premio'), (7, 'Creación Artística');
INSERT INTO rpi.REVISTAS_RPI VALUES (1, 'Revista Mexicana de Sociología'), (2, 'Región y Sociedad');
INSERT INTO rpi.PRODUCTOS_RPI VALUES
 (1, 1, 1, 'Migración y ciudad', '2024-03-01', 'http://cathi.universidad.example/20.500.12345/77', false),
 (2, 1, 2, 'Redes vecinales', '2023-05-10', 'http://cathi.universidad.example/20.500.12345/79', false),
 (3, 1, 1, 'Artículo retirado', '2022-01-15', NULL, true),
 (4, 2, NULL, 'Ciudades del norte', '2021-09-01', 'http://cathi.universidad.example/20.500.12345/78', false),
 (5, 3, NULL, 'La frontera como objeto', '2020-06-01', 'https://otro.example/cap5', false),
 (6, 4, NULL, 'SIGA: sistema de gestión', '2024-02-01', 'http://cathi.universidad.example/20.500.12345/80', false),
 (7, 5, NULL, 'Filtro solar de agua', '2022-08-01', NULL, false),
 (8, 6, NULL, 'Premio estatal de ciencias', '2023-11-20', NULL, false),
 (9, 7, NULL, 'Serie gráfica Desierto', '2024-04-01', NULL, false),
 (10, 1, 2, 'Agua y territorio', '2022-07-01', 'https://revista.example/agua', false),
 (11, 1, 1, 'Sin enlace en el repositorio', '2021-02-01', 'http://cathi.universidad.example/20.500.12345/80', false),
 (12, 2, NULL, 'Diseño en el desierto', '2023-03-01', 'https://editorial.example/diseno', false),
 (13, 2, NULL, 'Manual de campo', '2019-01-01', NULL, false),
 (14, 3, NULL, 'Vivienda y migración', '2022-04-01', 'https://otro.example/cap14', false),
 (15, 3, NULL, 'Color y territorio', '2021-05-01', 'http://cathi.universidad.example/20.500.12345/80', false);
INSERT INTO rpi.DET_PRODUCTOS_RPI VALUES (1, 1001, NULL), (1, NULL, 'Carlos Ibarra'), (2, 1001, NULL), (2, 1003, NULL), (3, 1001, NULL),
 (4, 1001, NULL), (5, 1001, NULL), (6, 1002, NULL), (7, 1001, NULL), (8, 1001, NULL), (9, 1006, NULL), (10, 1006, NULL),
 (11, 1003, NULL), (12, 1006, NULL), (12, 9999, 'Marta Soto'), (13, 1001, NULL), (14, 1001, NULL), (15, 1006, NULL);
INSERT INTO pinv.PROY_AREAS_CONOCIMIENTO_PINV VALUES (1), (2), (3), (4);
INSERT INTO pinv.DIST_HORAS_INVESTIGACION_PINV VALUES (1, 1001), (4, 1001), (3, 1003);
INSERT INTO cesc.MATERIAS_NIVEL_ESTUDIO_CE VALUES (1, 2), (2, 2), (5, 1);
INSERT INTO cesc.GRUPOS_CE VALUES (74, 1, 'Activo', '01', 'Presencial', 'Teoría', 1), (75, 2, 'Activo', '01', 'Presencial', 'Teoría', 1),
 (76, 4, 'Cancelado', '01', 'Presencial', 'Teoría', 1);
INSERT INTO cesc.GRUPO_DOCENTE_CE VALUES (74, 1001), (75, 1001), (76, 1001);
UPDATE rhum.V_RHUM_NOMBRE_EMPLEADO SET ID_ESCUELA_PROCEDENCIA = 1 WHERE NUM_EMPLEADO = 1001;
