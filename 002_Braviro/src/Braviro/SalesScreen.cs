/*
 * Drives the payment stage of the sales screen. It builds the payment, deposit and change-payment
 * button menus, and it sends each button to a handler that changes the current OrderDocument's
 * payment list, its CodeType or its line prices. Payment lines are added through AddPaymentLine,
 * which refreshes totals. Every path that finishes a sale goes through OnTotalizeClick and
 * OnFinishSale: ValidatePayment checks the sale, then CompleteSale records the invoice, saves
 * orders, applies prepaid-card payments and opens the next sale. The prepaid balance is held in
 * the static ClientBalance, which UpdateRechargeCardButtons reloads and PayWithRechargeCard reads,
 * so the button labels and the amount charged come from the same value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Cynero;
using Evsalio;
using Iris;
using FenviNia;
using Polimnia;
using Documents;
using Norletia;
using Tecactus;
using BraviroUtils;

namespace Braviro
{
    internal partial class SalesScreen : ClientGridForm
    {
        /// <summary>
        /// Prefix of the deposit submenu keys. OnAbonoOptionClick copies the letter after it into
        /// CurrentSale.Reference, so "Abono::E" gives "E".
        /// </summary>
        internal const string AbonoKeyPrefix = "Abono::";

        /// <summary>
        /// Base of the main payment keys. PaymentKeyFor appends an ItemStyle index to it, and
        /// OnPaymentButtonClick compares each button's Unit against keys built the same way.
        /// </summary>
        internal const string PaymentKey = "Payment";

        /// <summary>
        /// Base of the change-payment keys built by ChangePaymentKeyFor. These never equal a main
        /// payment key, although both menus use the same click handler.
        /// </summary>
        internal const string ChangePaymentKey = "ChangePayment";

        /// <summary>
        /// Key prefixes in the same "NAME::" form as AbonoKeyPrefix.
        /// </summary>
        const string ARCHIVE = "ARCHIVE::";

        const string PEDIDO = "PEDIDO::";

        const string SEAT = "SEAT::";

        const string FOLDER = "FOLDER::";

        const string SERVER = "SERVER::";

        const string FACT = "FACT::";

        const string CARD = "CARD::";

        const string RECARGA = "RECARGA::";

        const string PROMO = "PROMO::";

        const string COMO = "COMO::";

        internal const int MaxItemCount = 20;

        const string CURRENCY = "CURRENCY::";

        const string SELLER = "SELLER::";

        const int PrintResShow = 0;

        const int PrintResError = 1;

        const int PrintResErrorHard = 2;

        const int PrintResNoPrinter = 3;

        const int PrintResPrinted = 4;

        const int PrintResNoStock = 6;

        const int PrintResNotPermitted = 7;

        const int PrintResExistsBillCancels = 8;

        const int PrintResExistsBillFolios = 9;

        const int PrintResNotAccepted = 10;

        const int PrintResNoScales = 11;

        const string CLIENTTIPO = "ClientTipo::";

        const string MesaPrefix = "MESA::";

        const string PROD = "PROD::";

        const string PACK = "PACK::";

        const string CMODE = "CMODE::";

        const string TAXMODE = "TAXMODE::";

        const int ClientDialogTimerMillis = 5;

        /// <summary>
        /// Unit key of the last payment button pressed. It is stored before any check runs, so it
        /// still holds the key when the press is then rejected.
        /// </summary>
        private string LastPaymentKey;
        /// <summary>
        /// Unmanaged buffer that the native terminal call writes its reply into.
        /// CallPaymentTerminal points it at a new block on each call.
        /// </summary>
        private IntPtr TerminalBuffer;
        /// <summary>
        /// Button that OnTotalizeClick hides after one press, so a repeated press on the same
        /// hidden button finishes nothing.
        /// </summary>
        private Button HiddenButton;
        private IContainer Components;
        private ItemPanel SellerButton;
        private ItemPanel SerialButton;
        private ItemPanel menuGroup1;
        private ItemPanel PaymentMenu;
        private ItemPanel menuGroup2;
        private ItemPanel ChangePriceButtons;
        private ItemPanel TableButton;
        private ItemPanel ProductButton;
        private ItemPanel PreviousPanel;
        private ItemPanel InvoiceButtons;
        private ItemPanel overlayPanel;
        private ItemPanel ArchiveButtons;
        private ItemPanel accountCategory;
        protected TranslatedPanel topPanel;
        internal DataGridView ItemsGrid;
        protected TranslatedRoundedControl PaymentPanel;
        internal TextBox BaseAmountBox;
        protected TranslatedLabel label1;
        protected TranslatedLabel label2;
        internal TranslatedLabel TitleLabel;
        internal TextBox TotalBox;
        protected TranslatedLabel label3;
        internal TextBox SubtotalBox;
        internal TextBox GlobalDiscountBox;
        protected TranslatedLabel label4;
        protected TranslatedLabel label5;
        protected TranslatedLabel label6;
        internal TextBox AdjustmentBox;
        internal TextBox RoundingBox;
        internal TextBox TaxBox;
        internal TextBox SurchargeBox;
        private ItemPanel numericBaseCategory;
        protected TranslatedRoundedControl toolbarPanel;
        protected TranslatedPanel CategoryPanel;
        private DataGridView CellGrid;
        private TranslatedRoundedControl roundedPanel1;
        private TranslatedRoundedControl roundedPanel2;
        private Panel numericPadPanel;
        internal TranslatedLabel LinesTotalBox;
        private TranslatedRoundedControl roundedPanel3;
        protected TranslatedLabel label7;
        internal TextBox PendingBox;
        private TranslatedLabel label8;
        private TranslatedRoundedControl roundedPanel4;
        private TranslatedLabel label9;
        private TranslatedCheckBox multiSelectToggle;
        private TranslatedCheckBox itemModeToggle;
        private TranslatedCheckBox editPriceToggle;
        private TranslatedRoundedControl roundedPanel5;
        protected TranslatedLabel SubtitleLabel;
        internal TextBox PaidBox;
        internal TextBox InputBox;
        internal TextBox AmountDueBox;
        protected TranslatedRoundedControl roundedPanel6;
        internal TranslatedPanel FrontPanel;
        protected TranslatedRoundedControl roundedPanel7;
        protected TranslatedRoundedControl ReturnPanel;
        protected TranslatedRoundedControl roundedPanel8;
        protected TranslatedRoundedControl roundedPanel9;
        protected TranslatedLabel label10;
        private TranslatedCheckBox MultiSelectBox;
        protected TranslatedLabel FooterLabel;
        internal TextBox PayableBox;
        protected TranslatedLabel label11;
        internal TextBox GrossBox;
        protected TranslatedLabel label12;
        internal TextBox TotalExtrasBox;
        protected TranslatedLabel companyLabel;
        internal TextBox GrossTotalBox;
        protected TranslatedLabel StatusLabel;
        internal TextBox DiscountedBox;
        private System.Windows.Forms.Timer RefreshTimer;
        private Panel DiscountPanel;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private GroupBox groupBox7;
        private GroupBox groupBox8;
        private GroupBox groupBox9;
        private GroupBox groupBox10;
        private GroupBox groupBox11;
        private GroupBox groupBox12;
        internal TextBox ChangeBox;
        protected TranslatedLabel label13;
        private GroupBox groupBox13;
        private GroupBox groupBox14;
        private GroupBox groupBox15;
        protected TranslatedRoundedControl roundedPanel10;
        protected TranslatedLabel label14;
        private LabelTextControl InputBox2;
        private LabelTextControl AmountInput;
        private Label StatusLabel2;
        protected TranslatedLabel label15;
        protected TranslatedLabel label16;
        protected TranslatedLabel label17;
        protected TranslatedLabel DescriptionLabel;
        protected TranslatedLabel label18;
        private TranslatedRoundedControl roundedPanel11;
        private PictureBox logoPicture;
        private PictureBox statusPicture;
        internal TranslatedPanel OverlayPanel;
        protected TranslatedRoundedControl roundedPanel12;
        protected TranslatedRoundedControl DetailPanel;
        private TranslatedLabel label19;
        private TranslatedPanel footerPanel;
        protected TranslatedRoundedControl ActionBar;
        protected TranslatedRoundedControl EditButton;
        protected TranslatedRoundedControl roundedPanel13;
        protected TranslatedRoundedControl ConfirmButton;
        protected TranslatedRoundedControl roundedPanel14;
        protected TranslatedRoundedControl DeleteButton;
        protected TranslatedRoundedControl CancelButton;
        internal TranslatedPanel OnlineIndicator;
        internal TranslatedPanel summaryPanel;
        private TranslatedPanel totalsPanel;
        private ItemPanel ModeComboBox;
        private ItemPanel promoPanel;
        internal TextBox textBox1;
        internal TextBox textBox2;
        protected TranslatedLabel label20;
        protected TranslatedLabel SummaryBox;
        protected TranslatedRoundedControl roundedPanel15;
        protected TranslatedRoundedControl roundedPanel16;
        private ItemPanel TaxComboBox;
        protected TranslatedRoundedControl roundedPanel17;
        private ItemPanel comoPanel;
        private ItemPanel PackButtons;
        protected TranslatedRoundedControl roundedPanel18;
        private ItemPanel AbonoMenu;
        private ItemPanel AbonoCardMenu;
        private System.Windows.Forms.Timer refreshTimer;
        protected TranslatedLabel label21;
        internal TextBox textBox3;
        internal TextBox textBox4;
        protected TranslatedLabel label22;
        protected TranslatedRoundedControl ActionPanel;
        private DataGridViewTextBoxColumn column1;
        protected TranslatedRoundedControl roundedPanel19;
        private GroupBox groupBox16;
        internal TranslatedLabel AmountLabel;
        internal TextBox AmountBox;
        protected TranslatedLabel AmountValueLabel;
        internal TextBox ConvertedTotalAltBox;
        private GroupBox groupBox17;
        internal TranslatedLabel CurrencyLabel;
        protected Label label23;
        protected TranslatedRoundedControl roundedPanel20;
        private ItemPanel RechargeCodeBox;
        private ItemPanel ExtPriceButtons;
        private ItemPanel ChangePaymentMenu;
        private ItemPanel OrdersButton;
        protected TranslatedRoundedControl roundedPanel21;
        protected TranslatedRoundedControl TaxPanel;
        private DataGridViewTextBoxColumn column2;
        private DataGridViewTextBoxColumn column3;
        private DataGridViewTextBoxColumn column4;
        private DataGridViewTextBoxColumn amountColumn;
        private DataGridViewTextBoxColumn column5;
        private DataGridViewTextBoxColumn countColumn;
        private DataGridViewTextBoxColumn column6;
        private DataGridViewCell editingCell;
        private InvoiceLine PendingProduct;
        /// <summary>
        /// Code of the selected client. UpdateRechargeCardButtons does nothing while it is empty,
        /// and it is the code written on prepaid-card payment lines, which RefundMatchingPayments
        /// matches later.
        /// </summary>
        private string ClientCode;
        private string pendingCode;
        private bool QuantityPending;
        /// <summary>
        /// Set by MarkClientChanged whenever a client change moves the screen into payment.
        /// </summary>
        private bool PaymentStarted;
        private bool RemovePending;
        /// <summary>
        /// The sale being paid. Every handler here reads or changes its payments, lines, customer
        /// or CodeType, and CompleteSale ends by opening the next sale.
        /// </summary>
        private OrderDocument CurrentSale;
        private ProductTile selectedButton;
        private Color ButtonColor;
        private bool paymentStarted;
        /// <summary>
        /// Database connection passed to ClientBalance for balance loads and recharges.
        /// </summary>
        private DbConnection Connection;
        /// <summary>
        /// While this is set, several handlers return at once and ignore the click.
        /// </summary>
        private bool IsBusy;
        /// <summary>
        /// Starting value shown when the global-discount input opens.
        /// </summary>
        private int DiscountAmount;
        private PromoObject promoService;
        private DiscountObject PriceResolverInstance;
        private CatalogLoader posTerminal;
        private AdicGroupObject adicGroups;
        private PronstaObject pronstaItems;
        private ComboMembers comboMembers;
        private ComboDetails comboDetails;
        private bool stateFlag;
        internal bool IsLocked;
        /// <summary>
        /// Read by OnCancelPaymentClick to choose between removing an item and returning to the
        /// main menu.
        /// </summary>
        private bool CanCancelItems;
        private decimal ManualDiscount;
        private List<DocumentLine> LinkedItems;
        private List<DateTime> clickTimes;
        private AliasEntry defaultSource;
        private AliasEntry bigSource;
        private AliasEntry altSource;
        private bool hasCardOption;
        private CurrencyRate currency;
        private int QuantityIndex;
        private bool NumericMode;
        private bool DiscountApplied;
        internal CustomerDisplayForm2 summaryView;
        internal CustomerDisplayForm receiptView;
        private ItemPanel ActivePanel;
        private CustomerCache ClientCatalog;
        private PackMode PackModeValue;
        private InvoiceLine PendingPackProduct;
        private decimal PendingPrice;
        private bool EditingTax;
        /// <summary>
        /// Checked for the DoCortesia permission before a courtesy sale is allowed.
        /// </summary>
        private PermissionChecker PermissionChecker;
        private ItemEditor2 ItemEditor;
        private bool ConfirmClose;
        private bool MultiSelect;
        private int auxIndex1;
        private int auxIndex2;
        private string EgressReason;
        private AliasEntry PendingVoucher;

        /// <summary>
        /// Binds the native terminal entry point. The amount goes in as text, the response pointer
        /// is passed by reference so the call can write its reply there, and an int status comes
        /// back.
        /// </summary>
        [DllImport("C:\\Program Files (x86)\\SaintPago Production\\MobilBbPosWin.dll", EntryPoint = "Initialize123Pago", CharSet = CharSet.Unicode, SetLastError = false, CallingConvention = CallingConvention.StdCall)]
        public static extern int Initialize123Pago(string amount, ref IntPtr response);

        /// <summary>
        /// Tries to credit the amount to the current customer's prepaid balance. The card buttons
        /// are refreshed only when that succeeds, but the screen moves on to payment either way.
        /// </summary>
        private void ApplyPayment(decimal amount)
        {
            if (ClientBalance.TryRecharge(Connection, CurrentSale.CurrentCustomer, amount))
            {
                UpdateRechargeCardButtons();
            }
            ProceedToPayment();
        }

        /// <summary>
        /// Reloads the prepaid balance and sets the lock state and labels of the spend and recharge
        /// buttons from it.
        /// </summary>
        private void UpdateRechargeCardButtons()
        {
            // With no selected client there is no balance to load, so both buttons keep their
            // current state.
            if (ClientCode == "")
            {
                return;
            }
            ProductTile saldoButton = FindButton("PaymentSaldo");
            // If the balance cannot be loaded, the spend button is locked and the recharge button
            // is left as it was.
            if (!ClientBalance.TryLoadBalance(Connection, CurrentSale.CurrentCustomer.CustomerCode))
            {
                saldoButton.IsLocked = true;
                return;
            }
            ProductTile rechargeButton = FindButton("PaymentRechargeCard");
            // The recharge button is unlocked and relabelled only for a customer other than the
            // configured useClie one. A balance of exactly -1 gives the enrolment label; any other
            // value gives the recharge label.
            if (MainForm.ReadConfigValue("useClie") != CurrentSale.CurrentCustomer.CustomerCode)
            {
                rechargeButton.IsLocked = false;
                rechargeButton.NameText = ClientBalance.Balance == -1m ? "AFILIAR CLIENTE" : "RECARGAR PREPAGO";
            }
            // Negative balances are written back as zero. This locks the spend button below, and
            // PayWithRechargeCard later reads zero as well.
            if (ClientBalance.Balance < 0m)
            {
                ClientBalance.Balance = 0m;
            }
            saldoButton.IsLocked = ClientBalance.Balance == 0m;
            // The label puts the formatted balance on a line of its own, so a balance of 50 shows
            // the title, 50 in money format and F5 on three lines.
            saldoButton.NameText = "TARJETA RECARGABLE\n" + ReportService.FormatMoney(ClientBalance.Balance) + "\nF5";
        }

        /// <summary>
        /// Pays from the prepaid balance, capped at the amount that still has to be covered.
        /// </summary>
        private void PayWithRechargeCard()
        {
            decimal amount = ClientBalance.Balance;
            // When no prepayment is set, the whole amount to pay becomes the target. With 100 to
            // pay, a balance of 80 adds a line of 80 and a balance of 120 adds a line of 100.
            if (CurrentSale.Prepayment == 0m)
            {
                CurrentSale.Prepayment = CurrentSale.AmountToPay;
            }
            if (amount > CurrentSale.Prepayment)
            {
                amount = CurrentSale.Prepayment;
            }
            // The line uses the second style with the client code as its code, which is the pair
            // RefundMatchingPayments looks for after the invoice is committed.
            AddPaymentLine(ItemStyle.StyleTwo, ClientCode, amount);
            AppHelpers.ShowOrDeferMessage("Un monto de " + ReportService.FormatMoney(amount) + " será pagado con la tarjeta recargable", false);
        }

        /// <summary>
        /// Changes the stored balance by the amount, with the sign flipped when CodeType is "A".
        /// The same payment therefore moves the balance in opposite directions depending on the
        /// document type.
        /// </summary>
        private void AdjustSaldo(decimal amount)
        {
            ClientBalance.UpdateBalance(amount * (CurrentSale.CodeType == "A" ? -1 : 1), CurrentSale.CurrentCustomer.CustomerCode);
        }

        /// <summary>
        /// Locks both prepaid-card buttons whatever the current balance is.
        /// </summary>
        private void DisableSaldoButtons()
        {
            FindButton("PaymentSaldo").IsLocked = true;
            FindButton("PaymentRechargeCard").IsLocked = true;
        }

        /// <summary>
        /// Builds a key by appending the style's Index to "Payment", the same form used when the
        /// buttons are created and when their clicks are matched.
        /// </summary>
        private static string PaymentKeyFor(ItemStyle style)
        {
            return string.Concat(PaymentKey, style.Index);
        }

        private static string ChangePaymentKeyFor(ItemStyle style)
        {
            return string.Concat(ChangePaymentKey, style.Index);
        }

        /// <summary>
        /// Builds three button menus. Each one fills a fresh MenuItem and hands it to AddEntries
        /// under its panel's code, so entries never carry over from one panel to the next.
        /// </summary>
        private void BuildPaymentMenus()
        {
            BuildKeypad();
            MenuItem menu = new MenuItem();
            // The VOLVER entry is the only one added through the flagged variant.
            AddButtonEntryFlagged(menu, "PaymentCancel", "VOLVER", new EventHandler(OnCancelPaymentClick), ButtonKind.Cancel, true);
            // Entries are added in display order; in this method the F-key hints are only part of
            // the label text.
            AddButtonEntry(menu, PaymentKeyFor(ItemStyle.StyleOne), "EFECTIVO\n\nF1", new EventHandler(OnPaymentButtonClick), ButtonKind.Payment);
            AddButtonEntry(menu, PaymentKeyFor(ItemStyle.StyleTwo), "TARJETA\n\nF2", new EventHandler(OnPaymentButtonClick), ButtonKind.Payment);
            AddButtonEntry(menu, PaymentKeyFor(ItemStyle.StyleThree), "CHEQUE\n\nF3", new EventHandler(OnPaymentButtonClick), ButtonKind.Payment);
            AddButtonEntry(menu, PaymentKeyFor(ItemStyle.StyleFour), "CRÉDITO\n\nF4", new EventHandler(OnPaymentButtonClick), ButtonKind.Payment);
            // The fifth-style button opens the deposit submenu instead of adding a payment line.
            AddButtonEntry(menu, PaymentKeyFor(ItemStyle.StyleFive), "ABONO\n\nF5", new EventHandler(OnAbonoPaymentClick), ButtonKind.Payment);
            AddButtonEntry(menu, "PaymentPedido", "PEDIDO\n\nF6", new EventHandler(OnPedidoClick), ButtonKind.Payment);
            AddButtonEntry(menu, "PaymentPresupuesto", "PRESUPUESTO\n\nF7", new EventHandler(OnPresupuestoClick), ButtonKind.Payment);
            // BuildPaymentMenu adds its entries between PRESUPUESTO and BORRAR PAGOS.
            BuildPaymentMenu(menu);
            AddButtonEntry(menu, "PaymentReset", "BORRAR PAGOS\n\nF10", new EventHandler(OnClearPaymentsClick), ButtonKind.Cancel);
            AddButtonEntry(menu, "PaymentPrint", "TOTALIZAR", new EventHandler(OnTotalizeClick), ButtonKind.Finish);
            // Optional entries depend on settings that are read only when this method runs.
            if (MainForm.IsSettingEnabled("useNotaEntrega"))
            {
                AddButtonEntry(menu, "PaymentEntrega", "NOTA DE ENTREGA", new EventHandler(OnDeliveryNoteClick), ButtonKind.Finish);
            }
            AddButtonEntry(menu, "PaymentCortesia", "CORTESÍA", new EventHandler(OnCortesiaClick), ButtonKind.Finish);
            AddButtonEntry(menu, "PaymentDescuento", "DESCUENTO GLOBAL", new EventHandler(OnGlobalDiscountClick), ButtonKind.Adjustment);
            // The tip button exists only in table mode, and its label is the configured tip label
            // in upper case.
            if (MainForm.IsTableMode())
            {
                AddButtonEntry(menu, "PaymentPropina", MainForm.GetTipLabel().ToUpper(), new EventHandler(OnTipClick), ButtonKind.Adjustment);
            }
            AddButtonEntry(menu, "ClienteAction", "CAMBIAR CLIENTE", new EventHandler(OnChangeClientClick), ButtonKind.Client);
            if (MainForm.IsSettingEnabled("useCarnet"))
            {
                AddButtonEntry(menu, "ClienteActionCarnet", "CARNET", new EventHandler(OnCarnetClick), ButtonKind.Client);
            }
            AddEntries(PaymentMenu.Code, menu);

            // Deposit submenu. The cash and cheque options take an amount, while the card option
            // opens a submenu of its own.
            menu = new MenuItem();
            AddButtonEntry(menu, AbonoKeyPrefix + "E", "EFECTIVO", new EventHandler(OnAbonoOptionClick), ButtonKind.Payment);
            AddButtonEntry(menu, AbonoKeyPrefix + "T", "TARJETA", new EventHandler(OnAbonoCardClick), ButtonKind.Payment);
            AddButtonEntry(menu, AbonoKeyPrefix + "C", "CHEQUE", new EventHandler(OnAbonoOptionClick), ButtonKind.Payment);
            AddEntries(AbonoMenu.Code, menu);

            // Change-payment menu. Its keys match none of the special keys tested in
            // OnPaymentButtonClick, so those presses end up in HandleCategoryClick.
            menu = new MenuItem();
            AddButtonEntry(menu, ChangePaymentKeyFor(ItemStyle.StyleOne), "EFECTIVO", new EventHandler(OnPaymentButtonClick), ButtonKind.Payment);
            AddButtonEntry(menu, ChangePaymentKeyFor(ItemStyle.StyleTwo), "TARJETA", new EventHandler(OnPaymentButtonClick), ButtonKind.Payment);
            AddButtonEntry(menu, ChangePaymentKeyFor(ItemStyle.StyleThree), "CHEQUE", new EventHandler(OnPaymentButtonClick), ButtonKind.Payment);
            AddButtonEntry(menu, "ChangePaymentPrint", "TOTALIZAR", new EventHandler(OnTotalizeClick), ButtonKind.Finish);
            AddEntries(ChangePaymentMenu.Code, menu);
        }

        private void OnCarnetClick(object sender, EventArgs e)
        {
            // Returns without any change when OpenSelectedScreen reports failure.
            if (!OpenSelectedScreen(false, true))
            {
                return;
            }
            // A customer with no on-account funds is replaced by ClientSource.CurrentCustomer, and
            // a message is shown.
            if (CurrentSale.CurrentCustomer.OnAccountPayments <= 0m)
            {
                CurrentSale.AssignCustomer(ClientSource.CurrentCustomer);
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Discount-card holders get the desCarnet percentage, except when CodeType is "B". A
            // missing or non-numeric setting parses to 0, which leaves the discount as it was.
            if (CurrentSale.CodeType != "B" && CurrentSale.CurrentCustomer.HasDiscountCard)
            {
                int discount;
                int.TryParse(MainForm.ReadConfigValue("desCarnet"), out discount);
                if (discount != 0)
                {
                    CurrentSale.DiscountPercent = discount;
                    CurrentSale.UseManualTotal = false;
                    RefreshOrderTotals();
                }
            }
            MarkClientChanged();
            // If the on-account funds do not cover the full amount, the customer is replaced as
            // above. Any discount and client change already applied stay in place.
            if (CurrentSale.CurrentCustomer.OnAccountPayments < CurrentSale.AmountToPay)
            {
                CurrentSale.AssignCustomer(ClientSource.CurrentCustomer);
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Otherwise the existing payments are cleared and replaced by one fifth-style line for
            // the full amount, and the sale is marked as paid by carnet and finished at once.
            ResetPaymentState();
            AddPaymentLine(ItemStyle.StyleFive, "", CurrentSale.AmountToPay);
            CurrentSale.UsesCarnet = true;
            OnTotalizeClick(null, null);
        }

        private void OnChangeClientClick(object sender, EventArgs e)
        {
            // Only a completed screen selection counts as a client change.
            if (TryOpenScreen(false))
            {
                MarkClientChanged();
            }
        }

        /// <summary>
        /// Moves into payment and sets NeedsTipRecalc before RefreshOrderTotals runs, so that
        /// refresh sees the flag.
        /// </summary>
        private void MarkClientChanged()
        {
            PaymentStarted = true;
            ProceedToPayment();
            CurrentSale.NeedsTipRecalc = true;
            RefreshOrderTotals();
        }

        private void OnCortesiaClick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            // Without the DoCortesia permission nothing changes.
            if (!PermissionChecker.HasAccess("DoCortesia"))
            {
                return;
            }
            // Totals are refreshed first so that BalanceDue is current when it is stored as
            // PendingAmount, before any price is cleared.
            RefreshOrderTotals();
            CurrentSale.PendingAmount = CurrentSale.BalanceDue;
            // Every line's unit price and both cost fields are set to zero.
            foreach (DocumentLine line in CurrentSale.Lines)
            {
                line.UnitPrice = 0m;
                line.CostRounded = 0m;
                line.CostExact = 0m;
            }
            // The tip is zeroed. IsPrintable is then set, and it makes ValidatePayment accept the
            // sale without its other checks.
            CurrentSale.TipAmount = 0m;
            CurrentSale.AddsTip = true;
            RepeatPendingItem();
            CurrentSale.IsPrintable = true;
            RefreshOrderTotals();
            OnTotalizeClick(null, null);
        }

        /// <summary>
        /// Calls the native terminal with the money-formatted amount and wraps the reply text and
        /// status code in an ErrorInfo.
        /// </summary>
        private ErrorInfo CallPaymentTerminal(decimal amount)
        {
            TerminalBuffer = IntPtr.Zero;
            // A 32000-byte unmanaged block is allocated for each call, and its address is passed
            // by reference. The reply is read back from it as a Unicode string.
            TerminalBuffer = Marshal.AllocHGlobal(32000);
            // A null formatted amount is sent as an empty string.
            int result = Initialize123Pago(ReportService.FormatMoney(amount) ?? "", ref TerminalBuffer);
            return new ErrorInfo(Marshal.PtrToStringUni(TerminalBuffer), result);
        }

        private void OnPaymentButtonClick(object sender, EventArgs e)
        {
            ProductTile button = (ProductTile)sender;
            LastPaymentKey = button.Unit;
            // Under card-only pricing, any button other than the main card key is rejected with a
            // message and the method returns.
            if (CurrentSale.PricingMode == PriceMode.CardOnly && button.Unit != PaymentKeyFor(ItemStyle.StyleTwo))
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Cleared on every accepted press; only the credit-days and discount inputs set it
            // again.
            DiscountApplied = false;
            // PaymentComo starts that flow and PaymentSaldo pays from the prepaid balance. Both
            // then fall through to the totals refresh at the end.
            if (button.Unit == "PaymentComo")
            {
                StartComoSale();
            }
            else if (button.Unit == "PaymentSaldo")
            {
                PayWithRechargeCard();
            }
            else
            {
                // Credit sale. When useCarnetCredito is on, the customer screen must be completed
                // first and the credit-days prompt is skipped.
                if (button.Unit == PaymentKeyFor(ItemStyle.StyleFour))
                {
                    bool askDays = !MainForm.IsSettingEnabled("useCarnetCredito");
                    if (!askDays && !OpenSelectedScreen(false, true))
                    {
                        return;
                    }
                    // Refused when the customer has no credit, is the configured useClie customer,
                    // or would exceed the limit. For example, a limit of 1000 with a balance of
                    // 900 and 150 due is refused.
                    if (!CurrentSale.CurrentCustomer.HasCredit)
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        return;
                    }
                    if (CurrentSale.CurrentCustomer.CustomerCode == MainForm.ReadConfigValue("useClie"))
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        return;
                    }
                    if (CurrentSale.CurrentCustomer.CreditLimit < CurrentSale.CurrentCustomer.Balance + CurrentSale.BalanceDue)
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        return;
                    }
                    // Without that setting, the credit-days input opens, defaulting to the
                    // customer's days with a minimum of 1. The method then returns before totals
                    // are refreshed.
                    if (askDays)
                    {
                        SetInputMode(6, "Días Crédito");
                        if (CurrentSale.CurrentCustomer.CreditDays < 1)
                        {
                            CurrentSale.CurrentCustomer.CreditDays = 1;
                        }
                        AmountInput.ValueText = CurrentSale.CurrentCustomer.CreditDays.ToString();
                        DiscountApplied = true;
                        return;
                    }
                    // With that setting, the days are forced to 0 and payment finishes directly.
                    CurrentSale.CurrentCustomer.CreditDays = 0;
                    AmountInput.ValueText = CurrentSale.CurrentCustomer.CreditDays.ToString();
                    FinishPayment(0);
                    return;
                }
                // Every other key, change-payment keys included, is handled as a category click.
                HandleCategoryClick(button);
            }
            RefreshTotals2();
        }

        private void OnTotalizeClick(object sender, EventArgs e)
        {
            // When HiddenButton is already set and a sender is given, the sender is hidden on its
            // first press and a press on an already hidden one is ignored. Calls from inside this
            // file pass null and skip this check.
            if (HiddenButton != null && sender != null)
            {
                HiddenButton = (Button)sender;
                if (!HiddenButton.Visible)
                {
                    return;
                }
                HiddenButton.Visible = false;
            }
            OnFinishSale();
        }

        private void OnClearPaymentsClick(object sender, EventArgs e)
        {
            // Backs the BORRAR PAGOS button through ConfirmPayment(false), then reclassifies
            // payments and refreshes totals. ValidatePayment also calls it to discard payments it
            // refuses.
            ConfirmPayment(false);
            RefreshTotals2();
        }

        private void OnDeliveryNoteClick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            // Delivery note. CodeType becomes "C", and the payments are replaced by one
            // fourth-style line for the whole amount before the sale is finished.
            CurrentSale.PrintSuffix = "";
            CurrentSale.CodeType = "C";
            ResetPaymentState();
            AddPaymentLine(ItemStyle.StyleFour, "", CurrentSale.AmountToPay);
            OnTotalizeClick(null, null);
        }

        private void OnPedidoClick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            CurrentSale.PrintSuffix = "";
            // Order. CodeType becomes "E" and payments are cleared, then the flow continues
            // through OnPayClick instead of finishing. ValidatePayment lets "E" through even when
            // nothing is due.
            CurrentSale.CodeType = "E";
            ResetPaymentState();
            OnPayClick(null, null);
        }

        private void OnPresupuestoClick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            CurrentSale.PrintSuffix = "";
            // Quote. CodeType becomes "F" and payments are cleared before finishing.
            // ValidatePayment accepts "F" at once, and CompleteSale skips order dispatch for it.
            CurrentSale.CodeType = "F";
            ResetPaymentState();
            OnTotalizeClick(null, null);
        }

        /// <summary>
        /// Cancels any COMO card payment, resets the selected currency rate to -1 and empties the
        /// payment list. Callers run it before adding their own payment line.
        /// </summary>
        private void ResetPaymentState()
        {
            ClearCardReference();
            CurrencyRates.selectedRate = -1;
            CurrentSale.Payments.Clear();
        }

        private void OnAbonoOptionClick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            ResetPaymentState();
            // Payments are already cleared at this point. The deposit input opens only if the
            // customer already has on-account funds or the screen selection is completed.
            if (CurrentSale.CurrentCustomer.OnAccountPayments > 0m || TryOpenScreen(false))
            {
                ProductTile button = (ProductTile)sender;
                // Keys that start with AbonoPrefix set Reference to "T" and keep the rest of the
                // key as Memo. Other keys keep only the letter after AbonoKeyPrefix.
                if (button.Unit.IndexOf(AbonoPrefix) == 0)
                {
                    CurrentSale.Reference = "T";
                    CurrentSale.Memo = button.Unit.Replace(AbonoPrefix, "");
                }
                else
                {
                    CurrentSale.Reference = button.Unit.Replace(AbonoKeyPrefix, "");
                }
                // Opens the Abono input so the deposit amount can be typed.
                SetInputMode(8, "Abono");
            }
        }

        private void OnAbonoPaymentClick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            // Shows the deposit submenu built in BuildPaymentMenus, identified by its panel code.
            OpenCategoryByCode(AbonoMenu.Code);
        }

        private void OnAbonoCardClick(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            // Shows the card-deposit submenu, identified by its panel code.
            OpenCategoryByCode(AbonoCardMenu.Code);
        }

        private void ClearCardReference()
        {
            // Acts only when the customer has terms with non-empty Remarks. It removes the
            // second-style COMOTCARD payment, cancels the budget payment under those Remarks and
            // blanks them, so a second call does nothing.
            if (CurrentSale.CurrentCustomer.CustomerTerms != null && CurrentSale.CurrentCustomer.CustomerTerms.Remarks != "")
            {
                RemovePaymentEntry(ItemStyle.StyleTwo, "COMOTCARD");
                BenefitsService.CancelBudgetPayment(CurrentSale.CurrentCustomer.CustomerTerms.Remarks);
                CurrentSale.CurrentCustomer.CustomerTerms.Remarks = "";
            }
        }

        private void OnCancelPaymentClick(object sender, EventArgs e)
        {
            // The net total, the discount percent and any COMO card payment are cleared before
            // leaving payment.
            CurrentSale.NetTotal = 0m;
            CurrentSale.DiscountPercent = 0m;
            ClearCardReference();
            // Because && binds tighter than ||, an item is removed when items cannot be cancelled
            // and CodeType is not "B", or whenever Format is not Default. Every other case returns
            // to the main menu.
            if (!CanCancelItems && CurrentSale.CodeType != "B" || CurrentSale.Format != Evsalio.ZoneKind.Default)
            {
                OnRemoveItem(null, null);
            }
            else
            {
                ReturnToMainMenu();
            }
            RefreshOrderTotals();
        }

        private void OnReloadClick(object sender, EventArgs e)
        {
            // Reopens the screen and ignores whether it succeeded.
            TryOpenScreen(false);
        }

        private void OnTipClick(object sender, EventArgs e)
        {
            // Opens the tip input under the configured tip label.
            SetInputMode(7, MainForm.GetTipLabel());
        }

        private void OnGlobalDiscountClick(object sender, EventArgs e)
        {
            // SelectCustomer must pass for PermDescGl before the discount input opens with the
            // current DiscountAmount. DiscountApplied marks that this input is pending.
            if (SelectCustomer("PermDescGl"))
            {
                SetInputMode(3, "Descuento");
                AmountInput.ValueText = DiscountAmount.ToString();
                DiscountApplied = true;
            }
        }

        private void AddPaymentLine(ItemStyle style, string code, decimal amount)
        {
            // Any fourth-style payment with an empty code is removed first, so a credit or
            // delivery-note line is not kept next to the new line.
            RemovePaymentEntry(ItemStyle.StyleFour, "");
            // The selected currency rate becomes the current rate for this line; ResetPaymentState
            // sets it to -1.
            CurrencyRates.currentRateIndex = CurrencyRates.selectedRate;
            ItemTax payment = new ItemTax(style, code, amount);
            // Second-style lines go to the end of the list and all other lines to the front. After
            // a cash payment and then a card payment, the card line is last.
            if (!ReferenceEquals(style, ItemStyle.StyleTwo))
            {
                CurrentSale.Payments.Insert(0, payment);
            }
            else
            {
                CurrentSale.Payments.Add(payment);
            }
            // Payments are reclassified first, and then the order totals are refreshed.
            RefreshTotals2();
            RefreshOrderTotals();
        }

        private bool ValidatePayment()
        {
            // Checks run in order. Printable sales pass at once, then PendingAmount is zeroed and
            // quotes pass.
            if (CurrentSale.IsPrintable)
            {
                return true;
            }
            CurrentSale.PendingAmount = 0m;
            if (CurrentSale.CodeType == "F")
            {
                return true;
            }
            // If nothing is due, the customer has no credit and the sale is not an order, it is
            // refused and the order panel is hidden.
            if (CurrentSale.BalanceDue == 0m && !CurrentSale.CurrentCustomer.HasCredit && CurrentSale.CodeType != "E")
            {
                AppHelpers.ShowOrDeferMessage("", true);
                HideOrderPanel();
                return false;
            }
            // The prepayment is compared as text rounded to two decimals, so 0.004 counts as zero.
            // A non-zero prepayment blocks sales that hold no amount and are not new.
            if (CurrentSale.Prepayment.ToString("N2", CultureInfo.InvariantCulture) != "0.00" && CurrentSale.HeldAmount == 0m && !CurrentSale.IsNew)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return false;
            }
            // The employee warning is refreshed, and the sale is refused if the warning clears on
            // that refresh.
            if (CurrentSale.ShowEmployeeWarning)
            {
                CurrentSale.RefreshEmployeeWarning();
                if (!CurrentSale.ShowEmployeeWarning)
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return false;
                }
            }
            // In Venezuela with useSpecialTax, standard pricing, an enabled customer, a taxable
            // base below 200000 and CashPayments equal to PaymentsTotal, payments are cleared and
            // the sale is refused.
            if (Country.GetCurrentCountry() == Country.Venezuela && MainForm.IsSettingEnabled("useSpecialTax") && CurrentSale.PricingMode == PriceMode.Standard && CurrentSale.CurrentCustomer.IsEnabled && CurrentSale.TaxableBase < 200000m && CurrentSale.CashPayments == CurrentSale.PaymentsTotal)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                OnClearPaymentsClick(null, null);
                return false;
            }
            return true;
        }

        private void RefreshTotals2()
        {
            // Payments are classified before the totals are recomputed from them.
            CurrentSale.ClassifyPayments();
            RefreshTotals();
        }

        /// <summary>
        /// For each second-style payment whose code equals ClientCode, AdjustSaldo is applied with
        /// its amount. Prepaid-card payments from PayWithRechargeCard therefore reach the stored
        /// balance only once the invoice exists.
        /// </summary>
        private void RefundMatchingPayments()
        {
            foreach (ItemTax payment in CurrentSale.Payments)
            {
                if (ReferenceEquals(payment.Style, ItemStyle.StyleTwo) && payment.TaxCode == ClientCode)
                {
                    AdjustSaldo(payment.Amount);
                }
            }
        }

        private void OnFinishSale()
        {
            // Empty sales are ignored unless IsSalesKind is true. After validation the overlay is
            // shown and the sale is completed with a summary, no seat and no close.
            if (CurrentSale.Lines.Count == 0 && !CurrentSale.IsSalesKind())
            {
                return;
            }
            if (!ValidatePayment())
            {
                return;
            }
            ShowOverlay();
            CompleteSale(true, -1, false);
        }

        private void CompleteSale(bool showSummary, int seat, bool close)
        {
            // For CodeType "A" with customer terms, the purchase is first submitted to the
            // benefits service. An empty reply stops the method before anything is dispatched or
            // saved.
            if (CurrentSale.CodeType == "A" && CurrentSale.CurrentCustomer.CustomerTerms != null)
            {
                CurrentSale.CurrentCustomer.CustomerTerms.Notes = BenefitsService.SubmitPurchase(CurrentSale.BuildSnapshot(true));
                if (CurrentSale.CurrentCustomer.CustomerTerms.Notes == "")
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return;
                }
            }
            // For CodeType "B" with credentials and a COMO id, either a partial-cancel snapshot is
            // submitted or the whole purchase is cancelled. A failure stops the method.
            if (CurrentSale.CodeType == "B" && BenefitsService.HasCredentials() && CurrentSale.ComoId != "")
            {
                if (CurrentSale.ComoId == "COMOCANCEL_PARTIAL")
                {
                    if (BenefitsService.SubmitPurchase(CurrentSale.CreateSnapshot(true)) == "")
                    {
                        return;
                    }
                }
                else if (!BenefitsService.CancelPurchase(CurrentSale.ComoId))
                {
                    return;
                }
            }
            // Each closed line gets its comment appended to its description before the records are
            // built.
            foreach (DocumentLine line in CurrentSale.Lines)
            {
                if (line.IsClosed)
                {
                    line.Description += line.Comment;
                }
            }
            // When NetTotal is set, each line with a non-zero rounded amount gets the DISCNTSTRL
            // marker in front of its description.
            if (CurrentSale.NetTotal != 0m)
            {
                foreach (DocumentLine line in CurrentSale.Lines)
                {
                    if (line.GetRoundedAmount(false) != 0m)
                    {
                        line.Description = "DISCNTSTRL" + line.Description;
                    }
                }
            }
            // Except for quotes, a ticket printer is created, and it dispatches the current lines
            // and then the archived lines with the flag set.
            if (CurrentSale.CodeType != "F")
            {
                CurrentSale.Config = new OrderTicketPrinter(CurrentSale, posTerminal);
                CurrentSale.Config.DispatchOrder(CurrentSale.Lines, false);
                CurrentSale.Config.DispatchOrder(CurrentSale.ArchivedLines, true);
            }
            // Closing switches CodeType to "G" only after dispatch, so dispatch used the earlier
            // type.
            if (close)
            {
                CurrentSale.CodeType = "G";
            }
            // The due balance is sent to the serial device under TOTAL.
            SendToSerialPort("TOTAL", ReportService.FormatMoney(CurrentSale.BalanceDue));

            InvoiceRecorder recorder = new InvoiceRecorder(CurrentSale);
            // The zone name is added only in seated mode with zones loaded. Table ids of 10000 and
            // above use SpecialTableName instead of the number, so table 12 gives "Mesa 12".
            recorder.BuildRecord(!CanCloseTable(), CurrentSale.IsSeatedMode() && TableMapForm.TableZones.Count != 0 ? "Zona: " + TableMapForm.TableZones[CurrentSale.TableId] : "", "Mesa " + (CurrentSale.TableId >= 10000 ? CurrentSale.SpecialTableName : CurrentSale.TableId.ToString()));
            recorder.CommitInvoice();
            // Orders are saved and prepaid-card payments applied only after the invoice is
            // committed.
            CurrentSale.SaveOrders(CanCloseTable());
            RefundMatchingPayments();
            if (close)
            {
                RecordEntry(AppHelpers.ScratchText, CurrentSale.Remarks);
            }
            recorder.OpenViewer(CurrentSale.HasTable(), true);
            if (showSummary)
            {
                AppHelpers.ShowFormModal(new PaymentSummaryForm(this));
            }

            // Picks the table for the next sale. With no seat given it stays -1 unless a table
            // that is not paid as a whole has an SSO seat, in which case the same table reopens.
            // With a seat given it is always the current table.
            int nextTable = -1;
            if (seat == -1)
            {
                nextTable = -1;
                if (!CurrentSale.IsWholeTable() && CurrentSale.TableId != -1)
                {
                    foreach (string seatName in CurrentSale.SeatNames)
                    {
                        if (seatName == "SSO")
                        {
                            nextTable = CurrentSale.TableId;
                        }
                    }
                }
            }
            else
            {
                nextTable = CurrentSale.TableId;
            }

            // The series is read before ClearOrderState resets the sale, so the next sale opens in
            // the same series.
            AliasEntry series = CurrentSale.Series;
            ClearOrderState(!CurrentSale.IsActive, false);
            // Blocks the calling thread in 250 ms steps while InvoicePrinter.waitForSubmit is set,
            // so OpenSale starts only after submission has ended.
            while (InvoicePrinter.waitForSubmit)
            {
                Thread.Sleep(250);
            }
            OpenSale(series, nextTable, seat);
        }

        /// <summary>
        /// On explicit disposal, disposes the designer component container before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Components != null)
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
