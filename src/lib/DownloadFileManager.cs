/*
 * Downloads each DLC in the files list one after another over HTTP, resuming partial files,
 * unzipping finished archives and saving sizes and state through SaveLoadManager. startDownload
 * checks the connection and starts fileDownload. For each entry, fileDownload resolves the URL,
 * gets size and ETag from a HEAD request, then downloads with a Range header until the local and
 * remote sizes match. URL and currentDLC are shared state that every path property is computed
 * from. Events are forwarded to interface components on the same GameObject.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace lib
{
    public class DownloadFileManager : MonoBehaviour
    {
        /// <summary>
        /// Resolved URL of the file being worked on; every path property derives from it, and
        /// loadDLCs also overwrites it.
        /// </summary>
        string URL;
        string dlcName;


        UnityWebRequest request;
        /// <summary>
        /// Last positive progress value, reported in place of a zero reading.
        /// </summary>
        float lastProgress;
        DownloadStartEvent downloadStartEvent = new DownloadStartEvent();
        DownloadProgressEvent downloadProgressEvent = new DownloadProgressEvent();
        DownloadCompleteEvent downloadCompleteEvent = new DownloadCompleteEvent();
        ConnectionFailedEvent connectionFailedEvent = new ConnectionFailedEvent();

        [Header("Download List")]
        public List<DLC> files = new List<DLC>();

        protected DLC currentDLC;

        /// <summary>
        /// True while fileDownload loops; requestRemoteFile clears it when the HEAD reply has no
        /// Content-Length, which ends the loop.
        /// </summary>
        protected bool isBusy = false;
        public string pathToDownload = "";
        Uri url { get { return new Uri(URL); } }

        string infoFileName { get { return Path.GetFileNameWithoutExtension(filePath) + ".log"; } }

        /// <summary>
        /// With downloadPath /data and Unit1.zip this is /data/Unit1, or /data/VR/Units/Unit1 in
        /// VR.
        /// </summary>
        string extractDir
        {
            get
            {
                if (!MainSettings.Instance.IsVR)
                {
                    return downloadPath + "/" + Path.GetFileNameWithoutExtension(filePath);
                }
                else
                {
                    return downloadPath + "/VR/Units/" + Path.GetFileNameWithoutExtension(filePath);
                }
            }
        }

        string fileName { get { return Path.GetFileName(url.LocalPath); } }

        string infoFile { get { return Path.Combine(extractDir, infoFileName).Replace("\\", "/"); } }

        /// <summary>
        /// Only byte counts are compared, so a matching size with a changed ETag still counts as
        /// complete.
        /// </summary>
        bool fileCompleted
        {
            get
            {
                if (currentDLC.localFileSize != currentDLC.remoteFileSize)
                {
                    return false;
                }
                return true;
            }
        }

        bool isZipped
        {
            get
            {
                if (Path.GetExtension(filePath) == ".zip")
                {
                    return true;
                }
                return false;
            }
        }

        bool isFile
        {
            get
            {
                if (!File.Exists(filePath))
                {
                    return false;
                }
                return true;
            }
        }

        protected string extractedAssetFile { get { return extractDir + "/" + Path.GetFileNameWithoutExtension(filePath); } }

        /// <summary>
        /// Backslashes from Path.Combine become forward slashes so paths look the same on every
        /// platform.
        /// </summary>
        protected string filePath { get { return Path.Combine(downloadPath, fileName).Replace("\\", "/"); } }

        /// <summary>
        /// Reading this reloads every DLC's saved state as a side effect, through
        /// allFilesCompleted.
        /// </summary>
        protected bool isReady { get { return allFilesCompleted(); } }


        protected string downloadPath
        {
            get
            {
                if (!string.IsNullOrEmpty(pathToDownload))
                {
                    return pathToDownload;
                }
                return MainSettings.Instance.DEFAULT_PATH;
            }
        }

        /// <summary>
        /// The failure listener is added on every call and removed after one failure; nothing
        /// starts while busy or when every file is already downloaded.
        /// </summary>
        public void startDownload()
        {
            EventManager.Instance.AddListener<ConnectionFailedEvent>(onConnectionFailed);

            if (ConnectionHandler.GetConnectionStatus())
            {
                if (!isBusy)
                {
                    if (!isReady)
                        StartCoroutine(fileDownload());//wait for download progress to complete before decompressing file
                }

            }
            else
            {
                EventManager.Instance.Dispatch(connectionFailedEvent);
                Debug.Log("You have no internet connection. Retry.");
            }
        }

        /// <summary>
        /// The index moves on only once the current DLC is marked downloaded, so an unfinished file
        /// is tried again; clearing isBusy stops the loop early.
        /// </summary>
        IEnumerator fileDownload()
        {
            isBusy = true;
            int i = 0;
            while (isBusy && i < files.Count)
            {

                currentDLC = files[i];
                yield return StartCoroutine(DBConnectionManager.Instance.GetURL());

                // The fixed host prefix in the stored URL is swapped for the remote URL that
                // GetURL has just fetched.
                currentDLC.URL = currentDLC.URL.Replace("https://remote.host/", DBConnectionManager.Instance.remoteURL);
                URL = platformDependedURL(currentDLC.URL);
                dlcName = currentDLC.name;
                Debug.Log(URL);
                yield return StartCoroutine(requestRemoteFile());
                if (currentDLC.isDownloaded)
                {
                    i++;
                }
            }

            isBusy = false;
        }

        IEnumerator requestRemoteFile()
        {

            request = new UnityWebRequest(URL, UnityWebRequest.kHttpVerbHEAD);
            request.SendWebRequest();

            // The wait ends as soon as either header shows up, even before the request is done.
            while (!request.isDone && string.IsNullOrEmpty(request.GetResponseHeader("ETag")) &&
                string.IsNullOrEmpty(request.GetResponseHeader("Content-Length")))
            {
                yield return null;
            }

            // Without a size there is nothing to compare against, so the whole run stops and a
            // connection failure is reported.
            if (string.IsNullOrEmpty(request.GetResponseHeader("Content-Length")))
            {
                request.Dispose();
                isBusy = false;
                EventManager.Instance.Dispatch(connectionFailedEvent);
                yield break;
            }

            currentDLC.remoteFileSize = long.Parse(request.GetResponseHeader("Content-Length"));
            currentDLC.remoteETag = request.GetResponseHeader("ETag");
            // An existing partial file's length becomes the resume offset; with no file it is 0.
            currentDLC.localFileSize = isFile ? new FileInfo(filePath).Length : 0;
            SaveLoadManager.Instance.SaveDLC<DLC>(currentDLC.fileName, currentDLC);




            request.Dispose();

            // Listeners are added before each download; onDownloadStart and onDownloadComplete
            // remove them again.
            EventManager.Instance.AddListener<DownloadStartEvent>(onDownloadStart);
            EventManager.Instance.AddListener<DownloadProgressEvent>(onDownloadProgress);
            EventManager.Instance.AddListener<DownloadCompleteEvent>(onDownloadComplete);
            if (!currentDLC.isDownloaded)
            {
                yield return StartCoroutine(downloadFileAsync());
            }
        }



        /// <summary>
        /// Downloads or resumes the current file, then measures it on disk. When it matches the
        /// remote size, a zip is extracted and the DLC is saved as downloaded; otherwise it waits
        /// three seconds and calls itself again, with no retry limit.
        /// </summary>
        IEnumerator downloadFileAsync()
        {
            // A local file larger than the remote one cannot be resumed, so it is deleted and the
            // download starts over.
            if (currentDLC.localFileSize > currentDLC.remoteFileSize)
            {
                File.Delete(filePath);
                currentDLC.localFileSize = 0;
            }
            request = new UnityWebRequest(URL, UnityWebRequest.kHttpVerbGET);
            request.downloadHandler = new DownloadFileHandler(filePath, 4096, FileShare.ReadWrite);
            request.disposeDownloadHandlerOnDispose = true;
            // With 1000 bytes on disk and a remote size of 5000 the header is bytes=1000-5000.
            request.SetRequestHeader("Range", "bytes=" + currentDLC.localFileSize + "-" + currentDLC.remoteFileSize);
            request.SendWebRequest();


            downloadStartEvent.fileName = fileName;
            EventManager.Instance.Dispatch(downloadStartEvent);
            while (!request.isDone)
            {
                if (request.downloadProgress > 0)
                {
                    lastProgress = request.downloadProgress;
                }
                // Progress events go out only for positive readings, named after the DLC when
                // dlcName is not empty, else after the file.
                downloadProgressEvent.progress = request.downloadProgress <= 0 ? lastProgress : request.downloadProgress;
                downloadProgressEvent.fileName = dlcName != "" ? dlcName : fileName;
                if (request.downloadProgress > 0)
                {
                    EventManager.Instance.Dispatch(downloadProgressEvent);
                }
                yield return null;
            }

            currentDLC.localFileSize = isFile ? new FileInfo(filePath).Length : 0;
            SaveLoadManager.Instance.SaveDLC<DLC>(currentDLC.fileName, currentDLC);
            request.Dispose();
            if (fileCompleted)
            {
                if (isZipped)
                {
                    yield return StartCoroutine(extractFile());
                }

                currentDLC.isDownloaded = true;
                SaveLoadManager.Instance.SaveDLC<DLC>(currentDLC.fileName, currentDLC);
                downloadCompleteEvent.fileName = fileName;
                EventManager.Instance.Dispatch(downloadCompleteEvent);

            }
            else
            {
                yield return new WaitForSeconds(3); //wait sec and try again
                if (!currentDLC.isDownloaded)
                {
                    yield return StartCoroutine(downloadFileAsync());
                }
            }
        }

        /// <summary>
        /// Loads saved state for every DLC first, then returns true only if all are downloaded; an
        /// empty list gives true.
        /// </summary>
        bool allFilesCompleted()
        {
            files.ForEach(loadDLCs);

            foreach (DLC dlc in files)
            {
                if (!dlc.isDownloaded)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Points URL at this DLC so the path properties refer to it; when neither the extracted
        /// folder nor the file exists, the saved record is deleted before Load.
        /// </summary>
        void loadDLCs(DLC dlc)
        {
            URL = platformDependedURL(dlc.URL);



            if (!Directory.Exists(extractDir) && !isFile)
            {
                SaveLoadManager.Instance.DeleteDLC(fileName);
            }


            SaveLoadManager.Instance.Load<DLC>(dlc.fileName, dlc);


        }

        /// <summary>
        /// In VR the archive is unpacked into downloadPath/VR/Units/, otherwise into downloadPath;
        /// the archive is then deleted and the log written.
        /// </summary>
        IEnumerator extractFile()
        {
            if (MainSettings.Instance.IsVR)
            {
                yield return lzip.decompress_File(
                filePath,   //file toi be decompressed
              downloadPath + "/VR/Units/"               //destinaition for the zip file to be decompressed  
              );
                File.Delete(filePath);
                writeInfoFile();
            }
            else
            {
                yield return lzip.decompress_File(
              filePath,   //file toi be decompressed
            downloadPath  //destinaition for the zip file to be decompressed  
            );
                File.Delete(filePath);
                writeInfoFile();
            }

        }

        /// <summary>
        /// Appends the file name and ETag, then each top-level file's name and last write time, to
        /// the log in extractDir, so repeated runs add lines. extractDir must exist, as GetFiles
        /// throws otherwise.
        /// </summary>
        void writeInfoFile()
        {
            var dir = new DirectoryInfo(extractDir);
            Debug.Log("writeInfoFile" + extractDir);
            FileInfo[] info = dir.GetFiles("*.*");
            //write data into the file
            File.AppendAllText(infoFile, fileName + " : " + currentDLC.remoteETag + Environment.NewLine);

            Debug.Log("writeInfoFile" + info.Length);
            foreach (FileInfo f in info)
            {
                File.AppendAllText(infoFile, Environment.NewLine + f.Name + " : " + f.LastWriteTime);
            }
            if (MainSettings.Instance.IsVR)
            {
                PlayerPrefsX.SetBool("Unit" + currentDLC.unit + "Chapter_" + currentDLC.chapter, true);

                DownloadManager_.MyVars.SaveCurrentDownloadedChapter();

            }

        }

        /// <summary>
        /// Removes itself so only the first start event of a run is forwarded to an IDownloadStart
        /// component.
        /// </summary>
        void onDownloadStart(DownloadStartEvent e)
        {
            EventManager.Instance.RemoveListener<DownloadStartEvent>(onDownloadStart);

            IDownloadStart eventReceiver = GetComponent<IDownloadStart>();

            if (eventReceiver != null)
            {
                eventReceiver.OnDownloadStart(e);
            }
        }

        void onDownloadProgress(DownloadProgressEvent e)
        {
            IDownloadProgress eventReceiver = GetComponent<IDownloadProgress>();

            if (eventReceiver != null)
            {
                eventReceiver.OnDownloadProgress(e);
            }
        }

        /// <summary>
        /// Stops progress forwarding along with completion, then passes the event to an
        /// IDownloadComplete component if present.
        /// </summary>
        void onDownloadComplete(DownloadCompleteEvent e)
        {
            EventManager.Instance.RemoveListener<DownloadProgressEvent>(onDownloadProgress);
            EventManager.Instance.RemoveListener<DownloadCompleteEvent>(onDownloadComplete);

            IDownloadComplete eventReceiver = GetComponent<IDownloadComplete>();

            if (eventReceiver != null)
            {
                eventReceiver.OnDownloadComplete(e);
            }
        }

        /// <summary>
        /// Removes itself, so startDownload must subscribe again; forwards to an IConnectionFailed
        /// component if present.
        /// </summary>
        void onConnectionFailed(ConnectionFailedEvent e)
        {
            EventManager.Instance.RemoveListener<ConnectionFailedEvent>(onConnectionFailed);

            IConnectionFailed eventReceiver = GetComponent<IConnectionFailed>();

            if (eventReceiver != null)
            {
                eventReceiver.OnConnectionFailed(e);
            }
        }

        /// <summary>
        /// Replaces the platform_OS token with a platform folder, e.g. iOS/ plus DLC_FOLDER on iOS.
        /// VR on Android or an unlisted platform uses downPathFolder; other unlisted platforms use
        /// the Android folder.
        /// </summary>
        string platformDependedURL(string url)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return url.Replace("platform_OS", "iOS/" + MainSettings.Instance.DLC_FOLDER);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (MainSettings.Instance.IsVR)
                {
                    return url.Replace("platform_OS", DownloadManager_.MyVars.downPathFolder);
                }
                else
                {
               return url.Replace("platform_OS", "Android/" + MainSettings.Instance.DLC_FOLDER);
                }   
                
            }
            else if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                return url.Replace("platform_OS", "Mac/" + MainSettings.Instance.DLC_FOLDER);
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return url.Replace("platform_OS", "Windows/" + MainSettings.Instance.DLC_FOLDER);
            }
            else
            {
                if (MainSettings.Instance.IsVR && Application.platform != RuntimePlatform.Android)
                {
                    return url.Replace("platform_OS", DownloadManager_.MyVars.downPathFolder);
                }
                else
                return url.Replace("platform_OS", "Android/" + MainSettings.Instance.DLC_FOLDER);
            }
        }

        void OnDisable()
        {
            
        }

        /// <summary>
        /// Disposes any request still held when the app quits.
        /// </summary>
        void OnApplicationQuit()
        {
            if (request != null)
            {
                request.Dispose();
            }
        }
    }
}
