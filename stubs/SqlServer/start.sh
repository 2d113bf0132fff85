#!/bin/bash
# Starts the SQL Server stand-in for a run of a program or of the tests: a PostgreSQL 15 cluster (Debian's
# postgresql package) on 127.0.0.1:$PG_PORT and the stand-in (this folder) on 127.0.0.1:PORT, then waits until
# the stand-in answers. Run as root; PostgreSQL runs as the postgres user.
#   stubs/SqlServer/start.sh [PORT]        PORT defaults to 1433, so "Data Source=127.0.0.1" reaches it.
# Environment: STANDIN_DIR (cluster, build and logs; /tmp/sqlserver-standin), PG_PORT (5439), SQLSERVER_USER (sa)
# and SQLSERVER_PASSWORD (secret): the login the programs use, made a PostgreSQL role.
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-1433}
dir=${STANDIN_DIR:-/tmp/sqlserver-standin}
pgport=${PG_PORT:-5439}
user=${SQLSERVER_USER:-sa}
password=${SQLSERVER_PASSWORD:-secret}
pgbin=/usr/lib/postgresql/15/bin

mkdir -p "$dir"
chown postgres "$dir"
if [ ! -f "$dir/pg/PG_VERSION" ]; then
  runuser -u postgres -- "$pgbin/initdb" -D "$dir/pg" -E UTF8 --locale=C.UTF-8 --auth-local=peer --auth-host=scram-sha-256 >"$dir/initdb.log"
fi
# Each client session of the stand-in is a PostgreSQL connection, and the programs keep a pool for each database.
if ! runuser -u postgres -- "$pgbin/pg_ctl" -D "$dir/pg" status >/dev/null 2>&1; then
  runuser -u postgres -- "$pgbin/pg_ctl" -D "$dir/pg" -w -l "$dir/postgresql.log" \
    -o "-p $pgport -k $dir -c listen_addresses=127.0.0.1 -c max_connections=500" start >/dev/null
fi
runuser -u postgres -- "$pgbin/psql" -h "$dir" -p "$pgport" -d postgres -q -v ON_ERROR_STOP=1 \
  -v user="$user" -v password="$password" <<'EOF'
SELECT format('CREATE ROLE %I SUPERUSER LOGIN', :'user') WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'user') \gexec
ALTER ROLE :"user" PASSWORD :'password';
EOF

# An earlier stand-in of this folder is stopped; the stand-in is built outside the work tree.
if [ -f "$dir/standin.pid" ]; then kill "$(cat "$dir/standin.pid")" 2>/dev/null || true; sleep 1; fi
dotnet build "$here/SqlServer.csproj" -c Release -nologo -v q -p:UseArtifactsOutput=true -p:ArtifactsPath="$dir/artifacts" >"$dir/build.log" \
  || { cat "$dir/build.log"; exit 1; }
dll=$(find "$dir/artifacts/bin/SqlServer" -name SqlServer.dll | head -1)
nohup dotnet "$dll" --port "$port" --pg "Host=127.0.0.1;Port=$pgport" >>"$dir/standin.log" 2>&1 &
echo $! >"$dir/standin.pid"
for i in $(seq 1 60); do
  kill -0 "$(cat "$dir/standin.pid")" 2>/dev/null || break
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
    echo "SQL Server stand-in on 127.0.0.1,$port (PostgreSQL on 127.0.0.1:$pgport; log $dir/standin.log)"
    exit 0
  fi
  sleep 1
done
echo "SQL Server stand-in did not start:" >&2
cat "$dir/standin.log" >&2
exit 1
