/*
 * Saves an uploaded image or PDF under wwwroot/Files with a new GUID name and returns a link built
 * from the caller's path prefix. The size and extension checks run before any file data is read.
 * The upload is buffered fully in memory, then written to disk.
 */
using Microsoft.AspNetCore.Http;
using Obvaria.Core.FrameWork.Services;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace Obvaria.Core.FrameWork.Repositories
{
    public class FileRepository : IFile
    {
        public async Task<string> UploadAsync( string path, IFormFile file, CancellationToken cancellationToken = default)
        {
            // Zero-byte uploads are rejected, since their Length is 0.
            if (file.Length < 1)
            {
                throw new Exception("No hay archivos para subir.");
            }

            string[] _lextensiones = new string[] { "png", "jpg", "pdf", "jpeg" };

            // The check ignores case: Scan.PDF gives pdf and passes, and the saved name keeps
            // .PDF.
            if (!_lextensiones.Contains(Path.GetExtension(file.FileName).TrimStart('.').ToLowerInvariant()))
            {
                throw new Exception($"El formato del archivo {Path.GetExtension(file.FileName)} es incorrecto.");
            }
            //GUID para evitar duplicados de Imágenes
            string fileName = $"{Guid.NewGuid()}{Path.GetExtension(file.FileName)}";
            await using (var memoryStream = new MemoryStream())
            {
                await file.CopyToAsync(memoryStream, cancellationToken);
                memoryStream.Position = 0;
                // The path is relative, so the file lands under the process working directory, not
                // under the given path.
                var outputPath = Path.Combine($"wwwroot", "Files", fileName);

                using var outputFileStream = new FileStream(outputPath, FileMode.Create);

                await memoryStream.CopyToAsync(outputFileStream, cancellationToken);

                // path only prefixes the result; for example, path /media gives
                // /media/Files/{guid}.png.
                return path + "/Files/" + fileName;
            }
        }
    }
}
