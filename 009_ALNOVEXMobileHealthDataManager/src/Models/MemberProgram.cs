/*
 * Holds the member program identifiers as lowercase string constants. Because they are const,
 * their values are copied into any calling assembly when that assembly is compiled.
 */
namespace ALNOVEX.Mobile.HealthDataManager.Models
{
    public static class MemberProgram
    {
        public const string ExerciseRewards = "exerciserewards";
        public const string SilverAndFit = "silverandfit";
        public const string ActiveAndFit = "activeandfit";
        public const string ActiveAndFitDirect = "activeandfitdirect";
        public const string EmpoweredDecisions = "empowereddecisions";
        public const string HealthyRoads = "healthyroads";
    }
}
