using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Net.Security;
using System.Net.Sockets;
using System.Windows.Forms;

using System.Web;
using System.Web.Configuration;
using System.Web.Services.Protocols;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Globalization;

using System.Runtime.CompilerServices;
using System.Reflection;

using System.Drawing.Imaging;

using System.Drawing.Drawing2D;
using System.Drawing.Text;

using AxWMPLib;
using Evsalio;
using System.Runtime.InteropServices.ComTypes;

#if REPEAT_001
namespace DorriNix {
	[DebuggerNonUserCode()]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class ResourcesBraviro {
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;

		internal ResourcesBraviro() {
		}
			
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if ((object.ReferenceEquals(resourceMan, null))) {
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("DorriNix.ResourcesBraviro", typeof(ResourcesBraviro).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Object.
		/// </summary>
		internal static object hostVideoOcxState {
			get {
				object obj = ResourceManager.GetObject("hostVideoOcxState", resourceCulture);
				return obj;
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Icon similar a (Icono).
		/// </summary>
		internal static System.Drawing.Icon nmsicon {
			get {
				object obj = ResourceManager.GetObject("nmsicon", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonArrow {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonArrow", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonArrowDown {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonArrowDown", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonBigArrow {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonBigArrow", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonCierre {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonCierre", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonConfig {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonConfig", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonExit {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonExit", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonFact {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonFact", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonKeyBack {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonKeyBack", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonKeyCancel {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonKeyCancel", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonKeyDown {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonKeyDown", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonKeyEnter {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonKeyEnter", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonKeyOK {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonKeyOK", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonKeyUpper {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonKeyUpper", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonMin {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonMin", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonSeller {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonSeller", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_ButtonSharp {
			get {
				object obj = ResourceManager.GetObject("UI_ButtonSharp", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
			
		/// <summary>
		///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap UI_Logo {
			get {
				object obj = ResourceManager.GetObject("UI_Logo", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}namespace App.Invoicing {
	internal class SerialRecord
	{
		internal string ProductCode;
		internal string SerialNumber;
		internal string Location;

		internal SerialRecord(string k,string _serial,string _ubic)        
		{
			this.ProductCode = k;
			this.SerialNumber = _serial;
			this.Location = _ubic;
		}
	}
	internal class AssignedSerial: SerialRecord
	{
		internal DocumentLine Owner;

		internal AssignedSerial(SerialRecord original, DocumentLine _owner):base(original.ProductCode,original.SerialNumber,original.Location)
		{
			Owner = _owner;
		}

		internal AssignedSerial(string k, string _serial, string _ubic, DocumentLine _owner) :base(k,_serial,_ubic)
		{
			Owner = _owner;
		}
	}
	internal class SerialLedger
	{
		internal List<AssignedSerial> AssignedSerials = new List<AssignedSerial>();
		internal List<SerialRecord> Serials = new List<SerialRecord>();
		internal string LocationFilter = "";

		internal SerialLedger(DbConnection connection,string _ubic) {
			LocationFilter = _ubic;
			LoadFromDatabase(connection);
		}

		internal void LoadFromDatabase(DbConnection k)
		{
			AssignedSerials.Clear();
			Serials.Clear();
			DataTable dt = FenviNia.AppHelpers.GetDataTable(k, "SELECT s.CodProd, s.NroSerial, s.CodUbic FROM SASERI s WITH (NOLOCK)"+(LocationFilter==""?"":" WHERE s.CodUbic="+FenviNia.AppHelpers.QuoteSql(LocationFilter)));
			string cp, com, ubi;
			foreach (DataRow dr in dt.Rows)
			{
				cp = dr["CodProd"].ToString();
				com = dr["NroSerial"].ToString();
				ubi = dr["CodUbic"].ToString();
				AddSerial(cp, com, ubi);
			}
		}

		internal bool IsNewSerial(string n,string cod,string ubic) {
			foreach (var item in Serials)
			{
				if (item.Location == ubic)
				{
					if (item.ProductCode == n && item.SerialNumber == cod)
					{
						return false;
					}
				}
			}
			return true;
		}

		internal void AddSerial(string n, string cod, string ubic) {
			Serials.Add(new SerialRecord(n,cod,ubic));
		}

		internal void AddAssigned(DocumentLine n, string cod, string ubic)
		{
			AssignedSerials.Add(new AssignedSerial(n.bar, cod, ubic, n));
		}

		internal bool AssignBySerial(DocumentLine codpro,string cod)
		{
			SerialRecord l = null;
			foreach (var item in Serials)
			{
				if (item.ProductCode == codpro.bar && item.SerialNumber == cod)
				{
					l = item;
					break;
				}
			}
			if (l == null) {
				return false;
			}
			AssignRecord(codpro,l);
			return true;
		}

		internal void AssignRecord(DocumentLine g, SerialRecord l)
		{
			Serials.Remove(l);
			AssignedSerials.Add(new AssignedSerial(l,g));
		}

		internal void ReleaseSerial(DocumentLine codpro,string cod,bool eliminarSerial) {
			bool removed = true;
			while (removed)
			{
				removed = false;
				foreach (var item in AssignedSerials)
				{
					if (item.Owner == codpro || codpro == null)
					{
						if (item.SerialNumber == cod || cod == "")
						{
							AssignedSerials.Remove(item);
							if (eliminarSerial == false) {
								Serials.Add(item);
							}
							removed = true;
							break;
						}
					}
				}
			}
		}
	}
}
#endif
namespace Evsalio {
	internal class SelectableTile : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		internal ComandaValue Context;
		internal ComandaValue OtherContext;
		internal bool IsLocked=false;
		internal static SelectableTile LastClicked=null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		internal static bool IsMultiSelectAllowed=false;
		internal static List<SelectableTile> SelectedTiles = new List<SelectableTile>();
		internal static bool AllowMultiSelect = false;
		internal static string RequiredGroup = "";
		private bool suppressNextClick = false;
		internal int columnIndex = 0;
		internal int rowIndex = 0;

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.BackColor = System.Drawing.Color.White;
			this.Font = new System.Drawing.Font("Homizio", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.Black;
			this.Size = new System.Drawing.Size(51, 50);
			this.Click += new System.EventHandler(OnTileClick);
			this.ResumeLayout(false);
		}
		internal void Initialize() {
			InitializeComponent();
		}
		internal void OnTileClick(object n,EventArgs vf) {
			if (suppressNextClick)
			{
				suppressNextClick = false;
				return;
			}
			if (RequiredGroup != "") {
				if (Context.Text != RequiredGroup) {
					return;
				}
			}
			if (AllowMultiSelect == false) {
				SelectedTiles.Clear();
			}
			if (SelectedTiles.IndexOf(this) < 0)
			{
				SelectedTiles.Add(this);
			}
			else {
				SelectedTiles.Remove(this);
			}
			this.Parent.Refresh();
		}
	}
}
