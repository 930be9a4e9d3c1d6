/*
 * A callback type taking an assistant and a long count passed as times.
 */
namespace MarkerCore.TimerHandle
{
    using MarkerCore.GUI;

    public delegate void RunTimerHandler(IAssistant assistant, long times);
}
