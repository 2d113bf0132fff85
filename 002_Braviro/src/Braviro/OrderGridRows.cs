/*
 * Renders document lines into an order DataGridView. AddRow checks the shared FilterTags to decide
 * whether a line is shown, then picks, inserts or appends a row and passes it to FillRow. FillRow
 * sets the cells and colours and calls FillDescription to build the multi-line description. While
 * SalesScreen.ForceRefresh is set, the product-code prefix and all row colouring are skipped.
 */
using FenviNia;
using Documents;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Braviro
{
	internal static class OrderGridRows
	{
		/// <summary>
		/// When this list is empty, every line is shown. Otherwise a line is shown only if its Hint
		/// contains at least one of these substrings.
		/// </summary>
		internal static List<string> FilterTags = new List<string>();
		
		/// <summary>
		/// An index of -1 appends a row and scrolls to it. Otherwise insert=true inserts a new row
		/// at index, and insert=false overwrites the row already there.
		/// </summary>
		internal static void AddRow(DataGridView grid, int index, DocumentLine line, bool insert)
		{
			bool flag = true;
			if (OrderGridRows.FilterTags.Count != 0)
			{
				flag = false;
				foreach (string text in OrderGridRows.FilterTags)
				{
					if (line.Hint.IndexOf(text) >= 0)
					{
						flag = true;
					}
				}
			}
			if (flag)
			{
				DataGridViewRow dataGridViewRow = null;
				if (index != -1)
				{
					if (insert)
					{
						grid.Rows.Insert(index, 1);
					}
					dataGridViewRow = grid.Rows[index];
				}
				else
				{
					grid.Rows.Add(1);
					dataGridViewRow = grid.Rows[grid.Rows.Count - 1];
					grid.FirstDisplayedScrollingRowIndex = grid.Rows.Count - 1;
				}
				OrderGridRows.FillRow(dataGridViewRow, line);
			}
			// The line is marked selected and printed even when the filter kept it out of the
			// grid.
			line.IsSelected = true;
			line.IsPrinted = true;
		}
		
		internal static void FillRow(DataGridViewRow row, DocumentLine line)
		{
			row.Cells["prodCodProd"].Value = line.ProductCode;
			OrderGridRows.FillDescription(row, line);
			row.Cells["prodCantidad"].Value = line.Quantity;
			row.Cells["prodDescuento"].Value = line.GetMarginPercent();
			row.Cells["prodPrecio"].Value = line.GetDisplayPrice(false);
			if (!SalesScreen.ForceRefresh)
			{
				if (line.ContextCode == "ST_COM")
				{
					row.DefaultCellStyle.ForeColor = Color.DarkRed;
				}
				if (line.ContextCode == "ST_PAD")
				{
					row.DefaultCellStyle.ForeColor = Color.Gray;
				}
				// Child lines get a dark gray background. Other lines take the shade at LineKind,
				// so LineKind must be a valid index into ShadeColors.
				if (line.ParentLine != null)
				{
					row.DefaultCellStyle.BackColor = Color.DarkGray;
				}
				else
				{
					row.DefaultCellStyle.BackColor = ColorPalette.ShadeColors[line.LineKind];
				}
			}
			row.Cells["prodTotal"].Value = line.GetRoundedAmount(true);
		}
		
		internal static void FillDescription(DataGridViewRow row, DocumentLine line)
		{
			// Example: code "P1", description "Cafe" and components ["Leche", "", null] give "P1",
			// "Cafe" and "Leche" on three lines. With ForceRefresh set, the text starts at "Cafe".
			string text = ((!SalesScreen.ForceRefresh) ? (line.ProductCode + Environment.NewLine) : "") + line.Description;
			for (int i = 0; i < line.Components.Length; i++)
			{
				if (line.Components[i] != null && line.Components[i] != "")
				{
					text = text + Environment.NewLine + line.Components[i];
				}
			}
			row.Cells["prodDescrip"].Value = text;
		}
	}
}
