/*
 * Calls a remote membership service over JSON and turns its answers into POS values, converting
 * between decimal amounts and integer cents (÷100 inbound, ×100 outbound). PurchaseTransaction
 * carries one sale's member, items, payments and redeem codes into each request, and NegateAmounts
 * flips their signs in place. Every call needs the API key and branch id stored in the local
 * config. The file also holds small data holders and a static cache of PNG images loaded once from
 * an Images folder next to the executable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Polimnia;
using App.Invoicing;
using PolimniaRounded;
using Evsalio;
using Braviro;
using FenviNia;

namespace FenviNia
{
    internal static class MembershipApi
    {
        internal const string CompanyCardCode = "COMOTCARD";

        /// <summary>
        /// The row is inserted only when both API key and branch id are configured; the literal
        /// code matches CompanyCardCode.
        /// </summary>
        internal static void EnsureCardRow(DbConnection cn)
        {
            if (IsCardConfigured())
            {
                AppHelpers.TryExecuteCommand(cn, "INSERT INTO SATARJ (CodTarj, Descrip, Activo) VALUES ('COMOTCARD', 'Puntos Como', 1)");
            }
        }

        /// <summary>
        /// Each operation name becomes a path segment, followed by query settings asking for JSON
        /// and the stored API key, which is appended as is without encoding.
        /// </summary>
        internal static string BuildApiUrl(string pParam)
        {
            return "https://api-dot-zipory-alpha.appspot.com/alpha/api/" + pParam + "?InputType=Json&MimeType=application/json&api-key=" + Norletia.ConfigForm.GetLocalConfig(Norletia.ConfigForm.comoApiKeyKey);
        }

        internal static bool IsCardConfigured()
        {
            return Norletia.ConfigForm.GetLocalConfig(Norletia.ConfigForm.comoApiKeyKey) != "" && Norletia.ConfigForm.GetLocalConfig(Norletia.ConfigForm.comoBranchIdKey) != "";
        }

        /// <summary>
        /// Returns the first membership on a "Y" result. It returns null for a failed request or
        /// any other result, and assumes a "Y" answer holds at least one membership.
        /// </summary>
        internal static MembershipInfo GetMembership(string _PhoneFind, string _GovID)
        {
            var objResult = AppHelpers.PostJsonRequest<DorriNix.ResultMembership>(BuildApiUrl("GetMemberDetails"), new DorriNix.ParamCustomerList("", _PhoneFind, _GovID));
            if (objResult == null)
                return null;
            if (objResult.Result == "Y")
            {
                DorriNix.Membership memberObj = objResult.Membership[0];
                return new MembershipInfo(memberObj, _PhoneFind, _GovID);
            }
            return null;
        }

        /// <summary>
        /// Without a search phone or RUC no request is made. Discount sums come back in cents and
        /// are returned negated: 250 and 100 give -3.50.
        /// </summary>
        internal static decimal GetBenefitDiscount(PurchaseTransaction myPos)
        {
            if (myPos.SearchPhone == "" && myPos.SearchRuc == "")
                return new decimal(0);
            var objResult = AppHelpers.PostJsonRequest<DorriNix.ResultBenefits>(BuildApiUrl("GetMemberBenefits"), new DorriNix.ParamDocument(myPos));
            if (objResult == null)
                return new decimal(0);
            if (objResult.Result == "Y")
            {
                decimal totalDiscounts = new decimal(0);
                if (objResult.Discounts != null)
                {
                    foreach (DorriNix.Discount disc in objResult.Discounts)
                    {
                        decimal cAmount = disc.Sum / new decimal(100);
                        totalDiscounts += cAmount;
                    }
                }
                return -totalDiscounts;
            }
            return new decimal(0);
        }

        /// <summary>
        /// Redeems every code on the transaction in one request and totals its discounts like
        /// GetBenefitDiscount. An empty code array skips the call.
        /// </summary>
        internal static decimal RedeemDiscount(PurchaseTransaction myPos)
        {
            if (myPos.RedeemCodes.Length == 0)
                return new decimal(0);
            var objResult = AppHelpers.PostJsonRequest<DorriNix.ResultBenefits>(BuildApiUrl("Redeem"), new DorriNix.ParamBaseRedeemDocument(myPos, myPos.RedeemCodes));
            if (objResult == null)
                return new decimal(0);
            if (objResult.Result == "Y")
            {
                decimal totalDiscounts = new decimal(0);
                if (objResult.Discounts != null)
                {
                    foreach (DorriNix.Discount disc in objResult.Discounts)
                    {
                        decimal cAmount = disc.Sum / new decimal(100);
                        totalDiscounts += cAmount;
                    } 
                }
                return -totalDiscounts;
            }
            return new decimal(0);
        }

        /// <summary>
        /// Returns null on failure, or an empty list when the redeem succeeded without item codes,
        /// so callers can tell the two apart. hasDiscounts becomes true whenever a Discounts list
        /// is present, even an empty one.
        /// </summary>
        internal static List<string> RedeemItemCodes(PurchaseTransaction myPos, string code, out bool hasDiscounts)
        {
            var objResult = AppHelpers.PostJsonRequest<DorriNix.ResultBenefits>(BuildApiUrl("Redeem"), new DorriNix.ParamBaseRedeemDocument(myPos, new string[] { code }));
            hasDiscounts = false;
            if (objResult == null)
                return null;
            if (objResult.Result == "Y")
            {
                if (objResult.Discounts != null)
                    hasDiscounts = true;
                if (objResult.ItemCodes == null)
                    return new List<string>();
                return objResult.ItemCodes;
            }

            return null;
        }

        /// <summary>
        /// An empty string means no confirmation, either because the request failed or the result
        /// was not "Y".
        /// </summary>
        internal static string SubmitPurchase(PurchaseTransaction myPos)
        {
            var objConfirm = AppHelpers.PostJsonRequest<DorriNix.ResultPurchase>(BuildApiUrl("SubmitPurchase"), new DorriNix.ParamRedeemDocument(myPos, myPos.RedeemCodes));
            if (objConfirm == null)
                return "";
            if (objConfirm.Result != "Y")
                return "";
            return objConfirm.Confirmation;
        }

        /// <summary>
        /// The response is not inspected.
        /// </summary>
        internal static void CancelBudgetPayment(string paymentUid)
        {
            var cancelConfirm = AppHelpers.PostJsonRequest<DorriNix.ResultCancelBudget>(BuildApiUrl("CancelBudgetPayment"), new DorriNix.ParamCancelBudget(paymentUid));
        }

        internal static bool CancelPurchase(string confirmationId)
        {
            var cancelConfirm = AppHelpers.PostJsonRequest<DorriNix.ResultBase>(BuildApiUrl("CancelPurchase"), new DorriNix.ParamCancelPurchase(confirmationId));
            if (cancelConfirm.Result != "Y")
            {
                AppHelpers.ShowOrDeferMessage("Error al cancelar: " + cancelConfirm.ErrorMessage, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The amount is sent as truncated cents (12.345 becomes 1234). The reply becomes a
        /// NamedAmount keyed by PaymentUID with the charge negated, so 1234 returns -12.34. A
        /// missing PaymentUID shows the service's error and returns null.
        /// </summary>
        internal static NamedAmount PayWithBudget(PurchaseTransaction myPos, string codeBudget, decimal amountToBudget)
        {
            var objResult = AppHelpers.PostJsonRequest<DorriNix.ResultBudget>(BuildApiUrl("PayWithBudget"), new DorriNix.ParamBudget(myPos, codeBudget, (int)(amountToBudget * new decimal(100))));
            if (objResult == null)
                return null;
            if (objResult.PaymentUID == null)
            {
                AppHelpers.ShowOrDeferMessage(objResult.ErrorMessage, true);
                return null;
            }
            return new NamedAmount(objResult.PaymentUID, -((decimal)objResult.ActualCharge / new decimal(100)));
        }

        /// <summary>
        /// Uses an empty budget code and counts any non-null response as success, without checking
        /// Result.
        /// </summary>
        internal static bool TryPayWithBudget(PurchaseTransaction myPos, decimal amountToAccredit)
        {
            var objResult = AppHelpers.PostJsonRequest<DorriNix.ResultBudget>(BuildApiUrl("PayWithBudget"), new DorriNix.ParamBudget(myPos, "", (int)(amountToAccredit * new decimal(100))));
            return objResult != null;
        }
    }

    internal class MembershipInfo
    {
        internal DorriNix.Membership Membership;
        internal bool IsMatched = false;
        internal string SearchPhone = "";
        internal string SearchRuc = "";
        internal string AuxTextOne = "";
        internal string AuxTextTwo = "";

        internal MembershipInfo(DorriNix.Membership mObj, string pSearch, string rSearch)
        {
            Membership = mObj;
            SearchPhone = pSearch;
            SearchRuc = rSearch;
        }
    }

    public class PurchaseTransaction
    {
        internal string MemberId;
        internal string PhoneNumber;
        internal string GovernmentId;
        internal string LastBudget;
        internal string SearchPhone;
        internal string SearchRuc;
        internal DorriNix.ComoEnvironment Environment;
        internal string TransactionId;
        internal int TotalDiscountCents;
        internal int NetCents;
        internal List<Tariff> Payments;
        internal string[] RedeemCodes;
        private List<DorriNix.Item> _myItems;
        internal List<DorriNix.Item> myItems { get { return _myItems; } set { _myItems = value; } }

        /// <summary>
        /// Amounts are truncated to cents. A subtotal of 10.00 with a discount of 2.505 gives
        /// TotalDiscountCents 250 and NetCents 749, because 7.495 × 100 = 749.5.
        /// </summary>
        internal PurchaseTransaction(
            string _TransactionID,
            string _MemberID, string _PhoneNumber, string _GovID, string _Cashier,
            decimal subTotal, decimal totalDiscount, List<DorriNix.Item> items,
            string[] _allRedeemCodes, string _searchPhone,
            string _searchRUC, List<Tariff> _listPagos, string _lastBudget)
        {
            Environment = new DorriNix.ComoEnvironment(_Cashier);
            MemberId = _MemberID;
            PhoneNumber = _PhoneNumber;
            GovernmentId = _GovID;
            SearchPhone = _searchPhone;
            SearchRuc = _searchRUC;
            TransactionId = _TransactionID;
            TotalDiscountCents = (int)(totalDiscount * new decimal(100));
            NetCents = (int)((subTotal - totalDiscount) * new decimal(100));
            myItems = items;
            RedeemCodes = _allRedeemCodes;
            Payments = _listPagos;
            LastBudget = _lastBudget;
        }

        /// <summary>
        /// Mutates the item and payment objects themselves, which are the lists passed to the
        /// constructor, so callers holding them see the change. Calling it twice restores the
        /// original signs.
        /// </summary>
        public void NegateAmounts()
        {
            TotalDiscountCents = -TotalDiscountCents;
            NetCents = -NetCents;
            foreach (DorriNix.Item item in myItems)
            {
                item.Price = -item.Price;
                item.TotalDiscount = -item.TotalDiscount;
                item.GrossPrice = -item.GrossPrice;
            }
            foreach (Tariff payment in Payments)
            {
                payment.Amount = -payment.Amount;
            }
        }
    }
}

namespace Braviro
{
    internal class CustomerCredit
    {
        internal const string CustomerCreditKey = "CredCliente";
        internal bool HasCredit = false;
        internal MembershipInfo Membership;
        internal string Note1 = "";
        internal string Note2 = "";
        internal string Note3 = "";
        internal string Note4 = "";
        internal string Note5 = "";
        internal string Note6 = "";
        public CustomerCredit()
        {
        }
    }

    internal class DateRange
    {
        internal int Quantity;
        internal DateTime StartDate;
        internal DateTime EndDate;
        public DateRange()
        {
        }
    }
}

namespace FenviNia
{
    internal static class ImageResources
    {
        /// <summary>
        /// Keyed by PNG file name without extension.
        /// </summary>
        internal static Dictionary<string, Image> ImageCache = new Dictionary<string, Image>();

        /// <summary>
        /// Runs only while the cache is empty. Resources.zip is extracted once and renamed to
        /// ".extracted"; any older ".extracted" file is deleted first because File.Move fails when
        /// the target exists. If the folder holds no PNGs, the cache stays empty and each call
        /// scans again.
        /// </summary>
        internal static void LoadImages()
        {
            if (ImageCache.Count <= 0)
            {
                string _RESOURCES_PATH = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Images");
                string _RESOURCES_ZIP = AppHelpers.GetExecutableDirectory() + "\\Resources.zip";
                if (System.IO.File.Exists(_RESOURCES_ZIP))
                {
                    AppHelpers.CopyShellFolderContents(_RESOURCES_ZIP, _RESOURCES_PATH);
                    AppHelpers.DeleteFileIfExists(_RESOURCES_ZIP + ".extracted");
                    System.IO.File.Move(_RESOURCES_ZIP, _RESOURCES_ZIP + ".extracted");
                }

                string[] _allImgs = System.IO.Directory.GetFiles(_RESOURCES_PATH, "*.PNG");
                foreach (string _img in _allImgs)
                {
                    // Image.FromFile keeps each file open for as long as its image exists.
                    ImageCache.Add(System.IO.Path.GetFileNameWithoutExtension(_img), Image.FromFile(_img));
                }
            }
        }
    }
}
