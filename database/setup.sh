#!/usr/bin/env bash
# MariaDB in SQL Server's place: installs it when missing, starts it on 127.0.0.1:3306 with the
# data folder .mariadb/ of this repository, creates the databases and the user, loads database/.
# Safe to run twice.
set -e
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
data="$(dirname "$here")/.mariadb"
sock="$data/mysqld.sock"

if ! dpkg -s mariadb-server mariadb-client >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server mariadb-client
fi

answers() { (exec 3<>/dev/tcp/127.0.0.1/3306) 2>/dev/null; }

if ! answers; then
  if [ ! -d "$data/mysql" ]; then
    mkdir -p "$data"
    mariadb-install-db --no-defaults --user=root --datadir="$data" --skip-test-db >"$data/install.log" 2>&1
  fi
  setsid "$(command -v mariadbd || echo /usr/sbin/mariadbd)" --no-defaults --user=root \
    --datadir="$data" --socket="$sock" --pid-file="$data/mysqld.pid" --log-error="$data/error.log" \
    --bind-address=127.0.0.1 --port=3306 --skip-name-resolve \
    --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
    </dev/null >/dev/null 2>&1 &
  for i in $(seq 60); do
    if mariadb -uroot -S "$sock" -e 'SELECT 1' >/dev/null 2>&1 && answers; then break; fi
    if [ "$i" = 60 ]; then echo "MariaDB did not start; see $data/error.log" >&2; exit 1; fi
    sleep 1
  done
fi

if mariadb -uroot -S "$sock" -e 'SELECT 1' >/dev/null 2>&1; then
  db=(mariadb --default-character-set=utf8mb4 -uroot -S "$sock")
else
  db=(mariadb --default-character-set=utf8mb4 -uroot)
fi

"${db[@]}" <<'SQL'
CREATE DATABASE IF NOT EXISTS obvaria CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE DATABASE IF NOT EXISTS `SECURITY` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'obvaria'@'127.0.0.1' IDENTIFIED BY 'obvaria';
CREATE USER IF NOT EXISTS 'obvaria'@'localhost' IDENTIFIED BY 'obvaria';
GRANT ALL PRIVILEGES ON obvaria.* TO 'obvaria'@'127.0.0.1', 'obvaria'@'localhost';
GRANT ALL PRIVILEGES ON `SECURITY`.* TO 'obvaria'@'127.0.0.1', 'obvaria'@'localhost';
SQL

"${db[@]}" obvaria <"$here/tables.sql"
for f in "$here"/procedures/*.sql; do
  "${db[@]}" obvaria <"$f"
done
"${db[@]}" obvaria <"$here/seed.sql"
echo "MariaDB ready on 127.0.0.1:3306 (databases obvaria, SECURITY)"
