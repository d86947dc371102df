using System.Threading;
using VALSAFEN.Client.Core.DB.Repositories.Protect.Interfaces;
using VALSAFEN.Client.Core.Upload;

namespace VALSAFEN.Client.Core.Engine
{
    /// <summary>Registers an uploaded file with the service as a new version of that file.</summary>
    public interface IFileProtector
    {
        void Protect(IProtectRecord record, UploadedFile uploaded, CancellationToken token);
    }
}
