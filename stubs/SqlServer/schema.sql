-- Stand-in for the host accounting system's SQL Server database, on PostgreSQL 15. The SQL Server stand-in
-- (Program.cs) runs this script once on each new database (one per Initial Catalog), with search_path dbo, public.
-- Part 1: what PostgreSQL does itself for the T-SQL the programs send. Part 2: the host tables the code uses
-- (notes: tables.txt, section A), the host procedure TR_ADM_UPDATE_EXISTENCIAS, and the rows a fresh host
-- database holds that the code requires.

-- ---- Part 1 --------------------------------------------------------------------------------------------
CREATE EXTENSION IF NOT EXISTS unaccent SCHEMA public;
CREATE SCHEMA dbo;

-- Text compares case-insensitively, as under the host's *_CI_AS collation: every varchar column gets this
-- collation when a table is created or altered.
CREATE COLLATION public.ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
CREATE FUNCTION public.standin_ci() RETURNS event_trigger LANGUAGE plpgsql AS $$
DECLARE r record;
BEGIN
  FOR r IN
    SELECT a.attrelid::regclass AS tab,
           string_agg(format('ALTER COLUMN %I TYPE %s COLLATE public.ci', a.attname, format_type(a.atttypid, a.atttypmod)), ', ') AS alters
      FROM (SELECT DISTINCT objid FROM pg_event_trigger_ddl_commands()
             WHERE classid = 'pg_class'::regclass AND object_type = 'table') c
      JOIN pg_attribute a ON a.attrelid = c.objid
     WHERE a.attnum > 0 AND NOT a.attisdropped AND a.atttypid IN ('varchar'::regtype, 'text'::regtype)
       AND a.attcollation <> 'public.ci'::regcollation
     GROUP BY a.attrelid
  LOOP
    EXECUTE format('ALTER TABLE %s %s', r.tab, r.alters);
  END LOOP;
END $$;
CREATE EVENT TRIGGER standin_ci ON ddl_command_end WHEN TAG IN ('CREATE TABLE', 'ALTER TABLE')
  EXECUTE FUNCTION public.standin_ci();

CREATE DOMAIN public.datetime AS timestamp(3);

CREATE FUNCTION public.getdate() RETURNS timestamp LANGUAGE sql STABLE AS 'SELECT localtimestamp(3)';
CREATE FUNCTION public.isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE
  AS 'SELECT coalesce($1, $2)';
-- A datetime's 0 is 1900-01-01.
CREATE FUNCTION public.isnull(timestamp, integer) RETURNS timestamp LANGUAGE sql IMMUTABLE
  AS $$SELECT coalesce($1, timestamp '1900-01-01' + $2 * interval '1 day')$$;
CREATE FUNCTION public.charindex(text, text) RETURNS integer LANGUAGE sql IMMUTABLE
  AS $$SELECT strpos(lower($2) COLLATE "C", lower($1) COLLATE "C")$$;
-- The stand-in sends the date part as text: DATEDIFF(DAY, a, b) arrives as datediff('day', a, b).
CREATE FUNCTION public.datediff(text, timestamp, timestamp) RETURNS integer LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
  IF lower($1) IN ('day', 'dd', 'd') THEN RETURN $3::date - $2::date; END IF;
  RAISE EXCEPTION 'DATEDIFF date part % is not supported by the SQL Server stand-in', $1;
END $$;
CREATE FUNCTION public.datediff(text, integer, timestamp) RETURNS integer LANGUAGE sql IMMUTABLE
  AS $$SELECT public.datediff($1, timestamp '1900-01-01' + $2 * interval '1 day', $3)$$;
CREATE FUNCTION public.dateadd(text, integer, timestamp) RETURNS timestamp LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
  IF lower($1) IN ('day', 'dd', 'd') THEN RETURN $3 + $2 * interval '1 day'; END IF;
  RAISE EXCEPTION 'DATEADD date part % is not supported by the SQL Server stand-in', $1;
END $$;
CREATE FUNCTION public.dateadd(text, integer, integer) RETURNS timestamp LANGUAGE sql IMMUTABLE
  AS $$SELECT public.dateadd($1, $2, timestamp '1900-01-01' + $3 * interval '1 day')$$;

-- '+' joins strings.
CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

-- varchar compared with int converts the varchar to int, as SQL Server does. So that a varchar compared with a
-- quoted literal stays a text comparison, varchar = varchar gets its own operators too, which ignore trailing
-- blanks as SQL Server's do.
CREATE FUNCTION public.vc_eq(varchar, varchar) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT rtrim($1) = rtrim($2)';
CREATE FUNCTION public.vc_ne(varchar, varchar) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT rtrim($1) <> rtrim($2)';
CREATE OPERATOR public.= (LEFTARG = varchar, RIGHTARG = varchar, FUNCTION = public.vc_eq, RESTRICT = eqsel, JOIN = eqjoinsel);
CREATE OPERATOR public.<> (LEFTARG = varchar, RIGHTARG = varchar, FUNCTION = public.vc_ne);
CREATE FUNCTION public.vc_int_eq(varchar, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::integer = $2';
CREATE FUNCTION public.vc_int_ne(varchar, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1::integer <> $2';
CREATE FUNCTION public.int_vc_eq(integer, varchar) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 = $2::integer';
CREATE FUNCTION public.int_vc_ne(integer, varchar) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> $2::integer';
CREATE OPERATOR public.= (LEFTARG = varchar, RIGHTARG = integer, FUNCTION = public.vc_int_eq);
CREATE OPERATOR public.<> (LEFTARG = varchar, RIGHTARG = integer, FUNCTION = public.vc_int_ne);
CREATE OPERATOR public.= (LEFTARG = integer, RIGHTARG = varchar, FUNCTION = public.int_vc_eq);
CREATE OPERATOR public.<> (LEFTARG = integer, RIGHTARG = varchar, FUNCTION = public.int_vc_ne);
-- A datetime compared with an int compares with that many days after 1900-01-01.
CREATE FUNCTION public.ts_int_eq(timestamp, integer) RETURNS boolean LANGUAGE sql IMMUTABLE
  AS $$SELECT $1 = timestamp '1900-01-01' + $2 * interval '1 day'$$;
CREATE FUNCTION public.ts_int_ne(timestamp, integer) RETURNS boolean LANGUAGE sql IMMUTABLE
  AS $$SELECT $1 <> timestamp '1900-01-01' + $2 * interval '1 day'$$;
CREATE OPERATOR public.= (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = public.ts_int_eq);
CREATE OPERATOR public.<> (LEFTARG = timestamp, RIGHTARG = integer, FUNCTION = public.ts_int_ne);

-- The spelling of column names as the DDL wrote them, for the names of result columns.
CREATE TABLE public.standin_names (name varchar PRIMARY KEY);

-- ---- Part 2 --------------------------------------------------------------------------------------------
CREATE TABLE dbo.SAFACT (
  NroUnico INT GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY, CodSucu varchar(5), NumeroD varchar(20), NumeroR varchar(20),
  NumeroF varchar(20), NumeroNCF varchar(20), NumeroP varchar(20), TipoFac varchar(1), CodEsta varchar(10),
  CodUsua varchar(10), EsCorrel smallint NOT NULL DEFAULT 0, Signo smallint NOT NULL DEFAULT 0,
  Factor decimal(28,4) NOT NULL DEFAULT 0, FechaT datetime, FechaV datetime, FechaI datetime, FechaE datetime,
  CodClie varchar(15), CodVend varchar(10), CodUbic varchar(10), Descrip varchar(60), ID3 varchar(15),
  Direc1 varchar(60), Direc2 varchar(60), Direc3 varchar(60), Telef varchar(30), OrdenC varchar(20),
  Notas1 varchar(60), Notas2 varchar(60), Notas3 varchar(60),
  Monto decimal(28,4) NOT NULL DEFAULT 0, MtoTax decimal(28,4) NOT NULL DEFAULT 0, MtoTotal decimal(28,4) NOT NULL DEFAULT 0,
  TGravable decimal(28,4) NOT NULL DEFAULT 0, TExento decimal(28,4) NOT NULL DEFAULT 0, CostoPrd decimal(28,4) NOT NULL DEFAULT 0,
  CostoSrv decimal(28,4) NOT NULL DEFAULT 0, Contado decimal(28,4) NOT NULL DEFAULT 0, Credito decimal(28,4) NOT NULL DEFAULT 0,
  CancelE decimal(28,4) NOT NULL DEFAULT 0, CancelC decimal(28,4) NOT NULL DEFAULT 0, CancelA decimal(28,4) NOT NULL DEFAULT 0,
  CancelT decimal(28,4) NOT NULL DEFAULT 0, CancelD decimal(28,4) NOT NULL DEFAULT 0, Cambio decimal(28,4) NOT NULL DEFAULT 0,
  Descto1 decimal(28,4) NOT NULL DEFAULT 0, Descto2 decimal(28,4) NOT NULL DEFAULT 0, DesctoP decimal(28,4) NOT NULL DEFAULT 0,
  TotalPrd decimal(28,4) NOT NULL DEFAULT 0, TotalSrv decimal(28,4) NOT NULL DEFAULT 0);

CREATE TABLE dbo.SAITEMFAC (
  CodSucu varchar(5), NumeroD varchar(20), TipoFac varchar(1), NroLinea int NOT NULL DEFAULT 0, NroLineaC int NOT NULL DEFAULT 0,
  CodItem varchar(15), CodUbic varchar(10), Refere varchar(15), OTipo varchar(1), ONumero varchar(20),
  Descrip1 varchar(40), Descrip2 varchar(40), Descrip3 varchar(40), Descrip4 varchar(40), Descrip5 varchar(40),
  Descrip6 varchar(40), Descrip7 varchar(40), Descrip8 varchar(40), Descrip9 varchar(40), Descrip10 varchar(40),
  FechaE datetime, FechaV datetime, FechaL datetime,
  ExistAnt decimal(28,4) NOT NULL DEFAULT 0, ExistAntU decimal(28,4) NOT NULL DEFAULT 0,
  DEsComp smallint NOT NULL DEFAULT 0, DEsLote smallint NOT NULL DEFAULT 0, DEsSeri smallint NOT NULL DEFAULT 0,
  NroUnicoL int NOT NULL DEFAULT 0, NroLote varchar(20), EsUnid smallint NOT NULL DEFAULT 0, EsServ smallint NOT NULL DEFAULT 0,
  EsExento smallint NOT NULL DEFAULT 0, UsaServ smallint NOT NULL DEFAULT 0, Cantidad decimal(28,4) NOT NULL DEFAULT 0,
  CantMayor decimal(28,4) NOT NULL DEFAULT 0, Signo smallint NOT NULL DEFAULT 0, CodVend varchar(10), CodMeca varchar(10),
  TotalItem decimal(28,4) NOT NULL DEFAULT 0, Costo decimal(28,4) NOT NULL DEFAULT 0, Precio decimal(28,4) NOT NULL DEFAULT 0,
  Descto decimal(28,4) NOT NULL DEFAULT 0);

CREATE TABLE dbo.SACLIE (
  CodClie varchar(15) PRIMARY KEY, Descrip varchar(60), ID3 varchar(15), Direc1 varchar(60), Direc2 varchar(60),
  Telef varchar(30), Email varchar(60), TipoCli smallint NOT NULL DEFAULT 0, TipoPVP smallint NOT NULL DEFAULT 0,
  TipoID smallint NOT NULL DEFAULT 0, Descto decimal(28,4) NOT NULL DEFAULT 0, Saldo decimal(28,4) NOT NULL DEFAULT 0,
  PagosA decimal(28,4) NOT NULL DEFAULT 0, LimiteCred decimal(28,4) NOT NULL DEFAULT 0, DiasCred int NOT NULL DEFAULT 0,
  EsCredito smallint NOT NULL DEFAULT 0, Activo smallint NOT NULL DEFAULT 0, Clase varchar(10), FechaE datetime, FechaUV datetime);

CREATE TABLE dbo.SAPROD (
  CodProd varchar(15) PRIMARY KEY, Descrip varchar(40), Descrip2 varchar(40), Descrip3 varchar(40), CodInst int NOT NULL DEFAULT 0,
  Activo smallint NOT NULL DEFAULT 0, Precio1 decimal(28,4) NOT NULL DEFAULT 0, Precio2 decimal(28,4) NOT NULL DEFAULT 0,
  Precio3 decimal(28,4) NOT NULL DEFAULT 0, PrecioU decimal(28,4) NOT NULL DEFAULT 0, PrecioU2 decimal(28,4) NOT NULL DEFAULT 0,
  PrecioU3 decimal(28,4) NOT NULL DEFAULT 0, CostAct decimal(28,4) NOT NULL DEFAULT 0, DEsSeri smallint NOT NULL DEFAULT 0,
  EsPesa smallint NOT NULL DEFAULT 0, DEsComp smallint NOT NULL DEFAULT 0, DEsLote smallint NOT NULL DEFAULT 0,
  ExDecimal smallint NOT NULL DEFAULT 0, EsEmpaque smallint NOT NULL DEFAULT 0, CantEmpaq decimal(28,4) NOT NULL DEFAULT 0,
  Unidad varchar(10), UndEmpaq varchar(10), EsExento smallint NOT NULL DEFAULT 0, Compro decimal(28,4) NOT NULL DEFAULT 0,
  Existen decimal(28,4) NOT NULL DEFAULT 0, FechaUV datetime);

CREATE TABLE dbo.SASERV (
  CodServ varchar(15) PRIMARY KEY, Descrip varchar(40), Descrip2 varchar(40), Descrip3 varchar(40), CodInst int NOT NULL DEFAULT 0,
  Activo smallint NOT NULL DEFAULT 0, Precio1 decimal(28,4) NOT NULL DEFAULT 0, Precio2 decimal(28,4) NOT NULL DEFAULT 0,
  Precio3 decimal(28,4) NOT NULL DEFAULT 0, Costo decimal(28,4) NOT NULL DEFAULT 0, UsaServ smallint NOT NULL DEFAULT 0,
  EsExento smallint NOT NULL DEFAULT 0, FechaUV datetime);

CREATE TABLE dbo.SAEXIS (
  CodProd varchar(15), CodUbic varchar(10), Existen decimal(28,4) NOT NULL DEFAULT 0, ExUnidad decimal(28,4) NOT NULL DEFAULT 0,
  CantCom decimal(28,4) NOT NULL DEFAULT 0, UnidCom decimal(28,4) NOT NULL DEFAULT 0, PRIMARY KEY (CodProd, CodUbic));

CREATE TABLE dbo.SAVEND (
  CodVend varchar(10) PRIMARY KEY, Descrip varchar(60), Activo smallint NOT NULL DEFAULT 0, FechaUV datetime);

CREATE TABLE dbo.SACORRELSIS (
  CodSucu varchar(5), FieldName varchar(30), ValueInt int NOT NULL DEFAULT 0, ValueStr varchar(10), Prefijo varchar(10),
  Desde int NOT NULL DEFAULT 0, Hasta int NOT NULL DEFAULT 0, PRIMARY KEY (CodSucu, FieldName));

CREATE TABLE dbo.SATAXPRD (CodProd varchar(15), CodTaxs varchar(5), Monto decimal(28,4) NOT NULL DEFAULT 0, PRIMARY KEY (CodProd, CodTaxs));
CREATE TABLE dbo.SATAXSRV (CodServ varchar(15), CodTaxs varchar(5), Monto decimal(28,4) NOT NULL DEFAULT 0, PRIMARY KEY (CodServ, CodTaxs));
CREATE TABLE dbo.SATAXES (CodTaxs varchar(5) PRIMARY KEY, Descrip varchar(40), MtoTax decimal(28,4) NOT NULL DEFAULT 0, TipoIVA smallint NOT NULL DEFAULT 0);
CREATE TABLE dbo.SATAXVTA (
  TipoFac varchar(1), NumeroD varchar(20), CodSucu varchar(5), CodTaxs varchar(5), Monto decimal(28,4) NOT NULL DEFAULT 0,
  MtoTax decimal(28,4) NOT NULL DEFAULT 0, TGravable decimal(28,4) NOT NULL DEFAULT 0);
CREATE TABLE dbo.SATAXCXC (
  NroPpal int NOT NULL DEFAULT 0, CodSucu varchar(5), CodTaxs varchar(5), Monto decimal(28,4) NOT NULL DEFAULT 0,
  MtoTax decimal(28,4) NOT NULL DEFAULT 0, TGravable decimal(28,4) NOT NULL DEFAULT 0);
CREATE TABLE dbo.SATAXITF (
  CodSucu varchar(5), TipoFac varchar(1), NumeroD varchar(20), NroLinea int NOT NULL DEFAULT 0, NroLineaC int NOT NULL DEFAULT 0,
  CodTaxs varchar(5), CodItem varchar(15), Monto decimal(28,4) NOT NULL DEFAULT 0, TGravable decimal(28,4) NOT NULL DEFAULT 0,
  MtoTax decimal(28,4) NOT NULL DEFAULT 0);
CREATE TABLE dbo.SASEPRFAC (
  CodSucu varchar(5), TipoFac varchar(1), NumeroD varchar(20), NroLinea int NOT NULL DEFAULT 0, NroSerial varchar(30),
  CodItem varchar(15), CodUbic varchar(10));
CREATE TABLE dbo.SASERI (CodProd varchar(15), NroSerial varchar(30), CodUbic varchar(10), PRIMARY KEY (CodProd, NroSerial, CodUbic));
CREATE TABLE dbo.SALOTE (
  NroUnico INT GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY, CodProd varchar(15), NroLote varchar(20), CodUbic varchar(10),
  Costo decimal(28,4) NOT NULL DEFAULT 0, Precio1 decimal(28,4) NOT NULL DEFAULT 0, Precio2 decimal(28,4) NOT NULL DEFAULT 0,
  Precio3 decimal(28,4) NOT NULL DEFAULT 0, PrecioU1 decimal(28,4) NOT NULL DEFAULT 0, PrecioU2 decimal(28,4) NOT NULL DEFAULT 0,
  PrecioU3 decimal(28,4) NOT NULL DEFAULT 0, Cantidad decimal(28,4) NOT NULL DEFAULT 0, CantidadU decimal(28,4) NOT NULL DEFAULT 0);
CREATE TABLE dbo.SAPART (
  CodProd varchar(15), CodAlte varchar(15), EsUnid smallint NOT NULL DEFAULT 0, Cantidad decimal(28,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (CodProd, CodAlte));
CREATE TABLE dbo.SACODBAR (CodProd varchar(15), CodAlte varchar(15) PRIMARY KEY);
CREATE TABLE dbo.SAINSTA (CodInst int PRIMARY KEY, Descrip varchar(40), InsPadre int NOT NULL DEFAULT 0, TipoIns smallint NOT NULL DEFAULT 0);
CREATE TABLE dbo.SAPROD_01 (CodProd varchar(15) PRIMARY KEY, NumDeposito varchar(10));
CREATE TABLE dbo.SAEMEC (
  CodMeca varchar(10), Periodo varchar(6), MtoVentas decimal(28,4) NOT NULL DEFAULT 0, CntVentas decimal(28,4) NOT NULL DEFAULT 0,
  PRIMARY KEY (CodMeca, Periodo));
CREATE TABLE dbo.SAIPAVTA (
  CodSucu varchar(5), TipoFac varchar(1), NumeroD varchar(20), CodPago varchar(10), Monto decimal(28,4) NOT NULL DEFAULT 0,
  FechaE datetime);
CREATE TABLE dbo.SAACXC (
  NroUnico INT GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY, Document varchar(20), NumeroN varchar(20), TipoCxc varchar(2), CodClie varchar(15), CodVend varchar(10),
  CodEsta varchar(10), FechaE datetime, Monto decimal(28,4) NOT NULL DEFAULT 0, CancelE decimal(28,4) NOT NULL DEFAULT 0,
  CancelT decimal(28,4) NOT NULL DEFAULT 0, CancelC decimal(28,4) NOT NULL DEFAULT 0);
CREATE TABLE dbo.SATARJ (CodTarj varchar(60) PRIMARY KEY, Descrip varchar(60), Activo smallint NOT NULL DEFAULT 0);
CREATE TABLE dbo.SAMECA (CodMeca varchar(10) PRIMARY KEY, Descrip varchar(40), Activo smallint NOT NULL DEFAULT 0);
CREATE TABLE dbo.SADEPO (CodUbic varchar(10) PRIMARY KEY, Descrip varchar(40));
CREATE TABLE dbo.SAESTA (CodEsta varchar(10) PRIMARY KEY, Descrip varchar(40));

-- Adds a signed quantity to a product's stock in a depot (to ExUnidad when the quantity is in units); the date is
-- the day of the movement.
CREATE PROCEDURE dbo.TR_ADM_UPDATE_EXISTENCIAS(p_prod varchar, p_ubic varchar, p_cant numeric, p_unid integer, p_fecha date)
LANGUAGE plpgsql AS $$
BEGIN
  INSERT INTO dbo.SAEXIS (CodProd, CodUbic) VALUES (p_prod, p_ubic) ON CONFLICT DO NOTHING;
  IF p_unid = 1 THEN
    UPDATE dbo.SAEXIS SET ExUnidad = ExUnidad + p_cant WHERE CodProd = p_prod AND CodUbic = p_ubic;
  ELSE
    UPDATE dbo.SAEXIS SET Existen = Existen + p_cant WHERE CodProd = p_prod AND CodUbic = p_ubic;
    UPDATE dbo.SAPROD SET Existen = Existen + p_cant WHERE CodProd = p_prod;
  END IF;
END $$;

-- The correlatives of a fresh host database: the length of document numbers and the next number of each
-- document type the programs issue.
INSERT INTO dbo.SACORRELSIS (CodSucu, FieldName, ValueInt) VALUES
  ('00000', 'LenCorrel', 8), ('00000', 'PrxFact', 1), ('00000', 'PrxNotaCr', 1), ('00000', 'PrxPedido', 1),
  ('00000', 'PrxNotaEn', 1), ('00000', 'PrxProf', 1), ('00000', 'PrxFactEs', 1), ('00000', 'PrxRecibo', 1);
