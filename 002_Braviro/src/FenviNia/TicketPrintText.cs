using System;
using System.Collections.Generic;

using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;


namespace FenviNia
{
    class ReportBuilder
    {
        RowBuilder rowHeader;                            // Fila de cabecera 
        RowBuilder rowFinal;                             // Fila para los totales, si estan habilitados
        List<ColumnSpec> listColGen;                       // Lista con los datos de generación de las columnas
        List<RowBuilder> listRows = new List<RowBuilder>();    // Filas de datos
        bool isTotalize;                                // Flag indicador de si se van a totalizar los totales

        internal ReportBuilder(List<ColumnSpec> _listColGen, bool _totalize)
        {
            listColGen = _listColGen;
            isTotalize = _totalize;

            BuildHeader();
        }

        internal void BuildHeader()
        {
            rowHeader = new RowBuilder();

            string nm;
            foreach (ColumnSpec c in listColGen)
            {
                nm = c.ColumnName;
                if (nm == "Anio") nm = "Año";
                rowHeader.AddCell(c, nm, true, true, false);
            }
        }

        internal void AddRow(DataRow reader)
        {
            // Añade una fila a la lista y lo procesa según los valores estáticos:
            //  - Valor para totalizar
            //  - Ancho fijo
            //  - Alineación a la derecha

            RowBuilder r = new RowBuilder();

            foreach (ColumnSpec c in listColGen)
            {
                r.AddCell(c, reader[c.ColumnName], false, false, false);
            }

            listRows.Add(r);
        }

        private string getHeaderString()
        {
            return rowHeader.Render();
        }

        private string getRowsString()
        {
            string retVal = "";

            foreach (RowBuilder r in listRows)
            {
                retVal = retVal + r.Render();
            }

            return retVal;
        }

        private string getFinalString()
        {
            rowFinal = new RowBuilder();

            string val;
            foreach (ColumnSpec c in listColGen)
            {
                val = c.Total != -1 ? c.Total + "" : "";
                rowFinal.AddCell(c, val, true, false, true);
            }

            listRows.Add(rowFinal);

            return rowFinal.Render();
        }

        internal string BuildDocument()
        {
            string retVal = getHeaderString() + getRowsString() + (isTotalize ? getFinalString() : "");

            return HtmlTemplate.Default.RenderTable(retVal);
        }
    }

    class RowBuilder
    {

        List<CellWriter> listColumns = new List<CellWriter>();

        internal RowBuilder()
        {
        }

        internal string Render()
        {
            return HtmlTemplate.Default.RenderRow(RenderCells());
        }

        internal string RenderCells()
        {
            string retVal = "";
            foreach (CellWriter c in listColumns)
            {
                retVal += c.Render();
                    
            }
            return retVal;
        }

        internal void AddCell(ColumnSpec _colGen, object _val, bool _isHeader, bool _isFinal, bool _xtotalize)
        {
            // Evalua las condiciones de totalización
            // Se totaliza sólo si no es una fila de encabezado, no es para la columna de total
            // y la habilitación para sumar está activa

            if (!_isHeader && _colGen.Total != -1 && _val != DBNull.Value) _colGen.Total += Convert.ToDecimal(_val);

            listColumns.Add(new CellWriter(_colGen, _val, _isHeader, _isFinal, _xtotalize));
        }
    }

    class ColumnSpec
    {
        internal string ColumnName = "";    // Nombre de la columna (encabezado)
        private int width = -1;         // Ancho fijo
        private bool bold;              // Bandera de "negrita"
        private bool alignRight;        // Bandera de alineado a la derecha
        private SortOrder dateFormat;    // Enum de la instancia del formateado de dataseteos
        internal bool ShortDecimals;

        // Columna para la celda a la izquierda de las monetarias:
        private string str_currencyColumn = ""; // Espeficación de la columna moenetaria. Si es vacio, no hay una asociada
        private ColumnSpec currencyColumn; // Referencia a la columna auxiliar
        internal decimal Total = -1;    // Decimal de totalización para columnas numéricas. -1 en caso de que no sea una columna de datos numéricos

        /// <summary>
        /// Constructor completo
        /// </summary>
        /// <param name="col">Esoecificación de la columna en la tabla de base de datos</param>
        /// <param name="_width">Ancho de celda, en pixels. Si es -1, será autoajustable</param>
        /// <param name="_bold">Bandera para celda en negrita</param>
        /// <param name="_alignright">Bandera para alineación a la derecha</param>
        /// <param name="_dateFormat">Formato de fecha</param>
        /// <param name="_str_currencyColumn">Columna asociada. Si es "", no tiene</param>
        /// <param name="_totalize">Bandera de totalización de la columna</param>
        internal ColumnSpec(string col, int _width, bool _bold, bool _alignRight, SortOrder _dateFormat, string _str_currencyColumn, bool _totalize, bool _shortDec)
        {
            ColumnName = col;
            width = _width;
            bold = _bold;
            alignRight = _alignRight;
            dateFormat = _dateFormat;
            ShortDecimals = _shortDec;
            str_currencyColumn = _str_currencyColumn;

            // Crea una columna auxiliar vacía
            if (str_currencyColumn != "")
                currencyColumn = new ColumnSpec("", 50, false, true, SortOrder.NONE, "", false, false);

            // Activa la totalización, poniendolo a 0
            if (_totalize) Total = 0;
        }

        /// <summary>
        /// Obtiene la cadena de la configuración de estilo de CSS para la instancia de columna
        /// </summary>
        /// <param name="_isHeader">Bandera de indicación de si es cabecera</param>
        /// <param name="_withWidth">Bandera de aplicar el ancho de columna</param>
        /// <returns>La cadena a usar en un css</returns>
        private string cellstyle(bool _isHeader, bool _withWidth)
        {
            string retVal = "";

            string str_bold = "";
            string str_alignRight = "";

            if (bold || _isHeader)
                str_bold = "bold";

            if (alignRight)
                str_alignRight = "right";

            if (width > 0)
                if (_withWidth)
                    retVal = retVal + "width:" + width + "px;";

            if (str_bold != "")
                retVal = retVal + "font-weight:" + str_bold + ";";

            if (str_alignRight != "")
                retVal = retVal + "text-align:" + str_alignRight + ";";

            return retVal;
        }

        /// <summary>
        /// Refactoriza la valor de cadena según el formato de fecha
        /// </summary>
        /// <param name="_valcol">Objeto de valor de columna, obtenido del DataReader</param>
        /// <param name="_isHeader">Bandera de columna de encabezado</param>
        /// <param name="_isFinal">Bandera de columna para resultado final (totales)</param>
        /// <param name="_raw">Bandera para devolver el valor sin formatear</param>
        /// <returns></returns>
        private string stringFormatted(object _valcol, bool _isHeader, bool _isFinal, bool _raw)
        {
            // Si es en bruto, no refactoriza y devuele el valor
            if (_raw) return (string)_valcol;

            // Si el import para totalizar es -1, no es numérico y por lo tanto sale vacio
            if (Total == -1)
                if (_isFinal) return "";

            // Si es para devolver el encabezado, se devuelve como está convirtiéndolo a string

            if (_isHeader)
                return (string)_valcol;

            // Si para este punto no es retornado, entonces es una celda de datos normal

            //  - Para numeros enteros y/o redondeados

            if (alignRight)
            {
                if (_valcol != System.DBNull.Value)
                {
                    if (!ShortDecimals)
                    {
                        decimal n = decimal.Parse(_valcol.ToString());
                        return n.ToString("N2");
                    }
                    else
                    {
                        return decimal.Parse(_valcol.ToString()).ToString("N1");
                    }
                    
                }
                else
                {
                    return "0";
                }    
            }

            //  - Para las columnas de fechas

            if (dateFormat == SortOrder.LONG_DATE)
            {
                DateTime fecha = (DateTime)_valcol;
                return fecha.ToString("yyyy/MM/dd");
            }
            if (dateFormat == SortOrder.NUM_DATE)
            {
                DateTime fecha = (DateTime)_valcol;
                return fecha.ToString("yyyy/MM");
            }
            if (dateFormat == SortOrder.WEEK_DATE)
            {
                DateTime fecha = (DateTime)_valcol;
                return "Semana " + (fecha.DayOfYear / 7 + 2);
            }

            return _valcol.ToString();
        }

        internal string RenderCell(object _valcol, bool _bold, bool _isHeader, bool _isFinal, bool _raw)
        {
            string retVal = "";

            if (currencyColumn != null) // Si tiene una columna auxiliar
                retVal = currencyColumn.RenderCell(_isHeader ? "" : str_currencyColumn
                    , _bold, _isHeader, _isFinal, true);

            retVal +=
                (_isHeader)
                ? HtmlTemplate.Default.RenderHeadCell(cellstyle(_bold, _isHeader), stringFormatted(_valcol, _isHeader, _isFinal, _raw))
                : HtmlTemplate.Default.RenderCell(cellstyle(_bold, _isHeader), stringFormatted(_valcol, _isHeader, _isFinal, _raw))
                ;

            return retVal;
        }
    }

    class CellWriter
    {
        ColumnSpec columnGenerator;
        object val;
        bool isHeader;
        bool isFinal;
        bool xtotalize;
        internal CellWriter(ColumnSpec colGen, object _val, bool _isHeader, bool _isFinal, bool _xtotalize)
        {
            columnGenerator = colGen;
            val = _val;
            isHeader = _isHeader;
            isFinal = _isFinal;
            xtotalize = _xtotalize;
        }
        internal string Render()
        {
            return columnGenerator.RenderCell(val, isHeader, isFinal, xtotalize, false);
        }
    }

    class HtmlTemplate
    {
        private enum TemplatePart    // Cabeceras de los templates para las distintas estructuras
        {
            Main = 0,
            Title,
            Table,
            Row,
            Cell,
            HeadCell,
            SubTitle
        }
        private string[] templates = new string[] { // Plantillas
            "<h3 style='color: #0c08c1;'>TEMPLATETITLE</h3><p>TEMPLATECONTENT</p>",  // 0, main (título y contenido)
            "<h2><b>TEMPLATETITLE</b></h2><hr/>",       // 1, título
            "<table style='table-layout: fixed;'>TEMPLATECONTENT</table>",  // 2, table
            "<tr>TEMPLATECONTENT</tr>",                 // 3, fila
            "<td style='TEMPLATESTYLE'>TEMPLATECONTENT</td>",       // 4, celda de datos (con estilo)
            "<td style='TEMPLATESTYLE'>TEMPLATECONTENT</td>",       // 5, celda de cabecera (con estilo)
            "<h3 style='color: #c1080c;'><b>TEMPLATETITLE</b></h3><hr/>"      // 6, subtitlo
            
        };
        private enum TokenKind   // Pseuodvariables para reemplazar en las plantillas
        {
            Title = 0,
            Content,
            Style,
            LongDate,
            NumDate
        }
        private static List<string> templateFileNames = new List<string>() 
        {"TemplateMain","TemplateTitle","TemplateTable","TemplateRow","TemplateCell","TemplateHeadCell","TemplateSubTitle"};
        private static string[] templatevar = new string[]{
            "TEMPLATETITLE","TEMPLATECONTENT","TEMPLATESTYLE","TEMPLATELONGDATE","TEMPLATENUMDATE"
        };
        private static int templatevarlen = templatevar.Length;

        private static string[] templatevalues = new string[templateFileNames.Count];

        internal HtmlTemplate() { }

        internal HtmlTemplate(string _baseFilename)
        {
            refactorize(_baseFilename);
        }

        internal string RenderMain(string _title, string _data)
        {
            TemplatePart tpl = TemplatePart.Main;
            TokenKind tDat = TokenKind.Title;
            TokenKind tDat2 = TokenKind.Content;

            data(tDat,_title);
            data(tDat2,_data);

            return templateReport(tpl);
        }

        internal string RenderTitle(string _title)
        {
            TokenKind tDat = TokenKind.Title;

            data(tDat, _title);

            return templateReport(TemplatePart.Title);
        }
        
        internal string RenderTable(string _data)
        {
            TemplatePart tpl = TemplatePart.Table;
            TokenKind tDat2 = TokenKind.Content;

            data(tDat2, _data);

            return templateReport(tpl);
        }

        internal string RenderRow(string _data)
        {
            TemplatePart tpl = TemplatePart.Row;
            TokenKind tDat = TokenKind.Content;

            data(tDat, _data);

            return templateReport(tpl);
        }

        internal string RenderCell(string _style, string _data)
        {
            TokenKind tDat2 = TokenKind.Content;
            TokenKind tDat3 = TokenKind.Style;

            data(tDat2, _data);
            data(tDat3, _style);
            return templateReport(TemplatePart.Cell);
        }

        internal string RenderHeadCell(string _style, string _data)
        {
            TokenKind tDat2 = TokenKind.Content;
            TokenKind tDat3 = TokenKind.Style;

            data(tDat2, _data);
            data(tDat3, _style);
            return templateReport(TemplatePart.HeadCell);
        }

        internal string RenderTitleOnly(string _title)
        {
            TokenKind tDat = TokenKind.Title;

            data(tDat, _title);

            return templateReport(TemplatePart.Title);
        }

        private string templateReport(TemplatePart _ind)
        {
            string retVal = templates[(int)_ind];

            // Actualiza las pseudovariables de fecha
            templatevalues[(int)TokenKind.LongDate] = DateTime.Now.ToLongDateString();
            templatevalues[(int)TokenKind.NumDate] = DateTime.Now.ToString("dd/MM/yyyy HH:mm");

            // Reemplaza cada una de las pseudovariables por su valor
            for(int i=0;i<templatevarlen;i++)
                retVal = retVal.Replace(templatevar[i], templatevalues[i]);

            return retVal;
        }

        private void data(TokenKind _iac, string _val)
        {
            templatevalues[(int)_iac] = _val;
        }

        private bool refactorize(string _baseFilename)
        {
            string fileRoute = AppHelpers.GetExecutableDirectory() + @"\Info\" + AppHelpers.QueryFileName + _baseFilename + ".xtm";

            if (!File.Exists(fileRoute))
            {
                AppHelpers.ReportMessage("Archivo no encontrado: " + fileRoute,true);
                return false;
            }

            string nomprint = File.ReadAllText(fileRoute);

            if (nomprint == "")
            {
                AppHelpers.ReportMessage("",true);
                return false;
            }

            // Contenido entre BODY y END

            string[] bodyend = AppHelpers.SplitNonEmpty(nomprint, "BODY\r\n\r\n");

            if (bodyend[0].IndexOf("XHTMPLATE\r\n") != 0 || bodyend.Length < 2)
            {
                AppHelpers.ReportMessage("",true);
                return false;
            }

            string[] _section = AppHelpers.SplitNonEmpty(bodyend[1], "END\r\n\r\n");

            string[] __section;
            foreach (string s in _section)
            {
                __section = AppHelpers.SplitNonEmpty(s, "\r\nBEGIN\r\n");
                if (__section.Length != 2)
                {
                    AppHelpers.ReportMessage("",true);
                    return false;
                }
                
                int i = templateFileNames.IndexOf(__section[0]);
                templates[i] = __section[1];

            }

            return true;
        }

        
        internal static HtmlTemplate Default = new HtmlTemplate();
    }
}
