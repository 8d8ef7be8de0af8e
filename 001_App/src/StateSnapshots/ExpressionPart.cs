using System.Collections.Generic;
using EntityDecoding;

namespace StateSnapshots
{
    class ExpressionPart 
    {
        #region Members
        public ResourceOptions Anchor = null;
        public EntityDecoder Target = null;
        public int Revision;
        #endregion /* Members */

        #region Constructor
        public ExpressionPart()
        {
        }
        #endregion /* Constructor */

        #region Copy

        /// <summary>
        /// This is a shallow copy: Anchor and Target end up shared, not cloned. A null target is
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
                _Data.Anchor = Anchor;
                _Data.Target = Target;
                _Data.Revision = Revision;
            }
        }

        /// <summary>
        /// A null source leaves this object unchanged. The references are shared, not cloned.
        /// </summary>
        public void CopyFrom(ref ExpressionPart _Data)
        {
            if (_Data == null)
            {
                return;
            }
            else
            {
                Anchor = _Data.Anchor;
                Target = _Data.Target;
                Revision = _Data.Revision;
            }
        }

        /// <summary>
        /// Consumes the head of the list by copying it into this object and removing it, so
        /// repeated calls walk the list in order. A null or empty list changes nothing.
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

            Target = _List[0].Target;
            Anchor = _List[0].Anchor;
            Revision = _List[0].Revision;

            _List.Remove(_List[0] );
        }

        #endregion /* Copy */

    }

}
