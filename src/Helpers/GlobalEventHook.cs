using System;

namespace Vector.ODXStudio.Helpers
{
    /// <summary>
    /// Hands application-wide events from the model to whoever subscribed.
    /// </summary>
    public class GlobalEventHook
    {
        /// <summary>
        /// The kinds of global events
        /// </summary>
        public enum EventType
        {
            ProjectModelInfoChanged,
            FILE_REVISION_CHANGED
        }

        #region Member

        private static readonly GlobalEventHook mInstance = new GlobalEventHook();

        #endregion

        #region Instance

        /// <summary>
        /// The shared instance
        /// </summary>
        public static GlobalEventHook Instance
        {
            get { return mInstance; }
        }

        #endregion

        /// <summary>
        /// Raised with the event type and both values of every RaiseGlobalEvent.
        /// </summary>
        public event Action<EventType, object, object> GlobalEvent;

        /// <summary>
        /// Raises a global event, e.g. FILE_REVISION_CHANGED with the absolute file path as first value.
        /// </summary>
        public void RaiseGlobalEvent(EventType eventType, object value1, object value2)
        {
            GlobalEvent?.Invoke(eventType, value1, value2);
        }
    }
}
