#!/usr/bin/env bash
# Starts everything: the database, the stand-ins and the site on http://127.0.0.1:5000.
set -e
cd "$(dirname "$0")"

bash database/setup.sh
(cd src/WebSiteObvaria && npm install --no-audit --no-fund)
if [ -f stubs/start.sh ]; then bash stubs/start.sh; fi

echo "Obvaria: http://127.0.0.1:5000  (usuario: admin, clave: Obvaria2026*)"
cd src/WebSiteObvaria
exec dotnet run --urls http://127.0.0.1:5000
