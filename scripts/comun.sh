# Shared by scripts/test and scripts/start: installs what is missing, builds, starts the servers,
# the stand-ins and the host on loopback. Everything it starts is written to .run/pids.
set -euo pipefail
RAIZ="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$RAIZ/.run"
mkdir -p "$RUN"
touch "$RUN/pids"

instalar() {
  local faltan=()
  command -v mono >/dev/null || faltan+=(mono-complete)
  command -v mariadbd >/dev/null || faltan+=(mariadb-server)
  ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || faltan+=(postgresql)
  if [ ${#faltan[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${faltan[@]}" >/dev/null
  fi
}

compilar() {
  dotnet build "$RAIZ/host" -nologo -v q
  dotnet build "$RAIZ/stubs/Repositorio" -nologo -v q
  dotnet build "$RAIZ/stubs/SqlServer" -nologo -v q
}

esperar_puerto() {  # puerto, nombre
  for _ in $(seq 1 120); do
    (exec 3<>/dev/tcp/127.0.0.1/"$1") 2>/dev/null && return 0
    sleep 0.5
  done
  echo "$2 did not open port $1" >&2; return 1
}

fondo() {  # nombre, comando...: runs in the background, log in .run/<nombre>.log
  local nombre=$1; shift
  "$@" > "$RUN/$nombre.log" 2>&1 &
  echo $! >> "$RUN/pids"
}

# WordPress database: MariaDB in a private data folder on 127.0.0.1:33306, schema and sample data loaded anew.
iniciar_mariadb() {
  local datos="$RUN/mariadb"
  rm -rf "$datos"; mkdir -p "$datos"
  mariadb-install-db --no-defaults --datadir="$datos" --user=root --auth-root-authentication-method=socket >/dev/null
  fondo mariadb mariadbd --no-defaults --datadir="$datos" --socket="$RUN/mariadb.sock" --pid-file="$RUN/mariadb.pid" \
    --port=33306 --bind-address=127.0.0.1 --user=root --skip-log-bin
  esperar_puerto 33306 MariaDB
  mariadb --no-defaults --socket="$RUN/mariadb.sock" -u root <<SQL
CREATE DATABASE wordpress CHARACTER SET utf8mb4;
CREATE USER 'portal'@'127.0.0.1' IDENTIFIED BY 'portal';
GRANT SELECT ON wordpress.* TO 'portal'@'127.0.0.1';
SQL
  cat "$RAIZ/src/WordPress/esquema.sql" "$RAIZ/stubs/WordPress/datos.sql" |
    mariadb --no-defaults --socket="$RUN/mariadb.sock" -u root --default-character-set=utf8mb4 wordpress
}

# PostgreSQL for the SQL Server stand-in, in a private data folder on 127.0.0.1:54329 (it runs as the user postgres);
# the T-SQL compatibility, the schema and the sample data loaded anew. Then the stand-in itself on 127.0.0.1:14330.
iniciar_sqlserver() {
  local bin datos=/tmp/privorix-postgres  # outside the clone: the user postgres must reach it
  bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
  rm -rf "$datos"; mkdir -p "$datos"; chown postgres "$datos"
  runuser -u postgres -- "$bin/initdb" -D "$datos" -A trust -U postgres -E UTF8 --locale=C.UTF-8 >/dev/null
  runuser -u postgres -- "$bin/pg_ctl" start -s -w -D "$datos" -l "$datos/log" \
    -o "-p 54329 -c listen_addresses=127.0.0.1 -c unix_socket_directories=$datos"
  echo "postgres $bin/pg_ctl $datos" >> "$RUN/pids"
  local psql=(psql -h 127.0.0.1 -p 54329 -U postgres -q -v ON_ERROR_STOP=1)
  "${psql[@]}" -c "CREATE DATABASE privorix"
  "${psql[@]}" -d privorix -f "$RAIZ/stubs/SqlServer/compatibilidad.sql" -f "$RAIZ/src/AccesoABD/esquema.sql" -f "$RAIZ/stubs/SqlServer/datos.sql"
  fondo sqlserver dotnet "$RAIZ/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll" 14330 "Host=127.0.0.1;Port=54329;Username=postgres;Database=privorix"
  esperar_puerto 14330 "SQL Server stand-in"
}

# Repository stand-in: the portal's Solr on 18983; the repository's Solr (and its test host) and the employees service on 18984.
iniciar_repositorio() {
  local dir="$RAIZ/stubs/Repositorio"
  fondo solr-portal dotnet "$dir/bin/Debug/net10.0/Repositorio.dll" 18983 "$dir/documentos-portal.json" "$dir/empleados.json"
  fondo repositorio dotnet "$dir/bin/Debug/net10.0/Repositorio.dll" 18984 "$dir/documentos.json" "$dir/empleados.json"
  esperar_puerto 18983 "Solr stand-in"
  esperar_puerto 18984 "repository stand-in"
}

iniciar_host() {
  # The program formats dates with the culture of the server it ran on (en-US: "M/d/yyyy h:mm:ss tt").
  LANG=en_US.UTF-8 fondo host mono "$RAIZ/host/bin/Debug/net48/Portal_Institucional.Host.exe"
  esperar_puerto 8085 host
}

iniciar_todo() {
  detener  # what an earlier run left
  instalar
  compilar
  iniciar_mariadb
  iniciar_repositorio
  iniciar_sqlserver
  iniciar_host
}

detener() {
  [ -f "$RUN/pids" ] && tac "$RUN/pids" | while read -r pid ctl datos; do
    if [ "$pid" = postgres ]; then runuser -u postgres -- "$ctl" stop -s -m fast -D "$datos" || true
    else kill "$pid" 2>/dev/null || true; fi
  done
  : > "$RUN/pids"
}
