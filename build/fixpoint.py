#!/usr/bin/env python3
"""Builds the library and moves every file that fails to compile into out-of-build.tsv,
repeating until the build passes. Usage: python3 build/fixpoint.py [extra msbuild args]"""
import os, re, subprocess, sys
root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
tsv = os.path.join(root, "out-of-build.tsv")
pat = re.compile(r'^(/[^(]+)\((\d+),\d+\): error (\w+): (.*?) \[')
while True:
    p = subprocess.run(["dotnet", "build", os.path.join(root, "Galtenix.Library"), "-v", "q",
                        "-clp:NoSummary", "--no-restore", *sys.argv[1:]], capture_output=True, text=True)
    bad = {}
    for line in p.stdout.splitlines():
        m = pat.match(line.strip())
        if m:
            f = os.path.relpath(m.group(1), root)
            if f.startswith("src/") and f not in bad:
                bad[f] = f"does not compile yet: {m.group(3)} {m.group(4)}"[:160]
    if p.returncode == 0:
        print("build passes"); break
    if not bad:
        print(p.stdout[-3000:]); sys.exit(1)
    with open(tsv, "a") as fh:
        for f in sorted(bad):
            fh.write(f"{f}\t{bad[f]}\n")
    print(f"excluded {len(bad)}", flush=True)
