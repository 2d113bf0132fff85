-- The queries of the e-mailed report (Iris.ReportService.GenerateReport), one under each [Query<section>] line.
-- **PARAM**key**PARAM** stands for the station's setting key: paramSeconds (the quoted start date the report sets),
-- paramCatProd (the category being reported), paramDiasAProcesar, paramSemanasAProcesar, paramMesesAProcesar and
-- paramAniosAProcesar (how many days, weeks, months and years the sales sections go back). Columns named Cant* or
-- Exis* are quantities, Exis* and Cost* show only with showExis and showCosto. The low-stock section lists the
-- products with no stock left in a depot.
[QueryVendedores]
SELECT s.CodVend AS Codigo, v.Descrip AS Vendedor, COUNT(s.NroUnico) AS CantDocumentos, SUM(s.MtoTotal * s.Signo) AS Total
FROM SAFACT s WITH (NOLOCK) INNER JOIN SAVEND v ON v.CodVend = s.CodVend
WHERE s.TipoFac IN ('A', 'B') AND s.FechaE >= **PARAM**paramSeconds**PARAM**
GROUP BY s.CodVend, v.Descrip ORDER BY v.Descrip

[QueryFacturacionPorCategoria]
SELECT i.CodItem AS Codigo, p.Descrip AS Producto, SUM(i.Cantidad * i.Signo) AS Cantidad, SUM(i.TotalItem * i.Signo) AS Total
FROM SAITEMFAC i WITH (NOLOCK) INNER JOIN SAPROD p ON p.CodProd = i.CodItem
WHERE i.TipoFac IN ('A', 'B') AND i.FechaE >= **PARAM**paramSeconds**PARAM** AND p.CodInst = **PARAM**paramCatProd**PARAM**
GROUP BY i.CodItem, p.Descrip ORDER BY p.Descrip

[QueryVentasDiarias]
SELECT MIN(s.FechaE) AS Dia, COUNT(s.NroUnico) AS CantDocumentos, SUM(s.MtoTotal * s.Signo) AS Total
FROM SAFACT s WITH (NOLOCK)
WHERE s.TipoFac IN ('A', 'B') AND s.FechaE >= DATEADD(day, DATEDIFF(day, 0, GETDATE()) + 1 - **PARAM**paramDiasAProcesar**PARAM**, 0)
GROUP BY DATEDIFF(day, 0, s.FechaE) ORDER BY MIN(s.FechaE)

[QueryVentasSemanales]
SELECT MIN(s.FechaE) AS Semana, COUNT(s.NroUnico) AS CantDocumentos, SUM(s.MtoTotal * s.Signo) AS Total
FROM SAFACT s WITH (NOLOCK)
WHERE s.TipoFac IN ('A', 'B') AND s.FechaE >= DATEADD(day, (DATEDIFF(day, 0, GETDATE()) / 7 + 1 - **PARAM**paramSemanasAProcesar**PARAM**) * 7, 0)
GROUP BY DATEDIFF(day, 0, s.FechaE) / 7 ORDER BY MIN(s.FechaE)

[QueryVentasMensuales]
SELECT MIN(s.FechaE) AS Mes, COUNT(s.NroUnico) AS CantDocumentos, SUM(s.MtoTotal * s.Signo) AS Total
FROM SAFACT s WITH (NOLOCK)
WHERE s.TipoFac IN ('A', 'B') AND CAST(CONVERT(varchar(4), s.FechaE, 120) AS int) * 12 + CAST(SUBSTRING(CONVERT(varchar(7), s.FechaE, 120), 6, 2) AS int)
  > CAST(CONVERT(varchar(4), GETDATE(), 120) AS int) * 12 + CAST(SUBSTRING(CONVERT(varchar(7), GETDATE(), 120), 6, 2) AS int) - **PARAM**paramMesesAProcesar**PARAM**
GROUP BY CONVERT(varchar(7), s.FechaE, 120) ORDER BY MIN(s.FechaE)

[QueryVentasAnuales]
SELECT CONVERT(varchar(4), s.FechaE, 120) AS Anio, COUNT(s.NroUnico) AS CantDocumentos, SUM(s.MtoTotal * s.Signo) AS Total
FROM SAFACT s WITH (NOLOCK)
WHERE s.TipoFac IN ('A', 'B') AND CAST(CONVERT(varchar(4), s.FechaE, 120) AS int) > CAST(CONVERT(varchar(4), GETDATE(), 120) AS int) - **PARAM**paramAniosAProcesar**PARAM**
GROUP BY CONVERT(varchar(4), s.FechaE, 120) ORDER BY Anio

[QueryFacturacionPorItem]
SELECT i.CodItem AS Codigo, MIN(i.Descrip1) AS Producto, SUM(i.Cantidad * i.Signo) AS Cantidad, SUM(i.Costo * i.Cantidad * i.Signo) AS Costo, SUM(i.TotalItem * i.Signo) AS Total
FROM SAITEMFAC i WITH (NOLOCK)
WHERE i.TipoFac IN ('A', 'B') AND i.FechaE >= **PARAM**paramSeconds**PARAM**
GROUP BY i.CodItem ORDER BY i.CodItem

[QueryFacturacionPorTipo]
SELECT n.Descrip AS Tipo, SUM(i.Cantidad * i.Signo) AS Cantidad, SUM(i.TotalItem * i.Signo) AS Total
FROM SAITEMFAC i WITH (NOLOCK) INNER JOIN SAPROD p ON p.CodProd = i.CodItem INNER JOIN SAINSTA n ON n.CodInst = p.CodInst
WHERE i.TipoFac IN ('A', 'B') AND i.FechaE >= **PARAM**paramSeconds**PARAM**
GROUP BY n.Descrip ORDER BY n.Descrip

[QueryExistenciaMenorAMinimo]
SELECT p.CodProd AS Codigo, p.Descrip AS Producto, e.CodUbic AS Deposito, e.Existen AS Existencia
FROM SAEXIS e WITH (NOLOCK) INNER JOIN SAPROD p ON p.CodProd = e.CodProd
WHERE e.Existen <= 0 ORDER BY p.Descrip
