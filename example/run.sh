#!/usr/bin/env bash
# Abre el ejemplo con Mono (bajo Xvfb si no hay pantalla). Antes arranca el sustituto de SQL Server
# en el puerto 1433 con la carpeta datos/, si no hay ya uno escuchando. Uso: bash example/run.sh
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build example/Ejemplo.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
if ! (exec 3<>/dev/tcp/localhost/1433) 2>/dev/null; then
  dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --datos "$PWD/datos" &
  servidor=$!
  trap 'kill $servidor' EXIT
  sleep 2
fi
cd example/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then MONO_IOMAP=all mono Ejemplo.exe; else MONO_IOMAP=all xvfb-run -a mono Ejemplo.exe; fi
