// The controls' browser half, imported once per circuit by OcJs. Each export is called from one
// C# caller; the comment above it names that caller.

const FIELD = 'input:not([type=hidden]):not([disabled]):not([readonly]), select:not([disabled]), textarea:not([disabled]):not([readonly])';

function visible(el) {
    return !!(el.offsetWidth || el.offsetHeight || el.getClientRects().length);
}

// Waits for a condition the next render brings about: the C# side asks for focus in the same
// turn as the change that draws the element, so the element may not be in the page yet.
function when(test, act, frames = 30) {
    const found = test();
    if (found) { act(found); return; }
    if (frames <= 0) return;
    requestAnimationFrame(() => when(test, act, frames - 1));
}

function focusField(el, select) {
    if (!el) return;
    el.focus();
    if (select && typeof el.select === 'function') el.select();
}

// ----------------------------------------------------------------- focus (OcPicker, OcNumberBox)

export function focus(element, select) {
    focusField(element, select);
}

// --------------------------------------------------------------------------- OcNumberBox

// Refuses a typed character that could not be part of the number: letters, a second point, a
// sign where negatives are not allowed, a digit past the decimal places. Pastes pass; the
// component filters them. Focus selects, so typing replaces the value.
export function attachNumber(element, allowNegative, decimals) {
    if (!element) return;
    const point = decimals > 0 ? `(\\.[0-9]{0,${decimals}})?` : '';
    const shape = new RegExp(`^${allowNegative ? '-?' : ''}[0-9,]*${point}$`);
    element.__ocNumber = shape;
    if (element.__ocNumberAttached) return;
    element.__ocNumberAttached = true;

    element.addEventListener('beforeinput', e => {
        if (e.inputType !== 'insertText' || e.data == null) return;
        const v = element.value;
        const start = element.selectionStart ?? v.length;
        const end = element.selectionEnd ?? v.length;
        const next = v.slice(0, start) + e.data + v.slice(end);
        if (!element.__ocNumber.test(next)) e.preventDefault();
    });
    // Where the component swaps in the raw digits on focus, it selects again after that render.
    element.addEventListener('focus', () => element.select());
}

// ---------------------------------------------------------------------------- OcPhoneBox

// Digits only. A paste is cleaned here as the component cleans it - leading zeros, then its own
// dial code, then zeros after it, go when it is too long - because the box's maxlength would cut
// it before that.
export function attachDigits(element) {
    if (!element || element.__ocDigits) return;
    element.__ocDigits = true;

    element.addEventListener('beforeinput', e => {
        if (e.inputType === 'insertText' && e.data != null && /\D/.test(e.data)) e.preventDefault();
    });
    element.addEventListener('paste', e => {
        const text = (e.clipboardData || window.clipboardData)?.getData('text') ?? '';
        e.preventDefault();
        const v = element.value;
        const start = element.selectionStart ?? v.length;
        const end = element.selectionEnd ?? v.length;
        let digits = (v.slice(0, start) + text + v.slice(end)).replace(/\D/g, '');
        const max = element.maxLength > 0 ? element.maxLength : digits.length;
        const code = (element.closest('.oc-phone')?.querySelector('.oc-phone__code')?.value ?? '').replace(/\D/g, '');
        while (digits.length > max && digits[0] === '0') digits = digits.slice(1);
        if (digits.length > max && code && digits.startsWith(code)) digits = digits.slice(code.length);
        while (digits.length > max && digits[0] === '0') digits = digits.slice(1);
        if (digits.length > max) digits = digits.slice(0, max);
        element.value = digits;
        element.dispatchEvent(new Event('input', { bubbles: true }));
    });
}

// ------------------------------------------------------------------------------ OcPicker

// The picker handles its keys in C#; here their browser defaults are stopped - Enter submitting
// the form, arrows moving the caret - and the grid around it is told to keep out, while the list
// is open. ArrowDown always belongs to the picker: closed, it opens the list.
function pickerKeys(e) {
    const open = e.currentTarget.getAttribute('data-oc-open') === 'true';
    switch (e.key) {
        case 'ArrowDown':
            e.preventDefault();
            break;
        case 'ArrowUp': case 'PageUp': case 'PageDown': case 'Enter': case 'Escape':
            if (open) e.preventDefault();
            break;
    }
}

export function attachPicker(element) {
    if (!element || element.__ocPicker) return;
    element.__ocPicker = pickerKeys;
    element.addEventListener('keydown', pickerKeys);
}

export function detachPicker(element) {
    if (!element || !element.__ocPicker) return;
    element.removeEventListener('keydown', element.__ocPicker);
    delete element.__ocPicker;
}

// Fits the open list to the window: below the field when it fits there, else on the side with
// more room, its height capped to that room.
export function fitList(list) {
    if (!list || !list.parentElement) return;
    list.style.top = '';
    list.style.bottom = '';
    list.style.maxHeight = '';
    const anchor = list.parentElement.getBoundingClientRect();
    const below = window.innerHeight - anchor.bottom - 8;
    const above = anchor.top - 8;
    const wanted = list.scrollHeight;
    if (wanted > below && above > below) {
        list.style.top = 'auto';
        list.style.bottom = '100%';
        list.style.maxHeight = Math.max(120, above) + 'px';
    } else {
        list.style.maxHeight = Math.max(120, below) + 'px';
    }
}

export function ensureOptionVisible(list, index) {
    if (!list || index < 0) return;
    const option = list.querySelector(`[data-oc-index="${index}"]`);
    option?.scrollIntoView({ block: 'nearest' });
}

// The next field after this one, inside the element's scope (a modal's body) or the page.
export function focusNext(element) {
    if (!element) return;
    const scope = element.closest('[data-oc-scope]') || document;
    const fields = [...scope.querySelectorAll(FIELD)].filter(f => visible(f) && f.tabIndex >= 0);
    const at = fields.indexOf(element);
    if (at >= 0 && at + 1 < fields.length) focusField(fields[at + 1], true);
}

// --------------------------------------------------------------------------- OcEntryGrid

function gridRows(root) {
    return [...root.querySelectorAll('tbody > tr[data-oc-row]')].filter(r => r.closest('[data-oc-grid]') === root);
}

function rowAt(root, index) {
    return gridRows(root).find(r => r.getAttribute('data-oc-row') === String(index)) || null;
}

// A line's fields: what can be typed into, in the cells before the actions.
function rowFields(row) {
    return [...row.querySelectorAll(':scope > td:not(.oc-col-actions)')]
        .flatMap(td => [...td.querySelectorAll(FIELD)])
        .filter(visible);
}

function focusCell(root, index, field) {
    when(() => {
        const row = rowAt(root, index);
        const fields = row ? rowFields(row) : [];
        return fields.length ? fields[Math.min(Math.max(field, 0), fields.length - 1)] : null;
    }, f => focusField(f, true));
}

// After a call that adds, copies or removes a line, waits for the render that shows it: the row
// count changes, or another row stands at the landing index.
function afterChange(root, landed, field, before) {
    const was = before[landed] || null;
    when(() => {
        const rows = gridRows(root);
        return rows.length !== before.length || (rows[landed] || null) !== was ? true : null;
    }, () => focusCell(root, landed, field));
}

export function attachGrid(root, dotnet) {
    if (!root || root.__ocGrid) return;

    const onKey = async e => {
        if (e.defaultPrevented || e.isComposing) return;
        const row = e.target.closest('tr[data-oc-row]');
        if (!row || row.closest('[data-oc-grid]') !== root) return;
        const fields = rowFields(row);
        const at = fields.indexOf(e.target);
        const index = parseInt(row.getAttribute('data-oc-row'), 10);
        const rows = gridRows(root);
        const ctrl = e.ctrlKey || e.metaKey;

        if (ctrl && !e.altKey && (e.key === 'd' || e.key === 'D')) {
            e.preventDefault();
            const landed = await dotnet.invokeMethodAsync('DuplicateFromKeyboard', index);
            if (landed >= 0) afterChange(root, landed, Math.max(at, 0), rows);
            return;
        }
        if (ctrl && !e.altKey && e.key === 'Delete') {
            e.preventDefault();
            const landed = await dotnet.invokeMethodAsync('RemoveFromKeyboard', index);
            if (landed >= 0) afterChange(root, landed, Math.max(at, 0), rows);
            return;
        }
        if (at < 0 || ctrl || e.altKey) return;

        const pos = rows.indexOf(row);
        switch (e.key) {
            case 'Enter': {
                if (e.shiftKey) return;
                e.preventDefault();
                if (at + 1 < fields.length) { focusField(fields[at + 1], true); return; }
                if (pos + 1 < rows.length) { focusField(rowFields(rows[pos + 1])[0], true); return; }
                // The last field of the last line: that line is done, start the next.
                const landed = await dotnet.invokeMethodAsync('AddLineFromKeyboard');
                if (landed >= 0) afterChange(root, landed, 0, rows);
                return;
            }
            case 'Escape': {
                e.preventDefault();
                if (at > 0) { focusField(fields[at - 1], true); return; }
                if (pos > 0) { const prev = rowFields(rows[pos - 1]); focusField(prev[prev.length - 1], true); }
                return;
            }
            case 'ArrowUp':
            case 'ArrowDown': {
                const to = rows[pos + (e.key === 'ArrowDown' ? 1 : -1)];
                if (!to) return;
                const there = rowFields(to);
                if (!there.length) return;
                e.preventDefault();
                focusField(there[Math.min(at, there.length - 1)], true);
                return;
            }
        }
    };

    root.__ocGrid = onKey;
    root.addEventListener('keydown', onKey);
}

export function detachGrid(root) {
    if (!root || !root.__ocGrid) return;
    root.removeEventListener('keydown', root.__ocGrid);
    delete root.__ocGrid;
}

export function focusRow(root, index, field) {
    if (!root) return;
    focusCell(root, index, field ?? 0);
}

// The first cell showing an error, once the render that marks it is in.
export function focusInvalid(root) {
    if (!root) return;
    when(() => root.querySelector('.oc-cell--invalid, [aria-invalid="true"]'), cell => {
        const target = cell.matches(FIELD) ? cell : cell.querySelector(FIELD);
        cell.scrollIntoView({ block: 'nearest' });
        focusField(target, true);
    });
}

// ------------------------------------------------------------------------------- OcModal

// The native dialog does the modality. Every close - Esc, the backdrop, closeDialog - is told
// back through OnDialogClosed, which is how the component learns the browser closed it.
export function showDialog(dialog, dotnet) {
    if (!dialog) return;
    if (!dialog.__oc) {
        const state = { dotnet };
        state.onClose = () => state.dotnet?.invokeMethodAsync('OnDialogClosed');
        state.onClick = e => {
            if (e.target !== dialog) return;
            const r = dialog.getBoundingClientRect();
            const inside = e.clientX >= r.left && e.clientX <= r.right && e.clientY >= r.top && e.clientY <= r.bottom;
            if (!inside) dialog.close();
        };
        dialog.addEventListener('close', state.onClose);
        dialog.addEventListener('click', state.onClick);
        dialog.__oc = state;
    }
    dialog.__oc.dotnet = dotnet;
    if (!dialog.open) dialog.showModal();
}

export function closeDialog(dialog) {
    if (dialog?.open) dialog.close();
}

export function releaseDialog(dialog) {
    if (!dialog) return;
    const state = dialog.__oc;
    if (state) {
        dialog.removeEventListener('close', state.onClose);
        dialog.removeEventListener('click', state.onClick);
        delete dialog.__oc;
    }
    if (dialog.open) dialog.close();
}

// ----------------------------------------------------------------------------- OcHotKeys

const hotkeys = new Map();   // id -> { dotnet, combos: Set }

// The same canonical form as HotKey.Normalize: ctrl, alt, shift, then the key, lower-cased.
function comboOf(e) {
    let key = (e.key || '').toLowerCase();
    if (key === 'control' || key === 'alt' || key === 'shift' || key === 'meta' || key === 'os') return null;
    if (key === 'esc') key = 'escape';
    else if (key === 'del') key = 'delete';
    return (e.ctrlKey || e.metaKey ? 'ctrl+' : '') + (e.altKey ? 'alt+' : '') + (e.shiftKey ? 'shift+' : '') + key;
}

function onHotkey(e) {
    if (e.defaultPrevented || e.isComposing) return;
    const combo = comboOf(e);
    if (!combo) return;
    // The most recently attached instance that claims the chord takes it.
    const owners = [...hotkeys.values()].reverse();
    const owner = owners.find(o => o.combos.has(combo));
    if (!owner) return;
    e.preventDefault();
    owner.dotnet.invokeMethodAsync('OnHotKey', combo);
}

export function attachHotkeys(id, dotnet, combos) {
    if (hotkeys.size === 0) window.addEventListener('keydown', onHotkey, true);
    hotkeys.delete(id);
    hotkeys.set(id, { dotnet, combos: new Set(combos || []) });
}

export function updateHotkeys(id, combos) {
    const entry = hotkeys.get(id);
    if (entry) entry.combos = new Set(combos || []);
}

export function detachHotkeys(id) {
    hotkeys.delete(id);
    if (hotkeys.size === 0) window.removeEventListener('keydown', onHotkey, true);
}

// ------------------------------------------------------------------------ BrowserDraftStore

// Best-effort: storage that is full or switched off keeps no draft.
export function draftSave(key, json) {
    try { localStorage.setItem(key, json); } catch { }
}

export function draftLoad(key) {
    try { return localStorage.getItem(key); } catch { return null; }
}

export function draftDelete(key) {
    try { localStorage.removeItem(key); } catch { }
}

// ------------------------------------------------------------- BrowserFileSaver, BrowserAppEnvironment

export function saveBase64(fileName, contentType, base64) {
    const bytes = Uint8Array.from(atob(base64), c => c.charCodeAt(0));
    const url = URL.createObjectURL(new Blob([bytes], { type: contentType || 'application/octet-stream' }));
    const a = document.createElement('a');
    a.href = url;
    a.download = fileName;
    a.style.display = 'none';
    document.body.appendChild(a);
    a.click();
    a.remove();
    setTimeout(() => URL.revokeObjectURL(url), 10000);
}

export function openUrl(url) {
    window.open(url, '_blank', 'noopener');
}
