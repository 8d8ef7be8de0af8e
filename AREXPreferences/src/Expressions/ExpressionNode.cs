/*
 * Represents a unit expression as a node with a left operand, an optional operator and a right
 * operand, where each operand is either a unit term raised to a power or a nested node. Evaluate
 * folds the tree into one scale factor from unit factors. ApplyMultiplier and RemoveMultiplier use
 * that factor, or a unit's conversion expression text, to turn a value into or out of the base
 * unit. Format builds the display text or the base-unit name from the same tree, putting compound
 * parts in brackets.
 */
using System.Collections.Generic;
using Autodesk.TELRETIA.Math;

namespace Expressions
{
	internal class ExpressionNode
	{
		public string CustomText;

		public Operand Left;

		public string Operator;

		public Operand Right;

		/// <summary>
		/// Extra multiplier on the result of Evaluate; a value of 0 is skipped, so it then acts
		/// like 1.
		/// </summary>
		public double Factor = 1.0;

		/// <summary>
		/// When false, FormatValue gives an empty string, but BaseName still builds the full text.
		/// </summary>
		public bool ShowUnits = true;

		/// <summary>
		/// Operands are copied into new Operand objects, so target does not share them with this
		/// node; an operand that is null here leaves the target's operand as it was.
		/// </summary>
		public virtual void CopyTo(ref ExpressionNode target)
		{
			if (target != null)
			{
				target.Factor = Factor;
				target.CustomText = CustomText;
				if (Left != null)
				{
					target.Left = new Operand();
					Left.CopyTo(ref target.Left);
				}
				target.Operator = Operator;
				if (Right != null)
				{
					target.Right = new Operand();
					Right.CopyTo(ref target.Right);
				}
			}
		}

		/// <summary>
		/// Only operands that already exist on this node pull from source; a missing operand is not
		/// created.
		/// </summary>
		public virtual void CopyFrom(ref ExpressionNode source)
		{
			if (source != null)
			{
				if (Left != null)
				{
					Left.CopyFrom(ref source.Left);
				}
				if (Right != null)
				{
					Right.CopyFrom(ref source.Right);
				}
			}
		}

		/// <summary>
		/// The same list is handed to the left operand before the right, so the left side is served
		/// first.
		/// </summary>
		public virtual void TakeFirst(ref List<ExpressionPart> parts)
		{
			if (parts != null && parts.Count != 0)
			{
				if (Left != null)
				{
					Left.TakeFirst(ref parts);
				}
				if (Right != null)
				{
					Right.TakeFirst(ref parts);
				}
			}
		}

		public double Evaluate()
		{
			if (Left == null)
			{
				// A node without a left operand contributes no factor at all.
				return 0.0;
			}
			double leftValue = 1.0;
			double rightValue = 1.0;
			double result = 1.0;
			// A term's unit factor is raised to the term's power, e.g. factor 1000 with power 2
			// gives 1,000,000; a left side with neither a unit term nor a nested node stays at
			// 1.0.
			if (Left.Term != null && Left.Term.Unit != null)
			{
				leftValue = Left.Term.Unit.Factor;
				if (Left.Term.Power != 1.0)
				{
					leftValue = System.Math.Pow(leftValue, Left.Term.Power);
				}
			}
			else if (Left.Expression != null)
			{
				leftValue = Left.Expression.Evaluate();
			}
			if (Right != null)
			{
				if (Right.Term != null && Right.Term.Unit != null)
				{
					rightValue = Right.Term.Unit.Factor;
					if (Right.Term.Power != 1.0)
					{
						rightValue = System.Math.Pow(rightValue, Right.Term.Power);
					}
				}
				else if (Right.Expression != null)
				{
					rightValue = Right.Expression.Evaluate();
				}
				// Example: left 1000 with "/" and right 3600 gives about 0.2778, which is then
				// multiplied by Factor.
				if (Operator == "/")
				{
					result = leftValue / rightValue;
				}
				else if (Operator == "*")
				{
					result = leftValue * rightValue;
				}
				else if (Operator == "+")
				{
					result = leftValue + rightValue;
				}
				else if (Operator == "-")
				{
					result = leftValue - rightValue;
				}
				else if (Operator == "^")
				{
					result = System.Math.Pow(leftValue, rightValue);
				}
			}
			else
			{
				result = leftValue;
			}
			if (Factor != 0.0)
			{
				return result * Factor;
			}
			return result;
		}

		public double ApplyMultiplier(double value, double power)
		{
			if (Left != null && Left.Term != null)
			{
				// A conversion expression takes precedence over the factor; %x is replaced by the
				// value written in plain digits (no exponent) with a '.' decimal separator, so that
				// the calculator's '.' setting reads it whatever the current culture.
				if (Left.Term.Unit.ToBaseExpression != null && Left.Term.Unit.ToBaseExpression != "")
				{
					string text = Left.Term.Unit.ToBaseExpression;
					string valueText = value.ToString("0.############################");
					text = text.Replace("%x", valueText.Replace(TELRETIAConversion.DecimalSeparatorConversion, "."));
					return Autodesk.TELRETIA.Math.TELRETIACalculator.Calculator.CountExpression(text, ".");
				}
				// With no conversion text, value is multiplied by the evaluated factor raised to
				// power, e.g. value 2, factor 1000, power 2 gives 2,000,000; a unit factor of 0
				// leaves value unchanged.
				if (Left.Term.Unit.Factor != 0.0)
				{
					double factor = Evaluate();
					if (power != 1.0)
					{
						factor = System.Math.Pow(factor, power);
					}
					value *= factor;
				}
			}
			else if (Left != null && Left.Expression != null)
			{
				double factor2 = Evaluate();
				if (power != 1.0)
				{
					factor2 = System.Math.Pow(factor2, power);
				}
				value *= factor2;
			}
			return value;
		}

		public double RemoveMultiplier(double value, double power)
		{
			if (Left != null && Left.Term != null)
			{
				// Works like ApplyMultiplier but with the reverse conversion text, and it divides
				// by the factor instead of multiplying.
				if (Left.Term.Unit.FromBaseExpression != null && Left.Term.Unit.FromBaseExpression != "")
				{
					string text = Left.Term.Unit.FromBaseExpression;
					string valueText = value.ToString("0.############################");
					text = text.Replace("%x", valueText.Replace(TELRETIAConversion.DecimalSeparatorConversion, "."));
					return Autodesk.TELRETIA.Math.TELRETIACalculator.Calculator.CountExpression(text, ".");
				}
				if (Left.Term.Unit.Factor != 0.0)
				{
					double factor = Evaluate();
					if (power != 1.0)
					{
						factor = System.Math.Pow(factor, power);
					}
					value /= factor;
				}
			}
			else if (Left != null && Left.Expression != null)
			{
				double factor2 = Evaluate();
				if (power != 1.0)
				{
					factor2 = System.Math.Pow(factor2, power);
				}
				value /= factor2;
			}
			return value;
		}

		/// <summary>
		/// Returns true if text is already enclosed in brackets or gets wrapped here, e.g. "m/s"
		/// becomes "(m/s)". An operator only counts after the first character, so a leading '-'
		/// alone causes no wrapping.
		/// </summary>
		public bool Parenthesize(ref string text)
		{
			char[] operators = new char[5] { '^', '+', '-', '*', '/' };
			if (text.Length > 1 && text[0] == '(' && text[text.Length - 1] == ')')
			{
				return true;
			}
			if (text.IndexOfAny(operators, 0) > 0)
			{
				text = "(" + text + ")";
				return true;
			}
			return false;
		}

		public string Format(double power, bool baseName)
		{
			if (Left == null)
			{
				return "";
			}
			if (!ShowUnits && !baseName)
			{
				return "";
			}
			string text = "";
			// The base name is always built from the units, while the display form uses CustomText
			// in their place when CustomText is set.
			if (((CustomText == "" || CustomText == null) && !baseName) || baseName)
			{
				if (Left.Term != null && Left.Term.Unit != null)
				{
					if (baseName)
					{
						text = Left.Term.Unit.Group.BaseUnit.GetSymbol();
					}
					else
					{
						text = Left.Term.Unit.GetSymbol();
					}
					if (Left.Term.Power != 1.0)
					{
						// The power is appended as a bare number, e.g. "m" with power 2 gives
						// "m2".
						text += Left.Term.Power;
					}
				}
				else if (Left.Expression != null)
				{
					text = (baseName ? Left.Expression.BaseName(1.0) : Left.Expression.FormatValue(1.0));
				}
				if (Right != null)
				{
					// The left side is bracketed before the operator is added, so "m/s" divided by
					// "h" reads "(m/s)/h".
					Parenthesize(ref text);
					text += Operator;
					if (Right.Term != null && Right.Term.Unit != null)
					{
						if (baseName)
						{
							text += Right.Term.Unit.Group.BaseUnit.GetSymbol();
						}
						else
						{
							text += Right.Term.Unit.GetSymbol();
						}
						if (Right.Term.Power != 1.0)
						{
							text += Right.Term.Power;
						}
					}
					else
					{
						string rightText = (baseName ? Right.Expression.BaseName(1.0) : Right.Expression.FormatValue(1.0));
						Parenthesize(ref rightText);
						text += rightText;
					}
				}
			}
			else
			{
				text = CustomText;
			}
			if (power != 1.0)
			{
				// A power on the whole node follows the bracketed text, e.g. "(m/s)2".
				Parenthesize(ref text);
				text += power;
			}
			return text;
		}

		public virtual string FormatValue(double power)
		{
			return Format(power, false);
		}

		public virtual string BaseName(double power)
		{
			return Format(power, true);
		}
	}
}
