using System;
using System.Collections.Generic;
using Expressions;
using StateSnapshots;

namespace Composites
{
  internal class Operand
  {
    #region Members

    public ExpressionNode Primary = null;
    public ExpressionPart Secondary = null;

    #endregion /* Members */

    #region Constructor
    public Operand()
    {
    }
    #endregion /* Constructor */

    #region Copy
    public void CopyTo( ref Operand _Data)
    {
        if (_Data == null)
        {
            return;
        }

        // Each non-null part is copied into a fresh object, so the target never shares parts with
        // this. A null part here leaves the target's part as it was.
        if (Primary != null)
        {
            _Data.Primary = new ExpressionNode();
            Primary.CopyTo(ref _Data.Primary);
        }

        if (Secondary != null)
        {
            _Data.Secondary = new ExpressionPart();
            Secondary.CopyTo(ref _Data.Secondary);
        }
    }

    public void CopyFrom(ref Operand _Data)
    {
        if (_Data == null)
        {
            return;
        }

        // Only parts this object already has are updated. A part that is null here is not pulled
        // in from _Data.
        if (Primary != null)
        {
            Primary.CollectUnits(ref _Data.Primary);
        }

        if (Secondary != null)
        {
            Secondary.CopyFrom(ref _Data.Secondary);
        }
    }

    public void TakeFirst(ref System.Collections.Generic.List<ExpressionPart> _List)
    {
        if (_List == null)
        {
            return;
        }
        if (_List.Count == 0)
        {
            return;
        }

        // Order matters: Primary gets the list before Secondary takes and removes its head.
        if (Primary != null)
        {
            Primary.CollectUnits(ref _List);
        }
        
        if (Secondary != null)
        {
            Secondary.TakeFirst(ref _List );
        }
    }
    #endregion /* Copy */
  }
}
