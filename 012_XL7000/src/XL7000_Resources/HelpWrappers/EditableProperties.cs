/*
 * A details-mode list view that lets the user change a row's value in place by overlaying a masked
 * text box or a drop-down on it. A mouse-down records the row and the X position under the
 * pointer. The following click or double-click works out the column, sizes the overlay to the row,
 * and finds the row's column info by matching the first column's text against each entry's
 * Description. That entry decides whether the text box with its mask, a drop-down filled from its
 * pipe-separated values, or the OnVectorEdit event is used. Enter or leaving the editor writes its
 * text back into the selected subitem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace XL7000.XL7000_Resources.HelpWrappers
{
    /// <summary>
    /// Its a modification of a list view wich makes it possible to edit some items in the list instead of only viewing it
    /// </summary>
    public class EditableProperties : ListView
    {
        /// <summary>
        /// Handler signature for OnVectorEdit: it receives the matched column info and the current
        /// text of the row's second column.
        /// </summary>
        public delegate void delVector(strucColumnInfo colInfo, string value);

        /// <summary>
        /// Both editors are shared by all rows and are repositioned over the clicked row each time.
        /// </summary>
        public readonly ComboBox ComboBox = new ComboBox();
        public readonly MaskedTextBox EditBox = new MaskedTextBox();
        /// <summary>
        /// Row under the pointer at the last mouse-down; null when the press landed on empty space.
        /// </summary>
        public ListViewItem LI;
        /// <summary>
        /// Column index found by the last click; it keeps its previous value when the click X lies
        /// on no column.
        /// </summary>
        public int SubItemSelected;
        private string _subItemText;
        private List<strucColumnInfo> _inputVariables;
        /// <summary>
        /// Pointer X from the last mouse-down, in list client coordinates, used by the click
        /// handler's column hit test.
        /// </summary>
        private int _x;


        /// <summary>
        /// Konstruktor
        /// </summary>
        public EditableProperties()
        {
            Font = new Font("Microsoft Sans Serif", (float)9.75, FontStyle.Regular, GraphicsUnit.Point, 0);
            FullRowSelect = true;
            Size = new Size(0, 0);
            TabIndex = 0;
            View = View.Details;
            MouseDown += SMKMouseDown;
            // Click and DoubleClick both open the editor, so a single click on a value already
            // starts editing.
            DoubleClick += SMKDoubleClick;
            Click += SMKDoubleClick;
            GridLines = true;
            EditBox.Size = new Size(0, 0);
            EditBox.Location = new Point(0, 0);
            // The editors are child controls of the list so they float over its rows. They stay
            // hidden until a click places them.
            Controls.AddRange(new Control[] { EditBox });
            EditBox.KeyPress += EditOver;
            EditBox.LostFocus += FocusOver;
            EditBox.BackColor = SystemColors.ControlLightLight;
            // The invariant culture makes mask separators, such as decimal and date separators,
            // the same on every system.
            EditBox.Culture = CultureInfo.InvariantCulture;
            EditBox.BorderStyle = BorderStyle.Fixed3D;
            EditBox.Hide();
            EditBox.Text = "";

            ComboBox.Size = new Size(0, 0);
            ComboBox.Location = new Point(0, 0);
            Controls.AddRange(new Control[] { ComboBox });
            ComboBox.KeyPress += EditOver;
            ComboBox.LostFocus += FocusOver;
            // DropDownList limits input to the listed choices.
            ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            ComboBox.BackColor = SystemColors.ControlLightLight;
            ComboBox.Hide();
            ComboBox.Text = "";
        }

        public List<strucColumnInfo> InputVariables
        {
            // Created on first read so callers can add entries without assigning a list.
            get => _inputVariables ?? (_inputVariables = new List<strucColumnInfo>());
            set => _inputVariables = value;
        }

        /// <summary>
        /// Determines the datatype T for input validation
        /// </summary>
        public Type ValidationType { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Sets the listviewsubitem to the edited value with enter - keypress.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs" /> instance containing the event data.</param>
        private void EditOver(object sender, KeyPressEventArgs e)
        {
            // Enter commits. The text box value is written first, then replaced by the drop-down
            // value while the drop-down is showing.
            if (e.KeyChar == '\r')
            {
                LI.SubItems[SubItemSelected].Text = EditBox.Text;
                if (ComboBox.Visible)
                {
                    LI.SubItems[SubItemSelected].Text = ComboBox.Text;
                }
                EditBox.Hide();
            }
            // Escape (27) puts the old value back into both editors before hiding them, so the
            // LostFocus that follows writes the subitem unchanged.
            if (e.KeyChar == 27)
            {
                EditBox.Text = _subItemText;
                ComboBox.Text = _subItemText;
                EditBox.Hide();
                ComboBox.Hide();
            }
        }

        /// <summary>
        /// Sets the listviewsubitem to the edited value with losing focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void FocusOver(object sender, EventArgs e)
        {
            // Leaving an editor commits the same way as Enter, with the drop-down text taking
            // precedence.
            LI.SubItems[SubItemSelected].Text = EditBox.Text;
            if (ComboBox.Visible)
            {
                LI.SubItems[SubItemSelected].Text = ComboBox.Text;
            }
            EditBox.Hide();
            ComboBox.Hide();
        }

        /// <summary>
        /// make the vector-damn thing editable
        /// </summary>
        public event delVector OnVectorEdit;

        //
        // Summary:
        //     Describes a column of a Editable Properties
        [Serializable]
        public struct strucColumnInfo
        {
            // Summary:
            //     Gets or sets the text on the list for display
            public string ComboboxValues;
            public string Default;
            //
            // Summary:
            //     Gets or sets the byte-type of the variable.
            public string Type;
            //
            // Summary:
            //     Gets or sets a value indicating whether the value is alphanumeric.
            public bool Alphanumeric;
            //
            // Summary:
            //     Gets or sets a value indicating whether the value is a Tuple.
            public bool IsTuple;
            //
            // Summary:
            //     Gets or sets a value indicating whether the value is a Vector.
            public bool IsVector;
            //
            // Summary:
            //     Gets or sets a value indicating whether the value is a list or simplified as
            //     a bitmap (list).
            public bool IsList;
            //
            // Summary:
            //     Gets or sets numbers of items within tuple, vector or list (bitmap)
            public int ItemCount;
            /// <summary>
            /// Entries with a null Name are skipped during lookup.
            /// </summary>
            public string Name;
            /// <summary>
            /// Compared case-insensitively with the row's first-column text to find the entry for a
            /// clicked row.
            /// </summary>
            public string Description;
            //
            // Summary:
            //     Gets or sets the allowed minimum of the variable.
            public long Min;
            //
            // Summary:
            //     Gets or sets the allowed maximum of the variable.
            public long Max;
            //
            // Summary:
            //     Gets or sets a value indicating whether the restart is needed.
            public bool RestartNeeded;
            //
            // Summary:
            //     Gets or sets a value indicating whether parameter is only valid in debug mode?.
            public bool Debug;
            //
            // Summary:
            //     Gets or sets a value indicating whether not implemented (RFU).
            public bool NotImplemented;
            //
            // Summary:
            //     Gets or sets a value indicating whether printer is in idle mode only.
            public bool IdleOnly;
            //
            // Summary:
            //     Gets or sets a value indicating whether the parameter is a simple index value
            //     (UInt16).
            public bool Index;
            // Summary:
            //     Mask to indicate formatting of inputstring e. g. "dd.mm.yy hh:nn"
            public string Mask;
            //
            // Summary:
            //     Gets or sets a value indicating whether the parameter is numeric.
            public bool IsNumeric;
            //
            // Summary:
            //     Gets or sets a value indicating whether the parameter was changed by user.
            public bool Changed;
            public string UnitName;
            //
            // Summary:
            //     Gets or sets a value indicating whether the parameter depends on unit 7 .. 12
            public bool Mm12ToMm;
            public string OriginalUnitName;
            //
            // Summary:
            //     Gets the type of the validating.
            public Type ValidatingType;
            //
            // Summary:
            //     Gets or sets a value indicating whether the parameter should be displayed.
            public bool Visible;
        };

        /// <summary>
        /// Runs on every click and double-click after SMKMouseDown has set LI and _x. Any
        /// exception, such as a null LI after clicking below the last row, ends it silently without
        /// opening an editor.
        /// </summary>
        public void SMKDoubleClick(object sender, EventArgs e)
        {
            try
            {
                var mouseX = _x;
                int hitX = 0;
                var hitCol = Columns[0].Width;
                // Walks the column bounds left to right, adding the next column's width to the
                // right edge after each test. The bounds are exclusive, so a click exactly on a
                // border selects no new column.
                for (var cols = 0; cols < Columns.Count; cols++)
                {
                    if (mouseX > hitX && mouseX < hitCol)
                    {
                        SubItemSelected = cols;
                        break;
                    }
                    hitX = hitCol;
                    hitCol = hitCol + (cols + 1 < Columns.Count ? Columns[cols + 1].Width : 0);
                }
                // Kept so the editor can preselect the whole old value.
                _subItemText = LI.SubItems[SubItemSelected].Text;

                var iEditBoxWidthOffset = 15;
                // Overlay width is column 1 minus column 2 minus 15 pixels, later widened by 100:
                // with widths 200 and 60 it is 125, then 225. This needs at least three columns;
                // with fewer, the indexer throws and the catch ends the handler.
                EditBox.Size = new Size(Columns[1].Width - Columns[2].Width - iEditBoxWidthOffset,
                    LI.Bounds.Bottom - LI.Bounds.Top);
                // Always placed at the left edge of column 1 and the row's top, whichever column
                // was clicked.
                EditBox.Location = new Point(Columns[0].Width, LI.Bounds.Y);
                EditBox.TextAlign = HorizontalAlignment.Right;

                ComboBox.Size = new Size(Columns[1].Width - Columns[2].Width - iEditBoxWidthOffset,
                    LI.Bounds.Bottom - LI.Bounds.Top);
                ComboBox.Location = new Point(Columns[0].Width, LI.Bounds.Y);

                // Clicks in the first column, which holds the names, open no editor.
                if (SubItemSelected < 1)
                {
                    return;
                }

                var colCounter = 0;
                // colCounter tracks the entry's position, so _inputVariables[colCounter] is the
                // same entry as colInfo. If several entries match, the last one's settings win
                // because the loop does not stop.
                foreach (var colInfo in InputVariables)
                {
                    if (colInfo.Name != null)
                    {
                        if (LI.SubItems[0].Text.ToLower() == colInfo.Description.ToLower())
                        {
                            if (colInfo.Type != "")
                            {
                                // The mask is set only when Type is non-empty; otherwise the mask
                                // from the previous edit stays.
                                EditBox.Mask = colInfo.Mask;
                            }

                            var inputVar = _inputVariables[colCounter];
                            // In ReadOnly mode visibility is left as is. Both editors are hidden
                            // after every edit, so no editor appears.
                            if (!ReadOnly)
                            {
                                // A null ComboboxValues selects the text box; any non-null value
                                // selects the drop-down.
                                EditBox.Visible = inputVar.ComboboxValues == null;
                                ComboBox.Visible = inputVar.ComboboxValues != null;
                            }
                            if (ComboBox.Visible)
                            {
                                ComboBox.Items.Clear();
                                // Values are split on '|', so "Off|On|Auto" yields three choices.
                                ComboBox.Items.AddRange(inputVar.ComboboxValues.Split("|".ToCharArray()[0]));
                            }

                            // Tuple and vector values go to OnVectorEdit instead of the inline
                            // editors; without a subscriber they fall through to normal editing.
                            if (inputVar.IsTuple || inputVar.IsVector)
                            {
                                if (OnVectorEdit != null)
                                {
                                    OnVectorEdit(inputVar, LI.SubItems[1].Text);
                                    return;
                                }
                            }
                            EditBox.Text = _subItemText;
                            ComboBox.Text = _subItemText;
                        }
                    }
                    colCounter++;
                }

                // Visible was set above only to choose the editor. Show and Focus bring it up with
                // the old value fully selected.
                if (EditBox.Visible)
                {
                    EditBox.Show();
                    EditBox.Focus();
                    EditBox.SelectionStart = 0;
                    EditBox.SelectionLength = _subItemText.Length;
                    EditBox.SelectAll();
                    // The width was reset by the sizing above, so the extra 100 pixels do not
                    // accumulate across clicks.
                    EditBox.Width += 100;
                }
                else if (ComboBox.Visible)
                {
                    ComboBox.Show();
                    ComboBox.Focus();
                    ComboBox.SelectionStart = 0;
                    ComboBox.SelectionLength = _subItemText.Length;
                    ComboBox.SelectAll();
                    ComboBox.Width += 100;
                }
            }
            catch (Exception)
            {
            }
        }

        public void SMKMouseDown(object sender, MouseEventArgs e)
        {
            // GetItemAt returns null when no row is under the pointer.
            LI = GetItemAt(e.X, e.Y);
            _x = e.X;
        }
    }
}
