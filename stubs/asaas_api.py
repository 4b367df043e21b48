#!/usr/bin/env python3
"""Stand-in for the payment API (not the real service), for runs and tests on this machine.

Keeps customers, charges and installments in memory and serves the routes of
AsaasSDK/MetodosAPi.cs under /api/v3 with the verbs given there. A request without an
access_token header is refused; every error is answered as {"errors":[{"code":..,"description":..}]}.

    python3 stubs/asaas_api.py [port]      (default 18081, on 127.0.0.1)
"""
import itertools
import json
import sys
from datetime import date
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs

customers, charges, installments = {}, {}, {}
webhook = {}
ids = itertools.count(1)


class ApiError(Exception):
    def __init__(self, status, code, description):
        super().__init__(description)
        self.status, self.code = status, code


def new_id(prefix):
    return "%s_%06d" % (prefix, next(ids))


def charge_of(charge_id):
    charge = charges.get(charge_id)
    if charge is None or charge["deleted"]:
        raise ApiError(404, "not_found", "Cobrança %s não encontrada." % charge_id)
    return charge


def new_charge(body, value, due_date, installment=None):
    charge = {"object": "payment", "id": new_id("pay"), "dateCreated": date.today().isoformat(),
              "customer": body["customer"], "installment": installment, "value": value,
              "billingType": body["billingType"], "status": "PENDING",
              "dueDate": due_date, "paymentDate": None, "clientPaymentDate": None,
              "description": body.get("description"), "externalReference": body.get("externalReference"),
              "fine": body.get("fine"), "interest": body.get("interest"), "deleted": False}
    charges[charge["id"]] = charge
    return charge


def create_charge(body):
    if body.get("customer") not in customers:
        raise ApiError(400, "invalid_customer", "Cliente inválido ou não informado.")
    for field in ("billingType", "dueDate"):
        if not body.get(field):
            raise ApiError(400, "invalid_" + field, "O campo %s deve ser informado." % field)
    count = int(body.get("installmentCount") or 0)
    if count > 1:
        installment = new_id("ins")
        year, month, day = map(int, body["dueDate"].split("-"))
        made = []
        for n in range(count):
            due = date(year + (month - 1 + n) // 12, (month - 1 + n) % 12 + 1, min(day, 28))
            made.append(new_charge(body, body.get("installmentValue"), due.isoformat(), installment))
        installments[installment] = [c["id"] for c in made]
        return made[0]
    if body.get("value") is None:
        raise ApiError(400, "invalid_value", "O valor da cobrança deve ser informado.")
    return new_charge(body, body["value"], body["dueDate"])


def listing(items, query):
    offset, limit = int(query.get("offset", 0)), int(query.get("limit", 10))
    page = items[offset:offset + limit]
    return {"object": "list", "hasMore": offset + limit < len(items), "totalCount": len(items),
            "limit": limit, "offset": offset, "data": page}


def list_charges(query):
    found = [c for c in charges.values() if not c["deleted"]]
    if query.get("installment"):
        found = [c for c in found if c["installment"] == query["installment"]]
    if query.get("status"):
        found = [c for c in found if c["status"] == query["status"]]
    if query.get("paymentDate"):
        found = [c for c in found if c["paymentDate"] == query["paymentDate"]]
    return listing(found, query)


def route(verb, parts, query, body):
    if parts == ["customers"] and verb == "POST":
        if not body.get("name") or not body.get("cpfCnpj"):
            raise ApiError(400, "invalid_customer", "Nome e CPF/CNPJ do cliente devem ser informados.")
        customer = dict(body, object="customer", id=new_id("cus"), deleted=False)
        customers[customer["id"]] = customer
        return customer
    if parts == ["payments"] and verb == "POST":
        return create_charge(body)
    if parts == ["payments"] and verb == "GET":
        return list_charges(dict(query, **body))
    if len(parts) == 2 and parts[0] == "payments":
        charge = charge_of(parts[1])
        if verb == "GET":
            return charge
        if verb == "DELETE":
            charge["deleted"] = True
            return {"deleted": True, "id": charge["id"]}
        if verb == "POST":
            if "customer" in body and body["customer"] not in customers:
                raise ApiError(400, "invalid_customer", "Cliente inválido ou não informado.")
            charge.update({k: v for k, v in body.items() if k in charge and k not in ("id", "object")})
            return charge
    if len(parts) == 3 and parts[0] == "payments" and parts[2] == "receiveInCash" and verb == "POST":
        charge = charge_of(parts[1])
        if charge["status"] != "PENDING":
            raise ApiError(400, "invalid_action", "Só uma cobrança pendente pode ser recebida em dinheiro.")
        charge.update(status="RECEIVED_IN_CASH", paymentDate=body.get("paymentDate") or date.today().isoformat(),
                      value=body.get("value", charge["value"]))
        return charge
    if len(parts) == 2 and parts[0] == "installments" and verb == "DELETE":
        if parts[1] not in installments:
            raise ApiError(404, "not_found", "Parcelamento %s não encontrado." % parts[1])
        for charge_id in installments.pop(parts[1]):
            charges[charge_id]["deleted"] = True
        return {"deleted": True, "id": parts[1]}
    if parts == ["webhook"] and verb == "POST":
        if not body.get("url"):
            raise ApiError(400, "invalid_url", "A URL do webhook deve ser informada.")
        webhook.clear()
        webhook.update(body, object="webhook")
        return webhook
    if parts == ["webhook"] and verb == "GET":
        return webhook
    raise ApiError(404, "not_found", "Rota %s /%s não existe." % (verb, "/".join(parts)))


class Handler(BaseHTTPRequestHandler):
    def handle_verb(self):
        url = urlsplit(self.path)
        try:
            if not self.headers.get("access_token"):
                raise ApiError(401, "invalid_access_token", "O access_token deve ser informado.")
            parts = [p for p in url.path.split("/") if p]
            if parts[:2] != ["api", "v3"]:
                raise ApiError(404, "not_found", "Rota %s não existe." % url.path)
            length = int(self.headers.get("Content-Length") or 0)
            body = json.loads(self.rfile.read(length) or b"{}") if length else {}
            query = {k: v[0] for k, v in parse_qs(url.query).items()}
            status, reply = 200, route(self.command, parts[2:], query, body)
        except ApiError as e:
            status, reply = e.status, {"errors": [{"code": e.code, "description": str(e)}]}
        except ValueError as e:
            status, reply = 400, {"errors": [{"code": "invalid_request", "description": str(e)}]}
        data = json.dumps(reply).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    do_GET = do_POST = do_DELETE = handle_verb


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18081
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
