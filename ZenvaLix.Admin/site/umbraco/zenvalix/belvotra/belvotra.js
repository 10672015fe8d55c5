// The BelvoTra report controls: each one's figures, read from the reports' data source (belvotradatasource.ashx) for the
// dates and currency of the filter bar above it (the end date counts to the end of its day), shown as a table; "Update
// Charts" reads them again.
(function () {
    function html(value) {
        var span = document.createElement('span');
        span.textContent = value == null ? '' : value;
        return span.innerHTML;
    }

    function day(value) {
        return value && value.DateTime && value.DateTime.indexOf('0001-') !== 0 ? value.DateTime.substring(0, 10) : '';
    }

    function show(report) {
        var box = report.parentNode, currency = box.querySelector('.currency');
        var query = '?method=' + report.getAttribute('data-method') +
            '&StartDate=' + box.querySelector('.start-date').value + '&EndDate=' + box.querySelector('.end-date').value + ' 23:59:59' +
            (currency ? '&Currency=' + encodeURIComponent(currency.value) : '');
        fetch('belvotradatasource.ashx' + query, { credentials: 'same-origin' })
            .then(function (response) { return response.json(); })
            .then(function (rows) {
                var named = rows.some(function (row) { return row.Narrative; }), dated = rows.some(function (row) { return day(row.Date); });
                report.innerHTML = '<table class="belvotra-figures"><tr>' + (named ? '<th></th>' : '') + (dated ? '<th>Date</th>' : '') +
                    '<th>Count</th><th>Value</th></tr>' + rows.map(function (row) {
                        return '<tr>' + (named ? '<td>' + html(row.Narrative) + '</td>' : '') + (dated ? '<td>' + day(row.Date) + '</td>' : '') +
                            '<td>' + row.Count + '</td><td>' + row.Value + '</td></tr>';
                    }).join('') + '</table>' + (rows.length ? '' : '<p>No figures for these dates.</p>');
            }, function () { report.textContent = 'The figures could not be read.'; });
    }

    document.querySelectorAll('.belvotra-report').forEach(function (report) {
        show(report);
        report.parentNode.querySelector('.update-charts').addEventListener('click', function (e) {
            e.preventDefault();
            show(report);
        });
    });
})();
