#!/usr/bin/env python3
"""Stands in for the BelvoTra reporting service that the reporting add-on (ZenvaLix.BelvoTra.Reporting, ZenvaLix.BelvoTra.Reporting.UI.Umbraco) talks to.

A small working replacement on 127.0.0.1, reached through the add-on's settings (BelvoTra.Url, BelvoTra.ApiUrl):
- GET/POST partner/landing/zenvalix: the sign-up page; posting it registers the shop (an account key and a retailer key)
  and sends the browser back to the shop's install page (the callback) with hostname, account-key and retailer-key;
- GET install/success/zenvalix: the page after the install, whose script has the shop send its data (dataloadurl);
- GET mothership/zenvalix (the report pages' header bar) and mothership/zenvalixlogin (the account's dashboard): what the
  account holds, computed from what it was sent;
- POST api/v1/orders, api/v1/products, api/v1/customers: the shop's data, by the account key (HTTP Basic "key:key") and the
  retailer key (RetailerId), kept per account in DATA/<account key>.json.

    python3 belvotra.py --port 8093 --data DIR    (one line per request on standard error)
"""
import argparse
import base64
import datetime
import html
import json
import os
import re
import secrets
import threading
from collections import defaultdict
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs, urlencode

LOCK = threading.RLock()
ACCOUNTS = {}  # account key -> {"retailer", "store", "name", "email", "callback", "orders", "products", "customers"}
DATA = None
KINDS = {"orders": ("Orders", "OrderNumber"), "products": ("Products", "Sku"), "customers": ("Customers", "Email")}


def save(key):
    path = os.path.join(DATA, key + ".json")
    with open(path + ".tmp", "w") as out:
        json.dump(ACCOUNTS[key], out)
    os.replace(path + ".tmp", path)


def day(value):
    """The day of a date as the shop's serializer writes it ("/Date(milliseconds)/")."""
    match = re.match(r"/Date\((-?\d+)", value or "")
    return datetime.datetime.utcfromtimestamp(int(match.group(1)) / 1000).date().isoformat() if match else ""


def figures(account):
    orders = list(account["orders"].values())
    revenue, by_day, sold = defaultdict(float), defaultdict(lambda: [0, 0.0]), defaultdict(float)
    for order in orders:
        revenue[order.get("Currency")] += order.get("GrandTotal") or 0
        by_day[day(order.get("OrderDate"))][0] += 1
        by_day[day(order.get("OrderDate"))][1] += order.get("GrandTotal") or 0
        for item in order.get("OrderItems") or []:
            if item:
                sold[item.get("Sku")] += item.get("Quantity") or 0
    return revenue, by_day, sold


def page(title, body):
    return "<!DOCTYPE html><html><head><title>%s</title></head><body>%s</body></html>" % (html.escape(title), body)


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        self.route("GET")

    def do_POST(self):
        self.route("POST")

    def route(self, method):
        url = urlsplit(self.path)
        self.query = {k: v[0] for k, v in parse_qs(url.query).items()}
        path = url.path.strip("/")
        with LOCK:
            if path == "partner/landing/zenvalix":
                return self.register() if method == "POST" else self.landing()
            if path == "install/success/zenvalix" and method == "GET":
                return self.success()
            if path == "mothership/zenvalix" and method == "GET":
                return self.header_bar()
            if path == "mothership/zenvalixlogin" and method == "GET":
                return self.dashboard()
            if path.startswith("api/v1/") and path[7:] in KINDS and method == "POST":
                return self.receive(path[7:])
        self.answer(404, "text/plain", "Not found")

    def base(self):
        return "http://%s/" % self.headers.get("Host", "127.0.0.1")

    def account(self):
        return ACCOUNTS.get(self.query.get("accountkey", ""))

    def landing(self):
        if self.account():
            return self.redirect(self.base() + "mothership/zenvalixlogin?" + urlencode({"accountkey": self.query["accountkey"]}))
        store = html.escape(self.query.get("store", ""))
        self.answer(200, "text/html", page("BelvoTra", "<h1>Report on %s with BelvoTra</h1><form method=\"post\">"
                    "<p>%s &lt;%s&gt;</p><button type=\"submit\">Register</button></form>" % (
                        store, html.escape(self.query.get("name", "")), html.escape(self.query.get("email", "")))))

    def register(self):
        callback = self.query.get("callback")
        if not callback:
            return self.answer(400, "text/plain", "No callback given: the shop's install page is not known.")
        key = secrets.token_hex(16)
        ACCOUNTS[key] = {"retailer": secrets.token_hex(8), "store": self.query.get("store", ""), "name": self.query.get("name", ""),
                         "email": self.query.get("email", ""), "callback": callback, "orders": {}, "products": {}, "customers": {}}
        save(key)
        self.redirect(callback + ("&" if "?" in callback else "?") + urlencode(
            {"hostname": self.base(), "account-key": key, "retailer-key": ACCOUNTS[key]["retailer"]}))

    def success(self):
        account = self.account()
        if not account or account["retailer"] != self.query.get("retailerkey"):
            return self.answer(404, "text/html", page("BelvoTra", "<p>Unknown account: the shop is not registered.</p>"))
        script = """<script>
var url = %s, out = document.getElementById('progress');
function load(types) {
  if (!types.length) { out.textContent += ' Done.'; return; }
  fetch(url + '?type=' + types[0]).then(function (r) { return r.json(); }).then(function (d) {
    out.textContent += ' ' + types[0] + ': ' + d.numberSent + ' sent, ' + d.numberRemaining + ' to send.';
    load(d.numberSent > 0 && d.numberRemaining > 0 ? types : types.slice(1));
  }, function () { out.textContent += ' ' + types[0] + ' could not be sent.'; load(types.slice(1)); });
}
load(['customers', 'products', 'orders']);
</script>""" % json.dumps(self.query.get("dataloadurl", ""))
        self.answer(200, "text/html", page("BelvoTra", "<h1>%s is connected to BelvoTra</h1><p id=\"progress\">Sending the shop's data:</p>%s"
                                           % (html.escape(account["store"]), script)))

    def header_bar(self):
        account = self.account()
        if not account:
            link = self.base() + "partner/landing/zenvalix?" + urlencode(self.query)
            return self.answer(200, "text/html", page("BelvoTra", "BelvoTra: this shop is not connected. <a target=\"_top\" href=\"%s\">Connect it</a>" % html.escape(link)))
        revenue, _, _ = figures(account)
        self.answer(200, "text/html", page("BelvoTra", "BelvoTra: %s &middot; %d orders (%s), %d customers, %d products received" % (
            html.escape(account["store"]), len(account["orders"]), html.escape(", ".join("%.2f %s" % (v, c) for c, v in sorted(revenue.items()))),
            len(account["customers"]), len(account["products"]))))

    def dashboard(self):
        account = self.account()
        if not account:
            return self.answer(404, "text/html", page("BelvoTra", "<p>Unknown account key.</p>"))
        revenue, by_day, sold = figures(account)
        rows = "".join("<tr><td>%s</td><td>%d</td><td>%.2f</td></tr>" % (d, c, v) for d, (c, v) in sorted(by_day.items()))
        top = "".join("<tr><td>%s</td><td>%g</td></tr>" % (html.escape(str(s)), q) for s, q in sorted(sold.items(), key=lambda x: -x[1])[:10])
        body = ("<h1>%s</h1><p>%d orders, %d customers, %d products received.</p><h2>Revenue</h2><ul>%s</ul>"
                "<h2>Orders by day</h2><table><tr><th>Day</th><th>Orders</th><th>Total</th></tr>%s</table>"
                "<h2>Best sellers</h2><table><tr><th>SKU</th><th>Quantity</th></tr>%s</table>") % (
            html.escape(account["store"]), len(account["orders"]), len(account["customers"]), len(account["products"]),
            "".join("<li>%.2f %s</li>" % (v, html.escape(str(c))) for c, v in sorted(revenue.items())), rows, top)
        self.answer(200, "text/html", page("BelvoTra " + account["store"], body))

    def receive(self, kind):
        match = re.match(r"Basic (.+)", self.headers.get("Authorization", ""))
        try:
            user = base64.b64decode(match.group(1)).decode().split(":")[0] if match else ""
        except ValueError:
            user = ""
        if user not in ACCOUNTS:
            return self.answer(401, "application/json", json.dumps({"error": "Unknown account key."}))
        try:
            request = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
        except ValueError:
            return self.answer(400, "application/json", json.dumps({"error": "The body is no JSON."}))
        if request.get("RetailerId") != ACCOUNTS[user]["retailer"]:
            return self.answer(403, "application/json", json.dumps({"error": "The retailer is not this account's."}))
        field, key = KINDS[kind]
        items = [x for x in request.get(field) or [] if x]
        for item in items:
            ACCOUNTS[user][kind][str(item.get(key) or item.get("RetailerReference"))] = item
        save(user)
        self.answer(200, "application/json", json.dumps({"received": len(items)}))

    def redirect(self, location):
        self.send_response(303)
        self.send_header("Location", location)
        self.send_header("Content-Length", "0")
        self.end_headers()

    def answer(self, status, kind, body):
        data = body.encode()
        self.send_response(status)
        self.send_header("Content-Type", kind + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    global DATA
    arguments = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    arguments.add_argument("--port", type=int, default=8093)
    arguments.add_argument("--data", required=True)
    options = arguments.parse_args()
    DATA = options.data
    os.makedirs(DATA, exist_ok=True)
    for name in os.listdir(DATA):
        if name.endswith(".json"):
            with open(os.path.join(DATA, name)) as data:
                ACCOUNTS[name[:-5]] = json.load(data)
    ThreadingHTTPServer(("127.0.0.1", options.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
