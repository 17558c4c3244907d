#!/usr/bin/env bash
# Stands in for SQL Server: stops the TDS listener and the private MariaDB that start.sh started.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
run=${SQLSERVER_STUB_RUN:-$here/../../.run/sqlserver}

for name in listener mysqld; do
	pidfile=$run/$name.pid
	[ -f "$pidfile" ] || continue
	pid=$(cat "$pidfile")
	if kill "$pid" 2>/dev/null; then
		for _ in $(seq 1 300); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
	fi
	rm -f "$pidfile"
done
