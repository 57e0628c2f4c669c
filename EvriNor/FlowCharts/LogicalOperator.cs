/*
 * LogicalOperator sets how a conditional is combined with the one after it. ConditionalCall starts
 * with And, which is also the enum's default of 0.
 */
using System.ComponentModel;

namespace EvriNor.FlowCharts
{
    /// <summary>
    /// Operations that will be performed between two conditionals.
    /// </summary>
    public enum LogicalOperator
    {
        [Description("And some text")]
        And,
        [Description("Or some text")]
        Or
    }
}
