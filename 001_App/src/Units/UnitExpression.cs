using System.Collections.Generic;
using Autodesk.TELRETIA.Common;
using Autodesk.TELRETIA.Math;
using EntityDecoding;
using Expressions;

namespace Units
{
	/// <summary>
	/// An expression node that also carries display settings for formatting values in its units.
	/// </summary>
	internal class UnitExpression : ExpressionNode
	{
		public DecoderSettings Unit;

		public double Scale;

		public double Tolerance;

		public bool ShowSymbol;

		public TELRETIAUnitsDisplayTypes DisplayType;

		public void CopyUnitTo(ref UnitExpression target)
		{
			ExpressionNode node = target;
			CopyTo(ref node);
			target.Unit = Unit;
			target.Scale = Scale;
			target.ShowSymbol = ShowSymbol;
			target.DisplayType = DisplayType;
			target.Tolerance = Tolerance;
		}

		public void CopyUnitFrom(ref UnitExpression source)
		{
			ExpressionNode node = source;
			CopyFrom(ref node);
		}

		public void CollectPartsFrom(ref List<ExpressionPart> parts)
		{
			TakeFirst(ref parts);
		}

		public string FormatScaled(double value, bool forceSymbol, double power)
		{
			// Plain feet-inch and inch values (in inches) are formatted by Scale with the format
			// type, 0 (FEET) for feet and inches and 1 (INCHES) for inches.
			if (power == 1.0 && DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalFeetInches)
			{
				return TELRETIAConversion.Format(value, Scale, 0);
			}
			if (power == 1.0 && DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalInches)
			{
				return TELRETIAConversion.Format(value, Scale, 1);
			}
			double scale = Scale;
			// With a power applied, Tolerance is used as the scale in place of Scale.
			if (power != 1.0 && (DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalFeetInches || DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalInches))
			{
				scale = Tolerance;
			}
			return TELRETIAConversion.Format(value, scale, forceSymbol || ShowSymbol, true);
		}

		public override string FormatValue(double power)
		{
			// A powered feet-inch or inch label is always shown with units. The previous
			// ShowUnits value is put back afterwards, so the node's setting is only changed for
			// this call.
			if (power != 1.0 && (DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalFeetInches || DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalInches))
			{
				bool showUnits = base.ShowUnits;
				base.ShowUnits = true;
				string result = base.FormatValue(power);
				base.ShowUnits = showUnits;
				return result;
			}
			return base.FormatValue(power);
		}
	}
}
