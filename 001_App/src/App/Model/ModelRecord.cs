using System;
using System.Collections.Generic;

namespace App.Model
{
    internal class ModelRecord
    {
        public TextModels.ModuleInfo Module;
        public string Title;
        public int Index;
        public int Order;
        /// <summary>
        /// Starts empty rather than null, so callers can add items without a check.
        /// </summary>
        public List<Units.UnitExpression> Children = new List<Units.UnitExpression>();
        public object Payload;
        public ModelRecord()
        {
        }
    }
}
