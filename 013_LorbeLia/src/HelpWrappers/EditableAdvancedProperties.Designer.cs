using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using static PrinterDriverDLL.PrinterDriver;

namespace LorbeLia.HelpWrappers
{
	public class EditableAdvancedProperties : ListView
	{
		public EditableAdvancedProperties()
		{
		    Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			FullRowSelect = true;
			Size = new Size(0, 0);
			TabIndex = 0;
			View = View.Details;
			MouseDown += SMKMouseDown;
		    DoubleClick += SMKDoubleClick;
            Click += SMKDoubleClick;
            GridLines = true;
			EditBox.Size = new Size(0, 0);
			EditBox.Location = new Point(0, 0);
			Controls.AddRange(new Control[] {EditBox});
			EditBox.KeyPress += EditOver;
			EditBox.LostFocus += FocusOver;
            EditBox.Font=new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			EditBox.BackColor = SystemColors.Highlight;
			EditBox.BorderStyle = BorderStyle.Fixed3D;
			EditBox.Hide();
			EditBox.Text = "";
		}

        public readonly MaskedTextBox EditBox = new MaskedTextBox();
        private List<strucAdvancedLabelProperties> _advancedLabelPropertieses;

        public List<strucAdvancedLabelProperties> AdvancedLabelPropertieses
        {
            get { return _advancedLabelPropertieses ?? (_advancedLabelPropertieses = new List<strucAdvancedLabelProperties>()); }
            set { _advancedLabelPropertieses = value; }
        }

        private void EditOver(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
				SaveItem();
			if (e.KeyChar == 27)
			{
				EditBox.Text = _subItemText;
				EditBox.Hide();
			}
		}

		private void FocusOver(object sender, EventArgs e)
		{
			SaveItem();
		}

		private void SaveItem()
		{
			#region Check on same label property

			var alPropertyLst = new List<strucAdvancedLabelProperties>();
			foreach (strucAdvancedLabelProperties alp in AdvancedLabelPropertieses)
			{
				if (li.SubItems[0].Text.ToLower() == alp.Name.ToLower())
				{
					//Must be that value before saving (Otherwise will the AdvancedLabelPropertieses not saved)
					var value = EditBox.Text; 
                    if (!int.TryParse(value, out var number) && value != "" || number < alp.Min || number > alp.Max)
                    {
                        value = alp.Value;
                        EditBox.Text = li.SubItems[_subItemSelected].Text;
                    }
					var apSelected = new strucAdvancedLabelProperties
					{
					    Value = value, 
                        Name = alp.Name, 
                        Min = alp.Min, 
                        Max = alp.Max, 
                        Mask = alp.Mask, 
                        Default = alp.Default, 
                        Alphanumeric = alp.Alphanumeric
					};

					alPropertyLst.Add(apSelected);
				}
				else
				{
					alPropertyLst.Add(alp);
				}
			}

            AdvancedLabelPropertieses = alPropertyLst;
            
			#endregion
			li.SubItems[_subItemSelected].Text = EditBox.Text;
			EditBox.Hide();
		}

		private static Int32 Val(string value)
		{
			var result = string.Empty;
			if (value == null)
			{
				return 0;
			}
			result = Regex.Matches(value, @"\d+").Cast<Match>().Aggregate(result, (current, match) => current + (match?.ToString()));
			if (result == "")
			{
				result = "0";
			}
			if (value.Trim().StartsWith("-"))
			{
				return -int.Parse(result);
			}
			return int.Parse(result);
		}

		ListViewItem li;
		int X;
		private int _subItemSelected;
		private string _subItemText;

	    public void SMKDoubleClick(object sender, EventArgs e)
		{
			var x = X;
			var friendlyColumnIndex = 0;
			var rightMargin = Columns[0].Width;
			for (var index = 0; index < Columns.Count; index++)
			{
				if (x > friendlyColumnIndex && x < rightMargin)
				{
					_subItemSelected = index; // Display the subitem selected 
					break;
				}
				friendlyColumnIndex = rightMargin;
				rightMargin += index + 1 < Columns.Count ? Columns[index + 1].Width : 0;
			}
			_subItemText = li.SubItems[_subItemSelected].Text;
			EditBox.Size = new Size(rightMargin - friendlyColumnIndex, li.Bounds.Bottom - li.Bounds.Top);
			EditBox.Location = new Point(friendlyColumnIndex, li.Bounds.Y);
            #region Check on same label property

            if (_subItemSelected >= 1)
            {
                foreach (var alp in this.AdvancedLabelPropertieses)
                {
                    if (li.SubItems[0].Text.ToLower() == alp.Name.ToLower())
                    {
                        EditBox.Mask = alp.Mask;
                    }
                }

                #endregion
                EditBox.Show();
                EditBox.Text = _subItemText;
                EditBox.SelectAll();
                EditBox.Focus();
            }
        }

        public void SMKMouseDown(object sender, MouseEventArgs e)
		{
			li = GetItemAt(e.X, e.Y);
			X = e.X;
		}
	}
}
