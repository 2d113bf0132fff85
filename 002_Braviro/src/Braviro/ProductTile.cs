/*
 * A tile control that shows a product's name, price, stock, units, a lower-right text and an
 * optional image on top of a full-size main label. Each text setter hides its label when the text
 * is empty. Every child control routes mouse down and up to the same two handlers, which draw a
 * border while the tile is pressed. On release they re-raise MouseUp and, for the left button,
 * Click on the tile itself, so consumers only need to subscribe to the tile. The internal fields
 * carry per-tile data that callers set and read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Polimnia;
using FenviNia;
namespace Braviro
{
public class ProductTile : UserControl
{
	private IContainer components;
	private TranslatedLabel labelName;
	private TranslatedLabel labelPrice;
	private TranslatedLabel labelExis;
	private TranslatedLabel labelBack;
	private PictureBox pictCenter;
	private TranslatedLabel labelMain;
	private TranslatedLabel labelUnits;
	internal bool IsHighlighted;
	internal int PosX;
	internal int PosY;
	internal int Level;
	internal int Quantity;
	internal int Rank;
	internal string Code;
	internal string Description;
	internal string Unit;
	internal string PriceValue;
	internal string ExisValue;
	internal string ImagePath;
	internal ServiceHandle CurrentItem;
	internal bool IsLocked;
	internal int SelectedIndex = -1;
	/// <summary>
	/// Hides Control.Tag with a string that defaults to ""; code that reaches the tile through a
	/// Control reference still sees the base Tag.
	/// </summary>
	internal new string Tag = "";
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		pictCenter = new PictureBox();
		labelUnits = new TranslatedLabel();
		labelBack = new TranslatedLabel();
		labelExis = new TranslatedLabel();
		labelPrice = new TranslatedLabel();
		labelName = new TranslatedLabel();
		labelMain = new TranslatedLabel();

		((ISupportInitialize)(pictCenter)).BeginInit();
		SuspendLayout();
		//
		//pictCenter
		//
		pictCenter.Location = new System.Drawing.Point(37, 24);
		pictCenter.Name = "pictCenter";
		pictCenter.Size = new System.Drawing.Size(72, 72);
		pictCenter.TabIndex = 70;
		pictCenter.TabStop = false;
		pictCenter.Visible = false;
		pictCenter.MouseDown += new MouseEventHandler(Tile_MouseDown);
		pictCenter.MouseUp += new MouseEventHandler(Tile_MouseUp);
		//
		//labelUnits
		//
		labelUnits.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
		labelUnits.Font = new System.Drawing.Font("Homizio", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  (System.Byte)0);
		labelUnits.ForeColor = System.Drawing.Color.White;
		labelUnits.Location = new System.Drawing.Point(8, 61);
		labelUnits.Margin = new Padding(0);
		labelUnits.Name = "labelUnits";
		labelUnits.Size = new System.Drawing.Size(33, 20);
		labelUnits.TabIndex = 72;
		labelUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		labelUnits.Visible = false;
		labelUnits.MouseDown += new MouseEventHandler(Tile_MouseDown);
		labelUnits.MouseUp += new MouseEventHandler(Tile_MouseUp);
		//
		//labelBack
		//
		labelBack.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
		labelBack.Font = new System.Drawing.Font("Homizio", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  (System.Byte)0);
		labelBack.ForeColor = System.Drawing.Color.White;
		labelBack.Location = new System.Drawing.Point(73, 94);
		labelBack.Margin = new Padding(0);
		labelBack.Name = "labelBack";
		labelBack.Size = new System.Drawing.Size(68, 20);
		labelBack.TabIndex = 69;
		labelBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		labelBack.Visible = false;
		labelBack.MouseDown += new MouseEventHandler(Tile_MouseDown);
		labelBack.MouseUp += new MouseEventHandler(Tile_MouseUp);
		//
		//labelExis
		//
		labelExis.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
		labelExis.Font = new System.Drawing.Font("Homizio", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,  (System.Byte)0);
		labelExis.ForeColor = System.Drawing.Color.FromArgb(198, 198, 198);
		labelExis.Location = new System.Drawing.Point(37, 61);
		labelExis.Margin = new Padding(0);
		labelExis.Name = "labelExis";
		labelExis.Size = new System.Drawing.Size(102, 20);
		labelExis.TabIndex = 68;
		labelExis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		labelExis.MouseDown += new MouseEventHandler(Tile_MouseDown);
		labelExis.MouseUp += new MouseEventHandler(Tile_MouseUp);
		//
		//labelPrice
		//
		labelPrice.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
		labelPrice.Font = new System.Drawing.Font("Homizio", 24f, System.Drawing.FontStyle.Bold);
		labelPrice.ForeColor = System.Drawing.Color.White;
		labelPrice.Location = new System.Drawing.Point(11, 79);
		labelPrice.Margin = new Padding(0);
		labelPrice.Name = "labelPrice";
		labelPrice.Size = new System.Drawing.Size(135, 33);
		labelPrice.TabIndex = 68;
		labelPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		labelPrice.MouseDown += new MouseEventHandler(Tile_MouseDown);
		labelPrice.MouseUp += new MouseEventHandler(Tile_MouseUp);
		//
		//labelName
		//
		labelName.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
		labelName.Font = new System.Drawing.Font("Homizio", 11.25f, System.Drawing.FontStyle.Bold,  System.Drawing.GraphicsUnit.Point,  (System.Byte)0);
		labelName.ForeColor = System.Drawing.Color.White;
		labelName.Location = new System.Drawing.Point(8, 9);
		labelName.Margin = new Padding(0);
		labelName.Name = "labelName";
		labelName.Size = new System.Drawing.Size(131, 72);
		labelName.TabIndex = 68;
		labelName.MouseDown += new MouseEventHandler(Tile_MouseDown);
		labelName.MouseUp += new MouseEventHandler(Tile_MouseUp);
		//
		//labelMain
		//
		labelMain.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
		labelMain.Font = new System.Drawing.Font("Homizio", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,  (System.Byte)0);
		labelMain.ForeColor = System.Drawing.Color.White;
		labelMain.Location = new System.Drawing.Point(0, 0);
		labelMain.Margin = new Padding(0);
		labelMain.Name = "labelMain";
		labelMain.Size = new System.Drawing.Size(147, 120);
		labelMain.TabIndex = 71;
		labelMain.Click += new EventHandler(LabelMain_Click);
		labelMain.MouseDown += new MouseEventHandler(Tile_MouseDown);
		labelMain.MouseUp += new MouseEventHandler(Tile_MouseUp);
		//
		//BraviroButton
		//
		BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
		Controls.Add(pictCenter);
		Controls.Add(labelUnits);
		Controls.Add(labelBack);
		Controls.Add(labelExis);
		Controls.Add(labelPrice);
		Controls.Add(labelName);
		Controls.Add(labelMain);
		Name = "BraviroButton";
		Size = new System.Drawing.Size(147, 120);
		((ISupportInitialize)(pictCenter)).EndInit();
		ResumeLayout(false);
	}
	public void SetTileColor(Color color)
	{
		// Gives the tile and every label the same colour so that no label shows as a separate
		// patch.
		labelMain.BackColor = labelBack.BackColor = labelPrice.BackColor = labelName.BackColor = labelUnits.BackColor = labelExis.BackColor = BackColor = color;
	}
	public string PriceText {
		get {
			return labelPrice.Text;
		}
		set {
			labelPrice.Visible = (labelPrice.Text = value) != "";
		}
	}
	public string UnitsText {
		get {
			return labelUnits.Text;
		}
		set {
			// Null is turned into "", so a null unit text hides the label.
			if (value == null) {
				value = "";
			}
			labelUnits.Visible = (labelUnits.Text = value) != "";
		}
	}
	public string ExisText {
		get {
			return labelExis.Text;
		}
		set {
			labelExis.Visible = (labelExis.Text = value) != "";
		}
	}
	/// <summary>
	/// Moves the name into the lower-right label and clears the name label, which hides it, so no
	/// text is drawn over the image.
	/// </summary>
	public void ShowCenterImage(Image image)
	{
		pictCenter.Image = image;
		pictCenter.Visible = true;
		BackText = NameText;
		NameText = "";
	}
	public string BackText {
		get {
			return labelBack.Text;
		}
		set {
			labelBack.Visible = (labelBack.Text = value) != "";
		}
	}
	public string NameText {
		get {
			return labelName.Text;
		}
		set {
			labelName.Visible = (labelName.Text = value) != "";
		}
	}
	public ProductTile()
	{
		InitializeComponent();
	}
	public void RaiseClick()
	{
		// Click subscribers receive null EventArgs from this path.
		this.OnClick(null);
	}
	public void RaiseMouseUp(MouseEventArgs e)
	{
		this.OnMouseUp(e);
	}
	private void Tile_MouseDown(object sender, MouseEventArgs e)
	{
		BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	}
	private void Tile_MouseUp(object sender, MouseEventArgs e)
	{
		BorderStyle = System.Windows.Forms.BorderStyle.None;
		// Re-raises a child's release as the tile's own MouseUp.
		if (sender != this) {
			RaiseMouseUp(e);
		}
		if (e.Button == MouseButtons.Left) {
			RaiseClick();
		}
	}
	private void LabelMain_Click(object sender, EventArgs e)
	{
	}
}
}
