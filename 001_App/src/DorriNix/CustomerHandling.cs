/*
 * Plain data types for requests to and results from a customer membership and benefits service.
 * Result types share status and error fields through ResultBase. Parameter types build up by
 * inheritance: ParamDocument extends ParamEnvironment, which extends ParamCustomerList, so one
 * object carries the customer search keys, the transaction context and the sale lines. Their
 * constructors normalize input: blank customer keys become null, and item quantities and money
 * become integers.
 */
namespace DorriNix
{
    #region _Classes (22) _Structs (0) _Enums (0) _Interfaces (0)

    /// <summary>
    /// One error entry, tied to the customer it concerns through CustomerIndex.
    /// </summary>
    public class Errors
    {
        #region Properties (2)

        public string CustomerIndex { get; set; }

        public string Error { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Status and error fields inherited by the result types; Errors lists problems per customer.
    /// </summary>
    public class ResultBase
    {
        #region Properties (4)

        public string Result { get; set; }

        public string ErrorMessage { get; set; }

        public string ErrorCode { get; set; }

        public System.Collections.Generic.List<Errors> Errors { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Adds the membership records found for the requested customers.
    /// </summary>
    public class ResultMembership : ResultBase
    {
        #region Properties (1)

        public System.Collections.Generic.List<Membership> Membership { get; set; }

        #endregion Properties
    }

    public class ItemCode
    {
        #region Fields (1)

        private string _code;

        #endregion Fields

        #region Properties (2)

        public System.Collections.Generic.List<string> RequiredItem { get; set; }

        public string Code { get { return _code; } set { _code = value; } }

        #endregion Properties
    }

    /// <summary>
    /// PaymentUID identifies the charge, and ParamCancelBudget carries that same kind of identifier
    /// back.
    /// </summary>
    public class ResultBudget : ResultBase
    {
        #region Properties (2)

        public int ActualCharge { get; set; }

        public string PaymentUID { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Point balances, all typed as strings, returned inside ResultCancelBudget.
    /// </summary>
    public class NewPointsSet
    {
        #region Properties (4)

        public string WeightedPoints { get; set; }

        public string UnweightedBudgetPoints { get; set; }

        public string AccumulatedPoints { get; set; }

        public string Points { get; set; }

        #endregion Properties
    }

    public class ResultCancelBudget : ResultBase
    {
        #region Properties (1)

        public NewPointsSet NewPointsSet { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Confirmation is the kind of value ParamConfirmation and ParamCancelPurchase send back.
    /// </summary>
    public class ResultPurchase : ResultBase
    {
        #region Properties (3)

        public string Status { get; set; }

        public string Confirmation { get; set; }

        public string ExpectedTotalSum { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Benefits returned directly, plus OptionalBenefits whose Options come with a MultiSelectMax
    /// value.
    /// </summary>
    public class ResultBenefits : ResultBase
    {
        #region Properties (4)

        public System.Collections.Generic.List<string> ItemCodes { get; set; }

        public System.Collections.Generic.List<string> DealCodes { get; set; }

        public System.Collections.Generic.List<Discount> Discounts { get; set; }

        public System.Collections.Generic.List<OptionalBenefit> OptionalBenefits { get; set; }

        #endregion Properties
    }

    public class Asset
    {
        #region Fields (1)

        private string _description;

        #endregion Fields

        #region Properties (8)

        public string Name { get; set; }

        public string Status { get; set; }

        public string Description { get { return _description; } set { _description = value; } }

        public string Key { get; set; }

        public string ValidUntil { get; set; }

        public string Type { get; set; }

        public string Archived { get; set; }

        public string Redeemable { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Every field is typed as string, so points, dates and flags arrive as text.
    /// </summary>
    public class Membership
    {
        #region Properties (30)

        public string AddressCity { get; set; }

        public string Key { get; set; }

        public string UnweightedBudgetPoints { get; set; }

        public string AddressZipCode { get; set; }

        public string Kind { get; set; }

        public string WeightedPoints { get; set; }

        public string BudgetWeighted { get; set; }

        public string Birthday { get; set; }

        public string LocationID { get; set; }

        public string BudgetUnweighted { get; set; }

        public string BudgetAccumulatedWeighted { get; set; }

        public string BudgetAccumulatedUnweighted { get; set; }

        public string LastLoyaltyActionDate { get; set; }

        public string UserKey { get; set; }

        public string BirthdayMonth { get; set; }

        public string AddressFloor { get; set; }

        public string AccumulatedPoints { get; set; }

        public string GovID { get; set; }

        public string PhoneNumber { get; set; }

        public string BirthdayMonthAndDay { get; set; }

        public string Points { get; set; }

        public string MembershipStatus { get; set; }

        public string Status { get; set; }

        public string CommonExtID { get; set; }

        public string Email { get; set; }

        public string CreatedOn { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressCountry { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        #endregion Properties
    }

    public class Customer
    {
        #region Constructors (1)

        /// <summary>
        /// Empty strings become null, and a government ID takes precedence: when it is set, the
        /// phone number is cleared. Example: ("", "x", "y") gives MemberID null, PhoneNumber null
        /// and GovID "y", while ("", "x", "") keeps PhoneNumber "x". Null inputs stay null.
        /// </summary>
        public Customer(string _MemberID, string _PhoneNumber, string _GovID)
        {
            if (_MemberID == "")
            {
                _MemberID = null;
            }
            if (_PhoneNumber == "")
            {
                _PhoneNumber = null;
            }
            if (_GovID == "")
            {
                _GovID = null;
            }

            MemberID = _MemberID;
            PhoneNumber = _PhoneNumber;
            GovID = _GovID;

            if (GovID != null)
            {
                PhoneNumber = null;
            }
        }

        #endregion Constructors

        #region Properties (3)

        public string MemberID { get; set; }

        public string PhoneNumber { get; set; }

        public string GovID { get; set; }

        #endregion Properties
    }

    public class Discount
    {
        #region Fields (1)

        private string _description;

        #endregion Fields

        #region Properties (2)

        public string Description { get { return _description; } set { _description = value; } }

        public decimal Sum { get; set; }

        #endregion Properties
    }

    public class Option
    {
        #region Properties (3)

        public System.Collections.Generic.List<string> ItemCodes { get; set; }

        public System.Collections.Generic.List<string> DealCodes { get; set; }

        public System.Collections.Generic.List<string> Discounts { get; set; }

        #endregion Properties
    }

    public class OptionalBenefit
    {
        #region Properties (2)

        public string MultiSelectMax { get; set; }

        public System.Collections.Generic.List<Option> Options { get; set; }

        #endregion Properties
    }

    public class Item
    {
        #region Constructors (1)

        /// <summary>
        /// Quantity and Amount both start at 1. A whole quantity goes to Quantity, and a fractional
        /// one goes to Amount with Quantity left at 1: 3 gives Quantity 3 and Amount 1, while 2.5
        /// gives Quantity 1 and Amount 2.5. Money is multiplied by 100 and truncated to int:
        /// subtotal 12.345 with discount 1.50 gives GrossPrice 1234, TotalDiscount 150 and Price
        /// 1084. Values outside the int range make the decimal-to-int casts throw
        /// OverflowException.
        /// </summary>
        public Item(string itemCode, string itemName, decimal quantity, decimal subTotal, decimal totalDiscount)
        {
            this.ItemCode = itemCode;
            this.ItemName = itemName;
            this.DepartmentCode = "";
            this.DepartmentName = "";
            this.Quantity = (int)(this.Amount = 1);
            if ((int)quantity != quantity)
            {
                this.Amount = quantity;
            }
            else
            {
                this.Quantity = (int)quantity;
            }
            this.GrossPrice = (int)(subTotal * 100);
            this.TotalDiscount = (int)(totalDiscount * 100);
            this.Price = this.GrossPrice - this.TotalDiscount;
        }

        #endregion Constructors

        #region Properties (9)

        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        public string DepartmentCode { get; set; }

        public string DepartmentName { get; set; }

        public int Quantity { get; set; }

        public decimal Amount { get; set; }

        public int GrossPrice { get; set; }

        public int TotalDiscount { get; set; }

        public int Price { get; set; }

        #endregion Properties
    }

    public class ParamConfirmation
    {
        #region Constructors (1)

        public ParamConfirmation(string confID)
        {
            Confirmation = confID;
        }

        #endregion Constructors

        #region Properties (1)

        public string Confirmation { get; set; }

        #endregion Properties
    }

    public class ParamCustomerList
    {
        #region Constructors (1)

        /// <summary>
        /// Wraps a single customer built from the three keys, so the Customer constructor's
        /// blank-to-null and government-ID-over-phone rules apply.
        /// </summary>
        public ParamCustomerList(string MemberID, string PhoneNumber, string GovID)
        {
            Customers = new System.Collections.Generic.List<Customer>();
            Customers.Add(new Customer(MemberID, PhoneNumber, GovID));
        }

        #endregion Constructors

        #region Properties (1)

        public System.Collections.Generic.List<Customer> Customers { get; set; }

        #endregion Properties
    }

    public class ParamEnvironment : ParamCustomerList
    {
        #region Constructors (1)

        /// <summary>
        /// Searches by the transaction's SearchPhone and SearchRuc with no member ID; when
        /// SearchRuc is set, Customer drops the phone. TotalSum comes from NetCents, and PosID
        /// takes whatever AppHelpers.LastCommandText holds when the object is built.
        /// </summary>
        public ParamEnvironment(FenviNia.PurchaseTransaction transaction)
            : base("", transaction.SearchPhone, transaction.SearchRuc)
        {
            this.TotalSum = (decimal)transaction.NetCents;
            this.TransactionID = transaction.TransactionId;
            this.Cashier = transaction.Environment.Cashier;
            this.BranchID = transaction.Environment.BranchID;
            TimeStamp = transaction.Environment.TimeStamp;
            PosID = FenviNia.AppHelpers.LastCommandText;
        }

        #endregion Constructors

        #region Properties (6)

        public decimal TotalSum { get; set; }

        public string TransactionID { get; set; }

        public long TimeStamp { get; set; }

        public string BranchID { get; set; }

        public string PosID { get; set; }

        public string Cashier { get; set; }

        #endregion Properties
    }

    public class ParamDocument : ParamEnvironment
    {
        #region Constructors (1)

        /// <summary>
        /// Items refers to the transaction's own myItems list rather than a copy, so later changes
        /// to that list show up here. The general discount comes from TotalDiscountCents.
        /// </summary>
        public ParamDocument(FenviNia.PurchaseTransaction transaction)
            : base(transaction)
        {
            Items = transaction.myItems;
            TotalGeneralDiscount = (decimal)transaction.TotalDiscountCents;
        }

        #endregion Constructors

        #region Properties (2)

        public System.Collections.Generic.List<Item> Items { get; set; }

        public decimal TotalGeneralDiscount { get; set; }

        #endregion Properties
    }

    public class ParamCancelBudget
    {
        #region Constructors (1)

        public ParamCancelBudget(string paymentUid)
        {
            PaymentUID = paymentUid;
        }

        #endregion Constructors

        #region Properties (1)

        public string PaymentUID { get; set; }

        #endregion Properties
    }

    public class ParamCancelPurchase
    {
        #region Constructors (1)

        public ParamCancelPurchase(string _confirmation)
        {
            Confirmation = _confirmation;
        }

        #endregion Constructors

        #region Properties (1)

        public string Confirmation { get; set; }

        #endregion Properties
    }

    #endregion _Classes
}
