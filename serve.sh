#!/usr/bin/env bash
# Builds the site and serves src/ on http://127.0.0.1:${1:-8080}/ through nginx and
# fastcgi-mono-server4 (FastCGI on 127.0.0.1:${2:-9000}); runs until stopped.
set -e
cd "$(dirname "$0")"
dotnet build src/ContinentsEditor.csproj -nologo -v q
run=$(mktemp -d)
sed -e "s#RUN#$run#; s#SITE#$PWD/src#; s#HTTP_PORT#${1:-8080}#; s#FASTCGI_PORT#${2:-9000}#" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:"${2:-9000}" &
exec nginx -c "$run/nginx.conf" -g 'daemon off;'
