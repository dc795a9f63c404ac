// The notification bell of the layout (#notification-bell, its URLs in data attributes) and the
// SignalR client of /notificacionesHub: a "RecibirNotificacionCompleta" is shown and refreshes the bell.
var NotificationBell = {
    all: false,

    load: function () {
        var bell = $('#notification-bell');
        $.get(NotificationBell.all ? bell.data('url-all') : bell.data('url-unread')).done(NotificationBell.render);
    },

    render: function (list) {
        var unread = list.filter(function (n) { return !n.b_leido; }).length;
        $('#notification-count').text(unread > 0 ? unread : '');
        var ul = $('#notification-list').empty();
        if (list.length === 0) {
            $('<li class="dropdown-header"></li>').text('Sin notificaciones').appendTo(ul);
        }
        list.forEach(function (n) {
            var a = $('<a href="#" class="notification-item" style="white-space: normal;"></a>').attr('data-id', n.i_notificacion).attr('data-url', n.v_url_destino || '');
            $('<i class="fa"></i>').addClass(n.v_icono || 'fa-bell').appendTo(a);
            a.append(' ', $('<strong></strong>').text(n.v_titulo), '<br />', $('<small></small>').text(n.v_mensaje));
            $('<li></li>').toggleClass('text-muted', n.b_leido).append(a).appendTo(ul);
        });
        ul.append('<li class="divider"></li>');
        if (!NotificationBell.all) {
            ul.append('<li><a href="#" id="notification-show-all">Ver todas</a></li>');
        }
        ul.append('<li><a href="#" id="notification-read-all">Marcar todas como leídas</a></li>');
    }
};

$(function () {
    var bell = $('#notification-bell');
    if (bell.length === 0) {
        return;
    }
    NotificationBell.load();

    bell.on('click', '.notification-item', function (e) {
        e.preventDefault();
        var url = $(this).data('url');
        $.post(bell.data('url-read'), { id: $(this).data('id') }).always(function () {
            if (url) {
                window.location.href = url;
            } else {
                NotificationBell.load();
            }
        });
    });
    bell.on('click', '#notification-show-all', function (e) {
        e.preventDefault();
        e.stopPropagation();
        NotificationBell.all = true;
        NotificationBell.load();
    });
    bell.on('click', '#notification-read-all', function (e) {
        e.preventDefault();
        $.post(bell.data('url-read-all')).done(NotificationBell.load);
    });
    bell.on('hidden.bs.dropdown', function () {
        NotificationBell.all = false;
    });

    if (window.signalR) {
        var connection = new signalR.HubConnectionBuilder().withUrl(bell.data('url-hub')).withAutomaticReconnect().build();
        connection.on('RecibirNotificacionCompleta', function (n) {
            ShowNotificationSuccess(n.v_titulo + ': ' + n.v_mensaje);
            NotificationBell.load();
        });
        connection.start().catch(function () { });
    }
});
