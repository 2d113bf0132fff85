using FenviNia;
using Norletia;

namespace Documents
{
	// Registro de cuentas por cobrar (SAACXC) y de los abonos del cliente (SACLIE.PagosA)
	class ReceivableWriter
	{
		InsertStatementBuilder invoiceEntry,   // SAACXC TipoCxc '10', la factura; TaxPoster le cuelga SATAXCXC por VAR_CXC
			advanceEntry;                    // SAACXC TipoCxc '50', el abono de un pedido

		OrderDocument document;
		decimal paidChange;

		internal ReceivableWriter(OrderDocument _curDoc)
		{
			this.document = _curDoc;

			// Same condition as TaxPoster's SATAXCXC, so every VAR_CXC finds its row.
			if (document.IsStandardKind() && !(ReferenceEquals(document.CurrentCustomer, document.Context.CurrentCustomer)
				&& MainForm.IsSettingEnabled("disableCXC")))
				invoiceEntry = new InsertStatementBuilder(Result.Insert, "SAACXC", "TipoCxc='10',Document='VAR_CORREL',FechaE=GETDATE(),CodClie,CodVend,CodEsta,Monto");
		}

		// Prepara los registros antes de abrir el conjunto de consultas
		internal void Apply()
		{
			paidChange = 0;
			advanceEntry = null;

			// Abono de un pedido: Reference es la forma de pago (E, T o C) y PagosA sube
			if (document.HeldAmount > 0 && document.Reference != "")
			{
				advanceEntry = BuildAdvanceEntry(document.CurrentCustomer, document.Series, document.Reference, document.HeldAmount, true);
				paidChange = document.HeldAmount;
			}
			// Lo pagado con el abono (CancelA) sale de PagosA; una nota de crédito lo devuelve
			else if (document.CodeType == "A" || document.CodeType == "B")
				paidChange = document.CodeType == "B" ? document.OtherPayments : -document.OtherPayments;

			if (invoiceEntry == null || document.CodeType != "A")
				return;

			invoiceEntry.Unbind();
			invoiceEntry.SetValue("CodClie", document.CurrentCustomer.CustomerCode).SetValue("CodVend", document.Series.Key).SetValue("CodEsta", MainForm.ReadConfigValue("useEsta"));
			invoiceEntry.SetValue("Monto", document.BalanceDue);
			invoiceEntry.Append();
		}

		internal void Submit()
		{
			if (invoiceEntry != null && invoiceEntry.HasValues)
				PendingQueryCache.Enqueue(invoiceEntry);

			if (advanceEntry != null)
				PendingQueryCache.Enqueue(advanceEntry);

			if (paidChange != 0)
				PendingQueryCache.Enqueue(BuildPaidUpdate(document.CurrentCustomer, paidChange), true);
		}

		/// <summary>
		/// Abono (TipoCxc '50') of amount paid in form payment (E, T or C, giving CancelE, CancelT or
		/// CancelC). Queued entries take the document number of their query set as Document.
		/// </summary>
		internal static InsertStatementBuilder BuildAdvanceEntry(Customer2 customer, AliasEntry seller, string payment, decimal amount, bool queued)
		{
			InsertStatementBuilder entry = new InsertStatementBuilder(Result.Insert, "SAACXC", "TipoCxc='50',FechaE=GETDATE(),Document,CodClie,CodVend,CodEsta,Monto,Cancel" + payment);
			entry.Unbind();
			entry.SetValue("Document", queued ? "VAR_CORREL" : "**NULL**").SetValue("CodClie", customer.CustomerCode).SetValue("CodVend", seller.Key);
			entry.SetValue("CodEsta", MainForm.ReadConfigValue("useEsta")).SetValue("Monto", amount).SetValue("Cancel" + payment, amount);
			entry.Append();
			return entry;
		}

		// Suma amount (negativo para restar) a los abonos del cliente
		internal static string BuildPaidUpdate(Customer2 customer, decimal amount)
		{
			return "UPDATE SACLIE SET PagosA = PagosA + (" + amount + ") WHERE CodClie = " + AppHelpers.QuoteSql(customer.CustomerCode);
		}
	}
}
