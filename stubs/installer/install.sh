#!/usr/bin/env bash
# Stands in for the game's installer: records the stand-in game's folder (stubs/game) in the
# registry, under the key the program looks up at its first start (Mono's registry stands in for
# the system's). The key's name is read from the program itself.
set -e
root="$(cd "$(dirname "$0")/../.." && pwd)"
exe="$root/002_Aldetix/bin/Debug/net48/Aldetix.exe"
csharp -e "
var key = (string)System.Reflection.Assembly.LoadFrom(\"$exe\").GetType(\"App.ModInfo\").GetField(\"GameFolder\", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
Microsoft.Win32.Registry.LocalMachine.CreateSubKey(\"SOFTWARE\\\\\" + key).SetValue(\"path\", \"$root/stubs/game\");
"
