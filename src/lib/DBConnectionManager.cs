using System.Collections;
using UnityEngine;

namespace lib
{
    /// <summary>
    /// Holds the download server's address. remoteURL is a setting, e.g.
    /// "http://127.0.0.1:5123/platform_OS/", where "platform_OS" stands for the platform's folder.
    /// </summary>
    public class DBConnectionManager : MonoBehaviour
    {
        public static DBConnectionManager Instance;

        public string remoteURL = "http://127.0.0.1:5123/platform_OS/";

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Makes remoteURL ready for the callers that wait on it; the setting needs no lookup.
        /// </summary>
        public IEnumerator GetURL()
        {
            yield break;
        }
    }
}
