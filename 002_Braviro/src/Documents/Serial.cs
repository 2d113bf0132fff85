using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace Documents
{
    class SerialRecord
    {
        internal string ProductCode;
        internal string Serial;
        internal string Location;
        internal SerialRecord(string k, string _serial, string _ubic)
        {
            ProductCode = k;
            Serial = _serial;
            Location = _ubic;
        }
    }
    class OwnedSerial : SerialRecord
    {
        internal DocumentLine Owner;
        internal OwnedSerial(SerialRecord original, DocumentLine _owner)
            : base(original.ProductCode, original.Serial, original.Location)
        {
            Owner = _owner;
        }
        internal OwnedSerial(string k, string _serial, string _ubic, DocumentLine _owner)
            : base(k, _serial, _ubic)
        {
            Owner = _owner;
        }
    }

    class SerialTracker
    {
        /* Contexto interno:
         * 
         * Los seriales pueden estar relacionados a un stock o disponibles en la memoria interna de la aplicación
         * 
         * De tal modo, internamente se tiene dos listas sobre las cuales se opera:
         * 
         * AssignedSerials
         *      La lista principal, que contiene los seriales que están adheridos a un stock
         *      
         * AvailableSerials
         *      La lista de respaldo, con los seriales disponibles de la ubicación
         * 
         * */
        internal List<OwnedSerial> AssignedSerials = new List<OwnedSerial>(); // Lista de seriales relacionados al stock

        internal List<SerialRecord> AvailableSerials = new List<SerialRecord>();    // Respaldo de los seriales disponibles

        internal string LocationFilter = "";
        /// <summary>
        /// Constructor simple del modo.
        /// </summary>
        internal SerialTracker(DbConnection _cnn, string _ubic)
        {
            LocationFilter = _ubic;

            LoadFromDatabase(_cnn);
        }

        /// <summary>
        /// Inicializa la lista de seriales base.
        /// </summary>
        /// <param name="_cnn"></param>
        internal void LoadFromDatabase(DbConnection _cnn)
        {
            AvailableSerials.Clear();
            AssignedSerials.Clear();          

            DataTable serials = FenviNia.AppHelpers.GetDataTable(_cnn,
                "SELECT s.CodProd, s.NroSerial, s.CodUbic " +
                "FROM SASERI s WITH (NOLOCK)" +
                (LocationFilter == "" ? "" : (" WHERE s.CodUbic=" + FenviNia.AppHelpers.QuoteSql(LocationFilter))));

            string prodcode, serialnum, ubiccode;
            foreach (DataRow REG in serials.Rows)
            {
                prodcode = REG["CodProd"].ToString();
                serialnum = REG["NroSerial"].ToString();
                ubiccode = REG["CodUbic"].ToString();

                AddAvailable(prodcode, serialnum, ubiccode);
            }
        }
        /// <summary>
        /// Determina si un serial es único con respecto a los otros de su misma denominación en la ubic-Null.
        /// </summary>
        internal bool IsUntracked(string _prodCode, string _serialNum, string _ubicCode)
        {
            foreach (SerialRecord d in AvailableSerials)
                if (_prodCode == d.ProductCode &&
                    _serialNum == d.Serial &&
                    _ubicCode == d.Location) return false;

            return true;
        }
        /// <summary>
        /// Añade a la lista de respaldo un serial disponible de la ubic-Null
        /// </summary>
        internal void AddAvailable(string k, string n, string q)
        {
            AvailableSerials.Add(new SerialRecord(k, n, q));
        }
        /// <summary>
        /// Relaciona un serial a un stock.
        /// </summary>
        internal void AssignSerial(DocumentLine _owner, string _serialNum, string _ubicAlter)
        {
            OwnedSerial sl = new OwnedSerial(_owner.ProductCode, _serialNum, _ubicAlter, _owner);
            AssignedSerials.Add(sl);
        }
        /// <summary>
        /// Busca un serial disponible del producto del stock y lo relaciona al stock
        /// </summary>
        internal bool retrieveSerial(DocumentLine k, string n)
        {
            SerialRecord xsl = null;

            foreach (SerialRecord s in AvailableSerials)
            {
                if (s.ProductCode == k.ProductCode && s.Serial == n)
                {
                    xsl = s;
                    break;
                }
            }

            if (xsl == null) return false;

            retrieveSerial(k, xsl);

            return true;
        }
        /// <summary>
        /// Quita un serial de la lista de respaldo y lo relaciona al stock
        /// </summary>
        internal void retrieveSerial(DocumentLine _owner, SerialRecord _xSerial)
        {
            // Saca el serializable de la lista de respaldo y lo relaciona al stock
            AvailableSerials.Remove(_xSerial);            

            AssignedSerials.Add(new OwnedSerial(_xSerial, _owner));
        }
        /// <summary>
        /// Remueve serial(es) de la lista de serializables relacionados. Si la
        /// opción no es borrarlo, hará un respaldo en la lista de respaldo.
        /// </summary>
        internal void Release(DocumentLine k, string n, bool q)
        {
            bool found = true;

            while (found)
            {
                found = false;
                foreach (OwnedSerial sl in AssignedSerials)
                {
                    if (sl.Owner == k || k == null)
                    {
                        if (sl.Serial == n || n == "")
                        {

                            AssignedSerials.Remove(sl);
                            if (!q)
                            {
                                AvailableSerials.Add(sl);
                            }

                            found = true;
                            break;
                        }
                    }
                }
            }
        }
    }
}
