/*
 * A WPF TextBox that accepts only text forming a decimal number within Minimum..Maximum, with at
 * most DecimalPlaces fraction digits, and that steps Value with the mouse wheel or the Up and Down
 * keys. Setting Value runs its coerce callback, which writes the number into the box. Each
 * accepted text change that is not blank, a lone "-" or text with a space is copied into inputBuff
 * at once. OnKeyDown filters keystrokes and on Enter runs TextCheck to round, clamp and commit. On
 * focus loss, TextCheck runs on inputBuff, so whatever text was last accepted is normalized into
 * Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;

namespace PRILEREN.PublicFunction
{
    class PublicFuntion_NumericTextBox1 : TextBox
    {
        public PublicFuntion_NumericTextBox1()
        {
            // On focus loss, the last accepted text is rounded and clamped into Value.
            this.LostFocus += new RoutedEventHandler(NumericBox_LostFocus);
        }
        /// <summary>
        /// Hidden from the designer's property grid and IntelliSense, but it reads and writes
        /// TextBox.Text directly, so OnTextChanged still runs for every assignment.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        new public string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }

        }
        /// <summary>
        /// With no metadata this starts at 0, which keeps the decimal point key out in OnKeyDown;
        /// TextCheck passes it to Math.Round as the number of places.
        /// </summary>
        public static readonly DependencyProperty DecimalProperty =
            DependencyProperty.Register("DecimalPlaces",
                      typeof(UInt16),
                      typeof(PublicFuntion_NumericTextBox1));
        /// <summary>
        /// 小数位数,0表示不能输入小数
        /// </summary>
        [Category("输入设置"), Description("小数位数,0表示不能输入小数")]
        public UInt16 DecimalPlaces
        {
            get
            {
                return (UInt16)GetValue(DecimalProperty);
            }
            set
            {
                SetValue(DecimalProperty, value);
            }
        }

        /// <summary>
        /// Starts at 0, because DefaultValue only informs designers. The signs of Maximum and
        /// Minimum choose the branch of OnTextChanged that validates typed text.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum",
                      typeof(decimal),
                      typeof(PublicFuntion_NumericTextBox1));
        /// <summary>
        /// 可输入的最大值
        /// </summary>
        [DefaultValue(0), Category("输入设置"), Description("可输入的最大值")]
        public decimal Maximum
        {
            get
            {
                return (decimal)GetValue(MaximumProperty);
            }
            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        /// <summary>
        /// A negative value enables the minus key in OnKeyDown; TextCheck also assigns Minimum when
        /// the text cannot be converted.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum",
                      typeof(decimal),
                      typeof(PublicFuntion_NumericTextBox1));
        /// <summary>
        /// 可输入的最小值
        /// </summary>
        [DefaultValue(0), Category("输入设置"), Description("可输入的最小值")]
        public decimal Minimum
        {
            get
            {
                return (decimal)GetValue(MinimumProperty);
            }
            set
            {
                SetValue(MinimumProperty, value);
            }
        }
        /// <summary>
        /// The third argument of PropertyMetadata is a coerce callback, so OnValueChanged runs on
        /// each assignment and what it returns is stored.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", 
                      typeof(decimal), 
                      typeof(PublicFuntion_NumericTextBox1), 
                      new PropertyMetadata((decimal)0, null, OnValueChanged));
        /// <summary>
        /// 数值
        /// </summary>
        [DefaultValue(0), Category("输入设置"), Description("数值")]
        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool isRefreshCurve = false;
        /// <summary>
        /// Amount moved per wheel notch; left at 0, the wheel only pulls out-of-range text to the
        /// nearest bound.
        /// </summary>
        public static readonly DependencyProperty MouseWheelProperty =
           DependencyProperty.Register("MouseWheelNum",
                     typeof(decimal),
                     typeof(PublicFuntion_NumericTextBox1));
        /// <summary>
        /// 鼠标滚轮值
        /// </summary>
        [DefaultValue(0), Category("鼠标滚轮设置"), Description("鼠标滚轮值")]
        public decimal MouseWheelValue
        {
            get
            {
                return (decimal)GetValue(MouseWheelProperty);
            }
            set
            {
                SetValue(MouseWheelProperty, value);
            }
        }

        /// <summary>
        /// Amount moved per Up or Down press in OnPreviewKeyDown, clamped at the bounds like the
        /// wheel step.
        /// </summary>
        public static readonly DependencyProperty KeyDownUpAndDownProperty =
    DependencyProperty.Register("KeyDownUpAndDownNum",
              typeof(decimal),
              typeof(PublicFuntion_NumericTextBox1));
        /// <summary>
        /// 方向键盘按下改变布景
        /// </summary>
        [DefaultValue(0), Category("方向键盘按下改变布景"), Description("方向键盘按下改变布景")]
        public decimal KeyDownUpAndDownValue
        {
            get
            {
                return (decimal)GetValue(KeyDownUpAndDownProperty);
            }
            set
            {
                SetValue(KeyDownUpAndDownProperty, value);
            }
        }
        #region 
        //绑定数值
        private static object OnValueChanged(DependencyObject d, object baseValue)
        {
            // The number is shown with decimal's ToString, which follows the current culture and
            // keeps trailing zeros of the scale (2.50m shows as "2.50"); the value itself is
            // returned unchanged.
            var value = (decimal)baseValue;
            var n = d as PublicFuntion_NumericTextBox1;
            //显示
            n.Text = value.ToString();
            return value;
        }
        public bool isSend = true;
        #region 失去焦点判断
        /// <summary>
        /// Last accepted text. It starts empty, and Convert.ToDecimal throws on an empty string, so
        /// losing focus before any valid text was entered sets Value to Minimum.
        /// </summary>
        public string inputBuff = string.Empty;
        /// <summary>
        /// 判断输入框是否有值或符合范围
        /// 失去焦点判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void NumericBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // inputBuff holds the last text that passed the checks, not the text shown now.
            // TextCheck rounds, clamps and sets Value from it.
            //显示最后输入的数值
            TextCheck(inputBuff);
        }
        #endregion
        #endregion
        #region 正则表达式
        /// <summary>
        /// 数据改变 正则表达式
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Only the first change is examined; its Offset and AddedLength mark the inserted
            // characters so they can be removed again.
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);
            int offset = change[0].Offset;
            // Deletions are never reverted, so the box may be emptied or left holding just "-".
            if (change[0].AddedLength > 0)
            {
                decimal num = 0;
                // Range entirely below zero: only the lower bound is checked, since prefixes of
                // valid numbers are larger. With Minimum -80 and Maximum -10, "-3" is kept
                // although it exceeds -10, "-30" is kept, and "-300" is cut back.
                if ((Maximum < 0))
                {
                    // decimal.TryParse tolerates surrounding white space and thousands separators,
                    // hence the separate space and comma tests.
                    if (!decimal.TryParse(Text, out num) || Text.Contains(" ") || Text.Contains(",")
                    || num < Minimum)
                    {
                        // A bare "-" does not parse but must stay so a negative number can be
                        // typed.
                        if (Text != "-")
                        {
                            // Cutting the inserted characters restores the prior text, and the
                            // caret returns to the insertion point.
                            Text = Text.Remove(offset, change[0].AddedLength);
                            this.Select(offset, 0);
                        }
                    }
                }
                else if ((Minimum > 0))
                {
                    // Range entirely above zero: only the upper bound is checked, since prefixes
                    // are smaller. With Minimum 20 and Maximum 60, "2" and "25" stay and "250" is
                    // removed; a "-" never parses and is always removed here.
                    if (!decimal.TryParse(Text, out num) || num > Maximum ||
                    Text.Contains(" ") || Text.Contains(","))
                    {
                        Text = Text.Remove(offset, change[0].AddedLength);
                        this.Select(offset, 0);
                    }
                }
                else
                {
                    // Range containing zero, including both bounds at 0: both bounds apply. With
                    // Minimum -30 and Maximum 30, "3" and "-3" pass and "300" is removed; with
                    // both bounds at 0 only text that parses to zero survives.
                    if (!decimal.TryParse(Text, out num) || num > Maximum ||
                    Text.Contains(" ") || Text.Contains(",") || num < Minimum)
                    {
                        if (Text != "-")
                        {
                            Text = Text.Remove(offset, change[0].AddedLength);
                            this.Select(offset, 0);
                        }
                    }
                }
            }
            // Runs after deletions and rejected insertions too, so inputBuff tracks the text left
            // after the checks, except blank text, a lone "-" or text with a space.
            if (!Text.Equals("") && !Text.Equals("-") && !Text.Contains(" "))
            {
                //失去焦点发送
                inputBuff = Text;
            }
        } 
        #endregion
        #region 按键
        /// <summary>
        /// 按键 判断键盘输入是否符合要求
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            #region 正则表达式
            // DecimalIndex is -1 without a point; it and the caret position decide which
            // characters pass.
            int DecimalIndex = Text.IndexOf('.');
            // Enter skips the filtering and instead tries to commit the text.
            if (e.Key != Key.Return)
            {
                // Digits 1 to 9 pass without a point or before it; after it they pass only while
                // the fraction is shorter than DecimalPlaces. With DecimalPlaces 3, "0.12" gives 4
                // - 1 - 1 = 2 < 3, so one more digit fits; at "0.125" the count is 3 and the key
                // is refused.
                if (e.Key >= Key.NumPad1 && e.Key <= Key.NumPad9 || e.Key >= Key.D1 && e.Key <= Key.D9)//目前可以支持输入数值范围100000000000000000000000 0.000000000000000000000000000001
                {
                    isSend = false;
                    if (DecimalIndex != -1)//如果存在小数点
                    {
                        if (this.SelectionStart > DecimalIndex)//小数点在前
                        {
                            if (this.Text.Length - DecimalIndex - 1 < DecimalPlaces)////足够多的小数位数，应允许输入原本允许输入的所有数值
                            {
                                e.Handled = false;
                                return;
                            }
                        }
                        else//小数点在后 小数点前数值输入
                        {
                            e.Handled = false;
                            return;
                        }
                    }
                    else
                    {
                        e.Handled = false;
                        return;
                    }
                }
                else if (e.Key == Key.D0 || e.Key == Key.NumPad0)//0
                {
                    isSend = false;
                    // At position 0 a zero always passes. Otherwise the text is non-empty, so
                    // Substring is safe; a zero passes if the text does not begin with "0", or in
                    // "0.x" form while the fraction has room, which blocks "00".
                    if (SelectionStart > 0)
                    {
                        //除非这个数的第l位为0 否则输入0 通过
                        if (Text.Substring(0, 1) != "0")
                        {
                            e.Handled = false;
                            return;
                        }
                        else if (DecimalIndex == 1)//011要多注意
                        {
                            if (Text.Length - DecimalIndex - 1 < DecimalPlaces)////足够多的小数位数，应允许输入原本允许输入的所有数值
                            {
                                e.Handled = false;
                                return;
                            }
                        }
                    }
                    else
                    {
                        e.Handled = false;
                        return;
                    }
                }
                else if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)//小数点
                {
                    // Only one point is allowed, and none when DecimalPlaces is 0.
                    if (DecimalIndex == -1 && DecimalPlaces > 0)//如果文本框不存在小数点
                    {
                        isSend = false;
                        if (this.SelectionStart == 0)
                        {
                            // The whole text is replaced with "0." when the point is typed at the
                            // start.
                            this.Text = "0.";//直接在起始位置直接输入小数点默认进行补0
                        }
                        e.Handled = false;
                        return;
                    }
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)//负号
                {
                    isSend = false;
                    //负数 文本框不存在负数  光标位置在起点
                    if (Minimum < 0 && this.Text.IndexOf('-') == -1 && this.SelectionStart == 0)
                    {
                        e.Handled = false;
                        return;
                    }
                }
                // Every key not let through above ends here marked handled, for example a digit
                // past DecimalPlaces or a second minus.
                e.Handled = true;
            }
            else if ((!Text.Equals("") && !Text.Equals("-") && !Text.Contains(" ") && this.TextCheck(Text)))
            {
                //失去焦点发送
                inputBuff = Text;
                // TextCheck has already rounded and clamped Value, and the callback has rewritten
                // Text. With Minimum 0, Maximum 100 and DecimalPlaces 1, Enter on "2.25" stores
                // "2.2".
                isSend = true;
            }
            #endregion
        } 
        #endregion
        #region 鼠标滚轮函数
        /// <summary>
        /// 鼠标滚轮 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            isSend = true;
            decimal textNum;
            // Text that does not parse, such as "." or "-.", is left alone, as an empty box is.
            if (!Text.Equals("") && !Text.Equals("-") && !Text.Contains(" ") && decimal.TryParse(Text, out textNum))
            {
                // Text such as "." or "-." is no number, so it is skipped like an empty box.
                this.Value = textNum;//文本内容数值
                #region 增量
                //在数据是正常的数值时
                if (Value <= this.Maximum && Value >= this.Minimum)
                {
                    // Steps stop at the bounds: with Minimum 0, Maximum 20 and MouseWheelValue 4,
                    // "18" wheeled up becomes 20 and "3" wheeled down becomes 0. A Delta of 0
                    // falls into the downward branch.
                    if (e.Delta > 0)
                    {
                        if ((Value + MouseWheelValue) >= this.Maximum)
                        {
                            this.Value = this.Maximum;
                        }
                        else
                        {
                            this.Value = this.Value + MouseWheelValue;
                        }
                    }
                    else
                    {
                        if ((Value - MouseWheelValue) <= this.Minimum)
                        {
                            this.Value = this.Minimum;
                        }
                        else
                        {
                            this.Value = this.Value - MouseWheelValue;
                        }
                    }
                }
                //数据是非正常值时
                else
                {
                    //当数值大于最大值
                    if (Value > this.Maximum)
                    {
                        // Out-of-range text, which the one-sided checks in OnTextChanged can
                        // leave, is only pulled to the nearest bound, with no step applied.
                        this.Value = this.Maximum;
                    }
                    //数值小于最小值
                    else if (Value < this.Minimum)
                    {
                        this.Value = this.Minimum;
                    }
                }

                #endregion
            }
        }
        #endregion
        #region 方向键盘
        //onkeydown的时候 发送焦点值 输入进去
        /// <summary>
        /// 方向键盘
        /// </summary>
        /// <param name="e"></param>
        /// <method>KeyDown中为功能,Up中为响应;</method>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // This tunneling handler runs before OnKeyDown. Up and Down are not marked handled
            // here, so they still reach OnKeyDown.
            base.OnPreviewKeyDown(e);
            //按下键盘并判断文本框的数值符合规则释放才响应
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                isSend = true;
                //常理性数据值
                decimal textNum;
                if ((!Text.Equals("") && !Text.Equals("-") && !Text.Contains(" ") && decimal.TryParse(Text, out textNum)))
                {
                    //文本框数值
                    this.Value = textNum;
                    //在数据是正常的数值时
                    if (Value <= Maximum && Value >= Minimum)
                    {
                        if (e.Key == Key.Down)
                        {
                            // With Minimum 0 and a step of 10, Down on "7" yields 0 instead of -3.
                            if ((Value - KeyDownUpAndDownValue) <= Minimum)
                            {
                                Value = Minimum;
                            }
                            else
                            {
                                Value -= KeyDownUpAndDownValue;
                            }
                        }
                        else if (e.Key == Key.Up)
                        {
                            // With Maximum 50 and a step of 10, Up on "45" yields 50.
                            if ((Value + KeyDownUpAndDownValue) >= this.Maximum)
                            {
                                Value = this.Maximum;
                            }
                            else
                            {
                                Value += KeyDownUpAndDownValue;
                            }
                        }
                    }
                    //数据是非正常值时
                    else
                    {
                        //当数值大于最大值
                        if (Value > this.Maximum)
                        {
                            this.Value = this.Maximum;
                        }
                        //数值小于最小值
                        else if (Value < this.Minimum)
                        {
                            this.Value = this.Minimum;
                        }
                    }
                }
            }
            else
            {
                isSend = false;
            }
        }
        #endregion
        #region 键盘弹起
        /// <summary>
        /// 键盘弹起 释放按键
        /// </summary>
        /// <method>KeyDown中为功能,Up中为响应;</method>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            isSend = true;
        }
        #endregion
        #region 比较数据
        /// <summary>
        /// 判断输入是否符合条件
        /// 比较数据
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private bool TextCheck(string input)
        {
            try
            {
                // Convert.ToDecimal uses the current culture and throws for empty, malformed or
                // overflowing text; every such throw is caught below.
                decimal num = System.Convert.ToDecimal(input);
                //如果有小数输入
                if (DecimalPlaces > 0)
                {
                    // Decimal rounding is half to even, so 1.235 at 2 places gives 1.24 and 1.245
                    // gives 1.24; more than 28 places throws and is caught.
                    num = Math.Round(num, DecimalPlaces);
                }
                // When both bounds are 0, no clamping is done.
                if ((Minimum != 0) || (Maximum != 0))
                {
                    if (num < Minimum)
                    {
                        num = Minimum;
                    }
                    else if (num > Maximum)
                    {
                        num = Maximum;
                    }
                }
                // Setting Value rewrites Text through the coerce callback, so the corrected number
                // is displayed.
                Value = num;
            }
            catch
            {
                //报错了将最小值赋值道数值框
                Value = Minimum;
                // False keeps the Enter branch of OnKeyDown from storing the text.
                return false;
            }
            return true;
        }
        #endregion
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // A double click selects all the text, so typing replaces the whole number.
            this.SelectAll();
            base.OnMouseDoubleClick(e);
        }
    }
}
