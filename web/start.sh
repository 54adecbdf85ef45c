#!/usr/bin/env bash
# Starts screen UID02003B on 127.0.0.1: makes the database from stubs/ and db/ if it is missing,
# starts mono-fastcgi-server4 and nginx, and prints the address to open.
set -euo pipefail
web="$(cd "$(dirname "$0")" && pwd)"
root="$(dirname "$web")"
[ -f "$web/bin/UID02003B.dll" ] || dotnet build "$root/src/UID02003B.csproj"
mkdir -p "$web/App_Data"
db="$web/App_Data/UID02003B.db"
[ -f "$db" ] || cat "$root/stubs/schema.sql" "$root/db/schema.sql" "$root/db/data.sql" | sqlite3 "$db"
fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000 > /tmp/uid02003b-fastcgi.log 2>&1 &
nginx -p "$web" -c nginx.conf
# As screen UID02003A links to it: its signed-in block, and its panel naming the parent query.
panels=$(printf 'UID02003A.XUSQL_CODE=QID02003B' | base64 -w0 | sed 's/+/%2B/g; s/\//%2F/g; s/=/%3D/g')
echo "Open: http://127.0.0.1:8080/UID02003B.ashx?ZZLiveBlock=LB7Q2X9ADMIN&ZZPanels=$panels"
