using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BellaTo.Utils.Http
{
    /// <summary>
    /// Appends a line for each call (time, method, address, and the status or the error) to the
    /// log file the Log page shows.
    /// </summary>
    public class LogHttpMessageHandler : DelegatingHandler
    {
        private static readonly object _fileLock = new object();

        public LogHttpMessageHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        /// <summary>
        /// In the phone's cache folder; where Xamarin.Essentials has no platform behind it, in the
        /// user's local application data. Computed at each use.
        /// </summary>
        public static string LogFilePath
        {
            get
            {
                string folder;
                try
                {
                    folder = FileSystem.CacheDirectory;
                }
                catch (NotImplementedInReferenceAssemblyException)
                {
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                }
                return Path.Combine(folder, Constants.LogFileName);
            }
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var call = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {request.Method} {request.RequestUri}";
            try
            {
                var response = await base.SendAsync(request, cancellationToken);
                Write($"{call} {(int)response.StatusCode} {response.ReasonPhrase}");
                return response;
            }
            catch (Exception ex)
            {
                Write($"{call} failed: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// A log that cannot be written never fails the call itself. Another file than this log
        /// may be named.
        /// </summary>
        public static void Write(string line, string filePath = null)
        {
            try
            {
                lock (_fileLock)
                {
                    File.AppendAllText(filePath ?? LogFilePath, line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
