// Shared by the dashboards (Home/Index, Home/IndexAdmin, Ecommerce/Index): date range and Chart.js.
var dashboardCharts = {};

function initDashboardDates() {
    var hoy = new Date();
    $('#txtFechaDesde').datepicker({ format: 'yyyy/mm/dd', autoclose: true }).datepicker('setDate', new Date(hoy.getFullYear(), hoy.getMonth(), 1));
    $('#txtFechaHasta').datepicker({ format: 'yyyy/mm/dd', autoclose: true }).datepicker('setDate', hoy);
}

function dashboardFilter(extra) {
    return $.extend({ FechaDesde: $('#txtFechaDesde').val(), FechaHasta: $('#txtFechaHasta').val() }, extra);
}

function drawDashboardChart(id, type, labels, datasets) {
    if (dashboardCharts[id]) {
        dashboardCharts[id].destroy();
    }
    dashboardCharts[id] = new Chart(document.getElementById(id), {
        type: type,
        data: { labels: labels || [], datasets: datasets }
    });
}

// A GraphicIndicator answer ({ labels, indicators: [{ valor }] }) as one series.
function drawGraphicIndicator(id, type, res, label) {
    drawDashboardChart(id, type, res.labels, [{ label: label, data: (res.indicators || []).map(function (x) { return x.valor; }) }]);
}
