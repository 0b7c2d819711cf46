/*
 * Evaluates a PDF PostScript calculator function. Compute parses the stream once into nested
 * lists, then Run walks them with a stack of doubles, bools and lists. Apply handles each
 * operator, using Pop, Number and Truth to read operands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Encryption2
{
	internal partial class StreamFunction
	{
		/// <summary>
		/// This is null until the first Compute call and is then reused by every later call.
		/// </summary>
		private List<object> program;

		/// <summary>
		/// Runs the PostScript calculator program "{ ... }" with the inputs on the stack; what is
		/// left on the stack are the outputs, the first one deepest.
		/// </summary>
		protected override double[] Compute(double[] input)
		{
			if (program == null)
			{
				// If there is no '{', IndexOf gives -1, so position is 0 and the program is empty;
				// the outputs are then taken from the inputs.
				int position = Array.IndexOf(data, (byte)'{') + 1;
				// ASCII decoding gives one char per byte, so the byte index is also the string
				// index. Parse starts after the outer brace and stops at its match.
				program = position > 0 ? Parse(Encoding.ASCII.GetString(data), ref position) : new List<object>();
			}
			List<object> stack = new List<object>();
			for (int i = 0; i < input.Length; i++)
			{
				stack.Add(input[i]);
			}
			Run(program, stack);
			double[] output = new double[GetOutputCount()];
			// The outputs are the top items of the stack. With a stack [a,b,c] and two outputs,
			// first is 1 and the result is b,c. With [x] and two outputs, first is -1 and the
			// result is 0,x.
			int first = stack.Count - output.Length;
			for (int j = 0; j < output.Length; j++)
			{
				output[j] = first + j >= 0 ? Number(stack[first + j]) : 0.0;
			}
			return output;
		}

		/// <summary>
		/// Numbers become doubles, "{...}" nested lists, and operators stay strings.
		/// </summary>
		private static List<object> Parse(string text, ref int position)
		{
			List<object> items = new List<object>();
			while (position < text.Length)
			{
				char c = text[position];
				if (char.IsWhiteSpace(c))
				{
					position++;
				}
				else if (c == '{')
				{
					position++;
					items.Add(Parse(text, ref position));
				}
				else if (c == '}')
				{
					position++;
					// A closing brace ends this level; the caller carries on after it.
					break;
				}
				else
				{
					int start = position;
					// A token ends at whitespace or a brace, so "2{" gives the number 2 and then a
					// new procedure.
					while (position < text.Length && !char.IsWhiteSpace(text[position]) && text[position] != '{' && text[position] != '}')
					{
						position++;
					}
					string token = text.Substring(start, position - start);
					double value;
					// The invariant culture reads "0.5" the same in any locale. Operator names
					// such as "add" or "true" fail to parse and stay strings.
					if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
					{
						items.Add(value);
					}
					else
					{
						items.Add(token);
					}
				}
			}
			return items;
		}

		private static void Run(List<object> procedure, List<object> stack)
		{
			for (int i = 0; i < procedure.Count; i++)
			{
				object item = procedure[i];
				string op = item as string;
				if (op == null)
				{
					// Numbers and nested lists are pushed as data; a list is only run when if or
					// ifelse pops it.
					stack.Add(item);
					continue;
				}
				if (op == "if" || op == "ifelse")
				{
					// The procedures were pushed as lists just before the operator.
					List<object> otherwise = op == "ifelse" ? (List<object>)Pop(stack) : null;
					List<object> then = (List<object>)Pop(stack);
					// The condition lies below the procedures. Truth accepts a bool or a number,
					// where any nonzero number counts as true.
					if (Truth(Pop(stack)))
					{
						Run(then, stack);
					}
					else if (otherwise != null)
					{
						Run(otherwise, stack);
					}
					continue;
				}
				Apply(op, stack);
			}
		}

		private static void Apply(string op, List<object> stack)
		{
			switch (op)
			{
				case "true": stack.Add(true); return;
				case "false": stack.Add(false); return;
				case "pop": Pop(stack); return;
				case "dup": stack.Add(stack[stack.Count - 1]); return;
				case "exch":
				{
					object b = Pop(stack);
					object a = Pop(stack);
					stack.Add(b);
					stack.Add(a);
					return;
				}
				case "copy":
				{
					int n = (int)Number(Pop(stack));
					// GetRange copies the items before AddRange. For example, [1,2,3] with 2 copy
					// gives [1,2,3,2,3].
					stack.AddRange(stack.GetRange(stack.Count - n, n));
					return;
				}
				case "index":
				{
					int n = (int)Number(Pop(stack));
					// An index of 0 acts like dup; [a,b,c] with 2 index pushes a.
					stack.Add(stack[stack.Count - 1 - n]);
					return;
				}
				case "roll":
				{
					int j = (int)Number(Pop(stack));
					int n = (int)Number(Pop(stack));
					if (n > 0)
					{
						List<object> part = stack.GetRange(stack.Count - n, n);
						stack.RemoveRange(stack.Count - n, n);
						for (int k = 0; k < n; k++)
						{
							// C# % keeps the sign of the dividend, so n is added back to get a
							// non-negative index. For example, [a,b,c] with 3 1 roll gives
							// [c,a,b].
							stack.Add(part[(((k - j) % n) + n) % n]);
						}
					}
					return;
				}
				case "not":
				{
					object a = Pop(stack);
					if (a is bool)
					{
						stack.Add(!(bool)a);
					}
					else
					{
						// A number gets the bitwise complement of its integer part, so 5 becomes
						// -6.
						stack.Add((double)~(long)Number(a));
					}
					return;
				}
			}
			if (op == "and" || op == "or" || op == "xor")
			{
				object b = Pop(stack);
				object a = Pop(stack);
				// Two bools give a logical result. Any other pair is converted to integers, with
				// bools as 1 and 0, and combined bitwise.
				if (a is bool && b is bool)
				{
					bool x = (bool)a, y = (bool)b;
					stack.Add(op == "and" ? x && y : op == "or" ? x || y : x ^ y);
				}
				else
				{
					long x = (long)Number(a), y = (long)Number(b);
					stack.Add((double)(op == "and" ? x & y : op == "or" ? x | y : x ^ y));
				}
				return;
			}
			if (op == "eq" || op == "ne" || op == "gt" || op == "ge" || op == "lt" || op == "le")
			{
				double b = Number(Pop(stack));
				double a = Number(Pop(stack));
				bool result = op == "eq" ? a == b : op == "ne" ? a != b : op == "gt" ? a > b : op == "ge" ? a >= b : op == "lt" ? a < b : a <= b;
				stack.Add(result);
				return;
			}
			switch (op)
			{
				case "abs": stack.Add(Math.Abs(Number(Pop(stack)))); return;
				case "neg": stack.Add(-Number(Pop(stack))); return;
				case "ceiling": stack.Add(Math.Ceiling(Number(Pop(stack)))); return;
				case "floor": stack.Add(Math.Floor(Number(Pop(stack)))); return;
				// This rounds halves upward: 2.5 gives 3 and -2.5 gives -2.
				case "round": stack.Add(Math.Floor(Number(Pop(stack)) + 0.5)); return;
				case "truncate": case "cvi": stack.Add(Math.Truncate(Number(Pop(stack)))); return;
				case "cvr": stack.Add(Number(Pop(stack))); return;
				case "sqrt": stack.Add(Math.Sqrt(Number(Pop(stack)))); return;
				// The angles are in degrees.
				case "sin": stack.Add(Math.Sin(Number(Pop(stack)) * Math.PI / 180.0)); return;
				case "cos": stack.Add(Math.Cos(Number(Pop(stack)) * Math.PI / 180.0)); return;
				case "ln": stack.Add(Math.Log(Number(Pop(stack)))); return;
				case "log": stack.Add(Math.Log10(Number(Pop(stack)))); return;
			}
			double second = Number(Pop(stack));
			double first = Number(Pop(stack));
			switch (op)
			{
				case "add": stack.Add(first + second); return;
				case "sub": stack.Add(first - second); return;
				case "mul": stack.Add(first * second); return;
				// Division by zero here and in idiv and mod gives 0.
				case "div": stack.Add(second == 0.0 ? 0.0 : first / second); return;
				case "idiv": stack.Add(second == 0.0 ? 0.0 : Math.Truncate(first / second)); return;
				// The sign follows the first operand, so -7 3 mod gives -1.
				case "mod": stack.Add(second == 0.0 ? 0.0 : first % second); return;
				case "exp": stack.Add(Math.Pow(first, second)); return;
				case "atan":
				{
					// The result is mapped into [0,360); for example, -1 1 atan gives -45, which
					// becomes 315.
					double angle = Math.Atan2(first, second) * 180.0 / Math.PI;
					stack.Add(angle < 0 ? angle + 360.0 : angle);
					return;
				}
				case "bitshift":
				{
					long value = (long)first;
					int shift = (int)second;
					// A negative shift moves right: 8 -2 bitshift gives 2.
					stack.Add((double)(shift >= 0 ? value << shift : value >> -shift));
					return;
				}
			}
			throw new InvalidOperationException("Unknown PostScript calculator operator " + op);
		}

		private static object Pop(List<object> stack)
		{
			object item = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			return item;
		}

		private static double Number(object item)
		{
			if (item is bool)
			{
				return (bool)item ? 1.0 : 0.0;
			}
			// Any item that is neither a bool nor a double, such as a list, throws
			// InvalidCastException here.
			return (double)item;
		}

		private static bool Truth(object item)
		{
			return item is bool ? (bool)item : Number(item) != 0.0;
		}
	}
}
