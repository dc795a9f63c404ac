/*
 * Declares one upload of an IFormFile to a path, returning a string; the cancellation token is
 * optional.
 */
using Microsoft.AspNetCore.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Obvaria.Core.FrameWork.Services
{
    public interface IFile
    {
        public Task<string> UploadAsync(string path, IFormFile formFile, CancellationToken cancellationToken = default);
    }
}
