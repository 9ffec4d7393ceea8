-- Part of the SQL Server stand-in: the T-SQL functions and operators that the program's statements use,
-- made once in the stand-in's PostgreSQL. Loaded before the schema (src/AccesoABD/esquema.sql).

-- ISNULL(a, b), IIF is rewritten by the stand-in.
CREATE FUNCTION isnull(anyelement, anyelement) RETURNS anyelement LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)';
CREATE FUNCTION isnull(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT COALESCE($1, $2)';

-- '+' on text: NULL + text is NULL, as in T-SQL.
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

-- Dates. Day 0 is 1900-01-01, as in T-SQL.
CREATE FUNCTION getdate() RETURNS timestamp LANGUAGE sql VOLATILE AS 'SELECT localtimestamp(3)';
CREATE FUNCTION year(timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT extract(year FROM $1)::int';
CREATE FUNCTION datefromparts(int, int, int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT make_date($1, $2, $3)::timestamp';
CREATE FUNCTION tsql_fecha(int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT timestamp ''1900-01-01'' + $1 * interval ''1 day''';
CREATE FUNCTION tsql_parte(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'day' THEN 'day'
    WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month' WHEN 'month' THEN 'month'
    WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' WHEN 'year' THEN 'year'
    WHEN 'hh' THEN 'hour' WHEN 'hour' THEN 'hour' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute' WHEN 'minute' THEN 'minute'
    WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' WHEN 'second' THEN 'second' END $$;
CREATE FUNCTION dateadd(text, int, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT $3 + $2 * (''1 '' || tsql_parte($1))::interval';
CREATE FUNCTION dateadd(text, int, int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT dateadd($1, $2, tsql_fecha($3))';
CREATE FUNCTION datediff(text, timestamp, timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tsql_parte($1)
    WHEN 'day' THEN ($3::date - $2::date)
    WHEN 'month' THEN (extract(year FROM $3) * 12 + extract(month FROM $3) - extract(year FROM $2) * 12 - extract(month FROM $2))::int
    WHEN 'year' THEN (extract(year FROM $3) - extract(year FROM $2))::int
    ELSE floor(extract(epoch FROM date_trunc(tsql_parte($1), $3) - date_trunc(tsql_parte($1), $2))
               / extract(epoch FROM ('1 ' || tsql_parte($1))::interval))::int END $$;
CREATE FUNCTION datediff(text, int, timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT datediff($1, tsql_fecha($2), $3)';

-- Strings.
CREATE FUNCTION len(text) RETURNS int LANGUAGE sql IMMUTABLE AS 'SELECT length(rtrim($1))';
CREATE FUNCTION replicate(text, int) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT CASE WHEN $2 < 0 THEN NULL ELSE repeat($1, $2) END';
CREATE FUNCTION stuff(text, int, int, text) RETURNS text LANGUAGE sql IMMUTABLE AS
  'SELECT CASE WHEN $2 < 1 OR $2 > length($1) THEN NULL ELSE overlay($1 PLACING $4 FROM $2 FOR $3) END';
-- What FOR XML PATH('') makes of a text value.
CREATE FUNCTION forxml_escape(text) RETURNS text LANGUAGE sql IMMUTABLE AS
  'SELECT replace(replace(replace($1, ''&'', ''&amp;''), ''<'', ''&lt;''), ''>'', ''&gt;'')';

-- bit columns (boolean here) compared with 1 and 0; 'True' and 'False' are boolean literals already.
CREATE FUNCTION tsql_bit_igual(boolean, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = ($2 <> 0)';
CREATE FUNCTION tsql_bit_distinto(boolean, int) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> ($2 <> 0)';
CREATE OPERATOR = (LEFTARG = boolean, RIGHTARG = int, FUNCTION = tsql_bit_igual);
CREATE OPERATOR <> (LEFTARG = boolean, RIGHTARG = int, FUNCTION = tsql_bit_distinto);

-- A text column compared with a number: T-SQL converts and compares.
CREATE FUNCTION tsql_texto_igual(text, numeric) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::numeric = $2';
CREATE OPERATOR = (LEFTARG = text, RIGHTARG = numeric, FUNCTION = tsql_texto_igual);
