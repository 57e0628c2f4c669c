/*
 * Ranks how much experience a quest gives, numbered zero upward.
 */
namespace EvriNor.FlowCharts.Quests
{
    public enum ExperienceType
    {
        Minor,
        Normal,
        Major
    } ;
}
