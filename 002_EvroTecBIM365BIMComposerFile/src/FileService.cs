/*
 * Posts a local file with two text fields as multipart form data to an endpoint under a base
 * address given at construction. Upload and Update build the same request and differ only in the
 * endpoint path and the second field. A progress handler in each client's pipeline reports send
 * progress, which is stored in ProgressPercentage and forwarded to PercentageChange subscribers.
 * All sends share one lazily created cancellation source.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Handlers;

namespace EvroTec.BIM365.BIMComposer.File
{
    public class FileService
    {
        /// <summary>
        /// Subscribers receive the same value that has just been stored in ProgressPercentage.
        /// </summary>
        public delegate void PercentageChangeHander(int per);
        public event PercentageChangeHander PercentageChange;

        /// <summary>
        /// Holds the last send percentage reported by either Upload or Update.
        /// </summary>
        public int ProgressPercentage;

        private CancellationTokenSource _tokenSource = null;

        /// <summary>
        /// Endpoint paths that begin with a slash are appended to this value as plain text.
        /// </summary>
        private string _address=""; 
        public FileService(string url)
        {
            _address = url;
        }

        /// <summary>
        /// The returned task fails when the send fails or the server answers with an error status.
        /// </summary>
        public async Task Upload(string filePath,string prjID,string userName)
        {
            // Placing this handler in the client pipeline makes sending the request body raise
            // HttpSendProgress.
            ProgressMessageHandler progress = new ProgressMessageHandler();
            progress.HttpSendProgress += ProgressEventHandler;
            using (var httpClient = HttpClientFactory.Create(progress))
            {
                // The timeout covers the whole request, including the file send.
                httpClient.Timeout = TimeSpan.FromMinutes(20);
                // FileShare.ReadWrite lets the file be opened while another process has it open
                // for writing; the stream uses a 1 MB buffer and asynchronous reads.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1024 * 1024, true))
                {
                    StreamContent sc = new StreamContent(fs, 1024 * 1024);
                    var formData = new MultipartFormDataContent();
                    // These names are the form field names the server receives.
                    formData.Add(new StringContent(prjID), "ProjectID");
                    formData.Add(new StringContent(userName), "UserName");
                    formData.Add(sc, "file", Path.GetFileName(filePath));
                    Uri uri = new Uri(_address + "/api/Project/UploadModel");
                    var resp = await httpClient.PostAsync(uri, formData, CurrentTokenSource.Token);
                    resp.EnsureSuccessStatusCode();
                }
            }
        }
      /// <summary>
      /// The returned task fails when the send fails or the server answers with an error status.
      /// </summary>
      public async Task Update(string filePath, string prjID, string modelID)
      {
            ProgressMessageHandler progress = new ProgressMessageHandler();
            progress.HttpSendProgress += ProgressEventHandler;
            using (var httpClient = HttpClientFactory.Create(progress))
            {
                httpClient.Timeout = TimeSpan.FromMinutes(20);
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1024 * 1024, true))
                {
                    StreamContent sc = new StreamContent(fs, 1024 * 1024);
                    var formData = new MultipartFormDataContent();
                    formData.Add(new StringContent(prjID), "ProjectID");
                    formData.Add(new StringContent(modelID), "ModelID");
                    formData.Add(sc, "file", Path.GetFileName(filePath));
                    Uri uri = new Uri(_address + "/api/Prj/UpdateModel");
                    var resp = await httpClient.PostAsync(uri, formData, CurrentTokenSource.Token);
                    resp.EnsureSuccessStatusCode();
                }
            }
      }
        /// <summary>
        /// Created on the first read and kept, so cancelling it cancels the sends of this service.
        /// </summary>
        public CancellationTokenSource CurrentTokenSource
        {
            // The source is never replaced, so after one cancel every later send gets an already
            // cancelled token.
            get { return _tokenSource ?? (_tokenSource = new CancellationTokenSource()); }
        }
        
        public void ProgressEventHandler(object sender, HttpProgressEventArgs eventArgs)
        {
            // The value is stored before the event is raised, so a subscriber that reads
            // ProgressPercentage sees the value it was passed.
            this.ProgressPercentage = eventArgs.ProgressPercentage;
            var handler = PercentageChange;
            if (handler != null)
                handler(this.ProgressPercentage);
        }
    }
}
