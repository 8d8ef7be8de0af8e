using System.Collections.Generic;
using Autodesk.TELRETIA.Common;
using Autodesk.TELRETIA.Math;
using Autodesk.TELRETIA.Math.TELRETIAFormat;
using Expressions;

namespace Units
{
	/// <summary>
	/// An expression node that also carries display settings for formatting values in its units.
	/// </summary>
	internal class UnitExpression : ExpressionNode
	{
		public UnitSystem UnitSystem;

		public double Precision;

		public double Tolerance;

		public bool Exponential;

		public TELRETIAUnitsDisplayTypes DisplayType;

		public void CopyUnitTo(ref UnitExpression target)
		{
			ExpressionNode node = target;
			CopyTo(ref node);
			target.UnitSystem = UnitSystem;
			target.Precision = Precision;
			target.Exponential = Exponential;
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

		public string FormatScaled(double value, bool forceExponential, double power)
		{
			// Plain feet-inch and inch values (in inches) are formatted by Precision with the format
			// type, FEET for feet and inches and INCHES for inches.
			if (power == 1.0 && DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalFeetInches)
			{
				return TELRETIAConversion.Format(value, Precision, TELRETIAFormat.FEET);
			}
			if (power == 1.0 && DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalInches)
			{
				return TELRETIAConversion.Format(value, Precision, TELRETIAFormat.INCHES);
			}
			double precision = Precision;
			// With a power applied, Tolerance is used as the precision in place of Precision.
			if (power != 1.0 && (DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalFeetInches || DisplayType == TELRETIAUnitsDisplayTypes.ImperialFractionalInches))
			{
				precision = Tolerance;
			}
			return TELRETIAConversion.Format(value, precision, forceExponential || Exponential, true);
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
