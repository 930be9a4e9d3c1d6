/*
 * Three states: stopped, running and paused; Stopped is the enum's default value.
 */
namespace MarkerCore.Dom
{
    public enum MarkerStatus
    {
        Stopped,
        Running,
        Paused
    }
}
