/*
 * Contract a viewer control keeps with its assistant: float sizes, cursor and child-control
 * changes, repaint and back reset. It also has two events that callers raise through
 * SelectedMethod and TriggerHotMethod rather than directly.
 */
namespace MarkerCore.GUI
{
    using MarkerCore.Event;
    using System;

    public interface IBookViewer
    {
        IAssistant Assistant { get; set; }

        float IWidth { get; set; }

        float IHeight { get; set; }

        float ITop { get; set; }

        event EventHandler<SelectedEventArgs> Selected;

        event EventHandler<TriggerHotEventArgs> TriggerHot;

        void ClearControls();

        void SetCursorHand();

        void SetCursorDefault();

        /// <summary>
        /// Raises Selected with the text.
        /// </summary>
        void SelectedMethod(string text);

        /// <summary>
        /// Raises TriggerHot with the three strings.
        /// </summary>
        void TriggerHotMethod(string active, string args, string key);

        void InvalidateAll();

        void SetBack();
    }
}
