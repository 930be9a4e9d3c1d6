/*
 * Lets the frame around a viewer expose its assistant for reading and setting.
 */
namespace MarkerCore.GUI
{
    public interface IBookViewerWrapper
    {
        IAssistant Assistant { get; set; }
    }
}
