/*
 * Turns customers into selectable grid buttons. LoadClientButtons walks the active workflow's
 * customers and builds a button for each one not yet marked IsBlocked, using a "CLIENT::"+code key
 * and a name-plus-code label. It then marks that customer so a later call skips it, and registers
 * the batch under the "***CLIENTES***" panel.
 */
using System.Windows.Forms;
using System.Threading;
using Iris;
using Eco;
using Cynero;
using Documents;

namespace Braviro {
	internal class ClientGridForm : ButtonGridBase {
		internal const string ClientKeyPrefix = "CLIENT::";
		protected ReferenceData ClientSource;

		private void AddClientButton(MenuItem parent, Customer2 customer) {
			ButtonSpec spec = ButtonSpec.Create(parent, "CLIENT::" + customer.CustomerCode, customer.Name + "\n\n" + customer.CustomerCode, SelectClientForm.ForwardToForm, customer.IsTaxExempt ? ButtonKind.DesiredWidth : ButtonKind.Default).SetValidator(customer);
			CreateFromDescriptor(spec.SetCaption(";RUC:" + customer.TaxId + ";" + ";" + customer.Email + ";" + customer.Phone));
		}

		protected bool LoadClientButtons() {
			MenuItem root = new MenuItem();
			foreach(Customer2 customer in ClientSource.ActiveWorkflow.Customers.Values) {
				if(!(customer.IsBlocked)) {
					AddClientButton(root, customer);
					customer.IsBlocked = true;
					// At most 10000 buttons are added per call; any remaining customers stay
					// unmarked for a later call.
					if(root.Children.Count >= 10000) {
						break;
					}
				}
			}
			// Returns false without adding a panel when no new customer was found.
			if(root.Children.Count == 0) {
				return false;
			}
			AddEntries("***CLIENTES***", root);
			Thread.Sleep(100);
			return true;
		}
	}
}
