#!/usr/bin/env python3
"""Stands in for an Elasticsearch 7 server (the one ZenvaLix.Search.ElasticSearch talks to through NEST).

A small working replacement on 127.0.0.1: it answers the requests the provider makes (index and alias create and read,
bulk, refresh, count, search with the queries and aggregations the provider builds) and computes the answers from the
documents it holds, which it keeps in DATA/indices.json between runs.

    python3 elasticsearch.py --port 9200 --data DIR    (one line per request on standard error)
"""
import argparse
import datetime
import json
import os
import re
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs, unquote

LOCK = threading.RLock()
INDICES = {}  # name -> {"aliases": {alias: {...}}, "mappings": {...}, "docs": {id: source}}
DATA = None


class EsError(Exception):
    def __init__(self, status, type_, reason):
        self.status, self.type, self.reason = status, type_, reason


def save():
    path = os.path.join(DATA, "indices.json")
    with open(path + ".tmp", "w") as f:
        json.dump(INDICES, f)
    os.replace(path + ".tmp", path)


# --- documents and fields -----------------------------------------------------------------------------------------

def values_at(obj, path):
    """The values under a dotted path; keys may hold dots themselves, and lists are flattened."""
    if isinstance(obj, list):
        return [v for item in obj for v in values_at(item, path)]
    if path == "":
        return [] if obj is None else [obj]
    if not isinstance(obj, dict):
        return []
    found = []
    for key, value in obj.items():
        if path == key:
            found += values_at(value, "")
        elif path.startswith(key + "."):
            found += values_at(value, path[len(key) + 1:])
    return found


class Doc:
    """A document seen by a query: the whole source, or one object of a nested field (its path in prefix)."""

    def __init__(self, source, prefix=None, inner=None):
        self.source, self.prefix, self.inner = source, prefix, inner

    def values(self, field):
        if self.prefix and field.startswith(self.prefix + "."):
            return values_at(self.inner, field[len(self.prefix) + 1:])
        return values_at(self.source, field)

    def field(self, field):
        """(values, analyzed): every text has "analyzed" and "suggest" sub-fields of type text (see the mapping)."""
        found = self.values(field)
        if not found:
            for sub in (".analyzed", ".suggest"):
                if field.endswith(sub):
                    return [v for v in self.values(field[:-len(sub)]) if isinstance(v, str)], True
        return found, False

    def nested(self, path):
        return [Doc(self.source, path, inner) for inner in values_at(self.source, path) if isinstance(inner, dict)]


def tokens(text):
    return re.findall(r"\w+", text.lower())


def keyword(value):
    if isinstance(value, bool):
        return "true" if value else "false"
    if isinstance(value, float) and value.is_integer():
        return str(int(value))
    return str(value)


def as_number(value):
    if isinstance(value, bool):
        return None
    try:
        return float(value)
    except (TypeError, ValueError):
        return None


def as_date(value):
    if not isinstance(value, str):
        return None
    try:
        text = re.sub(r"(\.\d{6})\d+", r"\1", value.replace("Z", "+00:00"))
        date = datetime.datetime.fromisoformat(text)
        return date if date.tzinfo else date.replace(tzinfo=datetime.timezone.utc)
    except ValueError:
        return None


def equal(doc_value, term, analyzed):
    if analyzed:
        return str(term) in tokens(doc_value)
    if isinstance(doc_value, (int, float)) and not isinstance(doc_value, bool):
        return as_number(term) == float(doc_value)
    return keyword(doc_value) == keyword(term)


def compare(doc_value, bound):
    """-1, 0 or 1 as doc_value is below, at or above bound: as numbers, dates or else texts."""
    for convert in (as_number, as_date):
        a, b = convert(doc_value), convert(bound)
        if a is not None and b is not None:
            return (a > b) - (a < b)
    a, b = keyword(doc_value), keyword(bound)
    return (a > b) - (a < b)


def edits(a, b):
    row = list(range(len(b) + 1))
    for i, ca in enumerate(a, 1):
        previous, row[0] = row[0], i
        for j, cb in enumerate(b, 1):
            previous, row[j] = row[j], min(row[j] + 1, row[j - 1] + 1, previous + (ca != cb))
    return row[len(b)]


def fuzziness(value, term):
    if str(value).upper() == "AUTO" or value is None:
        return 0 if len(term) < 3 else 1 if len(term) < 6 else 2
    return int(value)


def wildcard(pattern):
    return re.compile("".join(".*" if c == "*" else "." if c == "?" else re.escape(c) for c in pattern) + r"\Z", re.S)


def field_and_body(query):
    """The one field of a term-level query, and its body with the value under "value" (short forms allowed)."""
    field, body = next((k, v) for k, v in query.items() if k not in ("boost", "_name"))
    return field, body if isinstance(body, dict) else {"value": body}


# --- queries ------------------------------------------------------------------------------------------------------

def matches(query, doc):
    """The score of doc under query, or 0 when it does not match."""
    if not query:
        return 1.0
    (kind, body), = query.items()
    boost = body.get("boost", 1.0) if isinstance(body, dict) else 1.0
    if kind == "match_all":
        return boost
    if kind == "match_none":
        return 0
    if kind == "bool":
        def clauses(name):
            c = body.get(name, [])
            return c if isinstance(c, list) else [c]
        score = 0.0
        for clause in clauses("must") + clauses("filter"):
            s = matches(clause, doc)
            if not s:
                return 0
            score += s
        if any(matches(clause, doc) for clause in clauses("must_not")):
            return 0
        should = [matches(clause, doc) for clause in clauses("should")]
        required = body.get("minimum_should_match", 0 if clauses("must") or clauses("filter") else 1 if should else 0)
        if sum(1 for s in should if s) < int(required):
            return 0
        return (score + sum(should) or 1.0) * boost
    if kind == "nested":
        best = max([matches(body["query"], inner) for inner in doc.nested(body["path"])] or [0])
        return best and best * boost
    if kind == "exists":
        return boost if doc.field(body["field"])[0] else 0
    if kind == "terms":
        field = next(k for k in body if k != "boost")
        values, analyzed = doc.field(field)
        return boost if any(equal(v, t, analyzed) for v in values for t in body[field]) else 0
    field, body = field_and_body(body)
    values, analyzed = doc.field(field)
    boost = body.get("boost", 1.0)
    if kind == "term":
        return boost if any(equal(v, body["value"], analyzed) for v in values) else 0
    if kind == "range":
        def inside(v):
            c = {k: compare(v, body[k]) for k in ("gt", "gte", "lt", "lte") if body.get(k) is not None}
            return c.get("gt", 1) > 0 and c.get("gte", 0) >= 0 and c.get("lt", -1) < 0 and c.get("lte", 0) <= 0
        return boost if any(inside(v) for v in values) else 0
    if kind == "match_phrase_prefix":
        wanted = tokens(str(body["query"]))
        slop = int(body.get("slop") or 0)
        for v in values:
            have = tokens(v) if analyzed else [keyword(v).lower()]
            if wanted and phrase_prefix(have, wanted, slop):
                return boost
        return 0
    if kind == "fuzzy":
        term = str(body["value"])
        most = fuzziness(body.get("fuzziness"), term)
        words = [w for v in values for w in (tokens(v) if analyzed else [keyword(v)])]
        return boost if any(edits(w, term) <= most for w in words) else 0
    if kind == "wildcard":
        pattern = wildcard(str(body.get("value", body.get("wildcard", ""))))
        return boost if any(pattern.match(keyword(v)) for v in values) else 0
    if kind == "prefix":
        return boost if any(keyword(v).startswith(str(body["value"])) for v in values) else 0
    raise EsError(400, "parsing_exception", "unknown query [%s]" % kind)


def phrase_prefix(have, wanted, slop):
    """The words of wanted in order in have, the last one as a prefix, with at most slop words between them."""
    for start in range(len(have)):
        position, gaps = start, 0
        for i, word in enumerate(wanted):
            last = i == len(wanted) - 1
            while position < len(have) and not (have[position].startswith(word) if last else have[position] == word):
                if i == 0:
                    break
                position, gaps = position + 1, gaps + 1
            if position >= len(have) or gaps > slop or not (have[position].startswith(word) if last else have[position] == word):
                break
            position += 1
        else:
            return True
    return False


# --- aggregations -------------------------------------------------------------------------------------------------

def number_text(value):
    return repr(float(value)) if abs(value) < 1e7 else ("%E" % value)


def aggregate(aggs, docs, typed):
    result = {}
    for name, spec in (aggs or {}).items():
        inner = spec.get("aggs", spec.get("aggregations"))
        kind = next(k for k in spec if k not in ("aggs", "aggregations", "meta"))
        body = spec[kind]
        if kind == "filter":
            selected = [d for d in docs if matches(body, d)]
            value, type_ = dict(doc_count=len(selected), **aggregate(inner, selected, typed)), "filter"
        elif kind == "nested":
            selected = [n for d in docs for n in d.nested(body["path"])]
            value, type_ = dict(doc_count=len(selected), **aggregate(inner, selected, typed)), "nested"
        elif kind == "terms":
            counts = {}
            numeric = None
            for d in docs:
                for v in set(keyword(v) for v in d.values(body["field"])):
                    counts[v] = counts.get(v, 0) + 1
                for v in d.values(body["field"]):
                    numeric = isinstance(v, (int, float)) and not isinstance(v, bool) if numeric is None else numeric
            buckets = sorted(counts.items(), key=lambda kv: (-kv[1], kv[0]))[:int(body.get("size", 10))]
            type_ = "dterms" if numeric else "sterms"
            value = {"doc_count_error_upper_bound": 0, "sum_other_doc_count": 0,
                     "buckets": [{"key": float(k) if numeric else k, "doc_count": c} for k, c in buckets]}
        elif kind == "range":
            buckets = []
            for r in body["ranges"]:
                low, high = r.get("from"), r.get("to")
                count = sum(1 for d in docs if any(
                    as_number(v) is not None and (low is None or as_number(v) >= low) and (high is None or as_number(v) < high)
                    for v in d.values(body["field"])))
                bucket = {"key": "%s-%s" % ("*" if low is None else number_text(low), "*" if high is None else number_text(high))}
                bucket.update({k: float(r[k]) for k in ("from", "to") if r.get(k) is not None})
                bucket["doc_count"] = count
                buckets.append(bucket)
            value, type_ = {"buckets": buckets}, "range"
        elif kind == "max":
            found = [as_number(v) for d in docs for v in d.values(body["field"]) if as_number(v) is not None]
            value, type_ = {"value": max(found) if found else None}, "max"
        else:
            raise EsError(400, "parsing_exception", "unknown aggregation [%s]" % kind)
        result[type_ + "#" + name if typed else name] = value
    return result


# --- requests -----------------------------------------------------------------------------------------------------

def resolve(target, write=False):
    """The index names behind a comma-separated list of indices and aliases."""
    names = []
    for part in target.split(","):
        if part in ("_all", "*"):
            names += list(INDICES)
            continue
        if part in INDICES:
            names.append(part)
            continue
        holders = [n for n, i in INDICES.items() if part in i["aliases"]]
        if write and len(holders) > 1:
            holders = [n for n in holders if INDICES[n]["aliases"][part].get("is_write_index")]
        if not holders:
            raise EsError(404, "index_not_found_exception", "no such index [%s]" % part)
        names += holders
    return list(dict.fromkeys(names))


def search(target, body, params):
    docs = [Doc(source, None, None) for name in resolve(target) for source in INDICES[name]["docs"].values()]
    ids = [(name, i) for name in resolve(target) for i in INDICES[name]["docs"]]
    scored = [(matches(body.get("query"), d), d, where) for d, where in zip(docs, ids)]
    scored = [s for s in scored if s[0]]
    aggs = aggregate(body.get("aggs", body.get("aggregations")), [d for _, d, _ in scored], params.get("typed_keys") == ["true"])
    hits = [s for s in scored if not body.get("post_filter") or matches(body["post_filter"], s[1])]
    for sort in reversed(body.get("sort") or []):
        field, order = (sort, {}) if isinstance(sort, str) else next(iter(sort.items()))
        order = order if isinstance(order, dict) else {"order": order}
        reverse = order.get("order", "desc" if field == "_score" else "asc") == "desc"
        def key(hit):
            if field == "_score":
                return (0, hit[0])
            values = hit[1].values(field)
            return (0, min(values, key=lambda v: (as_number(v) is None, as_number(v) or 0, keyword(v)))) if values else (1, 0)
        present = [h for h in hits if key(h)[0] == 0]
        missing = [h for h in hits if key(h)[0] == 1]
        present.sort(key=lambda h: (as_number(key(h)[1]) if as_number(key(h)[1]) is not None else 0, keyword(key(h)[1])),
                     reverse=reverse)
        hits = present + missing
    if not body.get("sort"):
        hits.sort(key=lambda h: -h[0])
    start, size = int(body.get("from", params.get("from", [0])[0])), int(body.get("size", params.get("size", [10])[0]))
    page = hits[start:start + size]
    result = {"took": 1, "timed_out": False, "_shards": {"total": 1, "successful": 1, "skipped": 0, "failed": 0},
              "hits": {"total": {"value": len(hits), "relation": "eq"}, "max_score": max([h[0] for h in page] or [None], key=lambda x: x or 0),
                       "hits": [{"_index": where[0], "_type": "_doc", "_id": where[1], "_score": score, "_source": d.source}
                                for score, d, where in page]}}
    if aggs:
        result["aggregations"] = aggs
    return result


def bulk(lines, default_index):
    items = []
    pending = iter(lines)
    for line in pending:
        (action, meta), = line.items()
        index = meta.get("_index", default_index)
        if action in ("index", "create", "update"):
            source = next(pending)
        try:
            name = resolve(index, write=True)[0] if index else None
            if name is None:
                raise EsError(400, "action_request_validation_exception", "index is missing")
            docs = INDICES[name]["docs"]
            if action == "delete":
                if meta.get("_id") is None:
                    raise EsError(400, "action_request_validation_exception", "id is missing")
                found = docs.pop(str(meta["_id"]), None) is not None
                item = {"_index": name, "_type": "_doc", "_id": str(meta["_id"]), "result": "deleted" if found else "not_found",
                        "status": 200 if found else 404}
            else:
                doc_id = str(meta.get("_id") or os.urandom(10).hex())
                created = doc_id not in docs
                docs[doc_id] = source.get("doc", source) if action == "update" else source
                item = {"_index": name, "_type": "_doc", "_id": doc_id, "result": "created" if created else "updated",
                        "status": 201 if created else 200}
            item.update({"_version": 1, "_shards": {"total": 1, "successful": 1, "failed": 0}})
        except EsError as e:
            item = {"_index": index, "_type": "_doc", "_id": meta.get("_id"), "status": e.status,
                    "error": {"type": e.type, "reason": e.reason}}
        items.append({action: item})
    save()
    return {"took": 1, "errors": any("error" in list(i.values())[0] for i in items), "items": items}


def handle(method, path, params, body):
    parts = [unquote(p) for p in path.strip("/").split("/") if p]
    shards = {"_shards": {"total": 1, "successful": 1, "failed": 0}}
    if not parts:
        return 200, {"name": "stand-in", "cluster_name": "zenvalix", "tagline": "You Know, for Search",
                     "version": {"number": "7.17.5", "build_flavor": "default", "build_type": "tar",
                                 "lucene_version": "8.11.1", "minimum_wire_compatibility_version": "6.8.0",
                                 "minimum_index_compatibility_version": "6.0.0-beta1"}}
    if parts[-1] == "_bulk":
        return 200, bulk(body, parts[0] if len(parts) > 1 else None)
    if "_alias" in parts or "_aliases" in parts:
        at = parts.index("_alias") if "_alias" in parts else parts.index("_aliases")
        wanted = parts[at + 1].split(",") if len(parts) > at + 1 else None
        names = resolve(parts[0]) if at > 0 else list(INDICES)
        found = {n: {"aliases": {a: ({"is_write_index": True} if s.get("is_write_index") else {})
                                 for a, s in INDICES[n]["aliases"].items() if wanted is None or a in wanted or "*" in wanted}}
                 for n in names}
        found = {n: v for n, v in found.items() if v["aliases"] or wanted is None}
        if wanted and not found:
            return 404, {"error": "alias [%s] missing" % ",".join(wanted), "status": 404}
        return 200, found
    if parts[-1] == "_refresh":
        resolve(parts[0]) if len(parts) > 1 else None
        return 200, shards
    if parts[-1] == "_search":
        return 200, search(parts[0] if len(parts) > 1 else "_all", body or {}, params)
    if parts[-1] == "_count":
        target = parts[0] if len(parts) > 1 else "_all"
        docs = [Doc(s) for n in resolve(target) for s in INDICES[n]["docs"].values()]
        return 200, dict(count=sum(1 for d in docs if matches((body or {}).get("query"), d)), **shards)
    if len(parts) == 1 and method == "PUT":
        if parts[0] in INDICES:
            raise EsError(400, "resource_already_exists_exception", "index [%s] already exists" % parts[0])
        body = body or {}
        INDICES[parts[0]] = {"aliases": body.get("aliases", {}), "mappings": body.get("mappings", {}), "docs": {}}
        save()
        return 200, {"acknowledged": True, "shards_acknowledged": True, "index": parts[0]}
    if len(parts) == 1 and method == "DELETE":
        for name in resolve(parts[0]):
            del INDICES[name]
        save()
        return 200, {"acknowledged": True}
    if len(parts) == 1 and method in ("GET", "HEAD"):
        return 200, {n: {"aliases": INDICES[n]["aliases"], "mappings": INDICES[n]["mappings"], "settings": {}}
                     for n in resolve(parts[0])}
    raise EsError(400, "illegal_argument_exception", "no handler found for uri [%s] and method [%s]" % (path, method))


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self):
        url = urlsplit(self.path)
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        try:
            if url.path.rstrip("/").endswith("_bulk"):
                body = [json.loads(line) for line in raw.splitlines() if line.strip()]
            else:
                body = json.loads(raw) if raw.strip() else None
            with LOCK:
                status, result = handle(self.command, url.path, parse_qs(url.query), body)
        except EsError as e:
            status, result = e.status, {"error": {"root_cause": [{"type": e.type, "reason": e.reason}], "type": e.type,
                                                  "reason": e.reason}, "status": e.status}
        except Exception as e:  # a request this stand-in can't read is answered as Elasticsearch answers a bad request
            status, result = 400, {"error": {"root_cause": [{"type": "parse_exception", "reason": repr(e)}],
                                             "type": "parse_exception", "reason": repr(e)}, "status": 400}
        out = json.dumps(result).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=UTF-8")
        self.send_header("X-elastic-product", "Elasticsearch")
        self.send_header("Content-Length", str(len(out)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(out)
        sys.stderr.write("%s %s %s %d\n" % (self.command, self.path, raw[:2000].replace("\n", " "), status))
        sys.stderr.flush()

    do_GET = do_POST = do_PUT = do_DELETE = do_HEAD = answer

    def log_message(self, *args):
        pass


def main():
    global DATA
    arguments = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    arguments.add_argument("--port", type=int, default=9200)
    arguments.add_argument("--data", required=True)
    options = arguments.parse_args()
    DATA = options.data
    os.makedirs(DATA, exist_ok=True)
    if os.path.exists(os.path.join(DATA, "indices.json")):
        INDICES.update(json.load(open(os.path.join(DATA, "indices.json"))))
    ThreadingHTTPServer(("127.0.0.1", options.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
