/*
 * Returns and updates the signed-in user's notifications as JSON through INotification. Each
 * action follows the same pattern: read the user id from SessionHelper where one is needed, await
 * the repository, and return its result with 200. On any exception, the action logs the message
 * and answers 500 with that message in the body.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Helpers;

namespace WebSiteObvaria.Controllers.Notification
{
    /// <summary>
    /// Applies to every action, so a request without an authenticated user is handled by the
    /// authentication setup before any action runs.
    /// </summary>
    [Authorize]
    public class NotificationController : Controller
    {
        private readonly ILogger<NotificationController> _logger;
        private readonly INotification _notificationRepository;
        private readonly SessionHelper _sessionHelper;

        public NotificationController(
            ILogger<NotificationController> logger, 
            INotification notificationRepository,
            SessionHelper sessionHelper)
        {
            _logger = logger;
            _notificationRepository = notificationRepository;
            _sessionHelper = sessionHelper;
        }

        [HttpGet]
        public async Task<IActionResult> GetUnread()
        {
            try
            {
                // The user id comes from the session, so the request itself carries no user id.
                int userId = _sessionHelper.GetUserId();
                var notifications = await _notificationRepository.GetUnreadAsync(userId);
                return Ok(notifications);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the exception object, so no stack
                // trace is recorded here.
                _logger.LogError($"Error al obtener notificaciones: {ex.Message}");
                return StatusCode(500, $"Error interno del servidor: {ex.Message}");
            }
        }

        [HttpGet]
        public async Task<IActionResult> GetAll()
        {
            try
            {
                int userId = _sessionHelper.GetUserId();
                var notifications = await _notificationRepository.GetNotifications(userId, null);
                return Ok(notifications);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Error al obtener notificaciones: {ex.Message}");
                return StatusCode(500, $"Error interno del servidor: {ex.Message}");
            }
        }

        [HttpPost]
        public async Task<IActionResult> MarkAsRead(int id)
        {
            try
            {
                // Marks the notification by its id alone, and unlike the other actions, this one
                // reads no user id.
                var result = await _notificationRepository.MarkAsRead(id);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Error al marcar notificación como leída: {ex.Message}");
                return StatusCode(500, $"Error interno del servidor: {ex.Message}");
            }
        }

        [HttpPost]
        public async Task<IActionResult> MarkAllAsRead()
        {
            try
            {
                int userId = _sessionHelper.GetUserId();
                // Passes the session's user id so the repository marks that user's notifications.
                var result = await _notificationRepository.MarkAllAsRead(userId);
                return Ok(result);
            }
            catch (Exception ex)
            {
                _logger.LogError($"Error al marcar todas las notificaciones como leídas: {ex.Message}");
                return StatusCode(500, $"Error interno del servidor: {ex.Message}");
            }
        }
    }
}
