// Client helpers of the report filter pages: the messages the server hands over, the date-filter choices and the
// e-mail scheduler's saved filters.
var reportMessages = {};

function SetAlertMessages(enterDate, enterToDate, minWorkHours) {
    reportMessages.enterDate = enterDate;
    reportMessages.enterToDate = enterToDate;
    reportMessages.minWorkHours = minWorkHours;
}

function MaxLengthh(maximumLengthIs) {
    reportMessages.maximumLengthIs = maximumLengthIs;
}

function SetAlertCheckDate() {
    reportMessages.checkDate = Array.prototype.slice.call(arguments);
}

// Copies the filters of the scheduler page that opened this page in its modal into the hidden field hdnReportFilters.
function GethiddenValue() {
    try {
        var source = window.top.parent.document.getElementById('ctl00_BodyContentPH_hdnFilters');
        var target = document.querySelector('input[id$="hdnReportFilters"]');
        if (source && target) target.value = source.value;
    } catch (e) { }
}

function pad2(n) { return (n < 10 ? '0' : '') + n; }
function ddmmyyyy(d) { return pad2(d.getDate()) + '/' + pad2(d.getMonth() + 1) + '/' + d.getFullYear(); }
var monthNames = ['Jan', 'Feb', 'Mar', 'Apr', 'May', 'Jun', 'Jul', 'Aug', 'Sep', 'Oct', 'Nov', 'Dec'];
function mmmyy(d) { return monthNames[d.getMonth()] + '-' + pad2(d.getFullYear() % 100); }

// Fills the From and To boxes for a date-filter choice: thisweek, previousweek, thismonth, previousmonth (custom: unchanged).
function SetDateRange(kind, monthsOnly) {
    var today = new Date(), from, to;
    var monday = new Date(today.getFullYear(), today.getMonth(), today.getDate() - ((today.getDay() + 6) % 7));
    if (kind == 'thisweek') { from = monday; to = today; }
    else if (kind == 'previousweek') { from = new Date(monday.getFullYear(), monday.getMonth(), monday.getDate() - 7); to = new Date(monday.getFullYear(), monday.getMonth(), monday.getDate() - 1); }
    else if (kind == 'thismonth') { from = new Date(today.getFullYear(), today.getMonth(), 1); to = today; }
    else if (kind == 'previousmonth') { from = new Date(today.getFullYear(), today.getMonth() - 1, 1); to = new Date(today.getFullYear(), today.getMonth(), 0); }
    else return;
    var boxes = document.querySelectorAll('input[id$="txtFromDate"], input[id$="txtToDate"]');
    boxes[0].value = monthsOnly ? mmmyy(from) : ddmmyyyy(from);
    boxes[1].value = monthsOnly ? mmmyy(to) : ddmmyyyy(to);
}
