#!/usr/bin/env bash
# Installs Mono, Xvfb, a window manager (openbox) and MariaDB from Debian's packages (as root), starts MariaDB and loads the
# local schema (src/DataAccess/scan.sql) and the exam server's stand-in (stubs/server/scan_server.sql).
set -euo pipefail
cd "$(dirname "$0")/.."
export DEBIAN_FRONTEND=noninteractive
need=0
for c in mono xvfb-run openbox mariadbd mysql; do command -v "$c" >/dev/null || need=1; done
ldconfig -p | grep -q libgdiplus || need=1
if [ "$need" = 1 ]; then
  apt-get update -qq
  apt-get install -y -qq mono-complete libgdiplus xvfb xauth openbox mariadb-server >/dev/null
fi
if ! mysqladmin -uroot status >/dev/null 2>&1; then
  service mariadb start >/dev/null || (mysqld_safe >/dev/null 2>&1 &)
  for _ in $(seq 1 30); do mysqladmin -uroot status >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot < src/DataAccess/scan.sql
mysql -uroot < stubs/server/scan_server.sql
