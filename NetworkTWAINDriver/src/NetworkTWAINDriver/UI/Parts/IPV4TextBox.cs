/*
 * Splits an IPv4 address across four three-digit boxes laid over a background box and three dot
 * boxes, then checks and joins what they hold. The key handlers move the caret between boxes by
 * reading the box number out of each control's name, so the boxes must stay named textOct1 to
 * textOct4. Reaching three digits jumps to the next box, and leaving a box with an out-of-range
 * number pulls focus back to it. Text joins the raw box contents, while IPAddress normalises and
 * parses them and returns null on any failure.
 */
using System;
using System.Data;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace NetworkTWAINDriver.UI.Parts
{
    public partial class IPV4TextBox : UserControl
    {
        private const string numericRegex = "^[0-9]+$";

        public IPV4TextBox()
        {
            InitializeComponent();
        }

        private void IPV4TextBox_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Joins the raw box contents with dots and checks nothing, so empty boxes give text such
        /// as "192..1.".
        /// </summary>
        public override string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder(this.textOct1.Text);
                sb.Append(".");
                sb.Append(this.textOct2.Text);
                sb.Append(".");
                sb.Append(this.textOct3.Text);
                sb.Append(".");
                sb.Append(this.textOct4.Text);
                return sb.ToString().Substring(0, sb.Length);
            }
        }

        /// <summary>
        /// IPアドレスを返します（変換できない場合はnull）
        /// </summary>
        public IPAddress IPAddress
        {
            get
            {
                IPAddress ipAddr;
                // Each box goes through Convert.ToUInt16, which strips leading zeros ("010"
                // becomes "10") and throws on an empty box; the catch turns that into null. A
                // value like 300 converts but makes TryParse fail, which also gives null.
                try
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Convert.ToUInt16(this.textOct1.Text).ToString());
                    sb.Append(".");
                    sb.Append(Convert.ToUInt16(this.textOct2.Text).ToString());
                    sb.Append(".");
                    sb.Append(Convert.ToUInt16(this.textOct3.Text).ToString());
                    sb.Append(".");
                    sb.Append(Convert.ToUInt16(this.textOct4.Text).ToString());
                    if (!IPAddress.TryParse(sb.ToString().Substring(0, sb.Length), out ipAddr)) ipAddr = null;
                }
                catch
                {
                    ipAddr = null;
                }
                return ipAddr;
            }
        }

        private void textBG_Enter(object sender, EventArgs e)
        {
            this.textOct1.Focus();
            this.textOct1.Select();
        }

        /// <summary>
        /// Typing '.' moves focus to the next box, found from the number in the sender's name:
        /// "textOct2" gives 3, so "textOct3" is searched for among the child controls. The fourth
        /// box has no next box and stops here.
        /// </summary>
        private void textOct1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                Control t = ((Control)sender);

                if (t.Name.Equals("textOct4")) return;

                int num2 = Convert.ToInt32(t.Name.Replace("textOct", "")) + 1;
                Control[] ctl = this.Controls.Find("textOct" + num2.ToString(), true);
                if (ctl == null) return;
                this.ActiveControl = ctl[0];
                ctl[0].Focus();
            }
        }

        private void textOct1_Leave(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;

            // An empty box skips the range check.
            if (String.IsNullOrEmpty(t.Text)) return;

            int num = Convert.ToInt32(t.Text);

            // The first box accepts 1 to 253 and the others 0 to 255. An out-of-range value keeps
            // focus in the box and selects its text for retyping, so leaving textOct1 with 254
            // returns focus there.
            if (t.Name.Equals(this.textOct1.Name))
            {
                if (1 > num || 253 < num)
                {
                    this.ActiveControl = t;
                    t.Focus();
                    t.SelectAll();
                }
            }
            else
            {
                if (0 > num || 255 < num)
                {
                    this.ActiveControl = t;

                    t.Focus();
                    t.SelectAll();
                }
            }

        }

        private void textOct_KeyDown(object sender, KeyEventArgs e)
        {
            // Only unmodified keys navigate; with no modifier, KeyData equals the plain key code,
            // so the switch cases match.
            if (!e.Alt && !e.Control && !e.Shift)
            {
                Keys key = e.KeyData;

                switch (key)
                {
                    case Keys.Right:
                    case Keys.Down:
                        MoveTextCursorNext(sender);
                        break;
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Back:
                        MoveTextCursorForword(sender);
                        break;
                    // Keys.Decimal is the numeric-keypad point; the main-keyboard period is
                    // checked separately below through KeyValue.
                    case Keys.Decimal:
                        MoveTextDecimalNext(sender);
                        break;
                    case Keys.Home:
                        MoveTextCursorHead();
                        break;
                    case Keys.End:
                        MoveTextCursorTerm();
                        break;
                }

                int code = e.KeyValue;
                if ((int)Keys.OemPeriod == code)
                {
                    MoveTextDecimalNext(sender);
                }
            }
        }

        /// <summary>
        /// 現在のキャレット位置が文字列の終端だったら、次のテキストボックスの先頭に移動する
        /// </summary>
        /// <param name="sender"></param>
        private void MoveTextCursorNext(Object sender)
        {
            // The column is 1-based, so a caret after the last character of "12" (SelectionStart
            // 2) gives 3. That exceeds the length 2 and triggers the move; anywhere else the arrow
            // moves only within the box.
            int caretpoint = this.GetTextCursorPoint((TextBoxBase)sender);

            Control t = (Control)sender;

            if (t.Text.Length < caretpoint)
            {
                if (t.Name.Equals("textOct4")) return;

                int num2 = Convert.ToInt32(t.Name.Replace("textOct", "")) + 1;
                Control[] ctl = this.Controls.Find("textOct" + num2.ToString(), true);
                if (ctl == null) return;
                TextBox tb = (TextBox)ctl[0];
                this.ActiveControl = tb;
                tb.Focus();
                // The caret lands at the start of the next box, matching the rightward movement.
                tb.Select(0, 0);
            }
        }

        /// <summary>
        /// 現在のキャレットの列位置を返却する。
        /// 先頭は1からになる。
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        private int GetTextCursorPoint(TextBoxBase ctl)
        {
            // Counts the newlines before the caret to find the start of its line, then returns the
            // caret's offset from that start plus one. In these single-line boxes prevPos stays 0,
            // so the result is SelectionStart + 1.
            string aText = ctl.Text;
            int aCaretPos = ctl.SelectionStart;
            int currentLine = 1;
            int prevPos = 0;
            int pos = aText.IndexOf('\n', prevPos);

            while (pos < aCaretPos && pos > -1)
            {
                prevPos = pos + 1;
                currentLine++;
                pos = aText.IndexOf('\n', prevPos);
            }

            return aCaretPos - prevPos + 1;
        }

        private void MoveTextCursorForword(Object sender)
        {
            //キャレットの位置を返却
            int colPoint = this.GetTextCursorPoint((TextBoxBase)sender);
            Control t = (Control)sender;
            // Moves back when the caret is at the start (1-based column 1) or the box is empty. In
            // "123", a caret at 0 gives column 1 and moves; a caret at 1 gives 2 and stays.
            if (colPoint == 1 || string.IsNullOrEmpty(t.Text))
            {
                if (t.Name.Equals("textOct1")) return;

                int num2 = Convert.ToInt32(t.Name.Replace("textOct", "")) - 1;
                Control[] ctl = this.Controls.Find("textOct" + num2.ToString(), true);
                if (ctl == null) return;
                TextBox tb = (TextBox)ctl[0];
                this.ActiveControl = tb;
                tb.Focus();
                // Puts the caret at the end of the previous box, so leftward movement carries on
                // from there.
                tb.Select(tb.Text.Length, tb.Text.Length);
            }
        }

        private void MoveTextCursorHead()
        {
            this.ActiveControl = this.textOct1;
            this.textOct1.Focus();
            this.textOct1.Select(0, 0);
        }

        private void MoveTextCursorTerm()
        {
            this.ActiveControl = this.textOct4;
            this.textOct4.Focus();
            this.textOct4.Select(this.textOct4.Text.Length, this.textOct4.Text.Length);
        }

        private void MoveTextDecimalNext(Object sender)
        {
            Control t = (Control)sender;

            if (t.Name.Equals("textOct4")) return;

            // An empty box does not advance, so a period typed before any digit is ignored. The
            // next box gets its whole text selected, so typing replaces it.
            if (t.Text.Length > 0)
            {
                int num2 = Convert.ToInt32(t.Name.Replace("textOct", "")) + 1;
                Control[] ctl = this.Controls.Find("textOct" + num2.ToString(), true);
                if (ctl == null) return;
                TextBox tb = (TextBox)ctl[0];
                this.ActiveControl = tb;
                tb.Focus();
                tb.SelectAll();
            }
        }

        private void textOct1_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            // Blocks every character outside '0' to '9', then lets backspace (8) and the control
            // characters 22, 3 and 24 through again.
            if (e.KeyChar < '0' || '9' < e.KeyChar)
            {
                e.Handled = true;
            }
            if (8 == e.KeyChar)
            {
                e.Handled = false;
            }

            if (22 == e.KeyChar || 3 == e.KeyChar || 24 == e.KeyChar)
            {
                e.Handled = false;
            }
        }

        private void textOct1_TextChanged(object sender, EventArgs e)
        {
            if (sender.GetType().Equals(typeof(System.Windows.Forms.TextBox)))
            {
                TextBox t = (TextBox)sender;

                if (t.TextLength > 0)
                {
                    Regex r = null;
                    // The pattern grows with the length but is not anchored, so it only asks
                    // whether that many consecutive digits appear. Text that fails, such as a
                    // pasted "1a", is cleared.
                    if (t.TextLength == 1)
                    {
                        r = new Regex("[0-9]");
                    }
                    else if (t.TextLength == 2)
                    {
                        r = new Regex("[0-9][0-9]");
                    }
                    else
                    {
                        r = new Regex("[0-9][0-9][0-9]");
                    }

                    if (r.IsMatch(t.Text))
                    {
                        // A third digit completes the octet and jumps to the next box, so typing
                        // "192" in the first box selects the second box's text.
                        if (t.TextLength == 3)
                        {
                            this.MoveTextDecimalNext(sender);
                        }
                    }
                    else
                    {
                        ((TextBox)sender).Text = "";
                    }
                }
            }
        }

        private void textBox_BG_Enter(object sender, EventArgs e)
        {
            this.ActiveControl = textOct1;
            this.textOct1.Focus();
        }

        /// <summary>
        /// The getter reports only the background box. The setter changes it and the four octet
        /// boxes together and leaves the dot boxes as they are.
        /// </summary>
        public Boolean Enable
        {
            get
            {
                return this.textBox_BG.Enabled;
            }
            set
            {
                this.textBox_BG.Enabled = value;
                this.textOct1.Enabled = value;
                this.textOct2.Enabled = value;
                this.textOct3.Enabled = value;
                this.textOct4.Enabled = value;
            }
        }

        private void textBox_BG_Enter_1(object sender, EventArgs e)
        {
            this.ActiveControl = this.textOct1;
        }

        /// <summary>
        /// The background and dot boxes hand focus to the octet box on their left; clicking the
        /// first dot lands in textOct1.
        /// </summary>
        private void pointOct1_Enter(object sender, EventArgs e)
        {
            this.ActiveControl = this.textOct1;
        }

        private void pointOct2_Enter(object sender, EventArgs e)
        {
            this.ActiveControl = this.textOct2;
        }

        private void pointOct3_Enter(object sender, EventArgs e)
        {
            this.ActiveControl = this.textOct3;
        }
    }
}
