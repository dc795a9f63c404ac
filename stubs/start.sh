#!/usr/bin/env bash
# Starts the stand-ins (stubs/Program.cs) on http://127.0.0.1:5101 unless they already answer.
set -e
cd "$(dirname "$0")"
if curl -s -o /dev/null http://127.0.0.1:5101/; then exit 0; fi
dotnet build -c Release -o bin/out Stubs.csproj > /dev/null
mkdir -p mail
nohup dotnet bin/out/Stubs.dll --urls http://127.0.0.1:5101 > stubs.log 2>&1 &
for i in $(seq 1 60); do
  if curl -s -o /dev/null http://127.0.0.1:5101/; then exit 0; fi
  sleep 1
done
echo "stand-ins did not start" >&2; exit 1
