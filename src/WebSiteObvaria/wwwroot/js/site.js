var DeliveryOrderStatus = {
    'CREADA': { color: '#1c84c6', textColor: 'white' },
    'CONFIRMADA': { color: '#23c6c8', textColor: 'white' },
    'PAGADA': { color: '#f8ac59', textColor: 'white' },
    'DESPACHADA': { color: '#6f42c1', textColor: 'white' },
    'ENTREGADA': { color: '#1ab394', textColor: 'white' },
    'ANULADA': { color: '#ed5565', textColor: 'white' },
    'DEFAULT': { color: 'gray', textColor: 'white' }
};

function ShowNotification(type, msg) {
    var box = $('#notification-box');
    if (box.length === 0) {
        box = $('<div id="notification-box"></div>').appendTo('body');
    }
    var alert = $('<div class="alert alert-' + type + '" role="alert"></div>').text(msg).appendTo(box);
    setTimeout(function () { alert.fadeOut(400, function () { alert.remove(); }); }, 4000);
}

function ShowNotificationError(msg) {
    ShowNotification('danger', msg || 'Error al procesar la solicitud.');
}

function ShowNotificationSuccess(msg) {
    ShowNotification('success', msg);
}

// A call while the dialog is open (a list that rebinds its handlers calls it more than once for one
// click) takes that dialog over; a dialog still closing is left to close and remove itself.
function ShowModalNotificationYesNo(title, text, yesLbl, noLbl, callback, arg) {
    var modal = $('#modal-yes-no');
    if (!(modal.data('bs.modal') || {}).isShown) {
        modal.removeAttr('id');
        modal = $('<div class="modal fade" id="modal-yes-no" tabindex="-1" role="dialog">' +
            '<div class="modal-dialog modal-sm"><div class="modal-content">' +
            '<div class="modal-header"><h4 class="modal-title"></h4></div>' +
            '<div class="modal-body"></div>' +
            '<div class="modal-footer">' +
            '<button type="button" class="btn btn-default btn-no" data-dismiss="modal"></button>' +
            '<button type="button" class="btn btn-primary btn-yes"></button>' +
            '</div></div></div></div>');
        modal.on('hidden.bs.modal', function () { modal.remove(); });
        modal.appendTo('body').modal('show');
    }
    modal.find('.modal-title').text(title);
    modal.find('.modal-body').text(text);
    modal.find('.btn-yes').text(yesLbl);
    modal.find('.btn-no').text(noLbl);
    modal.find('.btn-yes').off('click').one('click', function () {
        modal.modal('hide');
        callback(arg);
    });
}

function NotificationYesNo(title, text, yesLbl, noLbl, callback, arg) {
    ShowModalNotificationYesNo(title, text, yesLbl, noLbl, callback, arg);
}

function ShowLoading(text) {
    HideLoading();
    $('<div id="loading-overlay"><div class="loading-box"><i class="fa fa-spinner fa-spin"></i> <span></span></div></div>')
        .find('span').text(text || '').end()
        .appendTo('body');
}

function HideLoading() {
    $('#loading-overlay').remove();
}

function responseIsValid(res) {
    if (res === null || res === undefined || res === false) {
        ShowNotificationError('Error al procesar la solicitud.');
        return false;
    }
    if (typeof res === 'object' && res.success === false) {
        ShowNotificationError(res.response);
        return false;
    }
    return true;
}

function resetForm(selector) {
    var form = $(selector);
    if (form.length > 0) {
        form[0].reset();
        form.find('.has-error').removeClass('has-error');
        form.find('.field-validation-error').empty();
    }
}
