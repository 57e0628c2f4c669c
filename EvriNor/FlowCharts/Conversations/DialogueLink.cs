/*
 * Models a link between conversation nodes with grid-editable settings: a weight for random
 * selection, whether a question node's voice-over plays through a ghost node, and how a question
 * node's text is shown. Init sets these defaults and then hands over to FlowChartLink.Init.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace EvriNor.FlowCharts.Conversations
{
  public class DialogueLink : FlowChartLink, System.ICloneable
  {
    /// <summary>
    /// The three choices control how the text of a question node at the far end of the link is
    /// shown; their Description texts give the grid labels.
    /// </summary>
    [TypeConverter(typeof(EnumDisplay))]
    public enum QuestionNodeDisplayType 
    { 
      [Description("Show Once")]
      ShowOnce,

      [Description("Show Always")]
      ShowAlways,

      [Description("Show Never")]
      ShowNever
    }

    [DisplayName("Random Weight")]
    [Description("Weighting for selecting this link when using a random play type")]    
    [SortedProperty(30)]
    public int RandomWeight { get; set; }

    [DisplayName("Play Question Node VO")]
    [Description("If pointing to a ghost node of a question node and not within question node branch, should VO of ghost node play")]    
    [CheckBoxLook]
    [CheckBoxFeel]
    [SortedProperty(40)]
    public bool PlayQuestionNodeVO { get; set; }

    [DisplayName("Question Node Text Display")]
    [Description("If pointing to a question node, determines whether the text of a question node should be displayed.")]
    [SortedProperty(50)]
    public QuestionNodeDisplayType QuestionNodeTextDisplay { get; set; }

    public DialogueLink() : base() { }
    public DialogueLink(int fromNodeID, int toNodeID) : base(fromNodeID, toNodeID) { }

    /// <summary>
    /// Defaults are a weight of 1, voice-over on, text shown once and PointsToGhost false, and they
    /// are set before base.Init runs.
    /// </summary>
    protected override void Init()
    {
      this.RandomWeight = 1;
      this.PlayQuestionNodeVO = true;
      this.QuestionNodeTextDisplay = QuestionNodeDisplayType.ShowOnce;
      this.PointsToGhost = false;
      base.Init();
    }

    public override object Clone()
    {
      // MemberwiseClone copies every field, including the settings set in Init, into the new link.
      return MemberwiseClone();
    }
  }
}
