// The app's own script: loaded once by the host page beside Blazor's script, as
//   <script src="_content/Alnotra.Ui/alnotra-app.js"></script>
//
// It hands every submitted form to FormBus before Blazor's submit handler runs, hands forms
// that post elsewhere (a payment gateway) to the platform, and answers the data-* hooks the
// kit's markup carries. Everything is delegated from the document, so markup Blazor adds
// later is covered without wiring.
(function () {
    'use strict';

    const assembly = 'Alnotra.Ui';

    // ---- Calls into .NET ---------------------------------------------------------------

    function dotnet(method, ...args) {
        return window.DotNet.invokeMethodAsync(assembly, method, ...args);
    }

    // ---- Forms -------------------------------------------------------------------------

    /** Reads a form's fields as the browser would post them, the pressed button included. */
    function fieldsOf(form, submitter) {
        let data;
        try {
            data = new FormData(form, submitter || undefined);
        } catch {
            // Older engines take no submitter: its name and value are added by hand.
            data = new FormData(form);
            if (submitter && submitter.name && !submitter.disabled) {
                data.append(submitter.name, submitter.value || '');
            }
        }
        const fields = {};
        const files = [];
        for (const [name, value] of data.entries()) {
            if (value instanceof File) {
                // An empty file input posts a nameless, empty file: that is no file.
                if (value.name || value.size) files.push({ name, file: value });
                continue;
            }
            (fields[name] = fields[name] || []).push(value);
        }
        return { fields, files };
    }

    function readBase64(file) {
        return new Promise((resolve, reject) => {
            const reader = new FileReader();
            reader.onload = () => {
                const url = String(reader.result);
                resolve(url.substring(url.indexOf(',') + 1));
            };
            reader.onerror = () => reject(reader.error);
            reader.readAsDataURL(file);
        });
    }

    function actionOf(form, submitter) {
        const action = (submitter && submitter.getAttribute('formaction')) || form.getAttribute('action') || '';
        return action ? new URL(action, document.baseURI).href : '';
    }

    /** The JSON FormBus.CaptureForm and FormBus.PostExternal read, built at once (no files). */
    function payloadNow(form, submitter, fields) {
        return JSON.stringify({ action: actionOf(form, submitter), fields, files: [] });
    }

    /** The same JSON with the files read in, which takes a while. */
    async function payloadWithFiles(form, submitter, fields, files) {
        const posted = [];
        for (const f of files) {
            posted.push({
                name: f.name,
                fileName: f.file.name,
                contentType: f.file.type || 'application/octet-stream',
                base64: await readBase64(f.file),
            });
        }
        return JSON.stringify({ action: actionOf(form, submitter), fields, files: posted });
    }

    /** A form whose action leaves this app: it is posted by the platform, not by Blazor. */
    function postsElsewhere(form, submitter) {
        const action = (submitter && submitter.getAttribute('formaction')) || form.getAttribute('action');
        if (!action) return false;
        try {
            return new URL(action, document.baseURI).origin !== location.origin;
        } catch {
            return false;
        }
    }

    // Forms whose files are being read; their second submit is the one Blazor gets.
    const resubmitting = new WeakSet();

    // Capture phase on the document: this runs before Blazor's own submit listener, so the
    // form is in FormBus by the time the component's handler reads it. Calls into .NET go out
    // in order, so the capture is handled before the submit event is.
    document.addEventListener('submit', function (e) {
        const form = e.target;
        if (!(form instanceof HTMLFormElement)) return;
        if (form.method.toLowerCase() === 'get') {
            // A search or filter form: its query becomes an in-app navigation rather than a
            // page load that would start the app again.
            const url = new URL(form.getAttribute('action') || location.href, document.baseURI);
            if (url.origin !== location.origin || !window.Blazor || !window.Blazor.navigateTo) return;
            e.preventDefault();
            e.stopImmediatePropagation();
            const { fields } = fieldsOf(form, e.submitter || null);
            url.search = '';
            for (const name in fields) for (const value of fields[name]) url.searchParams.append(name, value);
            window.Blazor.navigateTo(url.href);
            return;
        }
        if (resubmitting.has(form)) {
            resubmitting.delete(form);
            return;
        }
        const submitter = e.submitter || null;

        const { fields, files } = fieldsOf(form, submitter);

        if (postsElsewhere(form, submitter)) {
            e.preventDefault();
            e.stopImmediatePropagation();
            payloadWithFiles(form, submitter, fields, files).then(p => dotnet('PostExternal', p));
            return;
        }

        if (files.length === 0) {
            // Fields only: sent now, inside this listener, so the call leaves before Blazor's
            // own submit event does.
            dotnet('CaptureForm', payloadNow(form, submitter, fields));
            return;
        }

        // Files are read asynchronously: hold this submit back, capture, then submit again.
        e.preventDefault();
        e.stopImmediatePropagation();
        payloadWithFiles(form, submitter, fields, files)
            .then(p => dotnet('CaptureForm', p))
            .then(() => {
                resubmitting.add(form);
                if (form.requestSubmit) form.requestSubmit(submitter && submitter.form === form ? submitter : undefined);
                else form.dispatchEvent(new Event('submit', { bubbles: true, cancelable: true }));
            });
    }, true);

    // ---- The kit's hooks ---------------------------------------------------------------

    function byId(id) {
        return id ? document.getElementById(id) : null;
    }

    function openDialog(dialog) {
        if (!dialog) return;
        if (typeof dialog.showModal === 'function' && !dialog.open) dialog.showModal();
        else dialog.setAttribute('open', '');
    }

    function closeDialog(dialog) {
        if (!dialog) return;
        if (typeof dialog.close === 'function') dialog.close();
        dialog.removeAttribute('open');
    }

    function updateCount(input) {
        const counter = byId(input.getAttribute('data-ox-count'));
        if (!counter) return;
        const max = input.getAttribute('maxlength');
        counter.textContent = input.value.length + '/' + (max || '');
    }

    function filterOptions(select) {
        const by = select.getAttribute('data-ox-filter-by');
        const source = (select.form && select.form.elements.namedItem(by)) || byId(by);
        const value = source ? source.value : null;
        for (const option of select.options) {
            const group = option.getAttribute('data-group');
            if (group === null) continue;
            const off = group !== value;
            option.hidden = off;
            option.disabled = off;
            if (off && option.selected) option.selected = false;
        }
    }

    function listFiles(input) {
        const list = byId(input.getAttribute('data-ox-files'));
        if (!list) return;
        list.textContent = '';
        for (const file of input.files || []) {
            const li = document.createElement('li');
            li.textContent = file.name + ' · ' + Math.max(1, Math.round(file.size / 1024)) + ' KB';
            list.appendChild(li);
        }
    }

    function findRows(input) {
        const body = byId(input.getAttribute('data-ox-grid-find'));
        if (!body) return;
        const needle = input.value.trim().toLowerCase();
        let shown = 0;
        for (const row of body.rows) {
            if (row.classList.contains('oxg-nomatch') || row.classList.contains('oxg-empty-row')) continue;
            const hit = !needle || row.textContent.toLowerCase().includes(needle);
            row.hidden = !hit;
            if (hit) shown++;
        }
        const none = body.querySelector('.oxg-nomatch');
        if (none) none.hidden = shown > 0;
    }

    function setTheme(theme) {
        document.documentElement.setAttribute('data-theme', theme);
        try { localStorage.setItem('oui-theme', theme); } catch { /* private mode: not kept */ }
    }

    document.addEventListener('click', function (e) {
        const el = e.target instanceof Element ? e.target : null;
        if (!el) return;

        const opener = el.closest('[data-oui-open]');
        if (opener) {
            e.preventDefault();
            openDialog(byId(opener.getAttribute('data-oui-open')));
            return;
        }

        const closer = el.closest('[data-oui-close]');
        if (closer) {
            closeDialog(closer.closest('dialog'));
            return;
        }

        const dismiss = el.closest('[data-ox-dismiss]');
        if (dismiss) {
            // Hidden rather than removed, so the element Blazor rendered stays where it expects it.
            const message = dismiss.closest('.oxmsg') || dismiss.parentElement;
            if (message) message.hidden = true;
            return;
        }

        const clear = el.closest('[data-ox-clear]');
        if (clear) {
            const input = byId(clear.getAttribute('data-ox-clear'));
            if (input) {
                input.value = '';
                input.dispatchEvent(new Event('input', { bubbles: true }));
                input.dispatchEvent(new Event('change', { bubbles: true }));
                input.focus();
            }
            return;
        }

        const reveal = el.closest('[data-ox-reveal]');
        if (reveal) {
            const input = byId(reveal.getAttribute('data-ox-reveal'));
            if (input) {
                const shown = input.type === 'password';
                input.type = shown ? 'text' : 'password';
                reveal.setAttribute('aria-pressed', shown ? 'true' : 'false');
                reveal.setAttribute('aria-label', shown ? 'Hide the password' : 'Show the password');
            }
            return;
        }

        const theme = el.closest('[data-oui-theme]');
        if (theme) {
            setTheme(document.documentElement.getAttribute('data-theme') === 'dark' ? 'light' : 'dark');
        }
    });

    document.addEventListener('input', function (e) {
        const el = e.target;
        if (!(el instanceof Element)) return;
        if (el.hasAttribute('data-ox-count')) updateCount(el);
        if (el.hasAttribute('data-ox-grid-find')) findRows(el);
    });

    document.addEventListener('change', function (e) {
        const el = e.target;
        if (!(el instanceof Element)) return;
        if (el.hasAttribute('data-ox-files')) listFiles(el);
        if (el.getAttribute('data-ox-autosubmit') === 'true' && el.form) {
            if (el.form.requestSubmit) el.form.requestSubmit();
            else el.form.submit();
        }
        // A field another select is filtered by: re-filter that select.
        if (el.name && el.form) {
            for (const select of el.form.querySelectorAll('select[data-ox-filter-by]')) {
                if (select.getAttribute('data-ox-filter-by') === el.name || select.getAttribute('data-ox-filter-by') === el.id) {
                    filterOptions(select);
                }
            }
        }
    });

    // The theme chosen last time, before anything paints.
    try {
        const kept = localStorage.getItem('oui-theme');
        if (kept) document.documentElement.setAttribute('data-theme', kept);
    } catch { /* not kept */ }

    // ---- What .NET calls ---------------------------------------------------------------

    window.alnotraApp = {
        /** Closes a popped-out side panel: any open drawer. */
        closeSide() {
            for (const drawer of document.querySelectorAll('dialog.oui-drawer[open]')) closeDialog(drawer);
        },

        /** Starts the new screen at the top. */
        scrollTop() {
            const main = document.getElementById('oui-main');
            if (main) main.scrollTop = 0;
            window.scrollTo(0, 0);
        },

        /** Fetches JSON through the app's own API client, so the request carries the session;
         *  null when the server refused it. */
        async lookup(url) {
            const json = await dotnet('Lookup', url);
            return json == null ? null : JSON.parse(json);
        },
    };
})();
