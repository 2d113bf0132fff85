/*
 * Configuration objects that each build an ObjectProxy in their constructor, which calls back into
 * InitializeLists, and then answer questions about item codes by running RunItemRule against their
 * validItems. DishConfig gives every dish a numeric code and can export dishes and their allowed
 * products to database tables. AddonConfig matches add-on groups by side dish. DiscountConfig and
 * PromoConfig find a discount whose schedule and quantity step fit the current moment.
 */
namespace Braviro {
    
    using Norletia;
    using FenviNia;
    
    
    /// <summary>
    /// The base constructor runs first, and then the owner's lists are initialized, so the owner's
    /// fields must be set before the proxy is created.
    /// </summary>
    internal class ObjectProxy : FenviNia.DownloadInfoSync {
        
        internal ObjectProxy(ConfigObject owner, string name) : 
                base(owner, name) {
            owner.InitializeLists();
        }
    }
    
    
    internal class ConfigObject : Norletia.ItemValidatorBase {

        internal ObjectProxy Proxy;
        
        internal ConfigObject(string CLASS_STR, string name) : 
                base(CLASS_STR) {
            this.CreateProxy(name);
        }
        
        /// <summary>
        /// suffix is set before CreateProxy, so it is already in place when the proxy calls
        /// InitializeLists.
        /// </summary>
        internal ConfigObject(string CLASS_STR, string name, string altConfig) : 
                base(CLASS_STR) {
            this.suffix = altConfig;
            this.CreateProxy(name);
        }
        
        internal void CreateProxy(string name) {
            this.Proxy = new ObjectProxy(this, name);
        }
    }
    
    
    internal class CommonObject : ConfigObject {
        
        public CommonObject() : 
                base("COMANOBJ", "SharedComan") {
        }
    }
    
    
    internal class SpecialObject : ConfigObject {
        
        internal const string SpecialObjectName = "SPECIALOBJ";
        
        internal const string SpecialCodeName = "SPECIALCODE";
        
        public SpecialObject() : 
                base("SPECIALOBJ", "Special") {
        }
        
        /// <summary>
        /// True when the "Desc-Empleado" rule matches the item code.
        /// </summary>
        internal bool IsEmployee(string itemCode) {
            if (this.RunItemRule("Desc-Empleado", itemCode)) {
                return true;
            }
            return false;
        }
    }
    
    
    /// <summary>
    /// Gives each dish a numeric code stored in its PLATOCODE record.
    /// </summary>
    internal class DishConfig : ConfigObject {
        
        internal const string DishObjectName = "PLATOOBJ";
        
        internal const string DishCodeName = "PLATOCODE";
        
        internal int NextCode = 0;
        
        /// <summary>
        /// Collects existing numeric codes and the dishes without a code. NextCode becomes the
        /// highest code plus one, or stays 0 when no dish is coded. For example, codes 3 and 7 make
        /// NextCode 8, and two uncoded dishes receive "8" and "9".
        /// </summary>
        public DishConfig() : 
                base("PLATOOBJ", "Platos") {
            System.Collections.Generic.List<int> codes = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<string> uncoded = new System.Collections.Generic.List<string>();
            this.NextCode = 0;
            System.Collections.Generic.List<string> list;
            System.Collections.IEnumerator enumerator;
            for (list = this.validItems , enumerator = list.GetEnumerator(); enumerator.MoveNext(); ) {
                System.String dish = ((System.String)(enumerator.Current));
                
                string code = this.GetOrAddRecord("PLATOCODE", dish).bpo;
                if ((code == "")) {
                    uncoded.Add(dish);
                    continue;
                }
                codes.Add(this.GetOrAddRecord("PLATOCODE", dish).bpp());
            }
            if ((codes.Count >= 1)) {
                this.NextCode = (FenviNia.AppHelpers.GetMaxOrNegativeOne(codes) + 1);
            }
            // Dishes without a code take the codes after the highest one, so none repeats another's.
            foreach (string dish in uncoded) {
                this.GetOrAddRecord("PLATOCODE", dish).bpo = this.TakeNextCode();
            }
        }
        
        /// <summary>
        /// Returns the current code and then advances it, so consecutive calls give consecutive
        /// numbers.
        /// </summary>
        internal string TakeNextCode() {
            string code = this.NextCode.ToString();
            this.NextCode = (this.NextCode + 1);
            return code;
        }
        
        /// <summary>
        /// True as soon as any dish rule matches the item code.
        /// </summary>
        internal bool ContainsItem(string itemCode) {
            System.Collections.Generic.List<string> list;
            System.Collections.IEnumerator enumerator;
            for (list = this.validItems , enumerator = list.GetEnumerator(); enumerator.MoveNext(); ) {
                System.String item = ((System.String)(enumerator.Current));
                {
                    if (this.RunItemRule(item, itemCode)) {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Clears both tables, reloads validItems and inserts each dish with its code, followed by
        /// every product allowed for it with the "ITEM::" prefix removed. A product allowed for a
        /// later dish as well is inserted only for the first one, and a warning is shown instead.
        /// With no connection, nothing is cleared and a message is shown.
        /// </summary>
        internal void ExportToDatabase() {
            System.Data.Common.DbConnection connection = AppHelpers.OpenConfiguredConnection();
            if ((connection != null)) {
                DishTypeTable.ClearTable(connection);
                PlatoItemTable.ClearTable(connection);
                System.Collections.Generic.List<ItemNode> exported = new System.Collections.Generic.List<ItemNode>();
                this.validItems = this.LoadValidItems(null);
                System.Collections.Generic.List<string> list;
                System.Collections.IEnumerator enumerator;
                for (list = this.validItems , enumerator = list.GetEnumerator(); enumerator.MoveNext(); ) {
                    string dish = ((System.String)(enumerator.Current));
                    
                    int code = this.GetOrAddRecord("PLATOCODE", dish).bpp();
                    Norletia.DishTypeTable.InsertRecord(connection, code, dish);
                    System.Collections.Generic.List<Norletia.ItemNode> products;
                    System.Collections.IEnumerator productEnumerator;
                    for (products = Norletia.ItemNode.Products , productEnumerator = products.GetEnumerator(); productEnumerator.MoveNext(); ) {
                        Norletia.ItemNode item = ((Norletia.ItemNode)(productEnumerator.Current));
                        {
                            if (item.IsAllowedFor(this, dish)) {
                                if ((exported.IndexOf(item) < 0)) {
                                    Norletia.PlatoItemTable.InsertRecord(connection, item.Key.Replace("ITEM::", ""), code);
                                    exported.Add(item);
                                }
                                else {
                                    FenviNia.AppHelpers.ShowOrDeferMessage(("Advertencia: Producto " + (item.Key + " fue agregado a dos tipos de plato")), false);
                                }
                            }
                        }
                    }
                }
                connection.Close();
            }
            else {
                FenviNia.AppHelpers.ShowOrDeferMessage("No se puedo exportar Platos a la base de datos", true);
            }
        }
    }

    internal class AddonConfig : ConfigObject {
        
        internal const string AddonGroupObjectName = "ADICGROUPOBJ";
        
        internal const string AddonItemObjectName = "ADICITEMOBJ";
        
        internal const string SideDishKey = "CONTORNO";
        
        internal const string AddonLabel = "Adicional";
        
        internal const string SideDishLabel = "Contorno";
        
        internal const string CookingTimeLabel = "Término de Cocción";
        
        internal const string MaxItemsKey = "MAXITEMS";
        
        internal const string AddPrefix = "ADD::";
        
        public AddonConfig() : 
                base("ADICGROUPOBJ", "Adic") {
        }
        
        /// <summary>
        /// Returns "ADD::"-prefixed keys for groups whose rule matches the item and whose first
        /// CONTORNO record equals sideDish; the list is empty when none fit.
        /// </summary>
        internal System.Collections.Generic.List<string> GetAddonKeys(string itemCode, string sideDish) {
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> list;
            System.Collections.IEnumerator enumerator;
            for (list = this.validItems , enumerator = list.GetEnumerator(); enumerator.MoveNext(); ) {
                System.String group = ((System.String)(enumerator.Current));
                
                if ((this.RunItemRule(group, itemCode) && (this.FindRecordsByName("CONTORNO", group)[0].bpo == sideDish))) {
                    keys.Add((AddonConfig.AddPrefix + group));
                }
            }
            return keys;
        }
    }
    
    internal class DiscountConfig : ConfigObject {
        
        internal const string DiscountObjectName = "DESCOBJ";
        
        internal const string PercentKey = "PERCENT";
        
        internal const string PriceKey = "PRICE";
        
        internal const string QuantityKey = "CANTIDAD";
        
        internal const string PromotionKey = "PROMOCION";
        
        internal const string HourStartKey = "HOUR_START";
        
        internal const string HourEndKey = "HOUR_END";
        
        internal const string DaysKey = "DAYS";
        
        internal const string WeekdaysKey = "WEEKDAYS";
        
        public DiscountConfig(string CLASS_STR, string name) : 
                base(CLASS_STR, name) {
        }
        
        public DiscountConfig() : 
                base("DESCOBJ", "Desc") {
        }
        
        /// <summary>
        /// Returns the first discount whose rule matches, whose schedule is active and whose
        /// CANTIDAD step evenly divides the whole part of quantity. For example, step 3 and
        /// quantity 6.5 use 6 and match. PERCENT or PRICE text that fails to parse leaves 0. Null
        /// means no discount applies.
        /// </summary>
        internal ComboItem FindDiscount(string itemCode, decimal quantity) {
            System.Collections.Generic.List<string> list;
            System.Collections.IEnumerator enumerator;
            for (list = this.validItems , enumerator = list.GetEnumerator(); enumerator.MoveNext(); ) {
                System.String item = ((System.String)(enumerator.Current));
                {
                    if (this.RunItemRule(item, itemCode)) {
                        int step = this.FindRecordsByName("CANTIDAD", item)[0].bpp();
                        if ((this.IsActiveNow(item) && (((int)(quantity) % step) == 0))) {
                            decimal percent = new decimal(0);
                            decimal price = new decimal(0);
                            decimal.TryParse(this.FindRecordsByName("PERCENT", item)[0].bpo, out percent);
                            decimal.TryParse(this.FindRecordsByName("PRICE", item)[0].bpo, out price);
                            return new ComboItem(percent, price, step, this.FindRecordsByName("PROMOCION", item)[0].bpp());
                        }
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// DAYS is a yyyy/MM/dd end date, active through that day inclusive. WEEKDAYS must contain
        /// today's DayOfWeek number followed by ";", with Sunday as 0. Hours are HHmm integers,
        /// start inclusive and end exclusive. A start later than the end wraps past midnight, so
        /// 2200 to 0200 is active at 2330 and 0130 but not at 1200; the weekday test still uses the
        /// current day.
        /// </summary>
        internal bool IsActiveNow(string item) {
            string days = this.FindRecordsByName("DAYS", item)[0].bpo;
            System.DateTime endDate = System.DateTime.ParseExact(days, "yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
            string weekdays = this.FindRecordsByName("WEEKDAYS", item)[0].bpo;
            System.DateTime current = System.DateTime.Now;
            string todayKey = ((((int)(current.DayOfWeek)).ToString()) + ";");
            int hour_start = int.Parse(this.FindRecordsByName("HOUR_START", item)[0].bpo);
            int hour_end = int.Parse(this.FindRecordsByName("HOUR_END", item)[0].bpo);
            int now = int.Parse(System.DateTime.Now.ToString("HHmm", System.Globalization.CultureInfo.InvariantCulture));
            if ((((now >= hour_start) 
                        && (now < hour_end))
                        || ((hour_start > hour_end)
                        && ((now >= hour_start)
                        || (now < hour_end))))) {
                if ((((weekdays.IndexOf(todayKey) >= 0) 
                            && (endDate.CompareTo(System.DateTime.Today) >= 0)))) {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Reuses DiscountConfig's lookup and schedule logic under its own class and object names.
    /// </summary>
    internal class PromoConfig : DiscountConfig {
        
        internal const string PromoObjectName = "PROMOBJ";
        
        public PromoConfig() : 
                base("PROMOBJ", "Promo") {
        }
    }
}
