/*
 * Lists a product's stock per location in a read-only, top-most, borderless grid. The constructor
 * queries SAEXIS for the product, fills one row per location and centres the form; OK closes it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using FenviNia;
namespace BraviroUtils
{
internal class ExistenceForm : Form
{
	private IContainer components;
	private Timer timer;
	protected Button OkButton;
	private DataGridView gridProducts;
	private DataGridViewTextBoxColumn columnCode;
	private DataGridViewTextBoxColumn columnLocation;
	private DataGridViewTextBoxColumn columnQuantity;
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		this.components = new Container();
		DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
		DataGridViewCellStyle quantityStyle = new DataGridViewCellStyle();
		this.timer = new Timer(this.components);
		this.OkButton = new Button();
		this.gridProducts = new DataGridView();
		this.columnCode = new DataGridViewTextBoxColumn();
		this.columnLocation = new DataGridViewTextBoxColumn();
		this.columnQuantity = new DataGridViewTextBoxColumn();

		((ISupportInitialize)(this.gridProducts)).BeginInit();
		SuspendLayout();
		//
		//timer
		//
		this.timer.Enabled = true;
		this.timer.Interval = 2000;
		//
		//btnOK
		//
		this.OkButton.BackColor = Color.FromArgb(79, 79, 79);
		this.OkButton.Font = new Font("Homizio", 10f, FontStyle.Bold);
		this.OkButton.ForeColor = Color.White;
		this.OkButton.Location = new Point(154, 245);
		this.OkButton.Name = "btnOK";
		this.OkButton.Size = new Size(147, 46);
		this.OkButton.TabIndex = 104;
		this.OkButton.TabStop = false;
		this.OkButton.Text = "OK";
		this.OkButton.UseVisualStyleBackColor = false;
		this.OkButton.Click += new EventHandler(OkButton_Click);
		//
		//gridProductos
		//
		this.gridProducts.AllowUserToAddRows = false;
		this.gridProducts.AllowUserToDeleteRows = false;
		this.gridProducts.AllowUserToResizeColumns = false;
		this.gridProducts.AllowUserToResizeRows = false;
		this.gridProducts.BackgroundColor = Color.White;
		headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
		headerStyle.BackColor = Color.FromArgb(79, 79, 79);
		headerStyle.Font = new Font("Homizio", 14f, FontStyle.Bold);
		headerStyle.ForeColor = Color.White;
		headerStyle.SelectionBackColor = SystemColors.Highlight;
		headerStyle.SelectionForeColor = SystemColors.HighlightText;
		headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.gridProducts.ColumnHeadersDefaultCellStyle = headerStyle;
		this.gridProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.gridProducts.Columns.AddRange(new DataGridViewColumn[] {
	this.columnCode,
	this.columnLocation,
	this.columnQuantity
	});
		this.gridProducts.Location = new Point(12, 12);
		this.gridProducts.MultiSelect = false;
		this.gridProducts.Name = "gridProductos";
		this.gridProducts.ReadOnly = true;
		this.gridProducts.RowHeadersVisible = false;
		this.gridProducts.RowTemplate.DefaultCellStyle.Font = new Font("Homizio", 9.75f, FontStyle.Bold, GraphicsUnit.Point,  (System.Byte)0);
		this.gridProducts.RowTemplate.Height = 45;
		this.gridProducts.ScrollBars = ScrollBars.None;
		this.gridProducts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		this.gridProducts.Size = new Size(411, 222);
		this.gridProducts.TabIndex = 105;
		//
		//columnCode
		//
		this.columnCode.HeaderText = "Código";
		this.columnCode.Name = "CodUbic";
		this.columnCode.ReadOnly = true;
		//
		//columnLocation
		//
		this.columnLocation.FillWeight = 200f;
		this.columnLocation.HeaderText = "Ubicación";
		this.columnLocation.Name = "Descrip";
		this.columnLocation.ReadOnly = true;
		this.columnLocation.Width = 200;
		//
		//columnQuantity
		//
		quantityStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
		quantityStyle.Format = "N1";
		quantityStyle.NullValue = null;
		this.columnQuantity.DefaultCellStyle = quantityStyle;
		this.columnQuantity.FillWeight = 110f;
		this.columnQuantity.HeaderText = "Cantidad";
		this.columnQuantity.Name = "Cantidad";
		this.columnQuantity.ReadOnly = true;
		this.columnQuantity.Width = 110;
		//
		//BraviroProductExis
		//
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		BackColor = Color.FromArgb(79, 79, 79);
		ClientSize = new Size(439, 303);
		ControlBox = false;
		Controls.Add(this.gridProducts);
		Controls.Add(this.OkButton);
		FormBorderStyle = FormBorderStyle.None;
		Icon = DorriNix.ResourcesBraviro.nmsicon;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "BraviroProductExis";
		ShowInTaskbar = false;
		Text = "Resumen de Facturación";
		TopMost = true;
		((System.ComponentModel.ISupportInitialize)(this.gridProducts)).EndInit();
		ResumeLayout(false);
	}
	internal ExistenceForm(DbConnection connection, string productCode, string productName)
	{
		InitializeComponent();
		Text = "Existencias de " + productCode + " " + productName;

		// The product code is quoted before concatenation. TOP 1 gives at most one description per
		// location, and NOLOCK reads do not wait on writers.
		var table = AppHelpers.GetDataTable(connection, "SELECT s.CodUbic, (SELECT TOP 1 x.Descrip FROM SADEPO x WITH (NOLOCK) WHERE x.CodUbic = s.CodUbic) as NameUbic, s.Existen FROM SAEXIS s WITH (NOLOCK) WHERE s.CodProd = " + AppHelpers.QuoteSql(productCode));
		foreach (DataRow row in table.Rows) {
			this.gridProducts.Rows.Add(row["CodUbic"], row["NameUbic"], row["Existen"]);
		}
		
		CenterToScreen();
	}
	
	private void OkButton_Click(object sender, EventArgs e)
	{
		Close();
	}
}
}
