// Stands in for Plugin.Media's CrossMedia: the phone's gallery and camera hand over the file named in NextPhotoPath.
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        /// <summary>The file the gallery or camera hands over on the next pick; null: the user picks nothing.</summary>
        public static string NextPhotoPath { get => _nextPhotoPath; set => _nextPhotoPath = value; }

        static string _nextPhotoPath;

        public static IMedia Current { get; } = new PhoneMedia();

        sealed class PhoneMedia : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options) => Task.FromResult(HandOver());

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(HandOver());

            /// <summary>Each named file is handed over once; resizing to PhotoSize and compression are the phone's.</summary>
            static MediaFile HandOver()
            {
                var path = Interlocked.Exchange(ref _nextPhotoPath, null);
                return path == null ? null : new MediaFile(Path.GetFullPath(path));
            }
        }
    }
}
