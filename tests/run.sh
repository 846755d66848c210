#!/usr/bin/env bash
# Compila todo, arranca el sustituto de SQL Server (stubs/SqlServer) sobre una carpeta vacía
# y pasa las pruebas con Mono bajo Xvfb. Uso: bash tests/run.sh
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/InterfazBD.Tests.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
dotnet build example/Ejemplo.csproj -nologo -v q

puerto=14330
datos=$(mktemp -d)
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --puerto $puerto --datos "$datos" > "$datos/servidor.log" 2>&1 &
servidor=$!
trap 'kill $servidor 2>/dev/null || true' EXIT
for i in $(seq 50); do grep -q Escuchando "$datos/servidor.log" && break; sleep 0.2; done

paquetes=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
cd tests/bin/Debug/net48
rc=0
SERVIDOR_BD="localhost,$puerto" MONO_IOMAP=all xvfb-run -a \
  mono "$paquetes/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" InterfazBD.Tests.dll -noshadow \
  | tee "$datos/pruebas.log" || rc=$?
# Resumen en la forma "N passed, N failed"
awk '/Total:/ { gsub(",", ""); print "pruebas: " $3 - $5 - $7 - $9 " passed, " $5 + $7 " failed, " $9 " skipped" }' "$datos/pruebas.log"
exit $rc
