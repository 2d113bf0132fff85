/*
 * Client for a loyalty service's JSON API, plus the purchase request sent to it. Every call builds
 * its URL from a configured base, the method name and an API key read from configuration, posts a
 * parameter object through AppHelpers.PostJsonRequest and checks Result for "Y". Money goes out in
 * whole cents and comes back divided by 100, with discounts, redemptions and budget charges
 * returned as negative amounts. Most calls fall back to 0, null or "" when the post returns null
 * or Result is not "Y"; CancelPurchase and PayWithBudget also show the service's error message.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Polimnia;
using Documents;

namespace FenviNia{
    static class BenefitsService{
        internal const string CardCode="COMOTCARD";

        /// <summary>
        /// The card row is inserted into SATARJ through AppHelpers.TryExecute only when
        /// HasCredentials holds.
        /// </summary>
        internal static void InsertCardPoints(DbConnection cnn){
            if(HasCredentials()){
                AppHelpers.TryExecute(cnn,"INSERT INTO SATARJ (CodTarj, Descrip, Activo) VALUES ('"+CardCode+"', 'Puntos Como', 1)");
            }
        }

        internal static string BuildApiUrl(string methodName){
            return DorriNix.Properties.Settings.Default.LoyaltyApiUrl+methodName+"?InputType=Json&MimeType=application/json&api-key="+Norletia.MainForm.ReadConfigValue(Norletia.MainForm.ComoApiKey);
        }
		
        /// <summary>
        /// Both the API key and the branch id must be non-empty.
        /// </summary>
        internal static bool HasCredentials(){
            return Norletia.MainForm.ReadConfigValue(Norletia.MainForm.ComoApiKey)!=""&&Norletia.MainForm.ReadConfigValue(Norletia.MainForm.ComoBranchIdKey)!="";
        }

        internal static MemberInfo FindMember(string _PhoneNumber,string _GovID){
            DorriNix.ResultMembership result=AppHelpers.PostJsonRequest<DorriNix.ResultMembership>(BuildApiUrl("GetMemberDetails"),new DorriNix.ParamCustomerList("",_PhoneNumber,_GovID));
            if(result==null)
                return null;
            // On success only the first Membership entry is used; the search phone and id are kept
            // on the MemberInfo.
            if(result.Result=="Y"){
                DorriNix.Membership m=result.Membership[0];
                return new MemberInfo(m,_PhoneNumber,_GovID);
            }
            return null;
        }

        internal static decimal GetMemberDiscount(PurchaseRequest _d){
            // With neither search phone nor id set, no request is sent and the discount is 0.
            if(_d.SearchPhone==""&&_d.SearchRuc=="")
                return 0;

            DorriNix.ResultBenefits result=AppHelpers.PostJsonRequest<DorriNix.ResultBenefits>(BuildApiUrl("GetMemberBenefits"),new DorriNix.ParamDocument(_d));
            if(result==null)
                return 0;
            if(result.Result=="Y"){
                decimal r=0;
                if(result.Discounts!=null){
                    // Each discount's Sum is divided by 100 and added up; the total is returned
                    // negated, as a deduction.
                    foreach(DorriNix.Discount D in result.Discounts){
                        r+=D.Sum/100;
                    }
                }
                return -r;
            }
            return 0;
        }

        internal static decimal RedeemBenefits(PurchaseRequest _d){
            // With no redeem codes, no request is sent and 0 is returned.
            if(_d.RedeemCodes.Length==0)
                return 0;

            DorriNix.ResultBenefits result=AppHelpers.PostJsonRequest<DorriNix.ResultBenefits>(BuildApiUrl("Redeem"),new DorriNix.ParamBaseRedeemDocument(_d,_d.RedeemCodes));
            if(result==null)
                return 0;
            if(result.Result=="Y"){
                decimal r=0;
                if(result.Discounts!=null){
                    foreach(DorriNix.Discount D in result.Discounts){
                        r+=D.Sum/100;
                    }
                }
                return -r;
            }
            return 0;
        }

        /// <summary>
        /// Redeems a single code: b is true only when Result is "Y" and Discounts is present.
        /// Returns null on failure and an empty list when the service sends no item codes.
        /// </summary>
        internal static List<string> RedeemItemCodes(PurchaseRequest _d,string _redeemCode,out bool b){
            DorriNix.ResultBenefits result=AppHelpers.PostJsonRequest<DorriNix.ResultBenefits>(BuildApiUrl("Redeem"),new DorriNix.ParamBaseRedeemDocument(_d,new string[]{_redeemCode}));
            b=false;
            if(result==null)
                return null;
            if(result.Result=="Y"){
                if(result.Discounts!=null)
                    b=true;
                if(result.ItemCodes==null)
                    return new List<string>();
                return result.ItemCodes;
            }
            return null;
        }

        /// <summary>
        /// Returns the service's confirmation, or "" when the post returns null or Result is not
        /// "Y".
        /// </summary>
        internal static string SubmitPurchase(PurchaseRequest _d){
            DorriNix.ResultPurchase result=AppHelpers.PostJsonRequest<DorriNix.ResultPurchase>(BuildApiUrl("SubmitPurchase"),new DorriNix.ParamRedeemDocument(_d,_d.RedeemCodes));
            if(result==null)
                return "";
            if(result.Result!="Y")
                return "";

            return result.Confirmation;
        }

        internal static void CancelBudgetPayment(string _BudgetR){
            AppHelpers.PostJsonRequest<DorriNix.ResultCancelBudget>(BuildApiUrl("CancelBudgetPayment"),new DorriNix.ParamCancelBudget(_BudgetR));
        }

        internal static bool CancelPurchase(string _Confirmation){
            DorriNix.ResultBase result=AppHelpers.PostJsonRequest<DorriNix.ResultBase>(BuildApiUrl("CancelPurchase"),new DorriNix.ParamCancelPurchase(_Confirmation));
            if(result.Result!="Y")
            {
                AppHelpers.ShowOrDeferMessage("Error al cancelar: "+result.ErrorMessage, true);
                return false;
            }
            return true;
        }

        internal static LineAmount PayWithBudget(PurchaseRequest _d,string _CodeB,decimal _Amount){
            // The amount goes out in cents, truncated toward zero: 12.345 becomes 1234.
            DorriNix.ResultBudget result=AppHelpers.PostJsonRequest<DorriNix.ResultBudget>(BuildApiUrl("PayWithBudget"),new DorriNix.ParamBudget(_d,_CodeB,(decimal)((int)(_Amount*100))));
            if(result==null)
                return null;
            // A missing PaymentUID means no payment was made; the service's error message is shown
            // and null returned.
            if(result.PaymentUID==null){
                AppHelpers.ShowOrDeferMessage(result.ErrorMessage, true);
                return null;
            }
            // ActualCharge comes back in cents: 1234 becomes a line of -12.34 tied to the payment
            // id.
            return new LineAmount(result.PaymentUID,-(decimal)result.ActualCharge/100);
        }

        internal static bool CanPayWithBudget(PurchaseRequest _d,decimal _Amount){
            // Same PayWithBudget call with an empty budget code; it reports only whether any
            // response came back and reads none of its fields.
            DorriNix.ResultBudget result=AppHelpers.PostJsonRequest<DorriNix.ResultBudget>(BuildApiUrl("PayWithBudget"),new DorriNix.ParamBudget(_d,"",(decimal)((int)(_Amount*100))));
            return result!=null;
        }
    }

    class MemberInfo{
        internal string SearchPhone="";
        internal string SearchRuc="";
        internal string Notes="";
        internal string Remarks="";
        internal DorriNix.Membership Membership;
        internal bool IsValid;

        internal MemberInfo(DorriNix.Membership mObj,string pSearch,string rSearch){
            Membership=mObj;
            SearchPhone=pSearch;
            SearchRuc=rSearch;
        }
    }

    public class PurchaseRequest{
        internal string MemberId;
        internal string PhoneNumber;
        internal string GovId;
        internal string LastBudget;
        internal string SearchPhone;
        internal string SearchRuc;
        internal DorriNix.ComoEnvironment Environment;
        internal string TransactionId;
        /// <summary>
        /// Cents, truncated from the decimal amounts given to the constructor.
        /// </summary>
        internal int TotalDiscountCents;
        internal int NetAmountCents;
        internal List<Documents.ItemTax> Payments;
        internal string[] RedeemCodes;

        List<DorriNix.Item> items;
        internal List<DorriNix.Item> myItems{
            get{
                return items;
            }
            set{
                items=value;
            }
        }

        internal PurchaseRequest(string _TransactionID
                                     ,string _MemberID
                                     ,string _PhoneNumber
                                     ,string _GovID
                                     ,string _Cashier
                                     ,decimal subTotal
                                     ,decimal totalDiscount
                                     ,List<DorriNix.Item> _Details
                                     ,string[] _allRedeemCodes
                                     ,string _searchPhone
                                     ,string _searchRUC
                                     ,List<Documents.ItemTax> _listPagos
                                     ,string _lastBudget
                                     ){
            Environment=new DorriNix.ComoEnvironment(_Cashier);
            MemberId=_MemberID;
            PhoneNumber=_PhoneNumber;
            GovId=_GovID;
            SearchPhone=_searchPhone;
            SearchRuc=_searchRUC;
            TransactionId=_TransactionID;
            // Example: subTotal 20.00 and totalDiscount 2.50 give TotalDiscountCents 250 and
            // NetAmountCents 1750.
            TotalDiscountCents=(int)(totalDiscount*100);
            NetAmountCents=(int)((subTotal-totalDiscount)*100);
            myItems=_Details;
            RedeemCodes=_allRedeemCodes;
            Payments=_listPagos;
            LastBudget=_lastBudget;
        }

        /// <summary>
        /// Flips the sign of both totals, of each item's price, gross price and discount, and of
        /// each payment amount, in place. The item and payment objects are the ones passed to the
        /// constructor, so the caller sees the change, and a second call restores the original
        /// signs.
        /// </summary>
        public void NegateAmounts(){
            TotalDiscountCents=-TotalDiscountCents;
            NetAmountCents=-NetAmountCents;
            foreach(DorriNix.Item D in myItems){
                D.Price=-D.Price;
                D.TotalDiscount=-D.TotalDiscount;
                D.GrossPrice=-D.GrossPrice;
            }
            foreach(Documents.ItemTax P in Payments){
                P.Amount=-P.Amount;
            }
        }
    }
}
