#!/bin/bash
# Builds the site and serves it on 127.0.0.1:${PORT:-8080} with nginx and mono-fastcgi-server4; Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
SITE="$PWD/site"
RUN="$(mktemp -d)"
dotnet build src/Welririx.CDR.Building.csproj -nologo -v q
cat > "$RUN/nginx.conf" <<CONF
daemon off;
user root;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events { }
http {
	access_log off;
	client_body_temp_path $RUN;
	fastcgi_temp_path $RUN;
	server {
		listen 127.0.0.1:$PORT;
		root $SITE;
		index Default.aspx;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_index Default.aspx;
			fastcgi_pass unix:$RUN/fastcgi.sock;
		}
	}
}
CONF
fastcgi-mono-server4 --applications=/:"$SITE" --socket=unix --filename="$RUN/fastcgi.sock" &
FASTCGI=$!
trap 'kill $FASTCGI $NGINX 2>/dev/null' EXIT
nginx -c "$RUN/nginx.conf" &
NGINX=$!
echo "Serving on http://127.0.0.1:$PORT/"
wait
