#!/usr/bin/env bash
# (Re)loads the database scripts of 001_MILALIX/db: portaldb, one database a branch, seed data.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dbdir="$top/001_MILALIX/db"
db() { mysql --socket="$top/.run/mysqld.sock" -uroot "$@"; }
db < "$dbdir/portaldb.sql"
for alias in $(db -N -e "SELECT cd_branchalias FROM portaldb.companydetails"); do
  db -e "DROP DATABASE IF EXISTS \`$alias\`; CREATE DATABASE \`$alias\` DEFAULT CHARACTER SET utf8mb4;"
  db "$alias" < "$dbdir/branch.sql"
done
db < "$dbdir/seed.sql"
