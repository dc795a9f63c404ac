/*
 * Accepts one uploaded file by POST and passes it, with the site's base address, to the IFile
 * repository. It returns the repository's answer as JSON; failures are logged as warnings and
 * rethrown.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Services;
using WebSiteObvaria.Base.Controllers;

namespace WebSiteObvaria.Controllers.Master
{
    public class FileController : BaseController
    {
        private readonly ILogger _logger;
        private readonly IFile _fileRepository;
        public FileController(ILogger<FileController> logger
            , IFile fileRepository)
        {
            _logger = logger;
            _fileRepository = fileRepository;
        }

        /// <summary>
        /// RequestSizeLimit caps the whole request body at 5,120,000 bytes, which counts the
        /// multipart envelope and not only the file.
        /// </summary>
        [HttpPost("UploadFile")]
        [RequestSizeLimit(5120000)]
        [ProducesResponseType(200)]
        [ProducesResponseType(500)]
        public async Task<ActionResult> UploadFileAsync(IFormFile file)
        {
            try
            {
                var host = "http://" + Request.Host.Value + Request.PathBase.Value;
                var response = await this._fileRepository.UploadAsync(host, file);

                return Ok(response);
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Method: {0}, Message: {1}", nameof(UploadFileAsync), ex.Message);
                throw ex;
            }
        }
    }
}
