#!/usr/bin/env bash
# Installs what the site runs on (as root, from Debian's packages), starts PostgreSQL and makes the
# worlddb role and database anew from db/WorldDb.sql.
set -e
cd "$(dirname "$0")"
apt-get update -qq
DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete mono-fastcgi-server4 nginx-light postgresql > /dev/null
pg_ctlcluster 15 main start 2> /dev/null || pg_ctlcluster 15 main status
su postgres -c "psql -q -c 'DROP DATABASE IF EXISTS worlddb' -c 'DROP ROLE IF EXISTS worlddb' \
    -c \"CREATE ROLE worlddb LOGIN PASSWORD 'worlddb'\" -c 'CREATE DATABASE worlddb OWNER worlddb'"
PGPASSWORD=worlddb psql -q -h localhost -U worlddb -d worlddb -f db/WorldDb.sql
