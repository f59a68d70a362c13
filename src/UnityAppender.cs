/*
 * Forwards log4net events, rendered through the configured layout, to the Unity console at a
 * matching severity.
 */
using log4net.Appender;
using log4net.Core;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Log4Net 에서 유니티 콘솔로 반환하기 위한 클래스 
    /// </summary>
    public class UnityAppender : AppenderSkeleton
    {
        protected override void Append(LoggingEvent loggingEvent)
        {
            var logStr = RenderLoggingEvent(loggingEvent);

            // Error is tested first because anything at or above Error would also pass the Warn
            // test.
            if (Level.Compare(loggingEvent.Level, Level.Error) >= 0)
            {
                Debug.LogError(logStr);
                return;
            }

            if (Level.Compare(loggingEvent.Level, Level.Warn) >= 0)
            {
                Debug.LogWarning(logStr);
                return;
            }

            Debug.Log(logStr);
        }
    }
}
