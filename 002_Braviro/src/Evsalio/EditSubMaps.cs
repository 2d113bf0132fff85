/*
 * Modal dialog for managing the sub-map zones of a TableMapForm. Its list shows the form's
 * ZoneNames with the prefix stripped and in the same order, so a list index is also an index into
 * ZoneNames. Viewing, assigning, deleting and renaming only close the dialog with a SubMapResult
 * in the static result field, which ShowEditor returns for the caller to act on. Creating a
 * sub-map, marking the root and choosing a price change the map form or the configuration directly
 * while the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;

using FenviNia;

using Polimnia;
using PolimniaRounded;
using Eco;
using Norletia;


namespace Evsalio
{
    internal class SubMapEditorForm : Form
    {
        TableMapForm               mapForm           = null;
        /// <summary>
        /// Static so ShowEditor can read it after the modal form closes; it stays null when the
        /// dialog is closed without an action.
        /// </summary>
        static SubMapResult        result            = null;

        //------------------------------------------------------------------------------------------------------------

        internal static SubMapResult ShowEditor(TableMapForm form, string zone)   
        {
            // Reset so that a result from an earlier opening is never returned again.
            result = null;
            AppHelpers.ShowFormModal(new SubMapEditorForm(form, zone));
            return result;
        }
        internal SubMapEditorForm(TableMapForm form, string zone)          
        {
            InitializeComponent();

            mapForm = form;   
            foreach (string name in mapForm.ZoneNames)   listMaps.Items.Add(PrefixUtil.StripPrefix(name));
            // A zone that is not in the list gives index -1, which leaves nothing selected.
            listMaps.SelectedIndex = mapForm.ZoneNames.IndexOf(zone);

            btnNewSubMapIndividuales.Enabled = btnNewSubMapDelivery.Enabled = btnNewSubMap.Enabled = true;
            // Assigning needs a current zone, so with an empty zone the button stays disabled.
            btnAssignSubMap.Enabled = zone != "";

            this.CenterToScreen();
        }
        //------------------------------------------------------------------------------------------------------------

        private void btnShowSubMap_Click(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
                result = new SubMapResult(SubMapResult.SubMapAction.View, GetSelectedMap());
                Close();
            }
        }
        private string GetSelectedMap()
        {
            // Relies on the list and ZoneNames staying index-aligned; callers check that an item
            // is selected first.
            return mapForm.ZoneNames[listMaps.SelectedIndex];
        }
        private void btnAssignSubMap_Click(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
                result = new SubMapResult(SubMapResult.SubMapAction.Assign, GetSelectedMap());
                Close();
            }
        }
        #region changeMain
        private void btnChangeMainMap(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
                // FirstZone changes for this session and configZone keeps the choice; the
                // selection handler is rerun so the root check box reads the new value.
                TableMapForm.FirstZone = GetSelectedMap();
                MainForm.WriteConfigPair("configZone", GetSelectedMap());
                listMaps_SelectedIndexChanged(null, null);
            }
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------------------------------
        private void btnNewSubMap_Click(object sender, EventArgs e)
        {
            // The three new-sub-map buttons share this handler, which tells them apart by sender.
            string name = InputBoxForm.ShowTextInput("Entre el nombre del sub-mapa").ToUpper();
            if (name == "")   return;

            name = AppHelpers.CleanText(name);
            string displayName = name;

            if (listMaps.Items.IndexOf(displayName) >= 0)                 // Para q no admita el mismo nombre de submapa, ya q se corrompe la tabla zonas
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Prefixes are added after the duplicate check, which compares against stripped names,
            // so a delivery sub-map and a plain one cannot share a name.
            if (sender == btnNewSubMapDelivery)    name = "DLV::" + name;
            if (sender == btnNewSubMapIndividuales) name = "IND::" + name;

            // The stored name is centred in 16 characters, while the list shows the unpadded name.
            name = Iris.ReportService.CenterText(name, 16);

            mapForm.ZoneNames.Add(name);
            listMaps.Items.Add(displayName);

            // Selecting the new item runs the selection handler, which gives the new zone the
            // default price.
            listMaps.SelectedIndex = listMaps.Items.Count - 1;
        }
        //------------------------------------------------------------------------------------------------------------
        #region deleteSubmap
        private void btnDeleteSubMap_Click(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
                string name = GetSelectedMap();
                // The first zone cannot be deleted.
                if (name == TableMapForm.FirstZone)      { AppHelpers.ShowOrDeferMessage("", true); return; }

                // Select and Delete are the same enum value, so this is the delete request.
                result = new SubMapResult(SubMapResult.SubMapAction.Select, name);
                Close();
            }
            else AppHelpers.ShowOrDeferMessage("", true);
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------------------------------
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        
        //------------------------------------------------------------------------------------------------------------

        private void btnChangeSubMapName_Click(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
               string newName = InputBoxForm.ShowTextInput("Entre el nuevo nombre del sub-mapa").ToUpper();
               if (newName == "") return;

               if (listMaps.Items.IndexOf(newName) >= 0) // Para q no admita el mismo nombre de submapa, ya q se corrompe la tabla zonas
               {
                   AppHelpers.ShowOrDeferMessage("", true);
                   return;
               }

               // The new name keeps the old prefix, so renaming never moves a sub-map between the
               // plain, delivery and individual kinds.
               string oldName = GetSelectedMap();

               result = new SubMapResult(SubMapResult.SubMapAction.Rename, oldName);
               result.NewName = PrefixUtil.GetPrefix(oldName) + newName;

               Close();
            }
            else AppHelpers.ShowOrDeferMessage("", true);
        }
        #region get Flags
        private void listMaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
                string name = GetSelectedMap(); string prefix = PrefixUtil.GetPrefix(name);
                // configPrecio defaults to 3, and boxPrecio holds 1 to 3, so a stored price maps
                // to index price minus one; any value outside that range throws.
                int defaultPrice = int.Parse(MainForm.GetStringSetting("configPrecio", "3"));

                chkIsDelivery.Checked    = (prefix == "DLV::");
                chkIsIndividuals.Checked = (prefix == "IND::");
                // The root flag compares the zone with the saved configZone, not with FirstZone.
                chkIsRoot.Checked        = (MainForm.ReadConfigValue("configZone") == name);

                // A zone without a price gets the default the first time it is selected.
                if (!mapForm.ZoneIndexes.ContainsKey(name)) mapForm.ZoneIndexes.Add(name, defaultPrice);
                // Setting the index raises boxPrecio_SelectedIndexChanged, which writes the same
                // value back.
                boxPrecio.SelectedIndex = mapForm.ZoneIndexes[name] - 1;
            }
        }
        #endregion

        private void chkIsRoot_Click(object sender, EventArgs e)
        { }
        private void boxPrecio_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
                string name = GetSelectedMap();
                // Stores the 1-based price for the selected zone, so index 0 becomes 1.
                mapForm.ZoneIndexes[name] = boxPrecio.SelectedIndex + 1;
            }
        }

        //------------------------------------------------------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The three new-sub-map buttons are wired to one handler, and the flag
        /// check boxes are disabled, so they only display the selected zone's kind.
        /// </summary>
        private void InitializeComponent()
        {
            this.CloseButton = new PolimniaRounded.RoundedButton();
            this.listMaps = new System.Windows.Forms.ListBox();
            this.btnAssignSubMap = new PolimniaRounded.RoundedButton();
            this.btnNewSubMap = new PolimniaRounded.RoundedButton();
            this.btnDeleteSubMap = new PolimniaRounded.RoundedButton();
            this.btnShowSubMap = new PolimniaRounded.RoundedButton();
            this.btnChangeSubMapName = new PolimniaRounded.RoundedButton();
            this.btnAssignAsDefault = new PolimniaRounded.RoundedButton();
            this.btnNewSubMapDelivery = new PolimniaRounded.RoundedButton();
            this.chkIsDelivery = new System.Windows.Forms.CheckBox();
            this.chkIsRoot = new System.Windows.Forms.CheckBox();
            this.kBorder1 = new PolimniaRounded.ControlHalo();
            this.boxPrecio = new Polimnia.TranslatedRoundedList();
            this.label3 = new Polimnia.TranslatedLabel();
            this.chkIsIndividuals = new System.Windows.Forms.CheckBox();
            this.btnNewSubMapIndividuales = new PolimniaRounded.RoundedButton();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.CloseButton.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CloseButton.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.CloseButton.ForeColor = System.Drawing.Color.White;
            this.CloseButton.Location = new System.Drawing.Point(267, 428);
            this.CloseButton.Name = "btnClose";
            this.CloseButton.RectBottom = false;
            this.CloseButton.RectLeft = false;
            this.CloseButton.RectRight = false;
            this.CloseButton.RectTop = false;
            this.CloseButton.Size = new System.Drawing.Size(187, 46);
            this.CloseButton.TabIndex = 91;
            this.CloseButton.TabStop = false;
            this.CloseButton.Text = "CERRAR";
            this.CloseButton.UseVisualStyleBackColor = false;
            this.CloseButton.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // listMaps
            // 
            this.listMaps.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listMaps.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.listMaps.ForeColor = System.Drawing.Color.Black;
            this.listMaps.ItemHeight = 25;
            this.listMaps.Location = new System.Drawing.Point(8, 12);
            this.listMaps.Name = "listMaps";
            this.listMaps.Size = new System.Drawing.Size(242, 375);
            this.listMaps.TabIndex = 120;
            this.listMaps.SelectedIndexChanged += new System.EventHandler(this.listMaps_SelectedIndexChanged);
            // 
            // btnAssignSubMap
            // 
            this.btnAssignSubMap.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.btnAssignSubMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAssignSubMap.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnAssignSubMap.ForeColor = System.Drawing.Color.White;
            this.btnAssignSubMap.Location = new System.Drawing.Point(267, 64);
            this.btnAssignSubMap.Name = "btnAssignSubMap";
            this.btnAssignSubMap.RectBottom = false;
            this.btnAssignSubMap.RectLeft = false;
            this.btnAssignSubMap.RectRight = false;
            this.btnAssignSubMap.RectTop = false;
            this.btnAssignSubMap.Size = new System.Drawing.Size(187, 46);
            this.btnAssignSubMap.TabIndex = 121;
            this.btnAssignSubMap.Text = "ASIGNAR SUB-MAPA A ESTA FLECHA";
            this.btnAssignSubMap.UseVisualStyleBackColor = false;
            this.btnAssignSubMap.Click += new System.EventHandler(this.btnAssignSubMap_Click);
            // 
            // btnNewSubMap
            // 
            this.btnNewSubMap.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.btnNewSubMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewSubMap.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnNewSubMap.ForeColor = System.Drawing.Color.White;
            this.btnNewSubMap.Location = new System.Drawing.Point(267, 169);
            this.btnNewSubMap.Name = "btnNewSubMap";
            this.btnNewSubMap.RectBottom = false;
            this.btnNewSubMap.RectLeft = false;
            this.btnNewSubMap.RectRight = false;
            this.btnNewSubMap.RectTop = false;
            this.btnNewSubMap.Size = new System.Drawing.Size(187, 46);
            this.btnNewSubMap.TabIndex = 121;
            this.btnNewSubMap.Text = "NUEVO SUB-MAPA";
            this.btnNewSubMap.UseVisualStyleBackColor = false;
            this.btnNewSubMap.Click += new System.EventHandler(this.btnNewSubMap_Click);
            // 
            // btnDeleteSubMap
            // 
            this.btnDeleteSubMap.BackColor = System.Drawing.Color.FromArgb(241, 90, 36);
            this.btnDeleteSubMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteSubMap.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnDeleteSubMap.ForeColor = System.Drawing.Color.White;
            this.btnDeleteSubMap.Location = new System.Drawing.Point(267, 376);
            this.btnDeleteSubMap.Name = "btnDeleteSubMap";
            this.btnDeleteSubMap.RectBottom = false;
            this.btnDeleteSubMap.RectLeft = false;
            this.btnDeleteSubMap.RectRight = false;
            this.btnDeleteSubMap.RectTop = false;
            this.btnDeleteSubMap.Size = new System.Drawing.Size(187, 46);
            this.btnDeleteSubMap.TabIndex = 121;
            this.btnDeleteSubMap.Text = "ELIMINAR SUB-MAPA";
            this.btnDeleteSubMap.UseVisualStyleBackColor = false;
            this.btnDeleteSubMap.Click += new System.EventHandler(this.btnDeleteSubMap_Click);
            // 
            // btnShowSubMap
            // 
            this.btnShowSubMap.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.btnShowSubMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowSubMap.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnShowSubMap.ForeColor = System.Drawing.Color.White;
            this.btnShowSubMap.Location = new System.Drawing.Point(267, 12);
            this.btnShowSubMap.Name = "btnShowSubMap";
            this.btnShowSubMap.RectBottom = false;
            this.btnShowSubMap.RectLeft = false;
            this.btnShowSubMap.RectRight = false;
            this.btnShowSubMap.RectTop = false;
            this.btnShowSubMap.Size = new System.Drawing.Size(187, 46);
            this.btnShowSubMap.TabIndex = 121;
            this.btnShowSubMap.Text = "VER SUB-MAPA";
            this.btnShowSubMap.UseVisualStyleBackColor = false;
            this.btnShowSubMap.Click += new System.EventHandler(this.btnShowSubMap_Click);
            // 
            // btnChangeSubMapName
            // 
            this.btnChangeSubMapName.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.btnChangeSubMapName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangeSubMapName.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnChangeSubMapName.ForeColor = System.Drawing.Color.White;
            this.btnChangeSubMapName.Location = new System.Drawing.Point(267, 325);
            this.btnChangeSubMapName.Name = "btnChangeSubMapName";
            this.btnChangeSubMapName.RectBottom = false;
            this.btnChangeSubMapName.RectLeft = false;
            this.btnChangeSubMapName.RectRight = false;
            this.btnChangeSubMapName.RectTop = false;
            this.btnChangeSubMapName.Size = new System.Drawing.Size(187, 46);
            this.btnChangeSubMapName.TabIndex = 121;
            this.btnChangeSubMapName.Text = "CAMBIAR NOMBRE";
            this.btnChangeSubMapName.UseVisualStyleBackColor = false;
            this.btnChangeSubMapName.Click += new System.EventHandler(this.btnChangeSubMapName_Click);
            // 
            // btnAssignAsDefault
            // 
            this.btnAssignAsDefault.BackColor = System.Drawing.Color.FromArgb(102, 45, 145);
            this.btnAssignAsDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAssignAsDefault.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnAssignAsDefault.ForeColor = System.Drawing.Color.White;
            this.btnAssignAsDefault.Location = new System.Drawing.Point(267, 117);
            this.btnAssignAsDefault.Name = "btnAssignAsDefault";
            this.btnAssignAsDefault.RectBottom = false;
            this.btnAssignAsDefault.RectLeft = false;
            this.btnAssignAsDefault.RectRight = false;
            this.btnAssignAsDefault.RectTop = false;
            this.btnAssignAsDefault.Size = new System.Drawing.Size(187, 46);
            this.btnAssignAsDefault.TabIndex = 121;
            this.btnAssignAsDefault.Text = "MARCAR COMO SUB-MAPA RAIZ";
            this.btnAssignAsDefault.UseVisualStyleBackColor = false;
            this.btnAssignAsDefault.Click += new System.EventHandler(this.btnChangeMainMap);
            // 
            // btnNewSubMapDelivery
            // 
            this.btnNewSubMapDelivery.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.btnNewSubMapDelivery.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewSubMapDelivery.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnNewSubMapDelivery.ForeColor = System.Drawing.Color.White;
            this.btnNewSubMapDelivery.Location = new System.Drawing.Point(267, 221);
            this.btnNewSubMapDelivery.Name = "btnNewSubMapDelivery";
            this.btnNewSubMapDelivery.RectBottom = false;
            this.btnNewSubMapDelivery.RectLeft = false;
            this.btnNewSubMapDelivery.RectRight = false;
            this.btnNewSubMapDelivery.RectTop = false;
            this.btnNewSubMapDelivery.Size = new System.Drawing.Size(187, 46);
            this.btnNewSubMapDelivery.TabIndex = 121;
            this.btnNewSubMapDelivery.Text = "NUEVO SUB-MAPA A DOMICILIO";
            this.btnNewSubMapDelivery.UseVisualStyleBackColor = false;
            this.btnNewSubMapDelivery.Click += new System.EventHandler(this.btnNewSubMap_Click);
            // 
            // chkIsDelivery
            // 
            this.chkIsDelivery.AutoSize = true;
            this.chkIsDelivery.Enabled = false;
            this.chkIsDelivery.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkIsDelivery.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.chkIsDelivery.ForeColor = System.Drawing.Color.LightGray;
            this.chkIsDelivery.Location = new System.Drawing.Point(91, 451);
            this.chkIsDelivery.Name = "chkIsDelivery";
            this.chkIsDelivery.Size = new System.Drawing.Size(81, 21);
            this.chkIsDelivery.TabIndex = 122;
            this.chkIsDelivery.Text = "A Domicilio";
            this.chkIsDelivery.UseVisualStyleBackColor = true;
            // 
            // chkIsRoot
            // 
            this.chkIsRoot.AutoSize = true;
            this.chkIsRoot.Enabled = false;
            this.chkIsRoot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkIsRoot.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.chkIsRoot.ForeColor = System.Drawing.Color.LightGray;
            this.chkIsRoot.Location = new System.Drawing.Point(12, 451);
            this.chkIsRoot.Name = "chkIsRoot";
            this.chkIsRoot.Size = new System.Drawing.Size(78, 21);
            this.chkIsRoot.TabIndex = 122;
            this.chkIsRoot.Text = "Mapa Raíz";
            this.chkIsRoot.UseVisualStyleBackColor = true;
            this.chkIsRoot.Click += new System.EventHandler(this.chkIsRoot_Click);
            // 
            // kBorder1
            // 
            this.kBorder1.Location = new System.Drawing.Point(4, 8);
            this.kBorder1.Name = "kBorder1";
            this.kBorder1.Size = new System.Drawing.Size(250, 383);
            this.kBorder1.TabIndex = 123;
            this.kBorder1.ZControl = this.listMaps;
            // 
            // boxPrecio
            // 
            this.boxPrecio.BackColor = System.Drawing.Color.White;
            this.boxPrecio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.boxPrecio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.boxPrecio.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold);
            this.boxPrecio.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.boxPrecio.FormattingEnabled = true;
            this.boxPrecio.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.boxPrecio.Location = new System.Drawing.Point(105, 402);
            this.boxPrecio.Name = "boxPrecio";
            this.boxPrecio.Size = new System.Drawing.Size(145, 27);
            this.boxPrecio.TabIndex = 128;
            this.boxPrecio.SelectedIndexChanged += new System.EventHandler(this.boxPrecio_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(8, 405);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 19);
            this.label3.TabIndex = 127;
            this.label3.Text = "Precio:";
            this.label3.TextTranslated.AddRange(new string[] {
            "Price"});
            // 
            // chkIsIndividuals
            // 
            this.chkIsIndividuals.AutoSize = true;
            this.chkIsIndividuals.Enabled = false;
            this.chkIsIndividuals.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkIsIndividuals.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.chkIsIndividuals.ForeColor = System.Drawing.Color.LightGray;
            this.chkIsIndividuals.Location = new System.Drawing.Point(169, 451);
            this.chkIsIndividuals.Name = "chkIsIndividuals";
            this.chkIsIndividuals.Size = new System.Drawing.Size(82, 21);
            this.chkIsIndividuals.TabIndex = 132;
            this.chkIsIndividuals.Text = "Individuales";
            this.chkIsIndividuals.UseVisualStyleBackColor = true;
            // 
            // btnNewSubMapIndividuales
            // 
            this.btnNewSubMapIndividuales.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
            this.btnNewSubMapIndividuales.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewSubMapIndividuales.Font = new System.Drawing.Font("Homizio", 10F, System.Drawing.FontStyle.Bold);
            this.btnNewSubMapIndividuales.ForeColor = System.Drawing.Color.White;
            this.btnNewSubMapIndividuales.Location = new System.Drawing.Point(267, 273);
            this.btnNewSubMapIndividuales.Name = "btnNewSubMapIndividuales";
            this.btnNewSubMapIndividuales.RectBottom = false;
            this.btnNewSubMapIndividuales.RectLeft = false;
            this.btnNewSubMapIndividuales.RectRight = false;
            this.btnNewSubMapIndividuales.RectTop = false;
            this.btnNewSubMapIndividuales.Size = new System.Drawing.Size(187, 46);
            this.btnNewSubMapIndividuales.TabIndex = 121;
            this.btnNewSubMapIndividuales.Text = "NUEVO SUB-MAPA DE INDIVIDUALES";
            this.btnNewSubMapIndividuales.UseVisualStyleBackColor = false;
            this.btnNewSubMapIndividuales.Click += new System.EventHandler(this.btnNewSubMap_Click);
            // 
            // EditSubMaps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.ClientSize = new System.Drawing.Size(466, 483);
            this.ControlBox = false;
            this.Controls.Add(this.listMaps);
            this.Controls.Add(this.kBorder1);
            this.Controls.Add(this.boxPrecio);
            this.Controls.Add(this.chkIsIndividuals);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkIsRoot);
            this.Controls.Add(this.chkIsDelivery);
            this.Controls.Add(this.btnDeleteSubMap);
            this.Controls.Add(this.btnChangeSubMapName);
            this.Controls.Add(this.btnNewSubMap);
            this.Controls.Add(this.btnShowSubMap);
            this.Controls.Add(this.btnNewSubMapIndividuales);
            this.Controls.Add(this.btnNewSubMapDelivery);
            this.Controls.Add(this.btnAssignAsDefault);
            this.Controls.Add(this.btnAssignSubMap);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditSubMaps";
            this.ShowInTaskbar = false;
            this.Text = "Sub-Mapas";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        protected PolimniaRounded.RoundedButton CloseButton;
        private System.Windows.Forms.ListBox listMaps;
        private PolimniaRounded.RoundedButton btnAssignSubMap;
        private PolimniaRounded.RoundedButton btnNewSubMap;
        private PolimniaRounded.RoundedButton btnDeleteSubMap;
        private PolimniaRounded.RoundedButton btnShowSubMap;
        private PolimniaRounded.RoundedButton btnChangeSubMapName;
        private PolimniaRounded.RoundedButton btnAssignAsDefault;
        private PolimniaRounded.RoundedButton btnNewSubMapDelivery;
        private System.Windows.Forms.CheckBox chkIsDelivery;
        private System.Windows.Forms.CheckBox chkIsRoot;
        private PolimniaRounded.ControlHalo kBorder1;
        private Polimnia.TranslatedRoundedList boxPrecio;
        private Polimnia.TranslatedLabel label3;
        private System.Windows.Forms.CheckBox chkIsIndividuals;
        private PolimniaRounded.RoundedButton btnNewSubMapIndividuales;

    }
    //------------------------------------------------------------------------------------------------------------
    internal class SubMapResult
    {
        internal SubMapResult(SubMapAction option, string mapName)
        {
            Option = option;
            MapName = mapName;
        }

        internal string MapName;
        /// <summary>
        /// Set only for Rename, as the old prefix followed by the new name.
        /// </summary>
        internal string NewName;
        internal SubMapAction Option;

        /// <summary>
        /// Open is an alias of View and Delete an alias of Select, so each pair compares equal.
        /// </summary>
        internal enum SubMapAction
        {
            View, Assign, Rename, Select, Create,
            Open = View, Delete = Select
        }
    }
}
