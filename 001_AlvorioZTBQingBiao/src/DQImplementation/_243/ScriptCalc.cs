/*
 * Evaluates infix arithmetic over decimals in two passes. First an operator stack rewrites the
 * formula into postfix tokens separated by '|'. Then a value stack reduces those tokens. Any name,
 * or name with parenthesised arguments, becomes one token whose value must come from a
 * VariableEventHandler. Setting L only stores the formula; each read of Val evaluates it again
 * with the Variable event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace Alvorio.ZTB.QingBiao.DQImplementation._243
{
    /// <summary>
    /// 用于开发脚本控件的几种不同的函数
    /// </summary>
    public class ScriptCalc
    {
        /// <summary>
        /// 公式里的未知变量的值改变时触发的事件
        /// </summary>
        public event VariableEventHandler Variable;
        /// <summary>
        /// The handler receives the token text and must write its value into Value and set Accept
        /// to exactly 1. Any other Accept makes CalcStr throw.
        /// </summary>
        public delegate void VariableEventHandler(ref string Variable, ref decimal Value, ref decimal Accept);

        /// <summary>
        /// 公式
        /// </summary>
        private string paraL;
        public string L
        {
            get { return paraL; }
            set { paraL = value; }
        }

        /// <summary>
        /// 公式计算并返回的结果
        /// </summary>
        public decimal Val
        {
            get
            {
                // Nothing is cached: every read parses L again and may fire Variable again.
                return CalcStr(L, Variable);
            }
        }

        /// <summary>
        /// 计算由数字组成并可能带有四则运算符的字符串。如果字符串中有变量，则提示未知变量
        /// </summary>
        /// <param name="Expression">传入的字符串</param>
        /// <returns></returns>
        public static decimal CalcStr(string Expression)
        {
            return CalcStr(Expression, null);
        }
        /// <summary>
        /// 计算由数字组成并可能带有四则运算符的字符串。
        /// </summary>
        /// <param name="Expression">公式字符串</param>
        /// <param name="outfun">赋值事件。当公式中出现重复变量时每个变量值改变都会触发此事件。也可能在仅有一个变量时触发此事件</param>
        /// <returns></returns>
        public static decimal CalcStr(string Expression, VariableEventHandler outfun)
        {
            // s holds '(' and pending operators, and output collects postfix tokens, each followed
            // by '|'.
            Stack<string> s = new Stack<string>();
            string output = "";
            int pos = 0;
            while (pos < Expression.Length)
            {
                // A '-' is read as part of a number only at the start or right after '(', so
                // "(-5+2)" yields the token -5. Every other '-' goes to the operator branch.
                if (Expression[pos] == ' ')            //空格
                { pos++; continue; }
                else if (Expression[pos].ToString() == "(")    //左括弧
                {
                    s.Push("(");
                    pos++;
                }
                else if (Char.IsNumber(Expression[pos]) || (pos == 0 && Expression[pos] == '-') || (pos > 0 && Expression[pos - 1] == '(' && Expression[pos] == '-'))  //数字
                    output += GetNum(Expression, ref pos) + "|";               //读取连续的数字，小数点，正负符号
                else if (Expression[pos].ToString() == ")")    //右括弧 
                {
                    string str = "";
                    // Moves operators to output until the matching '(', which is dropped. A ')'
                    // with no '(' empties the stack, and Pop throws InvalidOperationException.
                    while ((str = s.Pop()) != "(")
                        output += str + "|";
                    pos++;
                }
                else if (IsOperate(Expression[pos]))             //运算符
                {
                    string op = Expression[pos].ToString();

                    while (s.Count > 0)
                    {
                        string top = s.Peek();
                        // Stacked operators of equal or higher precedence are output first, which
                        // keeps left-to-right order. For example, "8-3-2" gives 8|3|-|2|- = 3,
                        // while "2+3*4" gives 2|3|4|*|+ = 14.
                        if (top == "(" || verifyOperatorPriority(op, top))
                            break;
                        output += s.Pop() + "|";
                    }
                    s.Push(op);
                    pos++;
                }
                else if (!Char.IsNumber(Expression[pos])) //含变量
                {
                    // \G anchors the match at pos. A name starts with a CJK ideograph, a letter,
                    // '_' or '@', may continue with digits, and may end in '(' characters.
                    string var = new Regex(@"\G[\u4e00-\u9fa5_@a-zA-Z][\u4e00-\u9fa5_@a-zA-Z0-9]*\(*").Match(Expression, pos).Value;    //变量名称
                    // When nothing matches at pos, for example at a '.', var becomes the whole
                    // expression plus '？'. If that text has no '(', the whole expression becomes
                    // the token and pos passes the end.
                    if (String.IsNullOrEmpty(var))
                        var = Expression + "？";
                    if (var.Contains("("))
                    {
                        // Counts parentheses from the name onward so that nested ones stay inside
                        // the token. For example, "SUM(1,(2))" becomes one token and reaches the
                        // handler unparsed.
                        int n = 0;
                        int i = pos;
                        for (; i < Expression.Length; i++)
                        {
                            if (Expression[i] == '(')
                                n++;
                            else if (Expression[i] == ')')
                            {
                                n--;
                                if (n == 0) break;
                            }
                        }

                        var = Expression.Substring(pos, i - pos + 1);

                        pos += var.Length;     //分割变量
                        output += var + "|";
                    }
                    else
                    {
                        // The pattern match has no '(' here, so the name is kept whole; only the
                        // '？' appended above when nothing matched is cut off.
                        if (var.EndsWith("？"))
                            var = var.Substring(0, var.Length - 1);

                        pos += var.Length;     //分割变量
                        output += var + "|";
                    }
                }
                else
                    throw new Exception("输入有误。");
            }
            while (s.Count != 0)
            {
                output += s.Pop() + "|";   //计算机只会 “二元” 运算
            }
            //计算字符串
            Stack<decimal> result = new Stack<decimal>();
            string[] sr = output.Split('|');
            for (int i = 0; i < sr.Length; i++)
            {
                // The '|' after the last token leaves an empty final entry, which ends the loop.
                if (sr[i] == "")
                    break;

                // A token starting with '-' counts as a number only when it is longer than one
                // character, so a lone "-" means subtraction.
                if (Char.IsNumber(sr[i], 0) || (sr[i].Length > 1 && sr[i][0] == '-'))
                    result.Push(Convert.ToDecimal(sr[i]));
                else if (IsOperate(sr[i][0]))
                {
                    // The right operand is on top, so it is popped first: 8|2|/ pushes 8/2 = 4.
                    decimal dd = result.Pop();
                    decimal d = result.Pop();

                    result.Push(calculate(d, dd, sr[i]));
                }
                else
                {
                    decimal variable = 0;
                    decimal Accept = 0;
                    if (outfun != null)
                        outfun(ref sr[i], ref variable, ref Accept);

                    // Without a handler Accept stays 0, so any name throws with the token in the
                    // message.
                    if (Accept != 1)
                        throw new Exception(("发现未知函数") + sr[i]);

                    result.Push(variable);
                }
            }
            // An empty or all-space expression leaves the value stack empty, and Pop throws
            // InvalidOperationException.
            return result.Pop();
        }
        //读取连续的数字
        private static string GetNum(string Expression, ref int pos)
        {
            // Takes an optional leading '-' and digits, then at most one '.' with its digits. At
            // "-12.5+1" it returns "-12.5" and leaves pos on '+'.
            string num = "";
            bool firstdigit = true;
            while (pos < Expression.Length
                && (Char.IsNumber(Expression[pos]) || (firstdigit && Expression[pos] == '-')))
            {
                firstdigit = false;
                num += Expression[pos].ToString();
                pos++;
            }

            //小数点
            if (pos < Expression.Length && Expression[pos] == '.')
            {
                num += ".";
                pos++;

                while (pos < Expression.Length && Char.IsNumber(Expression[pos]))
                {
                    num += Expression[pos].ToString();
                    pos++;
                }
            }

            return num;
        }

        //表达式是运算符
        private static bool IsOperate(char op)
        {
            // Only the four ASCII operators count, so '×' must become '*' beforehand, as
            // BiaoJiaCalc.GetValue does.
            if (op == '+' || op == '-' || op == '*' || op == '/') return true;
            else return false;
        }

        //判断运算符优先级
        private static bool verifyOperatorPriority(string Operator1, string Operator2)
        {
            // Returns true only when Operator1 is * or / and Operator2 is + or -. Equal levels
            // return false, so the stacked operator leaves first.
            if (Operator1 == "*" && Operator2 == "+")  //判断运算符优先级，当op1的优先级高于op2的优先级时，返回true，否则返回false
                return true;
            else if (Operator1 == "*" && Operator2 == "-")
                return true;
            else if (Operator1 == "/" && Operator2 == "+")
                return true;
            else if (Operator1 == "/" && Operator2 == "-")
                return true;

            else
                return false;
        }

        //计算
        private static decimal calculate(decimal operand1, decimal operand2, string operator2)
        {
            switch (operator2)  //用于计算操作数operand1 operator2 operand2的结果
            {
                case "*":
                    return operand1 * operand2;
                case "/":
                    // Decimal division by zero throws DivideByZeroException.
                    return operand1 / operand2;
                case "+":
                    return operand1 + operand2;
                case "-":
                    return operand1 - operand2;
                default:
                    return operand1;
            }
        }
    }
}
