#!/bin/sh
# Stand-in for the Gardevan Wizard application: prints what it was started with and the file it was given.
echo "Gardevan Wizard started with: $*"
while [ $# -gt 0 ]; do
  if [ "$1" = "-FileName" ] && [ -n "$2" ]; then
    echo "--- $2 ---"
    cat "$2"
  fi
  shift
done
