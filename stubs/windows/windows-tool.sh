#!/usr/bin/env bash
# Stand-in for Windows' own repair tools (powershell.exe, DISM.exe, sfc.exe, winmgmt.exe, chkdsk.exe,
# rundll32.exe, net.exe, netsh.exe, ipconfig.exe), which are not on this machine. Each of those names
# is a link to this script. It repairs nothing: it appends its own name and its arguments, one line
# a call, to the file that WINDOWS_STUB_LOG names, and exits 0.
echo "$(basename "$0") $*" >> "$WINDOWS_STUB_LOG"
