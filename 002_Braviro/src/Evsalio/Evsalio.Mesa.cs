/*
 * Draws a restaurant table as a draggable label on the table map and keeps it in sync with that
 * table's order. A new button takes a free table number and joins the static OpenTables list.
 * LoadOrder registers the button in TableMapForm.TableSlots, copies the latest order data from
 * Braviro.TableOrder.Orders and works out elapsed seconds and the alarm colour, which may also
 * start the alarm sound. ShowAmount sets the caption and text colour from OrderState and the
 * reservation state. A one-second timer then advances SecondsOpen and, for tables in the zone
 * being shown, rebuilds the status and reservation labels; credit customers need eden, which is
 * set by LoadOrder.
 */
using System;
using System.Windows.Forms;
using FenviNia;
using Norletia;
using Documents;
using System.Collections.Generic;
using Iris;
using System.Drawing;
using System.Data.Common;

namespace Evsalio {
	internal class TableButton : DraggableLabel {

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Enabled in InitializeComponent with a 1000 ms interval, so UpdateElapsedTime runs about
		/// once a second for the button's lifetime.
		/// </summary>
		private System.Windows.Forms.Timer t;
		internal bool IsFlagged;
		internal int TableNumber;
		internal string ServiceZone;

		internal int AlarmSeconds;
		internal decimal Amount;

		internal string Waiter;
		internal string Remarks;
		internal string Description;
		internal string CustomerId;
		internal string CustomerType;

		ReferenceData eden;
		bool isLocked;
		/// <summary>
		/// Set in LoadOrder from the order's creation time, then increased by one on every timer
		/// tick.
		/// </summary>
		internal int SecondsOpen;
		internal int SecondsSinceAlert;
		internal NoteLabel StatusLabel;
		internal NoteLabel ReservedLabel;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.t = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// t
			// 
			this.t.Enabled = true;
			this.t.Interval = 1000;
			this.t.Tick += new System.EventHandler(this.t_Tick);
			// 
			// mesa
			// 
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.TextChanged += new System.EventHandler(this.mesa_TextChanged);
			this.Click += new System.EventHandler(this.mesa_Click);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Every constructed button is added here; nothing in this class removes one.
		/// </summary>
		internal static List<TableButton> OpenTables = new List<TableButton>();

		internal int JoinedTableNumber = -1;
		internal string DisplayName = "";
		internal int PosX = -1;
		internal int GridColumn = -1;
		internal int PosY = -1;
		/// <summary>
		/// ORD_RECYCLE means the table has no active order: the alarm colour is cleared and no
		/// status label is shown for it.
		/// </summary>
		internal string OrderState = "ORD_RECYCLE";
		internal string AlarmColor = "";

		internal static ImageRef DefaultBinding = new ImageRef(0);
		internal static string DefaultRestKey = "REST_TABLE";
		internal static bool UseIndividualRest = false;

		/// <summary>
		/// Picks a number but does not write TableSlots; the slot is claimed later by LoadOrder or
		/// ChangeTableNumber.
		/// </summary>
		internal TableButton() {
			ConfigureBindings();
			InitializeVisuals();
			InitializeComponent();
			TableNumber = FindFreeTableNumber();
			Text = TableNumber.ToString();
			OpenTables.Add(this);
			IsDragEnabled = true;
			IsSelected = true;
		}

		/// <summary>
		/// Scans slots 1 to 9999 and returns the first empty slot that comes after any slot held by
		/// a table whose Caption is the current zone. If no such empty slot exists, it returns the
		/// first empty slot overall, or -1 when all are full. Example: slots 1 and 2 hold zone A, 3
		/// is empty, 4 holds zone B and 5 is empty; for zone A it returns 3, and for zone B it
		/// returns 5.
		/// </summary>
		internal static int FindFreeTableNumber() {
			int firstEmpty = -1;
			bool hasEmpty = false;
			for (int cPointer = 1; cPointer < 10000; cPointer++) {
				TableButton want = TableMapForm.TableSlots[cPointer];
				if (want == null) {
					if (firstEmpty == -1) {
						firstEmpty = cPointer;
					}
					if (hasEmpty) {
						return cPointer;
					}
				}
				else {
					if (TableMapForm.CurrentZone == want.Caption) {
						hasEmpty = true;
					}
				}
			}
			return firstEmpty;
		}

		/// <summary>
		/// Individual mode loads three frames starting at a fresh ImageRef(0); otherwise nine table
		/// frames share the static DefaultBinding.
		/// </summary>
		internal void ConfigureBindings() {
			PrimaryRef = new ImageRef(DefaultRestKey);

			if (UseIndividualRest) {
				CurrentRef = new ImageRef(0);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Indiv"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Dom"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Dom2"]);
			}
			else {
				CurrentRef = DefaultBinding;
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table2"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table3"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table4"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table5"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table6"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table7"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table8"]);
				Frames.Add(FenviNia.ImageCache.Images["UG_REST_Table9"]);
			}
		}

		/// <summary>
		/// Fails without change if the target slot is taken, which includes asking for the table's
		/// own current number. Otherwise it frees the old slot and updates both Text and
		/// ExtraField1.
		/// </summary>
		internal bool ChangeTableNumber(int _valMesa) {
			if (TableMapForm.TableSlots[_valMesa] != null) {
				return false;
			}
			TableMapForm.TableSlots[_valMesa] = this;
			TableMapForm.TableSlots[TableNumber] = null;
			TableNumber = _valMesa;
			Text = ExtraField1.Value = TableNumber.ToString();
			return true;
		}

		/// <summary>
		/// Overwrites whatever button held this slot. The order's fields are copied one by one into
		/// this button's fields, paired as written below rather than by matching names.
		/// </summary>
		internal void LoadOrder(int _valMesa, ReferenceData _eden) {

			TableNumber = _valMesa;
			this.eden = _eden;
			TableMapForm.TableSlots[TableNumber] = this;
			if (Braviro.TableOrder.Orders.ContainsKey(TableNumber)) { //Carga Ultimos Datos de Orden
				DisplayName = Braviro.TableOrder.Orders[TableNumber].Name;
				OrderState = Braviro.TableOrder.Orders[TableNumber].State;
				JoinedTableNumber = Braviro.TableOrder.Orders[TableNumber].MasterId;
				ServiceZone = Braviro.TableOrder.Orders[TableNumber].DiscountNumber;
				ShowAmount(Braviro.TableOrder.Orders[TableNumber].Total);
				Waiter = Braviro.TableOrder.Orders[TableNumber].SeatList;
				AlarmSeconds = Braviro.TableOrder.Orders[TableNumber].NumItems;
				Remarks = Braviro.TableOrder.Orders[TableNumber].WaiterCode;
				Description = Braviro.TableOrder.Orders[TableNumber].WaiterName;
				CustomerId = Braviro.TableOrder.Orders[TableNumber].ClientCode;
				CustomerType = Braviro.TableOrder.Orders[TableNumber].ClientType;
				{
					int _ftimeUsingS, timeCreated, timeLastComanda;
					System.TimeSpan secs;
					bool useAlarm;
					int _alarmaDuration;

					timeCreated = Braviro.TableOrder.Orders[TableNumber].CreationTime;
					timeLastComanda = Braviro.TableOrder.Orders[TableNumber].LastComandaTime;

					// Current time in whole seconds from a fixed reference point; the stored order
					// times are subtracted as seconds from that same point.
					secs = DateTime.Now.Subtract(new DateTime(2000, 1, 1));
					_ftimeUsingS = (int)secs.TotalSeconds;
					SecondsOpen = _ftimeUsingS - timeCreated;
					SecondsSinceAlert = _ftimeUsingS - timeLastComanda;

					// When useAlarmComanda is on, the alarm counts from the last comanda;
					// otherwise it counts from when the table opened.
					int _result = MainForm.IsSettingEnabled("useAlarmComanda") ? SecondsSinceAlert : SecondsOpen;
					useAlarm = MainForm.IsSettingEnabled("useAlarm");
					_alarmaDuration = 0;
					// Converts minutes to seconds; a missing or unparsable value leaves 0, which
					// turns the alarm off.
					int.TryParse(MainForm.ReadConfigValue("minuteAlarm"), out _alarmaDuration);
					_alarmaDuration *= 60;

					if (OrderState != "ORD_RECYCLE") {
						if (useAlarm && _alarmaDuration > 0 && _result > 0 && _result > _alarmaDuration) {
							// The colour is set only once. The sound plays only within the first
							// minute past the limit: with a 900 s limit, 930 s colours the table
							// and plays the sound, 1000 s only colours it. Any error from the
							// player is ignored.
							if (AlarmColor == "") {
								AlarmColor = MainForm.ReadConfigValue("colorAlarm");
								if (_result < _alarmaDuration + 60) {
									try {
										TableMapForm.MusicPlayer.Ctlcontrols.play();
									}
									catch (Exception) {
									}
								}
							}
						}
					}
					if (OrderState == "ORD_RECYCLE") {
						AlarmColor = "";
					}
				}
			}
			else {
				OrderState = "ORD_RECYCLE";
				AlarmColor = "";
				ShowAmount(new Decimal());
			}
			{
				int _braviroType;
				// For ids of 10000 and above, frame 1 is used for a "DLV::" caption prefix, frame
				// 2 for ORD_ROADING and frame 0 otherwise. The button is re-centred on its scaled
				// PosX/PosY only when the frame changes, since its size can change with the frame.
				if (TableNumber >= 10000) {
					_braviroType = PrefixUtil.GetPrefix(Caption) == "DLV::" ? 1 : 0;
					if (OrderState == "ORD_ROADING") {
						_braviroType = 2;
					}
					if (FrameIndex != _braviroType) {
						ShowFrame(_braviroType);
						Left = TableMapForm.ScaleToPixels(PosX, TableShape.X) - this.Width / 2;
						Top = TableMapForm.ScaleToPixels(PosY, TableShape.Y) - this.Height / 2;
					}
				}
			}
		}
		/// <summary>
		/// Text colour is grey by default, black for ORD_OPENABLE, ORD_ROADING, ORD_SLAVE and
		/// ORD_OPENED, and blue for ORD_CONFIRMABLE. Any reservation for the table locks it. The
		/// status label is shown only for the four active states and only while the button itself
		/// is visible.
		/// </summary>
		internal void ShowAmount(Decimal _mesaAmount) {
			string cNameX = DisplayName != "" ? DisplayName : TableNumber.ToString();
			Text = cNameX;
			Amount = _mesaAmount;
			System.Drawing.Color _colShades = Color.FromArgb(198, 198, 198);
			if (OrderState == "ORD_OPENABLE" || OrderState == "ORD_ROADING" || OrderState == "ORD_SLAVE") {
				_colShades = Color.Black;
			}
			if (OrderState == "ORD_CONFIRMABLE") {
				_colShades = Color.Blue;
			}
			if (OrderState == "ORD_OPENED") {
				ForeColor = Color.Black;
			}
			else {
				ForeColor = _colShades;
			}
			isLocked = false;
			ReservationDocument _ritae = Braviro.TableOrder.FindReservation(TableNumber);
			if (_ritae != null) {
				isLocked = true;
			}
			if (StatusLabel != null) {
				StatusLabel.Visible = (OrderState == "ORD_OPENABLE" || OrderState == "ORD_SLAVE" || OrderState == "ORD_ROADING" || OrderState == "ORD_CONFIRMABLE") && this.Visible;
			}
			if (ReservedLabel != null) {
				ReservedLabel.Visible = isLocked;
			}
		}

		private void mesa_TextChanged(object sender, EventArgs e) {

		}

		private void mesa_Click(object sender, EventArgs e) {
			TableMapForm.Instance.HandleTableClick(this, null);
		}

		private void t_Tick(object sender, EventArgs e) {
			UpdateElapsedTime();
		}

		/// <summary>
		/// The count keeps rising even when the table's zone is not shown; only the label update is
		/// skipped, both off-zone and while printing.
		/// </summary>
		internal void UpdateElapsedTime() {
			SecondsOpen++;
			if (TableMapForm.CurrentZone != Caption) {
				return;
			}
			if (InvoicePrinter.isPrinting) {
				return;
			}
			string symbol = MainForm.ReadConfigValue("currencyMainSymbol");
			if (symbol == "") {
				symbol = "B/.";
			}
			// Example: 93784 seconds gives days 1, hours 2, minutes 3, seconds 4, shown as "1 día
			// 02:03:04"; the plural "días" is used only above one day.
			int _sec = SecondsOpen % 60;
			int _minu = (SecondsOpen / 60) % 60;
			int _hour = (SecondsOpen / 3600) % 24;
			int _days = SecondsOpen / 86400;
			string show = ReportService.FormatNumber(_hour, 2) + ":" + ReportService.FormatNumber(_minu, 2) + ":" + ReportService.FormatNumber(_sec, 2);
			if (_days > 0) {
				show = _days + " día" + (_days > 1 ? "s" : "") + " " + show;
			}
			if (isLocked) {
				// Created on the first tick that finds the table locked, added to the parent and
				// centred 50 px above the button's middle. Its colour is read from config again on
				// every tick, and an unknown colour name keeps the current one.
				if (ReservedLabel == null) {
					ReservedLabel = new NoteLabel();
					Parent.Controls.Add(ReservedLabel);
					ReservedLabel.Visible = true;
					ReservedLabel.BringToFront();
					ReservedLabel.Text = "Reservada";
					ReservedLabel.Left = (this.Left + this.Right) / 2 - 40;
					ReservedLabel.AutoSize = false;
					ReservedLabel.Width = 80;
					ReservedLabel.Top = (this.Top + this.Bottom) / 2 - 50;
				}
				string _blockTimerDomart = MainForm.ReadConfigValue("colorAlarmReserva");
				if (_blockTimerDomart == "Rojo") {
					ReservedLabel.BackColor = Color.LightCoral;
				}
				if (_blockTimerDomart == "Aqua") {
					ReservedLabel.BackColor = Color.LightCyan;
				}
				if (_blockTimerDomart == "Azul") {
					ReservedLabel.BackColor = Color.LightBlue;
				}
				if (_blockTimerDomart == "Violeta") {
					ReservedLabel.BackColor = Color.MediumOrchid;
				}
				if (_blockTimerDomart == "Verde") {
					ReservedLabel.BackColor = Color.LightGreen;
				}

			} //Fin de Reservacion

			if (OrderState == "ORD_OPENABLE" || OrderState == "ORD_SLAVE" || OrderState == "ORD_ROADING" || OrderState == "ORD_CONFIRMABLE") {
				ShowAmount(Amount);
				// Created once, just below and to the right of the button's centre; later ticks
				// only copy the button's visibility to it.
				if (StatusLabel == null) {
					StatusLabel = new NoteLabel();
					Parent.Controls.Add(StatusLabel);
					StatusLabel.Visible = true;
					StatusLabel.BringToFront();
					StatusLabel.Left = (this.Left + this.Right) / 2 + 8;
					StatusLabel.Top = (this.Top + this.Bottom) / 2 + 16;
				}
				else {
					StatusLabel.Visible = this.Visible;
				}
				// A table joined to another shows the master table number instead of the amount,
				// waiter and time.
				if (OrderState != "ORD_SLAVE") {
					StatusLabel.Text = symbol + ReportService.FormatMoney(Amount) + "\n" + Description + "\n" + show;
				}
				else {
					StatusLabel.Text = "UNIDO A MESA " + JoinedTableNumber;
				}


				if (OrderState != "ORD_SLAVE" && CustomerId != "") {
					StatusLabel.Text += "\n" + CustomerId;
					// If the customer is not cached, the customer list is reloaded from the
					// database. The customer is then reloaded on every tick to show the credit
					// limit minus the balance, and the not-found message repeats on each tick for
					// as long as the lookup fails.
					if (CustomerType == "CredCliente") {
						StatusLabel.Text += "\nMiembro a Crédito";
						//OBTIENE EL NUEVO SALDO DISPONIBLE
						bool found = true;
						if (!eden.ActiveWorkflow.Customers.ContainsKey(CustomerId)) {
							DbConnection db = AppHelpers.GetSqlConnection();
							if (db == null) {
								AppHelpers.ShowOrDeferMessage("Error, Cliente " + CustomerId + " no encontrado!", true);
								found = false;
							}
							else {
								eden.ActiveWorkflow.LoadCustomers(db, true, MainForm.GetPriceLevel());
								db.Close();
								if (!eden.ActiveWorkflow.Customers.ContainsKey(CustomerId)) {
									AppHelpers.ShowOrDeferMessage("Error, Cliente " + CustomerId + " no encontrado!", true);
									found = false;
								}
							}
						}
						if (found) {
							Customer2 mimebm = eden.ActiveWorkflow.Customers[CustomerId];
							mimebm.LoadFromDatabase();
							StatusLabel.Text += "\nSaldo Disponible:\n" + ReportService.FormatMoney(mimebm.CreditLimit - mimebm.Balance) + "\n";
						}
					}
				}
				// Uses the same colour names as the reservation label; an unknown or empty
				// AlarmColor leaves the background unchanged.
				if (AlarmColor == "Rojo") {
					StatusLabel.BackColor = Color.LightCoral;
				}
				if (AlarmColor == "Aqua") {
					StatusLabel.BackColor = Color.LightCyan;
				}
				if (AlarmColor == "Azul") {
					StatusLabel.BackColor = Color.LightBlue;
				}
				if (AlarmColor == "Violeta") {
					StatusLabel.BackColor = Color.MediumOrchid;
				}
				if (AlarmColor == "Verde") {
					StatusLabel.BackColor = Color.LightGreen;
				}
			}

		}
	}
}
