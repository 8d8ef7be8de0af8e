using System;
using Autodesk.TELRETIA.Math;

namespace Autodesk.TELRETIA.Math.TELRETIAFormat
{
	/// <summary>
	/// Thrown by the imperial parsers when text fits no accepted pattern. It carries no message.
	/// </summary>
	public class MathUnitException:Exception
	{
		public MathUnitException () : base()
		{
		}
	}

}
