/*
 * Holds one term of an expression (a unit group, a unit and an integer power) and moves those
 * three values between instances or out of a list. Copies share the Group and Unit references, and
 * TakeFirst consumes the list's head.
 */
using System.Collections.Generic;
using Units;

namespace Expressions
{
    class ExpressionPart 
    {
        #region Members
        public UnitGroup Group = null;
        public Unit Unit = null;
        public int Power;
        #endregion /* Members */

        #region Constructor
        public ExpressionPart()
        {
        }
        #endregion /* Constructor */

        #region Copy

        /// <summary>
        /// This is a shallow copy: Group and Unit end up shared, not cloned. A null target is
        /// ignored.
        /// </summary>
        public void CopyTo(ref ExpressionPart _Data )
        {
            if (_Data == null)
            {
                return;
            }
            else
            {
                _Data.Group = Group;
                _Data.Unit = Unit;
                _Data.Power = Power;
            }
        }

        /// <summary>
        /// Mirror of CopyTo: this part takes the three fields from _Data, sharing its references,
        /// and a null source leaves this part unchanged.
        /// </summary>
        public void CopyFrom(ref ExpressionPart _Data)
        {
            if (_Data == null)
            {
                return;
            }
            else
            {
                Group = _Data.Group;
                Unit = _Data.Unit;
                Power = _Data.Power;
            }
        }

        /// <summary>
        /// Copies the head element's fields and then removes that element, so repeated calls walk
        /// the list in order. A null or empty list leaves this part unchanged.
        /// </summary>
        public void TakeFirst(ref List<ExpressionPart> _List)
        {
            if( _List == null )
            {
                return;
            }

            if( _List.Count == 0 )
            {
                return;
            }

            Unit = _List[0].Unit;
            Group = _List[0].Group;
            Power = _List[0].Power;

            _List.Remove(_List[0] );
        }

        #endregion /* Copy */

    }

}
