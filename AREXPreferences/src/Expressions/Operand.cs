/*
 * An operand holds a nested expression node, a single expression part, or both. Each copy or take
 * operation passes the work to whichever of the two fields is non-null, and leaves a null field
 * alone.
 */
using System;
using System.Collections.Generic;

namespace Expressions
{
  internal class Operand
  {
    #region Members

    public ExpressionNode Expression = null;
    public ExpressionPart Term = null;

    #endregion /* Members */

    #region Constructor
    public Operand()
    {
    }
    #endregion /* Constructor */

    #region Copy
    /// <summary>
    /// Builds new Expression and Term objects on the target only for the fields set here, then
    /// copies into them. Where a field is null here, the target's field is left untouched.
    /// </summary>
    public void CopyTo( ref Operand _Data)
    {
        if (_Data == null)
        {
            return;
        }

        if (Expression != null)
        {
            _Data.Expression = new ExpressionNode();
            Expression.CopyTo(ref _Data.Expression);
        }

        if (Term != null)
        {
            _Data.Term = new ExpressionPart();
            Term.CopyTo(ref _Data.Term);
        }
    }

    /// <summary>
    /// Unlike CopyTo, nothing is allocated here. Each non-null field of this operand reads from the
    /// matching field of _Data, and fields that are null here stay null.
    /// </summary>
    public void CopyFrom(ref Operand _Data)
    {
        if (_Data == null)
        {
            return;
        }

        if (Expression != null)
        {
            Expression.CopyFrom(ref _Data.Expression);
        }

        if (Term != null)
        {
            Term.CopyFrom(ref _Data.Term);
        }
    }

    public void TakeFirst(ref List<ExpressionPart> _List)
    {
        if (_List == null)
        {
            return;
        }
        if (_List.Count == 0)
        {
            return;
        }

        // Order matters: Expression gets the list before Term takes and removes its head.
        if (Expression != null)
        {
            Expression.TakeFirst(ref _List);
        }
        
        if (Term != null)
        {
            Term.TakeFirst(ref _List );
        }
    }
    #endregion /* Copy */
  }
}
