#!/usr/bin/env bash
# (Re)loads the database scripts of 001_MILALIX/db: portaldb*.sql, then branch*.sql into each branch's
# database, then seed*.sql (each group: the main script first, then its area scripts by name).
set -uo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dbdir="$top/001_MILALIX/db"
db() { mysql --socket="$top/.run/mysqld.sock" -uroot "$@"; }
rc=0
for f in "$dbdir"/portaldb.sql "$dbdir"/portaldb.*.sql; do [ -f "$f" ] && { db < "$f" || rc=1; }; done
for alias in $(db -N -e "SELECT cd_branchalias FROM portaldb.companydetails"); do
  db -e "DROP DATABASE IF EXISTS \`$alias\`; CREATE DATABASE \`$alias\` DEFAULT CHARACTER SET utf8mb4;"
  for f in "$dbdir"/branch.sql "$dbdir"/branch.*.sql; do [ -f "$f" ] && { db "$alias" < "$f" || rc=1; }; done
done
for f in "$dbdir"/seed.sql "$dbdir"/seed.*.sql; do [ -f "$f" ] && { db < "$f" || rc=1; }; done
exit $rc
