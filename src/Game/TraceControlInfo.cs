/*
 * Holds one trace's owner, target pawn, skill and allocator kind.
 */
namespace Zensator.Game
{
    public class TraceControlInfo
    {
        public static string _trace_control_name = "Trace";

        public object AllocateObject { get; set; }
        public JGamePawn TraceTarget { get; set; }
        public JSkill_prev UseSkill { get; set; }
        public eTraceAllocator Allocator { get; set; } = eTraceAllocator.Attack;
        public bool Active { get; set; } = true;

        public bool IsActive
        {
            get
            {
                // An allocator whose underlying value is at or below the enum's zero value uses
                // the Active flag. Any other allocator requires a live TraceTarget.
                if (Allocator <= default(eTraceAllocator))
                    return Active;

                return TraceTarget != null && TraceTarget.IsLive;
            }
        }
    }
}
