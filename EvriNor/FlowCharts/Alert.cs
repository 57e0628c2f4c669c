/*
 * A note attached to the flowchart, with a type, an assignee, a status and free text.
 */
using System;

namespace EvriNor.FlowCharts
{
    /// <summary>
    /// This alert is a marker to warn other users of various issues
    /// </summary>
    public class Alert : ICloneable
    {
        public AlertType AlertType { get; set; }
        public string AssignedTo { get; set; }
        public AlertStatusType Status{ get; set; }
        [System.ComponentModel.Browsable(false)]
        public string DisplayString { get { return AssignedTo.ToUpper() + " (" + Status + ") - " + Notes; } }
        public string Notes { get; set; }

        public Alert()
        {
            AlertType = AlertType.Writer;
            AssignedTo = "* Unassigned *";
            Status = AlertStatusType.Open;
            Notes = string.Empty;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return AlertType + " " + AssignedTo + " " + Status + " " + Notes;
        }
    }
}
