/*
 * Handles sign-in, sign-out and password recovery for the site. Sign-in authenticates the posted
 * Login through IAuthentication and stores the user with SessionHelper, which later actions read
 * for the user id and Logout clears. Recovery runs in order: SendPassword stores a RecoverPassword
 * record with a fresh Guid and mails a link carrying it. The GET ChangePassword checks that record
 * and shows the form, and the POST ChangePassword checks it again before changing the password and
 * updating the record. Every recovery outcome ends in a redirect to ChangePasswordInformation with
 * a success flag and a message.
 */
using Microsoft.AspNetCore.Mvc;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Models.Security;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Services.Security;
using System;
using System.Threading.Tasks;
using Obvaria.Core.FrameWork;
using WebSiteObvaria.Base.Controllers;
using Microsoft.CSharp.RuntimeBinder;
using Helpers;

namespace WebSiteObvaria.Controllers;

public class LoginController : Controller
{
    #region Propiedades
    private readonly IUser _userRepository;
    private readonly IAuthentication _authenticationService;
    private readonly IRecoverPassword _recoverPasswordRepository;
    private readonly SessionHelper _sessionHelper;
    private readonly IMail _mail;
    #endregion

    #region Constructor
    public LoginController(IUser userRepository, IAuthentication authenticationService, IRecoverPassword recoverPasswordRepository, SessionHelper sessionHelper, IMail mail)
    {
        _userRepository = userRepository;
        _authenticationService = authenticationService;
        _recoverPasswordRepository = recoverPasswordRepository;
        _sessionHelper = sessionHelper;
        _mail = mail;
    }
    #endregion

    #region Métodos
    [HttpGet]
    public IActionResult Index(string ReturnUrl)
    {
        // The view never gets a null here, because a missing query value becomes an empty string.
        ViewBag.ReturnUrl = ReturnUrl ?? string.Empty;
        return View();
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Index(Login login)
    {
        // Returning the posted model re-renders the form with the entered values and validation
        // messages, and no authentication is tried.
        if (!ModelState.IsValid)
        {
            return View(login);
        }

        var user = await _authenticationService.AuthenticateAsync(login).ConfigureAwait(false);
        // A null user covers both wrong credentials and an inactive account, so either case gets
        // the same message.
        if (user == null)
        {
            ViewBag.errorMessage = "Credenciales inválidas o usuario inactivo.";
            return View(login);
        }

        // Awaited before redirecting so the session already holds the user when the next request
        // arrives.
        await _sessionHelper.AddUserToSession(user);

        // IsLocalUrl keeps the redirect on this site: "/Home/Index" passes, while "//host/x" or an
        // absolute URL to another host fails and falls back to Home.
        if (!string.IsNullOrEmpty(login.ReturnUrl) && Url.IsLocalUrl(login.ReturnUrl))
        {
            return Redirect(login.ReturnUrl);
        }
        else
        {
            return RedirectToAction("Index", "Home");
        }
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> ChangePassword(ChangePasswordRequestDto request)
    {
        if (!ModelState.IsValid)
            return RedirectToAction("ChangePasswordInformation", new { success = false, message = "Datos de entrada inválidos." });

        // The request stands only with the link's token, still active and unexpired, issued for
        // that user and that recovery record.
        var recoverData = await _recoverPasswordRepository.GetByGuid(request.Guid).ConfigureAwait(false);
        if (recoverData == null || !recoverData.Active || recoverData.ExpirationDate < DateTime.Now
            || recoverData.User.UserId != request.UserId || recoverData.RecoverPasswordId != request.RecoverPasswordId)
            return RedirectToAction("ChangePasswordInformation", new { success = false, message = "Enlace invalido, por favor intente de nuevo o envie otra solicitud." });

        // Reached only when every check above passes, so request.UserId is the user the recovery
        // record was issued for.
        var result = await _authenticationService.ChangePasswordAsync(request.UserId, request.Password)
                                                .ConfigureAwait(false);

        if (result)
        {
            var recoverPassword = new RecoverPassword
            {
                RecoverPasswordId = request.RecoverPasswordId
            };
            await _recoverPasswordRepository.Update(recoverPassword).ConfigureAwait(false);
            return RedirectToAction("ChangePasswordInformation", new { success = true, message = "Clave cambiada con exito." });
        }
        else
        {
            return RedirectToAction("ChangePasswordInformation", new { success = false, message = "Error al cambiar la clave, intente nuevamente o contacte soporte." });
        }
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> ChangePasswordLocal(string password)
    {
        // The user id comes from the session, not from the posted data, and the bool result is
        // returned as is with 200.
        int userId = _sessionHelper.GetUserId();
        var result = await _authenticationService.ChangePasswordAsync(userId, password).ConfigureAwait(false);
        return Ok(result);
    }

    [HttpGet]
    public async Task<IActionResult> ChangePassword(string id)
    {
        // The id is the Guid that SendPassword placed in the mailed link's "id=" query value.
        var recoverData = await _recoverPasswordRepository.GetByGuid(id).ConfigureAwait(false);
        // The three checks run in order so the message names the first failure found: unknown,
        // then inactive, then expired.
        if (recoverData == null)
        {
            return RedirectToAction("ChangePasswordInformation", new { success = false, message = "Enlace invalido, por favor intente de nuevo o envie otra solicitud." });
        }

        if (!recoverData.Active)
        {
            return RedirectToAction("ChangePasswordInformation", new { success = false, message = "Enlace inactivo, por favor envie otra solicitud." });
        }

        // A record made at 10:00 with one day's life stays usable until 10:00 the next day, when
        // ExpirationDate falls before now.
        if (recoverData.ExpirationDate < DateTime.Now)
        {
            return RedirectToAction("ChangePasswordInformation", new { success = false, message = "Enlace expirado, por favor envie otra solicitud." });
        }

        // The record's user is replaced by a full load from IUser, so the view gets the user's
        // details and not just the id.
        var user = await _userRepository.GetById(recoverData.User.UserId).ConfigureAwait(false);
        recoverData.User = user;

        return View(recoverData);
    }

    [HttpGet]
    public IActionResult ChangePasswordInformation(bool success, string message)
    {
        ViewBag.Success = success;
        ViewBag.Message = message;
        return View();
    }

    [HttpGet]
    public IActionResult Logout()
    {
        _sessionHelper.DestroyUserSession();
        return RedirectToAction("Index");
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> SendPassword(string email)
    {
        // Builds the link base from the current request as
        // "{scheme}://{host}/Login/ChangePassword?", and "id={guid}" is appended when the mail
        // body is built.
        string host = string.Format("{0}://{1}/Login/ChangePassword?", HttpContext.Request.Scheme, HttpContext.Request.Host);

        // A blank email skips the lookup, and a blank or unknown email both return false.
        var user = string.IsNullOrWhiteSpace(email) ? null : await _userRepository.GetByEmail(email).ConfigureAwait(false);
        if (user == null)
        {
            return Ok(false);
        }

        var recoverPassword = new RecoverPassword { Guid = Guid.NewGuid().ToString(), User = user, ExpirationDate = DateTime.Now.AddDays(1), Active = true };
        // Stored before the mail is sent, so the link already resolves; if sending fails, the
        // record stays and false is returned.
        await _recoverPasswordRepository.Add(recoverPassword).ConfigureAwait(false);

        var result = await _mail.SendMail(new MailSend { To = user.Email, Subject = "Recuperación de clave", Body = "Para cambiar su clave abra este enlace: " + host + "id=" + recoverPassword.Guid }).ConfigureAwait(false);
        return Ok(result);
    }
    #endregion
}

/// <summary>
/// Form data posted back for a recovery; UserId, RecoverPasswordId and Guid are all compared with
/// the stored record before the password changes.
/// </summary>
public class ChangePasswordRequestDto
{
    public int UserId { get; set; }
    public string Password { get; set; }
    public int RecoverPasswordId { get; set; }
    public string Guid { get; set; }
}
