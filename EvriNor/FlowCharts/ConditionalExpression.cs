/*
 * Stores a condition as a tree. Each expression holds an operator and an ordered list of
 * components, which can be nested expressions or other component types such as ConditionalCall.
 * The XmlInclude attributes let the serializer write and read those derived types inside the
 * Components list. Clone copies the whole tree, so a copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvriNor.FlowCharts
{
    [Serializable]
    public abstract class ExpressionComponent : ICloneable
    {
        /// <summary>
        /// Shallow copy. Subclasses with reference members override it, as ConditionalExpression
        /// does.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    [Serializable]
    [XmlInclude(typeof(ConditionalCall))]
    [XmlInclude(typeof(ConditionalExpression))]
    public class ConditionalExpression : ExpressionComponent, ICloneable
    {
        /// <summary>
        /// Determines the expression operator between the expression component below it.
        /// </summary>
        [Description("Logical operation to perform with the expression below it.")]
        public LogicalOperator Operator
        {
            get;
            set;
        }

        [Browsable(false)]
        public List<ExpressionComponent> Components
        {
            get;
            set;
        }

        public ConditionalExpression()
        {
            // A new expression defaults to And and has no components.
            Operator = LogicalOperator.And;
            Components = new List<ExpressionComponent>();
        }

        public override object Clone()
        {
            ConditionalExpression conditionalExpression = MemberwiseClone() as ConditionalExpression;

            // After the shallow copy the list is replaced, and each component is cloned through
            // its own Clone, which recurses into nested expressions.
            conditionalExpression.Components = new List<ExpressionComponent>();
            Components.ForEach(s => conditionalExpression.Components.Add(s.Clone() as ExpressionComponent));
            return conditionalExpression;
        }

        public string GetDisplayString(bool displayOperator)
        {
            // Gives "() " on its own, or with the operator appended, such as "() And".
            string text = "() ";

            if (displayOperator)
            {
                text += Operator.ToString();
            }

            return text;
        }

        public override string ToString()
        {
            return "Expression " + Operator.ToString() + " Components: " + Components.Count;
        }
    }
}
