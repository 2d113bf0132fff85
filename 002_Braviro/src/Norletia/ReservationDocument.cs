/*
 * Describes a table reservation stored in SARESERVADOC_BRAVIRO. Both constructors register each
 * column through EntityBase's Define methods and keep the returned holders as fields.
 * ReservationState supplies four named states for the StateDocument column.
 */
using FenviNia;
using System.ServiceProcess;
using Norletia;
using System.Data.Common;
using System.Data.SqlClient;


namespace Norletia
{
    class ReservationDocument : EntityBase<ReservationDocument>
    {
        internal IntHolder TableIndex;
        internal StringHolder CustomerCode;
        internal StringHolder SellerCode;
        internal IntHolder UniqueCode;
        internal DateTimeHolder StartDate, EndDate;
        internal IntHolder GuestCount;
        internal EntityHolder<ReservationState> State;
        internal bool IsActive = false;


        internal ReservationDocument(int tableIndex, string customerCode, string sellerCode, ReservationState state)
        {
            this.Initialize(tableIndex, customerCode, sellerCode, state);
        }

        public ReservationDocument()
        {
            // The parameterless form uses table 0, empty customer and seller codes, and a null
            // state.
            this.Initialize(0, "", "",  null);
        }

        /// <summary>
        /// Both constructors share this. UniqueCode is taken from GetUnixTimeNow on every
        /// construction, including the parameterless one.
        /// </summary>
        private void Initialize(int tableIndex, string customerCode, string sellerCode, ReservationState state)
        {
            this.SetTableName("SARESERVADOC_BRAVIRO");
            this.TableIndex = DefineInteger("MesaIndex", true, tableIndex);
            this.CustomerCode = DefineText("CodeCliente", 16, true, customerCode);
            this.SellerCode = DefineText("CodeSeller", 16, true, sellerCode);
            this.UniqueCode = DefineInteger("CodeUnique", true, AppHelpers.GetUnixTimeNow());
            this.StartDate = DefineFlag("FechaInicio");
            this.EndDate = DefineFlag("FechaFinal");
            this.GuestCount = DefineInteger("CantComensales");
            // State is registered with length 20 and false, where TableIndex, CustomerCode,
            // SellerCode and UniqueCode pass true.
            this.State = DefineReference<ReservationState>("StateDocument", 20, false, state);
        }
    }

    class ReservationState : TypedLookupItem<ReservationState>
    {
        /// <summary>
        /// The four states are created once as statics through CreateNamed, each from its own name.
        /// </summary>
        internal static ReservationState Active = CreateNamed("RESERVA_ACTIVA"), Cancelled = CreateNamed("RESERVA_CANCELADA"), InProgress = CreateNamed("RESERVA_EN_PROGRESO"), Concluded = CreateNamed("RESERVA_CONCLUSA");
    }
}
