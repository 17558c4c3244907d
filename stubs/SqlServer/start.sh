#!/usr/bin/env bash
# Stands in for SQL Server: starts a private MariaDB and the TDS listener in front of it, both in
# the background, and waits until both answer. Does nothing when both already run.
#   start.sh            start what is not running; a fresh MariaDB gets the schema from db/*.sql
#   start.sh --reload   (re)create database SystemBase from db/*.sql and restart the listener
# Env: SQLSERVER_STUB_PORT (TDS port, default 1433), SQLSERVER_STUB_RUN (run folder, default
# <repo>/.run/sqlserver: data, socket, pid files, logs, build output), SQLSERVER_STUB_TRACE=1
# (log every statement sent to MariaDB in listener.log).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
repo=$(cd "$here/../.." && pwd)
run=${SQLSERVER_STUB_RUN:-$repo/.run/sqlserver}
port=${SQLSERVER_STUB_PORT:-1433}
mkdir -p "$run"
run=$(cd "$run" && pwd)
sock=$run/mysqld.sock
dll=$run/build/bin/SqlServerStub/release/SqlServerStub.dll
reload=0
[ "${1:-}" = "--reload" ] && reload=1

alive() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }
sql() { mariadb --no-defaults --socket="$sock" --user=root --default-character-set=utf8mb4 "$@"; }
fail() { echo "start.sh: $*" >&2; exit 1; }
wait_for() {	# wait_for <what> <command...>: up to 60 s
	local what=$1; shift
	for _ in $(seq 1 120); do "$@" && return 0; sleep 0.5; done
	fail "$what did not come up; see the logs in $run"
}
db_up() { sql -e "select 1" >/dev/null 2>&1; }
port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
listener_up() { alive "$run/listener.pid" || fail "the listener exited; see $run/listener.log"; port_open; }

if ! alive "$run/mysqld.pid"; then
	if [ ! -d "$run/data/mysql" ]; then
		mariadb-install-db --no-defaults --user=root --datadir="$run/data" \
			--auth-root-authentication-method=normal --skip-test-db >"$run/install.log" 2>&1
	fi
	setsid mariadbd --no-defaults --user=root --datadir="$run/data" --socket="$sock" \
		--pid-file="$run/mysqld.pid" --skip-networking --lower_case_table_names=1 \
		--character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
		--log-error="$run/mysqld.log" </dev/null >/dev/null 2>&1 &
	wait_for MariaDB db_up
	reload=1
fi

if [ "$reload" = 1 ]; then
	sql -e "DROP DATABASE IF EXISTS SystemBase; CREATE DATABASE SystemBase CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci"
	for f in "$repo"/db/*.sql; do
		[ -e "$f" ] || continue
		sql SystemBase <"$f" || fail "loading $f failed"
	done
	# The listener caches procedure signatures per connection: restart it on a new schema.
	if alive "$run/listener.pid"; then
		kill "$(cat "$run/listener.pid")"
		while alive "$run/listener.pid"; do sleep 0.1; done
	fi
fi

if ! alive "$run/listener.pid"; then
	port_open && fail "port $port is taken by another program"
	if [ ! -f "$dll" ] || [ -n "$(find "$here" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$dll")" ]; then
		dotnet build "$here/SqlServerStub.csproj" -c Release --artifacts-path "$run/build" >"$run/build.log" 2>&1 \
			|| fail "building the listener failed; see $run/build.log"
	fi
	SQLSERVER_STUB_RUN=$run SQLSERVER_STUB_PORT=$port setsid dotnet "$dll" </dev/null >>"$run/listener.log" 2>&1 &
	echo $! >"$run/listener.pid"
	wait_for "the TDS listener on port $port" listener_up
fi
echo "SQL Server stand-in up on 127.0.0.1:$port (run folder $run)"
