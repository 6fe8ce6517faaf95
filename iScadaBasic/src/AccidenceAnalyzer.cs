/*
 * Checks and evaluates infix expressions over bool and decimal values, taking variable values and
 * function results from the host through two events. Parse runs the nested Parser in syntax-only
 * mode and stores the text only if that succeeds. Evaluate tokenizes and parses the stored text
 * again with evaluation on, so the handlers are asked anew on every call. Any exception during a
 * run becomes a false result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace iScadaBasic
{
	/// <summary>VAR: Value holds an identifier's name; VALUE: Value holds its value.</summary>
	public enum OperandType
	{
		VAR,
		VALUE,
	}

	public class Operand
	{
		private OperandType type;
		private object value;

		public OperandType Type
		{
			set{type=value;}
			get{return type;}
		}
		public object Value
		{
			set{this.value=value;}
			get{return this.value;}
		}
	}

	public delegate bool AccidenceAnalysisHandler(ref Operand opd);
	public delegate object CallBackHandler(string funcName, object[] param, ref bool isOk);

	/// <summary>
	/// Expression analyzer: numbers, identifiers (resolved by OnAccidenceAnalysis), function calls
	/// (OnCallBack), + - * /, unary - and !, comparisons &gt; &gt;= &lt; &lt;= = &lt;&gt;, logic &amp; |.
	/// Values are bool or decimal. Parse stores the text; the next Evaluate computes it.
	/// </summary>
	public class AccidenceAnalyzer
	{
		public event AccidenceAnalysisHandler OnAccidenceAnalysis;
		public event CallBackHandler OnCallBack;

		private string express;

		/// <summary>
		/// A null expr fails too, because the Parser reads its length. The stored text is then
		/// cleared, so Evaluate returns null with isOk false.
		/// </summary>
		public bool Parse(string expr)
		{
			express = expr;
			try
			{
				new Parser(this, expr, false).Run();
				return true;
			}
			catch (Exception)
			{
				express = null;
				return false;
			}
		}

		/// <summary>
		/// Exceptions such as DivideByZeroException, or those thrown for unknown functions, are
		/// swallowed here. Only isOk tells failure apart from a null value.
		/// </summary>
		public object Evaluate(ref bool isOk)
		{
			isOk = false;
			if (express == null)
				return null;
			try
			{
				object v = new Parser(this, express, true).Run();
				isOk = true;
				return v;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static object Norm(object v)
		{
			return v is bool ? v : (object)ToDec(v);
		}

		/// <summary>
		/// Example: true gives 1, and "2.5" gives 2.5 under the invariant culture. A string that is
		/// not a number throws, and so fails the evaluation.
		/// </summary>
		private static decimal ToDec(object v)
		{
			if (v is bool)
				return (bool)v ? 1 : 0;
			if (v is string)
				return decimal.Parse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture);
			return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
		}

		private static bool ToBool(object v)
		{
			return v is bool ? (bool)v : ToDec(v) != 0;
		}

		/// <summary>Recursive-descent parser; evaluates when eval is true, else only checks syntax.</summary>
		private class Parser
		{
			private readonly AccidenceAnalyzer owner;
			private readonly List<string> toks = new List<string>();
			private readonly bool eval;
			private int pos;

			/// <summary>
			/// The tokens are runs of digits and dots (so "1.2.3" is one token, rejected later),
			/// identifiers of letters, digits and _, the pairs &gt;=, &lt;= and &lt;&gt;, and
			/// single operator characters. Anything else throws. Example: "a&gt;=10 &amp; !b" gives
			/// a, &gt;=, 10, &amp;, !, b.
			/// </summary>
			public Parser(AccidenceAnalyzer owner, string s, bool eval)
			{
				this.owner = owner;
				this.eval = eval;
				int i = 0;
				while (i < s.Length)
				{
					char c = s[i];
					int j = i + 1;
					if (char.IsWhiteSpace(c)) { i++; continue; }
					if (char.IsDigit(c) || c == '.')
						while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
					else if (char.IsLetter(c) || c == '_')
						while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_')) j++;
					else if ((c == '>' || c == '<') && j < s.Length && s[j] == '=' || c == '<' && j < s.Length && s[j] == '>')
						j++;
					else if ("+-*/(),=<>&|!".IndexOf(c) < 0)
						throw new FormatException();
					toks.Add(s.Substring(i, j - i));
					i = j;
				}
			}

			public object Run()
			{
				object v = Or();
				// Leftover tokens make the text invalid, e.g. "1 2".
				if (pos != toks.Count)
					throw new FormatException();
				return v;
			}

			private string Peek { get { return pos < toks.Count ? toks[pos] : ""; } }

			private bool Take(string t)
			{
				if (Peek != t)
					return false;
				pos++;
				return true;
			}

			private void Expect(string t)
			{
				if (!Take(t))
					throw new FormatException();
			}

			/// <summary>
			/// Lowest precedence, below &amp;. Both sides are always evaluated, because | on bools
			/// does not short-circuit, so a call on the right runs even when the left is true.
			/// </summary>
			private object Or()
			{
				object a = And();
				while (Take("|"))
				{
					object b = And();
					if (eval) a = ToBool(a) | ToBool(b);
				}
				return a;
			}

			private object And()
			{
				object a = Cmp();
				while (Take("&"))
				{
					object b = Cmp();
					if (eval) a = ToBool(a) & ToBool(b);
				}
				return a;
			}

			/// <summary>
			/// Comparisons chain on the previous result: "1&lt;2&lt;3" becomes true&lt;3, where
			/// true counts as 1, giving true. Two bools under = or &lt;&gt; compare directly; every
			/// other pair compares as decimals.
			/// </summary>
			private object Cmp()
			{
				object a = Add();
				string op;
				while ((op = Peek) == ">" || op == ">=" || op == "<" || op == "<=" || op == "=" || op == "<>")
				{
					pos++;
					object b = Add();
					if (!eval) continue;
					if ((op == "=" || op == "<>") && a is bool && b is bool)
					{
						a = ((bool)a == (bool)b) == (op == "=");
						continue;
					}
					int c = ToDec(a).CompareTo(ToDec(b));
					a = op == ">" ? c > 0 : op == ">=" ? c >= 0 : op == "<" ? c < 0 : op == "<=" ? c <= 0 : op == "=" ? c == 0 : c != 0;
				}
				return a;
			}

			private object Add()
			{
				object a = Mul();
				string op;
				while ((op = Peek) == "+" || op == "-")
				{
					pos++;
					object b = Mul();
					if (eval) a = op == "+" ? ToDec(a) + ToDec(b) : ToDec(a) - ToDec(b);
				}
				return a;
			}

			/// <summary>
			/// A zero divisor throws, which makes Evaluate fail.
			/// </summary>
			private object Mul()
			{
				object a = Unary();
				string op;
				while ((op = Peek) == "*" || op == "/")
				{
					pos++;
					object b = Unary();
					if (eval) a = op == "*" ? ToDec(a) * ToDec(b) : ToDec(a) / ToDec(b);
				}
				return a;
			}

			/// <summary>
			/// Binds tighter than * and /, so -2*3 is (-2)*3. The recursion allows --1 and !!x.
			/// </summary>
			private object Unary()
			{
				if (Take("-"))
				{
					object v = Unary();
					return eval ? (object)(-ToDec(v)) : null;
				}
				if (Take("!"))
				{
					object v = Unary();
					return eval ? (object)!ToBool(v) : null;
				}
				return Primary();
			}

			private object Primary()
			{
				string t = Peek;
				pos++;
				if (t == "(")
				{
					object v = Or();
					Expect(")");
					return v;
				}
				// Literals take only digits and one decimal point, with no sign or exponent. They
				// are parsed even without eval, so Parse already rejects "1.2.3".
				if (t.Length > 0 && (char.IsDigit(t[0]) || t[0] == '.'))
					return decimal.Parse(t, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
				if (t.Length == 0 || !(char.IsLetter(t[0]) || t[0] == '_'))
					throw new FormatException();
				// A name followed by ( is a call, and f() passes an empty array. With no handler,
				// or when the handler leaves isOk false, the call throws.
				if (Take("("))
				{
					List<object> args = new List<object>();
					if (!Take(")"))
					{
						do args.Add(Or()); while (Take(","));
						Expect(")");
					}
					if (!eval) return null;
					bool isOk = false;
					object r = owner.OnCallBack == null ? null : owner.OnCallBack(t, args.ToArray(), ref isOk);
					if (!isOk)
						throw new InvalidOperationException(t);
					return Norm(r);
				}
				if (!eval) return null;
				// The handler's bool result is not read; only opd.Value after the call counts. If
				// it still holds the name, ToDec tries to parse it as a number and the evaluation
				// fails.
				Operand opd = new Operand();
				opd.Type = OperandType.VAR;
				opd.Value = t;
				if (owner.OnAccidenceAnalysis == null)
					throw new InvalidOperationException(t);
				// A handler that does not know the name answers false with the value it gives it.
				owner.OnAccidenceAnalysis(ref opd);
				return Norm(opd.Value);
			}
		}
	}
}
