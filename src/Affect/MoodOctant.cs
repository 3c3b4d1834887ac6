/*
 * Nine moods; Neutral comes first, so default(MoodOctant) is Neutral.
 */
namespace Affect
{
    public enum MoodOctant
    {
        Neutral,
        Exuberant,
        Dependent,
        Relaxed,
        Docile,
        Hostile,
        Anxious,
        Disdainful,
        Bored
    }
}
