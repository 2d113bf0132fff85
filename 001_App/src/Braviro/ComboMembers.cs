/*
 * Defines combo configuration objects. ComboBase hands ConfigObject a shared object key, the
 * "Combos" name and a per-subclass method suffix. ComboMembers filters its valid items through a
 * per-item rule against a combo key. ComboItem carries one line's code, amount, price, quantity
 * and promotion.
 */
using System.Collections.Generic;

namespace Braviro
{
    class ComboItem
    {
        internal decimal Price , Amount;
        internal string Code;
        internal int Quantity , Promotion;
       /// <summary>
       /// Chains to the other constructor with price zero. There the amount comes first and the
       /// price second.
       /// </summary>
       internal ComboItem( string code, decimal amount , int quantity , int promo):this (amount ,new decimal (0) ,  quantity ,  promo  )
        {
            Code = code;
        }
       internal ComboItem(decimal amount, decimal _precio, int quantity, int promo)
        {
            this.Price = _precio;
            this.Amount = amount;
            this.Quantity = quantity;
            this.Promotion = promo;
        }
    }
    abstract class ComboBase : ConfigObject
    {
         internal const string ObjectKey = "COMBOOBJ";
        internal const string ComboLabel = "Combo";
        internal const string KeyPrefix = "COMBO::";
     
        public ComboBase(string method)
            : base(ComboBase.ObjectKey, "Combos", method)
        {
        }

       
    }
    class ComboMembers : ComboBase
    {
        public ComboMembers()
            : base("_MEMBERS")
        {
        }
        /// <summary>
        /// Goes through validItems in order and keeps each item that RunItemRule accepts for
        /// comboKey, with the prefix added: "A1" becomes "COMBO::A1". It returns an empty list if
        /// none pass.
        /// </summary>
        internal List<string> MatchingMemberKeys(string comboKey , string member )
         {
            List<string> result        = new List<string>();
             foreach (string item in this.validItems)
             {
                if (this.RunItemRule(item,comboKey ))
                {
                    result.Add(ComboBase.KeyPrefix + item);
                }
             }
             return result;
         }
    }
    class ComboDetails : ComboBase
    
    { 
        public ComboDetails()
            : base("_DETAILS")
        {
        }

    }
  }
