// Part of the web host that stands in for the MAUI window, in the web host only: what the device
// platform does on a phone or PC, done in the browser's terms for BrowserPlatform.cs and
// BrowserCircuit.cs.
(function () {
    'use strict';

    /** Shows a link at the foot of the page when the browser blocked a new tab. */
    function offerLink(url, text) {
        let bar = document.getElementById('webhost-offer');
        if (!bar) {
            bar = document.createElement('div');
            bar.id = 'webhost-offer';
            bar.style.cssText = 'position:fixed;left:16px;bottom:16px;z-index:10000;padding:10px 14px;'
                + 'background:#1f2937;color:#fff;border-radius:8px;font:14px system-ui,sans-serif;box-shadow:0 4px 16px rgba(0,0,0,.3)';
            document.body.appendChild(bar);
        }
        bar.textContent = '';
        const a = document.createElement('a');
        a.href = url;
        a.target = '_blank';
        a.rel = 'noopener';
        a.style.color = '#93c5fd';
        a.textContent = text;
        a.addEventListener('click', () => bar.remove());
        const close = document.createElement('button');
        close.type = 'button';
        close.textContent = '×';
        close.style.cssText = 'margin-left:12px;background:none;border:0;color:#fff;font-size:16px;cursor:pointer';
        close.addEventListener('click', () => bar.remove());
        bar.append(a, close);
    }

    window.webHost = {
        /** Opens an address outside the app: web pages in a new tab, other schemes (tel:,
         *  mailto:, upi:) through the browser's handler for them. */
        open(url) {
            if (/^https?:/i.test(url)) {
                // Not opened with 'noopener': that makes window.open answer null even when the tab
                // opened, and a blocked tab could not be told apart.
                const w = window.open(url, '_blank');
                if (w) w.opener = null;
                else offerLink(url, 'Open ' + url);
                return;
            }
            const a = document.createElement('a');
            a.href = url;
            a.style.display = 'none';
            document.body.appendChild(a);
            a.click();
            a.remove();
        },

        /** The checkout: a payment page by address, or a page of its own that posts itself. */
        openPage(url, html) {
            if (html == null) {
                webHost.open(url);
                return;
            }
            const w = window.open('', '_blank');
            if (!w) {
                offerLink(URL.createObjectURL(new Blob([html], { type: 'text/html' })), 'Open the checkout');
                return;
            }
            w.document.open();
            w.document.write(html);
            w.document.close();
        },

        /** Saves a file as a download. */
        save(name, type, base64) {
            const bytes = Uint8Array.from(atob(base64), c => c.charCodeAt(0));
            const url = URL.createObjectURL(new Blob([bytes], { type: type || 'application/octet-stream' }));
            const a = document.createElement('a');
            a.href = url;
            a.download = name;
            a.style.display = 'none';
            document.body.appendChild(a);
            a.click();
            a.remove();
            setTimeout(() => URL.revokeObjectURL(url), 60000);
        },

        /** Puts text on the clipboard; where the clipboard API is refused, the older copy command. */
        async copy(text) {
            try {
                await navigator.clipboard.writeText(text);
                return;
            } catch { /* not allowed here: fall back */ }
            const area = document.createElement('textarea');
            area.value = text;
            area.setAttribute('readonly', '');
            area.style.cssText = 'position:fixed;left:-9999px;top:0';
            document.body.appendChild(area);
            area.select();
            try { document.execCommand('copy'); } finally { area.remove(); }
        },

        /** Unlocking in the browser's terms: the person at the page says it is them. */
        unlock(reason) {
            return new Promise(resolve => {
                const dialog = document.createElement('dialog');
                dialog.id = 'webhost-unlock';
                dialog.style.cssText = 'padding:20px 24px;border:0;border-radius:10px;font:15px system-ui,sans-serif;max-width:360px';
                const text = document.createElement('p');
                text.textContent = reason;
                text.style.margin = '0 0 16px';
                const row = document.createElement('div');
                row.style.cssText = 'display:flex;gap:8px;justify-content:flex-end';
                const cancel = document.createElement('button');
                cancel.type = 'button';
                cancel.textContent = 'Cancel';
                const ok = document.createElement('button');
                ok.type = 'button';
                ok.textContent = 'Confirm';
                row.append(cancel, ok);
                dialog.append(text, row);
                document.body.appendChild(dialog);
                const done = answer => {
                    dialog.close();
                    dialog.remove();
                    resolve(answer);
                };
                ok.addEventListener('click', () => done(true));
                cancel.addEventListener('click', () => done(false));
                dialog.addEventListener('cancel', e => { e.preventDefault(); done(false); });
                dialog.showModal();
                ok.focus();
            });
        },

        /** Tells the app when the page is hidden and shown again. */
        watchVisibility(circuit) {
            document.addEventListener('visibilitychange', () => {
                circuit.invokeMethodAsync(document.visibilityState === 'hidden' ? 'PageHidden' : 'PageShown')
                    .catch(() => { /* the connection has gone */ });
            });
        },
    };
})();
