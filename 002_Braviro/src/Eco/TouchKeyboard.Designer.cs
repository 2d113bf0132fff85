#pragma warning disable 1591

namespace Eco
{
	partial class TouchKeyboard
	{
		/// <summary> 
		/// Variable del diseñador necesaria.
		/// </summary>
		protected System.ComponentModel.IContainer components;

		#region Código generado por el Diseñador de componentes

		/// <summary> 
		/// Limpiar los recursos que se estén utilizando.
		/// </summary>
		/// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Método necesario para admitir el Diseñador. No se puede modificar
		/// el contenido de este método con el editor de código.
		/// </summary>
		protected void InitializeComponent()
		{
			OkKey = new ShiftKeyButton();
			DeleteKey = new ShiftKeyButton();
			SpaceKey = new ShiftKeyButton();
			CapsLockKey = new ShiftKeyButton();
			BackKey = new ShiftKeyButton();
			EnterKey = new ShiftKeyButton();
			Key0 = new ShiftKeyButton();
			PlusKey = new ShiftKeyButton();
			CompareKey = new ShiftKeyButton();
			MinusKey = new ShiftKeyButton();
			CommaKey = new ShiftKeyButton();
			DotKey = new ShiftKeyButton();
			TildeKey = new ShiftKeyButton();
			KeyP = new ShiftKeyButton();
			Key9 = new ShiftKeyButton();
			GradeKey = new ShiftKeyButton();
			KeyL = new ShiftKeyButton();
			KeyO = new ShiftKeyButton();
			Key8 = new ShiftKeyButton();
			AtKey = new ShiftKeyButton();
			KeyK = new ShiftKeyButton();
			KeyI = new ShiftKeyButton();
			Key7 = new ShiftKeyButton();
			touchÑ = new ShiftKeyButton();
			KeyM = new ShiftKeyButton();
			KeyJ = new ShiftKeyButton();
			KeyU = new ShiftKeyButton();
			Key6 = new ShiftKeyButton();
			KeyN = new ShiftKeyButton();
			KeyH = new ShiftKeyButton();
			KeyY = new ShiftKeyButton();
			Key5 = new ShiftKeyButton();
			KeyB = new ShiftKeyButton();
			KeyG = new ShiftKeyButton();
			KeyT = new ShiftKeyButton();
			Key4 = new ShiftKeyButton();
			KeyV = new ShiftKeyButton();
			KeyF = new ShiftKeyButton();
			KeyR = new ShiftKeyButton();
			Key3 = new ShiftKeyButton();
			KeyC = new ShiftKeyButton();
			KeyD = new ShiftKeyButton();
			KeyE = new ShiftKeyButton();
			Key2 = new ShiftKeyButton();
			KeyX = new ShiftKeyButton();
			KeyS = new ShiftKeyButton();
			KeyW = new ShiftKeyButton();
			Key1 = new ShiftKeyButton();
			KeyZ = new ShiftKeyButton();
			KeyA = new ShiftKeyButton();
			KeyQ = new ShiftKeyButton();
			SuspendLayout();
			OkKey.AccessibleDescription = "ellipse";
			
			OkKey.BackColor = System.Drawing.Color.FromArgb( 103,  103,  103 );
			
			OkKey.BackgroundImage = (System.Drawing.Image)DorriNix.ResourcesEco.UI_ButtonKeyOK;
			OkKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			OkKey.CanShift = false;
			
			OkKey.ChangesOnShift = false;
			
			OkKey.FlatAppearance.BorderSize = 0;
			
			OkKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			OkKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			OkKey.ForeColor = System.Drawing.Color.White;
			OkKey.KeyBase = null;
			OkKey.KeyShift = null;
			OkKey.Location = new System.Drawing.Point(765, 293);
			OkKey.Name = "touchOK";
			OkKey.RectBottom = false;
			OkKey.RectLeft = false;
			OkKey.RectRight = false;
			OkKey.RectTop = false;
			OkKey.Size = new System.Drawing.Size(92, 60);
			OkKey.TabIndex = 1;
			OkKey.TabStop = false;
			OkKey.UseMnemonic = false;
			OkKey.UseVisualStyleBackColor = false;
			DeleteKey.AccessibleDescription = "ellipse";
			
			DeleteKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			DeleteKey.BackgroundImage = (System.Drawing.Image)DorriNix.ResourcesEco.UI_ButtonKeyBack;
			DeleteKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			DeleteKey.CanShift = false;
			
			DeleteKey.ChangesOnShift = false;
			
			DeleteKey.FlatAppearance.BorderSize = 0;
			
			DeleteKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			DeleteKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			DeleteKey.ForeColor = System.Drawing.Color.White;
			DeleteKey.KeyBase = null;
			DeleteKey.KeyShift = null;
			DeleteKey.Location = new System.Drawing.Point(733, 13);
			DeleteKey.Name = "touchDelete";
			DeleteKey.RectBottom = false;
			DeleteKey.RectLeft = false;
			DeleteKey.RectRight = false;
			DeleteKey.RectTop = false;
			DeleteKey.Size = new System.Drawing.Size(129, 60);
			DeleteKey.TabIndex = 2;
			DeleteKey.TabStop = false;
			DeleteKey.UseMnemonic = false;
			DeleteKey.UseVisualStyleBackColor = false;
			SpaceKey.AccessibleDescription = "ellipse";
			
			SpaceKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			SpaceKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			SpaceKey.CanShift = false;
			
			SpaceKey.ChangesOnShift = true;
			
			SpaceKey.FlatAppearance.BorderSize = 0;
			
			SpaceKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			SpaceKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			SpaceKey.ForeColor = System.Drawing.Color.White;
			SpaceKey.KeyBase = null;
			SpaceKey.KeyShift = " ";
			SpaceKey.Location = new System.Drawing.Point(229, 293);
			SpaceKey.Name = "touchSpace";
			SpaceKey.RectBottom = false;
			SpaceKey.RectLeft = false;
			SpaceKey.RectRight = false;
			SpaceKey.RectTop = false;
			SpaceKey.Size = new System.Drawing.Size(348, 60);
			SpaceKey.TabIndex = 36;
			SpaceKey.TabStop = false;
			SpaceKey.Text = " ";
			SpaceKey.UseMnemonic = false;
			SpaceKey.UseVisualStyleBackColor = false;
			CapsLockKey.AccessibleDescription = "ellipse";
			
			CapsLockKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			CapsLockKey.BackgroundImage = (System.Drawing.Image)DorriNix.ResourcesEco.UI_ButtonKeyUpper;
			CapsLockKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			CapsLockKey.CanShift = false;
			
			CapsLockKey.ChangesOnShift = true;
			
			CapsLockKey.FlatAppearance.BorderSize = 0;
			
			CapsLockKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			CapsLockKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			CapsLockKey.ForeColor = System.Drawing.Color.White;
			CapsLockKey.KeyBase = null;
			CapsLockKey.KeyShift = null;
			CapsLockKey.Location = new System.Drawing.Point(13, 223);
			CapsLockKey.Name = "touchCapsLock";
			CapsLockKey.RectBottom = false;
			CapsLockKey.RectLeft = false;
			CapsLockKey.RectRight = false;
			CapsLockKey.RectTop = false;
			CapsLockKey.Size = new System.Drawing.Size(92, 60);
			CapsLockKey.TabIndex = 48;
			CapsLockKey.TabStop = false;
			CapsLockKey.UseMnemonic = false;
			CapsLockKey.UseVisualStyleBackColor = false;
			CapsLockKey.Click += new System.EventHandler(touchCapsLock_Click);
			BackKey.AccessibleDescription = "ellipse";
			
			BackKey.BackColor = System.Drawing.Color.FromArgb( 103,  103,  103 );
			
			BackKey.BackgroundImage = (System.Drawing.Image)DorriNix.ResourcesEco.UI_ButtonKeyCancel;
			BackKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			BackKey.CanShift = false;
			
			BackKey.ChangesOnShift = false;
			
			BackKey.FlatAppearance.BorderSize = 0;
			
			BackKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			BackKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			BackKey.ForeColor = System.Drawing.Color.White;
			BackKey.KeyBase = null;
			BackKey.KeyShift = null;
			BackKey.Location = new System.Drawing.Point(661, 293);
			BackKey.Name = "touchBack";
			BackKey.RectBottom = false;
			BackKey.RectLeft = false;
			BackKey.RectRight = false;
			BackKey.RectTop = false;
			BackKey.Size = new System.Drawing.Size(92, 60);
			BackKey.TabIndex = 49;
			BackKey.TabStop = false;
			BackKey.UseMnemonic = false;
			BackKey.UseVisualStyleBackColor = false;
			EnterKey.AccessibleDescription = "ellipse";
			
			EnterKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			EnterKey.BackgroundImage = (System.Drawing.Image)DorriNix.ResourcesEco.UI_ButtonKeyEnter;
			EnterKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			EnterKey.CanShift = false;
			
			EnterKey.ChangesOnShift = true;
			
			EnterKey.FlatAppearance.BorderSize = 0;
			
			EnterKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			EnterKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			EnterKey.ForeColor = System.Drawing.Color.White;
			EnterKey.KeyBase = null;
			EnterKey.KeyShift = "\n\r";
			EnterKey.Location = new System.Drawing.Point(765, 83);
			EnterKey.Name = "touchKeyEnter";
			EnterKey.RectBottom = false;
			EnterKey.RectLeft = false;
			EnterKey.RectRight = false;
			EnterKey.RectTop = false;
			EnterKey.Size = new System.Drawing.Size(100, 60);
			EnterKey.TabIndex = 2;
			EnterKey.TabStop = false;
			EnterKey.Text = "\n\r";
			EnterKey.UseMnemonic = false;
			EnterKey.UseVisualStyleBackColor = false;
			EnterKey.Visible = false;
			Key0.AccessibleDescription = "ellipse";
			
			Key0.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key0.CanShift = false;
			
			Key0.ChangesOnShift = true;
			
			Key0.FlatAppearance.BorderSize = 0;
			
			Key0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key0.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key0.ForeColor = System.Drawing.Color.White;
			Key0.KeyBase = null;
			Key0.KeyShift = "=";
			Key0.Location = new System.Drawing.Point(661, 13);
			Key0.Name = "touch0";
			Key0.RectBottom = false;
			Key0.RectLeft = false;
			Key0.RectRight = false;
			Key0.RectTop = false;
			Key0.Size = new System.Drawing.Size(60, 60);
			Key0.TabIndex = 0;
			Key0.TabStop = false;
			Key0.Text = "0";
			Key0.UseMnemonic = false;
			Key0.UseVisualStyleBackColor = false;
			PlusKey.AccessibleDescription = "ellipse";
			
			PlusKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			PlusKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			PlusKey.CanShift = false;
			
			PlusKey.ChangesOnShift = true;
			
			PlusKey.FlatAppearance.BorderSize = 0;
			
			PlusKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			PlusKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			PlusKey.ForeColor = System.Drawing.Color.White;
			PlusKey.KeyBase = null;
			PlusKey.KeyShift = "*";
			PlusKey.Location = new System.Drawing.Point(589, 293);
			PlusKey.Name = "touchPlus";
			PlusKey.RectBottom = false;
			PlusKey.RectLeft = false;
			PlusKey.RectRight = false;
			PlusKey.RectTop = false;
			PlusKey.Size = new System.Drawing.Size(60, 60);
			PlusKey.TabIndex = 3;
			PlusKey.TabStop = false;
			PlusKey.Text = "+";
			PlusKey.UseMnemonic = false;
			PlusKey.UseVisualStyleBackColor = false;
			CompareKey.AccessibleDescription = "ellipse";
			
			CompareKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			CompareKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			CompareKey.CanShift = false;
			
			CompareKey.ChangesOnShift = true;
			
			CompareKey.FlatAppearance.BorderSize = 0;
			
			CompareKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			CompareKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			CompareKey.ForeColor = System.Drawing.Color.White;
			CompareKey.KeyBase = null;
			CompareKey.KeyShift = ">";
			CompareKey.Location = new System.Drawing.Point(85, 293);
			CompareKey.Name = "touchCompare";
			CompareKey.RectBottom = false;
			CompareKey.RectLeft = false;
			CompareKey.RectRight = false;
			CompareKey.RectTop = false;
			CompareKey.Size = new System.Drawing.Size(60, 60);
			CompareKey.TabIndex = 4;
			CompareKey.TabStop = false;
			CompareKey.Text = "<";
			CompareKey.UseMnemonic = false;
			CompareKey.UseVisualStyleBackColor = false;
			MinusKey.AccessibleDescription = "ellipse";
			
			MinusKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			MinusKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			MinusKey.CanShift = false;
			
			MinusKey.ChangesOnShift = true;
			
			MinusKey.FlatAppearance.BorderSize = 0;
			
			MinusKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			MinusKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			MinusKey.ForeColor = System.Drawing.Color.White;
			MinusKey.KeyBase = null;
			MinusKey.KeyShift = "_";
			MinusKey.Location = new System.Drawing.Point(765, 223);
			MinusKey.Name = "touchMinus";
			MinusKey.RectBottom = false;
			MinusKey.RectLeft = false;
			MinusKey.RectRight = false;
			MinusKey.RectTop = false;
			MinusKey.Size = new System.Drawing.Size(60, 60);
			MinusKey.TabIndex = 5;
			MinusKey.TabStop = false;
			MinusKey.Text = "-";
			MinusKey.UseMnemonic = false;
			MinusKey.UseVisualStyleBackColor = false;
			CommaKey.AccessibleDescription = "ellipse";
			
			CommaKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			CommaKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			CommaKey.CanShift = false;
			
			CommaKey.ChangesOnShift = true;
			
			CommaKey.FlatAppearance.BorderSize = 0;
			
			CommaKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			CommaKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			CommaKey.ForeColor = System.Drawing.Color.White;
			CommaKey.KeyBase = null;
			CommaKey.KeyShift = ";";
			CommaKey.Location = new System.Drawing.Point(693, 223);
			CommaKey.Name = "touchComma";
			CommaKey.RectBottom = false;
			CommaKey.RectLeft = false;
			CommaKey.RectRight = false;
			CommaKey.RectTop = false;
			CommaKey.Size = new System.Drawing.Size(60, 60);
			CommaKey.TabIndex = 6;
			CommaKey.TabStop = false;
			CommaKey.Text = ",";
			CommaKey.UseMnemonic = false;
			CommaKey.UseVisualStyleBackColor = false;
			DotKey.AccessibleDescription = "ellipse";
			
			DotKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			DotKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			DotKey.CanShift = false;
			
			DotKey.ChangesOnShift = true;
			
			DotKey.FlatAppearance.BorderSize = 0;
			
			DotKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			DotKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			DotKey.ForeColor = System.Drawing.Color.White;
			DotKey.KeyBase = null;
			DotKey.KeyShift = ":";
			DotKey.Location = new System.Drawing.Point(621, 223);
			DotKey.Name = "touchDot";
			DotKey.RectBottom = false;
			DotKey.RectLeft = false;
			DotKey.RectRight = false;
			DotKey.RectTop = false;
			DotKey.Size = new System.Drawing.Size(60, 60);
			DotKey.TabIndex = 7;
			DotKey.TabStop = false;
			DotKey.Text = ".";
			DotKey.UseMnemonic = false;
			DotKey.UseVisualStyleBackColor = false;
			TildeKey.AccessibleDescription = "ellipse";
			
			TildeKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			TildeKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			TildeKey.CanShift = false;
			
			TildeKey.ChangesOnShift = true;
			
			TildeKey.FlatAppearance.BorderSize = 0;
			
			TildeKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			TildeKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			TildeKey.ForeColor = System.Drawing.Color.White;
			TildeKey.KeyBase = null;
			TildeKey.KeyShift = "¨";
			TildeKey.Location = new System.Drawing.Point(157, 293);
			TildeKey.Name = "touchTilde";
			TildeKey.RectBottom = false;
			TildeKey.RectLeft = false;
			TildeKey.RectRight = false;
			TildeKey.RectTop = false;
			TildeKey.Size = new System.Drawing.Size(60, 60);
			TildeKey.TabIndex = 8;
			TildeKey.TabStop = false;
			TildeKey.Text = "´";
			TildeKey.UseMnemonic = false;
			TildeKey.UseVisualStyleBackColor = false;
			KeyP.AccessibleDescription = "ellipse";
			
			KeyP.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyP.CanShift = true;
			
			KeyP.ChangesOnShift = true;
			
			KeyP.FlatAppearance.BorderSize = 0;
			
			KeyP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyP.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyP.ForeColor = System.Drawing.Color.White;
			KeyP.KeyBase = null;
			KeyP.KeyShift = null;
			KeyP.Location = new System.Drawing.Point(693, 83);
			KeyP.Name = "touchP";
			KeyP.RectBottom = false;
			KeyP.RectLeft = false;
			KeyP.RectRight = false;
			KeyP.RectTop = false;
			KeyP.Size = new System.Drawing.Size(60, 60);
			KeyP.TabIndex = 9;
			KeyP.TabStop = false;
			KeyP.Text = "p";
			KeyP.UseMnemonic = false;
			KeyP.UseVisualStyleBackColor = false;
			Key9.AccessibleDescription = "ellipse";
			
			Key9.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key9.CanShift = false;
			
			Key9.ChangesOnShift = true;
			
			Key9.FlatAppearance.BorderSize = 0;
			
			Key9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key9.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key9.ForeColor = System.Drawing.Color.White;
			Key9.KeyBase = null;
			Key9.KeyShift = ")";
			Key9.Location = new System.Drawing.Point(589, 13);
			Key9.Name = "touch9";
			Key9.RectBottom = false;
			Key9.RectLeft = false;
			Key9.RectRight = false;
			Key9.RectTop = false;
			Key9.Size = new System.Drawing.Size(60, 60);
			Key9.TabIndex = 10;
			Key9.TabStop = false;
			Key9.Text = "9";
			Key9.UseMnemonic = false;
			Key9.UseVisualStyleBackColor = false;
			GradeKey.AccessibleDescription = "ellipse";
			
			GradeKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			GradeKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			GradeKey.CanShift = false;
			
			GradeKey.ChangesOnShift = true;
			
			GradeKey.FlatAppearance.BorderSize = 0;
			
			GradeKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			GradeKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			GradeKey.ForeColor = System.Drawing.Color.White;
			GradeKey.KeyBase = null;
			GradeKey.KeyShift = "ª";
			GradeKey.Location = new System.Drawing.Point(13, 153);
			GradeKey.Name = "touchGrade";
			GradeKey.RectBottom = false;
			GradeKey.RectLeft = false;
			GradeKey.RectRight = false;
			GradeKey.RectTop = false;
			GradeKey.Size = new System.Drawing.Size(60, 60);
			GradeKey.TabIndex = 11;
			GradeKey.TabStop = false;
			GradeKey.Text = "º";
			GradeKey.UseMnemonic = false;
			GradeKey.UseVisualStyleBackColor = false;
			KeyL.AccessibleDescription = "ellipse";
			
			KeyL.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyL.CanShift = true;
			
			KeyL.ChangesOnShift = true;
			
			KeyL.FlatAppearance.BorderSize = 0;
			
			KeyL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyL.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyL.ForeColor = System.Drawing.Color.White;
			KeyL.KeyBase = null;
			KeyL.KeyShift = null;
			KeyL.Location = new System.Drawing.Point(661, 153);
			KeyL.Name = "touchL";
			KeyL.RectBottom = false;
			KeyL.RectLeft = false;
			KeyL.RectRight = false;
			KeyL.RectTop = false;
			KeyL.Size = new System.Drawing.Size(60, 60);
			KeyL.TabIndex = 12;
			KeyL.TabStop = false;
			KeyL.Text = "l";
			KeyL.UseMnemonic = false;
			KeyL.UseVisualStyleBackColor = false;
			KeyO.AccessibleDescription = "ellipse";
			
			KeyO.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyO.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyO.CanShift = true;
			
			KeyO.ChangesOnShift = true;
			
			KeyO.FlatAppearance.BorderSize = 0;
			
			KeyO.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyO.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyO.ForeColor = System.Drawing.Color.White;
			KeyO.KeyBase = null;
			KeyO.KeyShift = null;
			KeyO.Location = new System.Drawing.Point(621, 83);
			KeyO.Name = "touchO";
			KeyO.RectBottom = false;
			KeyO.RectLeft = false;
			KeyO.RectRight = false;
			KeyO.RectTop = false;
			KeyO.Size = new System.Drawing.Size(60, 60);
			KeyO.TabIndex = 13;
			KeyO.TabStop = false;
			KeyO.Text = "o";
			KeyO.UseMnemonic = false;
			KeyO.UseVisualStyleBackColor = false;
			Key8.AccessibleDescription = "ellipse";
			
			Key8.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key8.CanShift = false;
			
			Key8.ChangesOnShift = true;
			
			Key8.FlatAppearance.BorderSize = 0;
			
			Key8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key8.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key8.ForeColor = System.Drawing.Color.White;
			Key8.KeyBase = null;
			Key8.KeyShift = "(";
			Key8.Location = new System.Drawing.Point(517, 13);
			Key8.Name = "touch8";
			Key8.RectBottom = false;
			Key8.RectLeft = false;
			Key8.RectRight = false;
			Key8.RectTop = false;
			Key8.Size = new System.Drawing.Size(60, 60);
			Key8.TabIndex = 14;
			Key8.TabStop = false;
			Key8.Text = "8";
			Key8.UseMnemonic = false;
			Key8.UseVisualStyleBackColor = false;
			AtKey.AccessibleDescription = "ellipse";
			
			AtKey.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			AtKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			AtKey.CanShift = false;
			
			AtKey.ChangesOnShift = true;
			
			AtKey.FlatAppearance.BorderSize = 0;
			
			AtKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			AtKey.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			AtKey.ForeColor = System.Drawing.Color.White;
			AtKey.KeyBase = null;
			AtKey.KeyShift = "#";
			AtKey.Location = new System.Drawing.Point(13, 293);
			AtKey.Name = "touchAt";
			AtKey.RectBottom = false;
			AtKey.RectLeft = false;
			AtKey.RectRight = false;
			AtKey.RectTop = false;
			AtKey.Size = new System.Drawing.Size(60, 60);
			AtKey.TabIndex = 15;
			AtKey.TabStop = false;
			AtKey.Text = "@";
			AtKey.UseMnemonic = false;
			AtKey.UseVisualStyleBackColor = false;
			KeyK.AccessibleDescription = "ellipse";
			
			KeyK.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyK.CanShift = true;
			
			KeyK.ChangesOnShift = true;
			
			KeyK.FlatAppearance.BorderSize = 0;
			
			KeyK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyK.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyK.ForeColor = System.Drawing.Color.White;
			KeyK.KeyBase = null;
			KeyK.KeyShift = null;
			KeyK.Location = new System.Drawing.Point(589, 153);
			KeyK.Name = "touchK";
			KeyK.RectBottom = false;
			KeyK.RectLeft = false;
			KeyK.RectRight = false;
			KeyK.RectTop = false;
			KeyK.Size = new System.Drawing.Size(60, 60);
			KeyK.TabIndex = 16;
			KeyK.TabStop = false;
			KeyK.Text = "k";
			KeyK.UseMnemonic = false;
			KeyK.UseVisualStyleBackColor = false;
			KeyI.AccessibleDescription = "ellipse";
			
			KeyI.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyI.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyI.CanShift = true;
			
			KeyI.ChangesOnShift = true;
			
			KeyI.FlatAppearance.BorderSize = 0;
			
			KeyI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyI.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyI.ForeColor = System.Drawing.Color.White;
			KeyI.KeyBase = null;
			KeyI.KeyShift = null;
			KeyI.Location = new System.Drawing.Point(549, 83);
			KeyI.Name = "touchI";
			KeyI.RectBottom = false;
			KeyI.RectLeft = false;
			KeyI.RectRight = false;
			KeyI.RectTop = false;
			KeyI.Size = new System.Drawing.Size(60, 60);
			KeyI.TabIndex = 17;
			KeyI.TabStop = false;
			KeyI.Text = "i";
			KeyI.UseMnemonic = false;
			KeyI.UseVisualStyleBackColor = false;
			Key7.AccessibleDescription = "ellipse";
			
			Key7.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key7.CanShift = false;
			
			Key7.ChangesOnShift = true;
			
			Key7.FlatAppearance.BorderSize = 0;
			
			Key7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key7.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key7.ForeColor = System.Drawing.Color.White;
			Key7.KeyBase = null;
			Key7.KeyShift = "/";
			Key7.Location = new System.Drawing.Point(445, 13);
			Key7.Name = "touch7";
			Key7.RectBottom = false;
			Key7.RectLeft = false;
			Key7.RectRight = false;
			Key7.RectTop = false;
			Key7.Size = new System.Drawing.Size(60, 60);
			Key7.TabIndex = 18;
			Key7.TabStop = false;
			Key7.Text = "7";
			Key7.UseMnemonic = false;
			Key7.UseVisualStyleBackColor = false;
			touchÑ.AccessibleDescription = "ellipse";
			
			touchÑ.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			touchÑ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			touchÑ.CanShift = true;
			
			touchÑ.ChangesOnShift = true;
			
			touchÑ.FlatAppearance.BorderSize = 0;
			
			touchÑ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			touchÑ.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			touchÑ.ForeColor = System.Drawing.Color.White;
			touchÑ.KeyBase = "";
			touchÑ.KeyShift = null;
			touchÑ.Location = new System.Drawing.Point(733, 153);
			touchÑ.Name = "touchÑ";
			touchÑ.RectBottom = false;
			touchÑ.RectLeft = false;
			touchÑ.RectRight = false;
			touchÑ.RectTop = false;
			touchÑ.Size = new System.Drawing.Size(60, 60);
			touchÑ.TabIndex = 19;
			touchÑ.TabStop = false;
			touchÑ.Text = "ñ";
			touchÑ.UseMnemonic = false;
			touchÑ.UseVisualStyleBackColor = false;
			KeyM.AccessibleDescription = "ellipse";
			
			KeyM.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyM.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyM.CanShift = true;
			
			KeyM.ChangesOnShift = true;
			
			KeyM.FlatAppearance.BorderSize = 0;
			
			KeyM.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyM.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyM.ForeColor = System.Drawing.Color.White;
			KeyM.KeyBase = "";
			KeyM.KeyShift = null;
			KeyM.Location = new System.Drawing.Point(549, 223);
			KeyM.Name = "touchM";
			KeyM.RectBottom = false;
			KeyM.RectLeft = false;
			KeyM.RectRight = false;
			KeyM.RectTop = false;
			KeyM.Size = new System.Drawing.Size(60, 60);
			KeyM.TabIndex = 20;
			KeyM.TabStop = false;
			KeyM.Text = "m";
			KeyM.UseMnemonic = false;
			KeyM.UseVisualStyleBackColor = false;
			KeyJ.AccessibleDescription = "ellipse";
			
			KeyJ.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyJ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyJ.CanShift = true;
			
			KeyJ.ChangesOnShift = true;
			
			KeyJ.FlatAppearance.BorderSize = 0;
			
			KeyJ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyJ.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyJ.ForeColor = System.Drawing.Color.White;
			KeyJ.KeyBase = null;
			KeyJ.KeyShift = null;
			KeyJ.Location = new System.Drawing.Point(517, 153);
			KeyJ.Name = "touchJ";
			KeyJ.RectBottom = false;
			KeyJ.RectLeft = false;
			KeyJ.RectRight = false;
			KeyJ.RectTop = false;
			KeyJ.Size = new System.Drawing.Size(60, 60);
			KeyJ.TabIndex = 21;
			KeyJ.TabStop = false;
			KeyJ.Text = "j";
			KeyJ.UseMnemonic = false;
			KeyJ.UseVisualStyleBackColor = false;
			KeyU.AccessibleDescription = "ellipse";
			
			KeyU.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyU.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyU.CanShift = true;
			
			KeyU.ChangesOnShift = true;
			
			KeyU.FlatAppearance.BorderSize = 0;
			
			KeyU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyU.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyU.ForeColor = System.Drawing.Color.White;
			KeyU.KeyBase = null;
			KeyU.KeyShift = null;
			KeyU.Location = new System.Drawing.Point(477, 83);
			KeyU.Name = "touchU";
			KeyU.RectBottom = false;
			KeyU.RectLeft = false;
			KeyU.RectRight = false;
			KeyU.RectTop = false;
			KeyU.Size = new System.Drawing.Size(60, 60);
			KeyU.TabIndex = 22;
			KeyU.TabStop = false;
			KeyU.Text = "u";
			KeyU.UseMnemonic = false;
			KeyU.UseVisualStyleBackColor = false;
			Key6.AccessibleDescription = "ellipse";
			
			Key6.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key6.CanShift = false;
			
			Key6.ChangesOnShift = true;
			
			Key6.FlatAppearance.BorderSize = 0;
			
			Key6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key6.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key6.ForeColor = System.Drawing.Color.White;
			Key6.KeyBase = null;
			Key6.KeyShift = "&";
			Key6.Location = new System.Drawing.Point(373, 13);
			Key6.Name = "touch6";
			Key6.RectBottom = false;
			Key6.RectLeft = false;
			Key6.RectRight = false;
			Key6.RectTop = false;
			Key6.Size = new System.Drawing.Size(60, 60);
			Key6.TabIndex = 23;
			Key6.TabStop = false;
			Key6.Text = "6";
			Key6.UseMnemonic = false;
			Key6.UseVisualStyleBackColor = false;
			KeyN.AccessibleDescription = "ellipse";
			
			KeyN.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyN.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyN.CanShift = true;
			
			KeyN.ChangesOnShift = true;
			
			KeyN.FlatAppearance.BorderSize = 0;
			
			KeyN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyN.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyN.ForeColor = System.Drawing.Color.White;
			KeyN.KeyBase = "";
			KeyN.KeyShift = null;
			KeyN.Location = new System.Drawing.Point(477, 223);
			KeyN.Name = "touchN";
			KeyN.RectBottom = false;
			KeyN.RectLeft = false;
			KeyN.RectRight = false;
			KeyN.RectTop = false;
			KeyN.Size = new System.Drawing.Size(60, 60);
			KeyN.TabIndex = 24;
			KeyN.TabStop = false;
			KeyN.Text = "n";
			KeyN.UseMnemonic = false;
			KeyN.UseVisualStyleBackColor = false;
			KeyH.AccessibleDescription = "ellipse";
			
			KeyH.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyH.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyH.CanShift = true;
			
			KeyH.ChangesOnShift = true;
			
			KeyH.FlatAppearance.BorderSize = 0;
			
			KeyH.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyH.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyH.ForeColor = System.Drawing.Color.White;
			KeyH.KeyBase = null;
			KeyH.KeyShift = null;
			KeyH.Location = new System.Drawing.Point(445, 153);
			KeyH.Name = "touchH";
			KeyH.RectBottom = false;
			KeyH.RectLeft = false;
			KeyH.RectRight = false;
			KeyH.RectTop = false;
			KeyH.Size = new System.Drawing.Size(60, 60);
			KeyH.TabIndex = 25;
			KeyH.TabStop = false;
			KeyH.Text = "h";
			KeyH.UseMnemonic = false;
			KeyH.UseVisualStyleBackColor = false;
			KeyY.AccessibleDescription = "ellipse";
			
			KeyY.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyY.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyY.CanShift = true;
			
			KeyY.ChangesOnShift = true;
			
			KeyY.FlatAppearance.BorderSize = 0;
			
			KeyY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyY.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyY.ForeColor = System.Drawing.Color.White;
			KeyY.KeyBase = null;
			KeyY.KeyShift = null;
			KeyY.Location = new System.Drawing.Point(405, 83);
			KeyY.Name = "touchY";
			KeyY.RectBottom = false;
			KeyY.RectLeft = false;
			KeyY.RectRight = false;
			KeyY.RectTop = false;
			KeyY.Size = new System.Drawing.Size(60, 60);
			KeyY.TabIndex = 26;
			KeyY.TabStop = false;
			KeyY.Text = "y";
			KeyY.UseMnemonic = false;
			KeyY.UseVisualStyleBackColor = false;
			Key5.AccessibleDescription = "ellipse";
			
			Key5.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key5.CanShift = false;
			
			Key5.ChangesOnShift = true;
			
			Key5.FlatAppearance.BorderSize = 0;
			
			Key5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key5.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key5.ForeColor = System.Drawing.Color.White;
			Key5.KeyBase = null;
			Key5.KeyShift = "%";
			Key5.Location = new System.Drawing.Point(301, 13);
			Key5.Name = "touch5";
			Key5.RectBottom = false;
			Key5.RectLeft = false;
			Key5.RectRight = false;
			Key5.RectTop = false;
			Key5.Size = new System.Drawing.Size(60, 60);
			Key5.TabIndex = 27;
			Key5.TabStop = false;
			Key5.Text = "5";
			Key5.UseMnemonic = false;
			Key5.UseVisualStyleBackColor = false;
			KeyB.AccessibleDescription = "ellipse";
			
			KeyB.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyB.CanShift = true;
			
			KeyB.ChangesOnShift = true;
			
			KeyB.FlatAppearance.BorderSize = 0;
			
			KeyB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyB.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyB.ForeColor = System.Drawing.Color.White;
			KeyB.KeyBase = "";
			KeyB.KeyShift = null;
			KeyB.Location = new System.Drawing.Point(405, 223);
			KeyB.Name = "touchB";
			KeyB.RectBottom = false;
			KeyB.RectLeft = false;
			KeyB.RectRight = false;
			KeyB.RectTop = false;
			KeyB.Size = new System.Drawing.Size(60, 60);
			KeyB.TabIndex = 28;
			KeyB.TabStop = false;
			KeyB.Text = "b";
			KeyB.UseMnemonic = false;
			KeyB.UseVisualStyleBackColor = false;
			KeyG.AccessibleDescription = "ellipse";
			
			KeyG.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyG.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyG.CanShift = true;
			
			KeyG.ChangesOnShift = true;
			
			KeyG.FlatAppearance.BorderSize = 0;
			
			KeyG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyG.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyG.ForeColor = System.Drawing.Color.White;
			KeyG.KeyBase = null;
			KeyG.KeyShift = null;
			KeyG.Location = new System.Drawing.Point(373, 153);
			KeyG.Name = "touchG";
			KeyG.RectBottom = false;
			KeyG.RectLeft = false;
			KeyG.RectRight = false;
			KeyG.RectTop = false;
			KeyG.Size = new System.Drawing.Size(60, 60);
			KeyG.TabIndex = 29;
			KeyG.TabStop = false;
			KeyG.Text = "g";
			KeyG.UseMnemonic = false;
			KeyG.UseVisualStyleBackColor = false;
			KeyT.AccessibleDescription = "ellipse";
			
			KeyT.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyT.CanShift = true;
			
			KeyT.ChangesOnShift = true;
			
			KeyT.FlatAppearance.BorderSize = 0;
			
			KeyT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyT.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyT.ForeColor = System.Drawing.Color.White;
			KeyT.KeyBase = null;
			KeyT.KeyShift = null;
			KeyT.Location = new System.Drawing.Point(333, 83);
			KeyT.Name = "touchT";
			KeyT.RectBottom = false;
			KeyT.RectLeft = false;
			KeyT.RectRight = false;
			KeyT.RectTop = false;
			KeyT.Size = new System.Drawing.Size(60, 60);
			KeyT.TabIndex = 30;
			KeyT.TabStop = false;
			KeyT.Text = "t";
			KeyT.UseMnemonic = false;
			KeyT.UseVisualStyleBackColor = false;
			Key4.AccessibleDescription = "ellipse";
			
			Key4.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key4.CanShift = false;
			
			Key4.ChangesOnShift = true;
			
			Key4.FlatAppearance.BorderSize = 0;
			
			Key4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key4.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key4.ForeColor = System.Drawing.Color.White;
			Key4.KeyBase = null;
			Key4.KeyShift = "$";
			Key4.Location = new System.Drawing.Point(229, 13);
			Key4.Name = "touch4";
			Key4.RectBottom = false;
			Key4.RectLeft = false;
			Key4.RectRight = false;
			Key4.RectTop = false;
			Key4.Size = new System.Drawing.Size(60, 60);
			Key4.TabIndex = 31;
			Key4.TabStop = false;
			Key4.Text = "4";
			Key4.UseMnemonic = false;
			Key4.UseVisualStyleBackColor = false;
			KeyV.AccessibleDescription = "ellipse";
			
			KeyV.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyV.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyV.CanShift = true;
			
			KeyV.ChangesOnShift = true;
			
			KeyV.FlatAppearance.BorderSize = 0;
			
			KeyV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyV.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyV.ForeColor = System.Drawing.Color.White;
			KeyV.KeyBase = "";
			KeyV.KeyShift = null;
			KeyV.Location = new System.Drawing.Point(333, 223);
			KeyV.Name = "touchV";
			KeyV.RectBottom = false;
			KeyV.RectLeft = false;
			KeyV.RectRight = false;
			KeyV.RectTop = false;
			KeyV.Size = new System.Drawing.Size(60, 60);
			KeyV.TabIndex = 32;
			KeyV.TabStop = false;
			KeyV.Text = "v";
			KeyV.UseMnemonic = false;
			KeyV.UseVisualStyleBackColor = false;
			KeyF.AccessibleDescription = "ellipse";
			
			KeyF.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyF.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyF.CanShift = true;
			
			KeyF.ChangesOnShift = true;
			
			KeyF.FlatAppearance.BorderSize = 0;
			
			KeyF.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyF.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyF.ForeColor = System.Drawing.Color.White;
			KeyF.KeyBase = null;
			KeyF.KeyShift = null;
			KeyF.Location = new System.Drawing.Point(301, 153);
			KeyF.Name = "touchF";
			KeyF.RectBottom = false;
			KeyF.RectLeft = false;
			KeyF.RectRight = false;
			KeyF.RectTop = false;
			KeyF.Size = new System.Drawing.Size(60, 60);
			KeyF.TabIndex = 33;
			KeyF.TabStop = false;
			KeyF.Text = "f";
			KeyF.UseMnemonic = false;
			KeyF.UseVisualStyleBackColor = false;
			KeyR.AccessibleDescription = "ellipse";
			
			KeyR.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyR.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyR.CanShift = true;
			
			KeyR.ChangesOnShift = true;
			
			KeyR.FlatAppearance.BorderSize = 0;
			
			KeyR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyR.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyR.ForeColor = System.Drawing.Color.White;
			KeyR.KeyBase = null;
			KeyR.KeyShift = null;
			KeyR.Location = new System.Drawing.Point(261, 83);
			KeyR.Name = "touchR";
			KeyR.RectBottom = false;
			KeyR.RectLeft = false;
			KeyR.RectRight = false;
			KeyR.RectTop = false;
			KeyR.Size = new System.Drawing.Size(60, 60);
			KeyR.TabIndex = 34;
			KeyR.TabStop = false;
			KeyR.Text = "r";
			KeyR.UseMnemonic = false;
			KeyR.UseVisualStyleBackColor = false;
			Key3.AccessibleDescription = "ellipse";
			
			Key3.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key3.CanShift = false;
			
			Key3.ChangesOnShift = true;
			
			Key3.FlatAppearance.BorderSize = 0;
			
			Key3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key3.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key3.ForeColor = System.Drawing.Color.White;
			Key3.KeyBase = null;
			Key3.KeyShift = "·";
			Key3.Location = new System.Drawing.Point(157, 13);
			Key3.Name = "touch3";
			Key3.RectBottom = false;
			Key3.RectLeft = false;
			Key3.RectRight = false;
			Key3.RectTop = false;
			Key3.Size = new System.Drawing.Size(60, 60);
			Key3.TabIndex = 35;
			Key3.TabStop = false;
			Key3.Text = "3";
			Key3.UseMnemonic = false;
			Key3.UseVisualStyleBackColor = false;
			KeyC.AccessibleDescription = "ellipse";
			
			KeyC.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyC.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyC.CanShift = true;
			
			KeyC.ChangesOnShift = true;
			
			KeyC.FlatAppearance.BorderSize = 0;
			
			KeyC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyC.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyC.ForeColor = System.Drawing.Color.White;
			KeyC.KeyBase = "";
			KeyC.KeyShift = null;
			KeyC.Location = new System.Drawing.Point(261, 223);
			KeyC.Name = "touchC";
			KeyC.RectBottom = false;
			KeyC.RectLeft = false;
			KeyC.RectRight = false;
			KeyC.RectTop = false;
			KeyC.Size = new System.Drawing.Size(60, 60);
			KeyC.TabIndex = 37;
			KeyC.TabStop = false;
			KeyC.Text = "c";
			KeyC.UseMnemonic = false;
			KeyC.UseVisualStyleBackColor = false;
			KeyD.AccessibleDescription = "ellipse";
			
			KeyD.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyD.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyD.CanShift = true;
			
			KeyD.ChangesOnShift = true;
			
			KeyD.FlatAppearance.BorderSize = 0;
			
			KeyD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyD.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyD.ForeColor = System.Drawing.Color.White;
			KeyD.KeyBase = null;
			KeyD.KeyShift = null;
			KeyD.Location = new System.Drawing.Point(229, 153);
			KeyD.Name = "touchD";
			KeyD.RectBottom = false;
			KeyD.RectLeft = false;
			KeyD.RectRight = false;
			KeyD.RectTop = false;
			KeyD.Size = new System.Drawing.Size(60, 60);
			KeyD.TabIndex = 38;
			KeyD.TabStop = false;
			KeyD.Text = "d";
			KeyD.UseMnemonic = false;
			KeyD.UseVisualStyleBackColor = false;
			KeyE.AccessibleDescription = "ellipse";
			
			KeyE.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyE.CanShift = true;
			
			KeyE.ChangesOnShift = true;
			
			KeyE.FlatAppearance.BorderSize = 0;
			
			KeyE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyE.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyE.ForeColor = System.Drawing.Color.White;
			KeyE.KeyBase = null;
			KeyE.KeyShift = null;
			KeyE.Location = new System.Drawing.Point(189, 83);
			KeyE.Name = "touchE";
			KeyE.RectBottom = false;
			KeyE.RectLeft = false;
			KeyE.RectRight = false;
			KeyE.RectTop = false;
			KeyE.Size = new System.Drawing.Size(60, 60);
			KeyE.TabIndex = 39;
			KeyE.TabStop = false;
			KeyE.Text = "e";
			KeyE.UseMnemonic = false;
			KeyE.UseVisualStyleBackColor = false;
			Key2.AccessibleDescription = "ellipse";
			
			Key2.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key2.CanShift = false;
			
			Key2.ChangesOnShift = true;
			
			Key2.FlatAppearance.BorderSize = 0;
			
			Key2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key2.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key2.ForeColor = System.Drawing.Color.White;
			Key2.KeyBase = null;
			Key2.KeyShift = "\"";
			Key2.Location = new System.Drawing.Point(85, 13);
			Key2.Name = "touch2";
			Key2.RectBottom = false;
			Key2.RectLeft = false;
			Key2.RectRight = false;
			Key2.RectTop = false;
			Key2.Size = new System.Drawing.Size(60, 60);
			Key2.TabIndex = 40;
			Key2.TabStop = false;
			Key2.Text = "2";
			Key2.UseMnemonic = false;
			Key2.UseVisualStyleBackColor = false;
			KeyX.AccessibleDescription = "ellipse";
			
			KeyX.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyX.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyX.CanShift = true;
			
			KeyX.ChangesOnShift = true;
			
			KeyX.FlatAppearance.BorderSize = 0;
			
			KeyX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyX.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyX.ForeColor = System.Drawing.Color.White;
			KeyX.KeyBase = "";
			KeyX.KeyShift = null;
			KeyX.Location = new System.Drawing.Point(189, 223);
			KeyX.Name = "touchX";
			KeyX.RectBottom = false;
			KeyX.RectLeft = false;
			KeyX.RectRight = false;
			KeyX.RectTop = false;
			KeyX.Size = new System.Drawing.Size(60, 60);
			KeyX.TabIndex = 41;
			KeyX.TabStop = false;
			KeyX.Text = "x";
			KeyX.UseMnemonic = false;
			KeyX.UseVisualStyleBackColor = false;
			KeyS.AccessibleDescription = "ellipse";
			
			KeyS.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyS.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyS.CanShift = true;
			
			KeyS.ChangesOnShift = true;
			
			KeyS.FlatAppearance.BorderSize = 0;
			
			KeyS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyS.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyS.ForeColor = System.Drawing.Color.White;
			KeyS.KeyBase = null;
			KeyS.KeyShift = null;
			KeyS.Location = new System.Drawing.Point(157, 153);
			KeyS.Name = "touchS";
			KeyS.RectBottom = false;
			KeyS.RectLeft = false;
			KeyS.RectRight = false;
			KeyS.RectTop = false;
			KeyS.Size = new System.Drawing.Size(60, 60);
			KeyS.TabIndex = 42;
			KeyS.TabStop = false;
			KeyS.Text = "s";
			KeyS.UseMnemonic = false;
			KeyS.UseVisualStyleBackColor = false;
			KeyW.AccessibleDescription = "ellipse";
			
			KeyW.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyW.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyW.CanShift = true;
			
			KeyW.ChangesOnShift = true;
			
			KeyW.FlatAppearance.BorderSize = 0;
			
			KeyW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyW.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyW.ForeColor = System.Drawing.Color.White;
			KeyW.KeyBase = null;
			KeyW.KeyShift = null;
			KeyW.Location = new System.Drawing.Point(117, 83);
			KeyW.Name = "touchW";
			KeyW.RectBottom = false;
			KeyW.RectLeft = false;
			KeyW.RectRight = false;
			KeyW.RectTop = false;
			KeyW.Size = new System.Drawing.Size(60, 60);
			KeyW.TabIndex = 43;
			KeyW.TabStop = false;
			KeyW.Text = "w";
			KeyW.UseMnemonic = false;
			KeyW.UseVisualStyleBackColor = false;
			Key1.AccessibleDescription = "ellipse";
			
			Key1.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			Key1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			Key1.CanShift = false;
			
			Key1.ChangesOnShift = true;
			
			Key1.FlatAppearance.BorderSize = 0;
			
			Key1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Key1.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			Key1.ForeColor = System.Drawing.Color.White;
			Key1.KeyBase = null;
			Key1.KeyShift = "!";
			Key1.Location = new System.Drawing.Point(13, 13);
			Key1.Name = "touch1";
			Key1.RectBottom = false;
			Key1.RectLeft = false;
			Key1.RectRight = false;
			Key1.RectTop = false;
			Key1.Size = new System.Drawing.Size(60, 60);
			Key1.TabIndex = 44;
			Key1.TabStop = false;
			Key1.Text = "1";
			Key1.UseMnemonic = false;
			Key1.UseVisualStyleBackColor = false;
			KeyZ.AccessibleDescription = "ellipse";
			
			KeyZ.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyZ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyZ.CanShift = true;
			
			KeyZ.ChangesOnShift = true;
			
			KeyZ.FlatAppearance.BorderSize = 0;
			
			KeyZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyZ.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyZ.ForeColor = System.Drawing.Color.White;
			KeyZ.KeyBase = "";
			KeyZ.KeyShift = null;
			KeyZ.Location = new System.Drawing.Point(117, 223);
			KeyZ.Name = "touchZ";
			KeyZ.RectBottom = false;
			KeyZ.RectLeft = false;
			KeyZ.RectRight = false;
			KeyZ.RectTop = false;
			KeyZ.Size = new System.Drawing.Size(60, 60);
			KeyZ.TabIndex = 45;
			KeyZ.TabStop = false;
			KeyZ.Text = "z";
			KeyZ.UseMnemonic = false;
			KeyZ.UseVisualStyleBackColor = false;
			KeyA.AccessibleDescription = "ellipse";
			
			KeyA.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyA.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyA.CanShift = true;
			
			KeyA.ChangesOnShift = true;
			
			KeyA.FlatAppearance.BorderSize = 0;
			
			KeyA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyA.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyA.ForeColor = System.Drawing.Color.White;
			KeyA.KeyBase = null;
			KeyA.KeyShift = null;
			KeyA.Location = new System.Drawing.Point(85, 153);
			KeyA.Name = "touchA";
			KeyA.RectBottom = false;
			KeyA.RectLeft = false;
			KeyA.RectRight = false;
			KeyA.RectTop = false;
			KeyA.Size = new System.Drawing.Size(60, 60);
			KeyA.TabIndex = 46;
			KeyA.TabStop = false;
			KeyA.Text = "a";
			KeyA.UseMnemonic = false;
			KeyA.UseVisualStyleBackColor = false;
			KeyQ.AccessibleDescription = "ellipse";
			
			KeyQ.BackColor = System.Drawing.Color.FromArgb( 51,  51,  51 );
			
			KeyQ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			KeyQ.CanShift = true;
			
			KeyQ.ChangesOnShift = true;
			
			KeyQ.FlatAppearance.BorderSize = 0;
			
			KeyQ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			KeyQ.Font = new System.Drawing.Font( "Homizio", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point );
			KeyQ.ForeColor = System.Drawing.Color.White;
			KeyQ.KeyBase = null;
			KeyQ.KeyShift = null;
			KeyQ.Location = new System.Drawing.Point(45, 83);
			KeyQ.Name = "touchQ";
			KeyQ.RectBottom = false;
			KeyQ.RectLeft = false;
			KeyQ.RectRight = false;
			KeyQ.RectTop = false;
			KeyQ.Size = new System.Drawing.Size(60, 60);
			KeyQ.TabIndex = 47;
			KeyQ.TabStop = false;
			KeyQ.Text = "q";
			KeyQ.UseMnemonic = false;
			KeyQ.UseVisualStyleBackColor = false;
			BackColor = System.Drawing.Color.FromArgb( 26,  26,  26 );
			
			Controls.Add(Key0);
			Controls.Add(OkKey);
			Controls.Add(DeleteKey);
			Controls.Add(PlusKey);
			Controls.Add(CompareKey);
			Controls.Add(MinusKey);
			Controls.Add(CommaKey);
			Controls.Add(DotKey);
			Controls.Add(TildeKey);
			Controls.Add(KeyP);
			Controls.Add(Key9);
			Controls.Add(GradeKey);
			Controls.Add(KeyL);
			Controls.Add(KeyO);
			Controls.Add(Key8);
			Controls.Add(AtKey);
			Controls.Add(KeyK);
			Controls.Add(KeyI);
			Controls.Add(Key7);
			Controls.Add(touchÑ);
			Controls.Add(KeyM);
			Controls.Add(KeyJ);
			Controls.Add(KeyU);
			Controls.Add(Key6);
			Controls.Add(KeyN);
			Controls.Add(KeyH);
			Controls.Add(KeyY);
			Controls.Add(Key5);
			Controls.Add(KeyB);
			Controls.Add(KeyG);
			Controls.Add(KeyT);
			Controls.Add(Key4);
			Controls.Add(KeyV);
			Controls.Add(KeyF);
			Controls.Add(KeyR);
			Controls.Add(Key3);
			Controls.Add(SpaceKey);
			Controls.Add(KeyC);
			Controls.Add(KeyD);
			Controls.Add(KeyE);
			Controls.Add(Key2);
			Controls.Add(KeyX);
			Controls.Add(KeyS);
			Controls.Add(KeyW);
			Controls.Add(Key1);
			Controls.Add(KeyZ);
			Controls.Add(KeyA);
			Controls.Add(KeyQ);
			Controls.Add(CapsLockKey);
			Controls.Add(BackKey);
			Controls.Add(EnterKey);
			
			
			
			Name = "Touch";
			Size = new System.Drawing.Size(877, 368);
			Paint += new System.Windows.Forms.PaintEventHandler(UIC_Touch_Paint);
			ResumeLayout(false);
		}

		#endregion

		protected ShiftKeyButton BackKey;
		protected ShiftKeyButton Key1;
		protected ShiftKeyButton Key2;
		protected ShiftKeyButton Key3;
		protected ShiftKeyButton Key4;
		protected ShiftKeyButton Key5;
		protected ShiftKeyButton Key6;
		protected ShiftKeyButton Key7;
		protected ShiftKeyButton Key8;
		protected ShiftKeyButton Key9;
		protected ShiftKeyButton Key0;
		protected ShiftKeyButton MinusKey;
		protected ShiftKeyButton DeleteKey;
		protected ShiftKeyButton KeyQ;
		protected ShiftKeyButton KeyW;
		protected ShiftKeyButton KeyE;
		protected ShiftKeyButton KeyR;
		protected ShiftKeyButton KeyT;
		protected ShiftKeyButton KeyY;
		protected ShiftKeyButton KeyU;
		protected ShiftKeyButton KeyI;
		protected ShiftKeyButton KeyO;
		protected ShiftKeyButton KeyP;
		protected ShiftKeyButton KeyA;
		protected ShiftKeyButton KeyS;
		protected ShiftKeyButton KeyD;
		protected ShiftKeyButton KeyF;
		protected ShiftKeyButton KeyG;
		protected ShiftKeyButton KeyH;
		protected ShiftKeyButton KeyJ;
		protected ShiftKeyButton KeyK;
		protected ShiftKeyButton KeyL;
		protected ShiftKeyButton TildeKey;
		protected ShiftKeyButton OkKey;
		protected ShiftKeyButton CapsLockKey;
		protected ShiftKeyButton KeyZ;
		protected ShiftKeyButton KeyX;
		protected ShiftKeyButton KeyC;
		protected ShiftKeyButton KeyV;
		protected ShiftKeyButton KeyB;
		protected ShiftKeyButton KeyN;
		protected ShiftKeyButton KeyM;
		protected ShiftKeyButton AtKey;
		protected ShiftKeyButton GradeKey;
		protected ShiftKeyButton CommaKey;
		protected ShiftKeyButton SpaceKey;
		protected ShiftKeyButton touchÑ;
		protected ShiftKeyButton DotKey;
		protected ShiftKeyButton CompareKey;
		protected ShiftKeyButton PlusKey;
		protected ShiftKeyButton EnterKey;
	}
}
