#!/usr/bin/env bash
# Starts the service against the stand-ins: builds and starts the Moovin API stand-in with the port
# and credentials of src/appsettings.json, creates the Oracle stand-in's database (a SQLite file)
# from src/schema.sql when it is missing, then runs the service in the foreground. Ctrl+C stops both.
set -euo pipefail
cd "$(dirname "$0")/.."

read -r port client_id client_secret account_id database < <(python3 - <<'PY'
import json, re, sqlite3, os, urllib.parse
s = json.load(open("src/appsettings.json"))
database = re.search(r"Data Source=([^;]+)", s["connectionString"]).group(1).strip()
if not os.path.exists(database):
    with sqlite3.connect(database) as db:
        db.executescript(open("src/schema.sql").read())
print(urllib.parse.urlparse(s["url"]).port, s["clientId"], s["clientSecret"], s["accountId"], database)
PY
)
echo "Banco de dados do stand-in Oracle: $database"

dotnet build stubs/Moovin -v quiet -nologo
dotnet build src -p:OracleStandIn=true -v quiet -nologo
dotnet stubs/Moovin/bin/Debug/net10.0/Moovin.dll --port "$port" --clientId "$client_id" \
    --clientSecret "$client_secret" --accountId "$account_id" &
moovin=$!
service=
trap 'kill $moovin $service 2>/dev/null' EXIT
trap 'exit 130' INT TERM
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done

dotnet src/bin/Debug/net10.0/IntegracaoMoovinV2.dll &
service=$!
wait $service
