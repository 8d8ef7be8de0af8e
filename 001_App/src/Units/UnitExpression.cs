using System.Collections.Generic;
using Autodesk.TELRETIA.Common;
using Autodesk.TELRETIA.Math;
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
			// The copy always gets a tolerance of 0.001 rather than the source's tolerance.
			target.Tolerance = 0.001;
		}

		public void CollectUnitsTo(ref UnitExpression target)
		{
			ExpressionNode node = target;
			CollectUnits(ref node);
		}

		public void CollectPartsFrom(ref List<ExpressionPart> parts)
		{
			CollectUnits(ref parts);
		}

		public string FormatScaled(double value, bool forceSymbol, double power)
		{
			// Plain imperial and metric values are formatted by Scale with the unit system flag, 0
			// for imperial and 1 for metric.
			if (power == 1.0 && DisplayType == TELRETIAUnitsDisplayTypes.Imperial)
			{
				return TELRETIAConversion.Format(value, Scale, 0);
			}
			if (power == 1.0 && DisplayType == TELRETIAUnitsDisplayTypes.Metric)
			{
				return TELRETIAConversion.Format(value, Scale, 1);
			}
			double scale = Scale;
			// With a power applied, Tolerance is used as the scale in place of Scale.
			if (power != 1.0 && (DisplayType == TELRETIAUnitsDisplayTypes.Imperial || DisplayType == TELRETIAUnitsDisplayTypes.Metric))
			{
				scale = Tolerance;
			}
			return TELRETIAConversion.Format(value, scale, forceSymbol || ShowSymbol, true);
		}

		public override string FormatValue(double power)
		{
			// A powered imperial or metric label is always shown with units. The previous
			// ShowUnits value is put back afterwards, so the node's setting is only changed for
			// this call.
			if (power != 1.0 && (DisplayType == TELRETIAUnitsDisplayTypes.Imperial || DisplayType == TELRETIAUnitsDisplayTypes.Metric))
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
