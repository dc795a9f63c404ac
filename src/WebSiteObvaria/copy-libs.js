const fs = require('fs');
const path = require('path');

const files = {
    'jquery': ['jquery/dist/jquery.min.js'],
    'bootstrap': ['bootstrap/dist/css', 'bootstrap/dist/fonts', 'bootstrap/dist/js'],
    'font-awesome': ['font-awesome/css', 'font-awesome/fonts'],
    'datatables.net': ['datatables.net/js/jquery.dataTables.min.js'],
    'datatables.net-bs': ['datatables.net-bs/css', 'datatables.net-bs/js'],
    'datatables.net-buttons': ['datatables.net-buttons/js/dataTables.buttons.min.js', 'datatables.net-buttons/js/buttons.html5.min.js', 'datatables.net-buttons/js/buttons.print.min.js'],
    'datatables.net-buttons-bs': ['datatables.net-buttons-bs/css', 'datatables.net-buttons-bs/js'],
    'jszip': ['jszip/dist/jszip.min.js'],
    'pdfmake': ['pdfmake/build/pdfmake.min.js', 'pdfmake/build/vfs_fonts.js'],
    'chosen-js': ['chosen-js/chosen.jquery.min.js', 'chosen-js/chosen.min.css', 'chosen-js/chosen-sprite.png', 'chosen-js/chosen-sprite@2x.png'],
    'bootstrap-datepicker': ['bootstrap-datepicker/dist/css', 'bootstrap-datepicker/dist/js'],
    'jstree': ['jstree/dist/jstree.min.js', 'jstree/dist/themes'],
    'chart.js': ['chart.js/dist/chart.umd.min.js'],
    'signalr': ['@microsoft/signalr/dist/browser/signalr.min.js'],
    'emoji-picker-element': ['emoji-picker-element/index.js', 'emoji-picker-element/picker.js', 'emoji-picker-element/database.js', 'emoji-picker-element/i18n/es.js'],
    'emoji-picker-element-data': ['emoji-picker-element-data/es/cldr/data.json']
};

const modules = path.join(__dirname, 'node_modules');
const lib = path.join(__dirname, 'wwwroot', 'lib');

fs.rmSync(lib, { recursive: true, force: true });
for (const name of Object.keys(files)) {
    for (const file of files[name]) {
        fs.cpSync(path.join(modules, file), path.join(lib, name, path.basename(file)), { recursive: true });
    }
}
