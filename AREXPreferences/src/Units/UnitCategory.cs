/*
 * Plain data holder grouping UnitExpression children under a title, with index, order, module and
 * an untyped payload; Children starts empty.
 */
using System;
using System.Collections.Generic;

namespace Units
{
    internal class UnitCategory
    {
        public TextModels.ModuleInfo Module;
        public string Title;
        public int Index;
        public int Order;
        public List<UnitExpression> Children = new List<UnitExpression>();
        public object Payload;
        public UnitCategory()
        {
        }
    }
}
