/*
 * Request and response shapes for a loyalty service. Every response type extends ResultBase, which
 * carries the result, an error message and code, and a list of per-customer errors. Requests are
 * built from a PurchaseRequest through a chain of constructors: ParamCustomerList wraps one
 * customer, ParamEnvironment adds totals, transaction and cashier context, ParamDocument adds
 * items and the general discount, and the redeem classes add codes and payments, while ParamBudget
 * branches off ParamEnvironment. Item and payment amounts become whole cents by multiplying by 100
 * and truncating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Norletia;
using DorriNix;
using FenviNia;
using System.Security.AccessControl;

namespace DorriNix
{
    public class Errors
    {
        public string CustomerIndex { get; set; }
        public string Error { get; set; }
    }
    /// <summary>
    /// Fields every response shares; the subclasses add the data of their own call.
    /// </summary>
    public class ResultBase
    {
        public string Result { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorCode { get; set; }
        public List<Errors> Errors { get; set; }
    }
    public class ResultMembership: ResultBase
    {
        public List<Membership> Membership { get; set; }
    }
    public class ItemCode
    {
        public List<string> RequiredItem { get; set; }
        string _Code { get; set; }
        public string Code { get { return _Code; } set { _Code = value; } }
    }

 
    public class ResultBudget : ResultBase
    {
        public int ActualCharge { get; set; }
        public string PaymentUID { get; set; }
    }

    public class NewPointsSet
    {
        public string WeightedPoints { get; set; }
        public string UnweightedBudgetPoints { get; set; }
        public string AccumulatedPoints { get; set; }
        public string Points { get; set; }
    }

    public class ResultCancelBudget: ResultBase
    {
        public NewPointsSet NewPointsSet { get; set; }
    }

    public class ResultPurchase : ResultBase
    {
        public string Status { get; set; }
        public string Confirmation { get; set; }
        public string ExpectedTotalSum { get; set; }
    }
    public class ResultBenefits: ResultBase
    {
        public List<string> ItemCodes { get; set; }
        public List<string> DealCodes { get; set; }
        public List<Discount> Discounts { get; set; }
        public List<OptionalBenefit> OptionalBenefits { get; set; }
    }
    /// <summary>
    /// Every field is kept as a string, dates and flags included.
    /// </summary>
    public class Asset
    {
        public string Name { get; set; }
        public string Status { get; set; }
        string _Description { get; set; }
        public string Description { get { return _Description; } set { _Description = value; } }
        public string Key { get; set; }
        public string ValidUntil { get; set; }
        public string Type { get; set; }
        public string Archived { get; set; }
        public string Redeemable { get; set; }
    }
    /// <summary>
    /// Every member field, points, dates and flags included, is kept as a string.
    /// </summary>
    public class Membership
    {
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
    }
    public class Customer
    {
        /// <summary>
        /// Empty strings become null, so absent identifiers are left null rather than empty. A
        /// government id takes precedence: when one is present the phone number is dropped, so ("",
        /// "123", "J1") gives MemberID null, PhoneNumber null and GovID "J1".
        /// </summary>
        public Customer(string _MemberID, string _PhoneNumber, string _GovID)
        {
            if (_MemberID == "") _MemberID = null;
            if (_PhoneNumber == "") _PhoneNumber = null;
            if (_GovID == "") _GovID = null;
            MemberID = _MemberID;
            PhoneNumber = _PhoneNumber;
            GovID = _GovID;
            if (GovID != null)
            {
                PhoneNumber = null;
            }
        }
        public string MemberID { get; set; }
        public string PhoneNumber { get; set; }
        public string GovID { get; set; }
    }
    public class Discount
    {
        string _Description { get; set; }
        public string Description { get { return _Description; } set { _Description = value; } }
        public Decimal Sum { get; set; }
    }
    public class Option
    {
        public List<string> ItemCodes { get; set; }
        public List<string> DealCodes { get; set; }
        public List<string> Discounts { get; set; }
    }
    public class OptionalBenefit
    {
        public string MultiSelectMax { get; set; }
        public List<Option> Options { get; set; }
    }
    public class Item
    {
        /// <summary>
        /// A whole quantity goes to Quantity with Amount left at 1; a fractional one goes to Amount
        /// with Quantity left at 1. Qty 3 gives Quantity 3 and Amount 1; Qty 1.5 gives Quantity 1
        /// and Amount 1.5.
        /// </summary>
        public Item(string Code, string Name, decimal Qty, decimal subTotal, decimal totalDiscount)
        {
            ItemCode = Code;
            ItemName = Name;
            DepartmentCode = ""; DepartmentName = "";
            Amount = Quantity = 1;
            if ((int)Qty != Qty)
            {
                Amount = Qty;
            }
            else
            {
                Quantity = (int)Qty;
            }
            // Prices become integer cents, and the cast truncates toward zero, so 10.999 becomes
            // 1099. With subTotal 12.50 and totalDiscount 2.00, GrossPrice is 1250, TotalDiscount
            // 200 and Price 1050; Price is taken from the two already-truncated values.
            GrossPrice = (int)(subTotal * 100);
            TotalDiscount = (int)(totalDiscount * 100);
            Price = GrossPrice - TotalDiscount;
        }

        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string DepartmentCode { get; set; }
        public string DepartmentName { get; set; }
        public Int32 Quantity { get; set; }
        public decimal Amount { get; set; }
        public Int32 GrossPrice { get; set; }
        public Int32 TotalDiscount { get; set; }
        public Int32 Price { get; set; }
    }
    public class ParamConfirmation
    {
        public ParamConfirmation(string confID)
        {
            Confirmation = confID;
        }
        public string Confirmation { get; set; }
    }
    public class ParamCustomerList
    {
        public ParamCustomerList(string MemberID, string PhoneNumber, string GovID)
        {
            Customers = new List<Customer>();
            Customers.Add(new Customer(MemberID, PhoneNumber, GovID));
        }
        public List<Customer> Customers { get; set; }
       
    }
    public class ParamEnvironment: ParamCustomerList
    {
        /// <summary>
        /// The member id is passed as "" and so always ends up null; the customer is identified by
        /// SearchPhone or SearchRuc, which becomes GovID and wins when both are set.
        /// </summary>
        public ParamEnvironment(PurchaseRequest parms): base("", parms.SearchPhone, parms.SearchRuc)
        {
             // TotalSum takes the net amount in cents as given; ParamBudget replaces it with its
             // own total.
             TotalSum = parms.NetAmountCents;
             TransactionID = parms.TransactionId;
             Cashier = parms.Environment.Cashier;
             BranchID = parms.Environment.BranchID;
             TimeStamp = parms.Environment.TimeStamp;
             PosID = AppHelpers.ScratchText;
     }

        public decimal TotalSum { get; set; }
        public string TransactionID { get; set; }
        public long TimeStamp { get; set; }
        public string BranchID { get; set; }
        public string PosID { get; set; }
        public string Cashier { get; set; }
    }

    public class ParamDocument : ParamEnvironment
    {
        public ParamDocument(PurchaseRequest parms): base(parms)
        {
            Items = parms.myItems;
            TotalGeneralDiscount = parms.TotalDiscountCents;
        }
        public List<Item> Items { get; set; }
        public decimal TotalGeneralDiscount { get; set; }
    }

    /// <summary>
    /// The cashier, the configured branch and the time (Unix seconds) that every loyalty call
    /// carries.
    /// </summary>
    public class ComoEnvironment
    {
        public ComoEnvironment(string cashier)
        {
            Cashier = cashier;
            // The configured branch is read again on every construction, and the cast drops the
            // fraction of the current second.
            BranchID = Norletia.MainForm.ReadConfigValue(Norletia.MainForm.ComoBranchIdKey);
            TimeStamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }
        public string Cashier { get; set; }
        public string BranchID { get; set; }
        public long TimeStamp { get; set; }
    }

    public class ParamBaseRedeemDocument : ParamDocument
    {
        public ParamBaseRedeemDocument(PurchaseRequest parms, string[] redeemCodes): base(parms)
        {
            // Copies the array into a new list; a null array makes this constructor throw
            // ArgumentNullException.
            RedeemCodes = new List<string>(redeemCodes);
        }
        public List<string> RedeemCodes { get; set; }
    }

    /// <summary>
    /// The purchase as submitted: the redeemed codes and the payments, in whole cents.
    /// </summary>
    public class ParamRedeemDocument : ParamBaseRedeemDocument
    {
        public ParamRedeemDocument(PurchaseRequest parms, string[] redeemCodes): base(parms, redeemCodes)
        {
            Payments = new List<Payment>();
            // Each ItemTax of the request becomes one payment: its TaxCode is the payment code,
            // and its Amount, times 100 and truncated, is the sum, so 25.499 becomes 2549.
            foreach (Documents.ItemTax payment in parms.Payments)
            {
                Payments.Add(new Payment(payment.TaxCode, (int)(payment.Amount * 100)));
            }
        }
        public List<Payment> Payments { get; set; }
    }

    public class Payment
    {
        public Payment(string code, int sum)
        {
            Code = code;
            Sum = sum;
        }
        public string Code { get; set; }
        public int Sum { get; set; }
    }

    public class ParamCancelBudget
    {
        public ParamCancelBudget(string paymentUID)
        {
            PaymentUID = paymentUID;
        }
        public string PaymentUID { get; set; }
    }
    public class ParamCancelPurchase
    {
        public ParamCancelPurchase(string _confirmation)
        {
            Confirmation = _confirmation;
        }
        public string Confirmation { get; set; }
    }
    public class ParamBudget: ParamEnvironment
    {
        public ParamBudget(PurchaseRequest parms, String VerifCode, Decimal total): base(parms)
        {
            // Partial payment is always allowed, and TotalSum, set by the base from the net
            // amount, is replaced with the given total.
            AllowPartialPayment = true;
            VerificationCode = VerifCode;
            TotalSum = total;
        }
        public Boolean AllowPartialPayment { get; set; }
        public string VerificationCode { get; set; }
    }
}
