using System;
using System.Collections.Generic;

using Iris;


namespace Norletia
{
    class PriceItem
    {
        internal int Quantity;
        internal decimal Price;
        internal string Description;
        internal PriceItem(int _count, decimal _valPrecio)
        {
            Quantity = _count;
            Price = _valPrecio;
        }
        /// <summary>
        /// Verifica si existe un elemento con el mismo valor de cajas en una colección
        /// </summary>
        /// <param name="_list">Colección en la que se realizará la busqueda</param>
        /// <returns></returns>
        internal bool ExistsIn(List<PriceItem> _list)
        {
            foreach (PriceItem _o in _list)
                if (Quantity == _o.Quantity) return true;

            return false;
        }
        /// <summary>
        /// Inicia la composición de la cadena
        /// </summary>
        /// <returns></returns>
        internal string ToDisplayString()
        {
            Price = Math.Truncate(Price * 100 / Quantity) / 100 * Quantity;
            return Quantity + " item(s) a " + ReportService.FormatMoney(Price);
        }
        /// <summary>
        /// Crea una instancia al recibir una cadena
        /// </summary>
        internal static PriceItem ParseDisplay(string _s)
        {
            _s = _s.Replace(" item(s) a ", "-");
            return ParseKey(_s);
        }
        internal static PriceItem ParseKey(string _s)
        {
            string[] vars = FenviNia.AppHelpers.SplitNonEmpty(_s, "-");

            int _vcount = 0;
            int.TryParse(vars[0], out _vcount);

            decimal _ttl = 0;
            decimal.TryParse(vars[1], out _ttl);
            _ttl = Math.Truncate(_ttl * 100 / _vcount) / 100 * _vcount;


            return new PriceItem(_vcount, _ttl);
        }

        internal static PriceItem Largest(List<PriceItem> _l)
        {
            int biggest = 0;
            PriceItem retVal = null;
            foreach (PriceItem _o in _l)
            {
                if (_o.Quantity > biggest)
                {
                    retVal = _o;
                    biggest = _o.Quantity;
                }
            }
            return retVal;
        }

        internal static List<PriceItem> SelectWithinBudget(List<PriceItem> list, int itemCount)
        {

            List<PriceItem> clonedList = new List<PriceItem>();
            PriceItem so;

            // Ordenar los objetos de mayor a menor cantidad

            while (list.Count != 0)
            {
                so = Largest(list);
                clonedList.Add(so);
                list.Remove(so);
            }

            List<PriceItem> retList = new List<PriceItem>();
            int ic = 0;

            // Añadir los objetos que entren en el burro
            while (ic < clonedList.Count)
            {
                PriceItem _o = clonedList[ic];
                if (_o.Quantity > itemCount)
                {
                    ic += 1;
                    continue;
                }
                itemCount -= _o.Quantity;
                retList.Add(_o);

            }

            return retList;
        }
        internal string ToKey()
        {
            return this.Quantity + "-" + this.Price;
        }
    }
}
