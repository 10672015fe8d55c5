#!/usr/bin/env python3
# Stands in for the outside exchange-rate web API that ZenvaLix.ExchangeRateAPICurrencyConversion's ExchangeRateAPICurrencyExchangeRateService
# asks: GET <url>?base=X&symbols=Y answers {"base":X,"rates":{"Y":rate}}, and a code it does not hold
# gets 400 with {"error":...}. The rates come from rates.txt beside this file (each currency against
# one base); the rate between any two of them is computed from those.
# Usage: exchangerateapi.py PORT [RATES_FILE]   (listens on 127.0.0.1)
import json
import os
import sys
from decimal import Context, Decimal
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

PRECISION = Context(prec=10)


def read_rates(path):
    rates = {}
    with open(path) as data:
        for line in data:
            fields = line.split('#')[0].split()
            if len(fields) == 2:
                rates[fields[0].upper()] = Decimal(fields[1])
    return rates


class ExchangeRateApi(BaseHTTPRequestHandler):
    def do_GET(self):
        query = parse_qs(urlparse(self.path).query)
        base = query.get('base', ['EUR'])[0].upper()
        symbols = [s.upper() for s in ','.join(query.get('symbols', [])).split(',') if s] or sorted(RATES)
        if base not in RATES:
            return self.answer(400, {'error': "Base '%s' is not supported." % base})
        unknown = [s for s in symbols if s not in RATES]
        if unknown:
            return self.answer(400, {'error': "Symbols '%s' are invalid." % ','.join(unknown)})
        rates = ', '.join('"%s": %s' % (s, PRECISION.divide(RATES[s], RATES[base])) for s in symbols)
        self.answer(200, '{"base": "%s", "rates": {%s}}' % (base, rates))

    def answer(self, status, body):
        data = (body if isinstance(body, str) else json.dumps(body)).encode()
        self.send_response(status)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == '__main__':
    RATES = read_rates(sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), 'rates.txt'))
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), ExchangeRateApi).serve_forever()
