/*
 * Defines the event payload classes: every event derives from the empty CustomEvent, and the three
 * download events share progress and file name.
 */
using UnityEngine;

namespace lib
{
    public class BaseDownloaderEvent : CustomEvent
    {
        public float progress { get; set; }
        public string fileName { get; set; }
    }

    public class DownloadStartEvent : BaseDownloaderEvent
    {
    }

    public class DownloadProgressEvent : BaseDownloaderEvent
    {
    }

    public class DownloadCompleteEvent : BaseDownloaderEvent
    {
    }

    public class ConnectionFailedEvent : CustomEvent
    {

    }

    public class CustomEvent
    {

    }
}
