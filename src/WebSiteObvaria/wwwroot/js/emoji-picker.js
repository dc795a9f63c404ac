import '../lib/emoji-picker-element/index.js';
import es from '../lib/emoji-picker-element/es.js';

const dataSource = new URL('../lib/emoji-picker-element-data/data.json', import.meta.url).href;

function setUp(picker) {
    picker.locale = 'es';
    picker.dataSource = dataSource;
    picker.i18n = es;
}

document.querySelectorAll('emoji-picker').forEach(setUp);

new MutationObserver(function (records) {
    records.forEach(function (record) {
        record.addedNodes.forEach(function (node) {
            if (node.nodeType !== 1) {
                return;
            }
            if (node.matches('emoji-picker')) {
                setUp(node);
            }
            node.querySelectorAll('emoji-picker').forEach(setUp);
        });
    });
}).observe(document.documentElement, { childList: true, subtree: true });
