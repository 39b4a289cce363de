#!/usr/bin/env python3
"""Writes a blank 1x1 transparent PNG for every pack://application:,,,/Resources/Icons/... image the
code names and that has no art yet, under src/Resources/Icons/. Existing files are left alone.
Run from anywhere: python3 tools/make_placeholder_icons.py"""
import os
import re
import struct
import zlib

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src")
PREFIX = "pack://application:,,,/"
PATTERN = re.compile(r"pack://application:,,,/(Resources/Icons/[^\"'<>]+?\.png)")


def blank_png():
    def chunk(kind, data):
        body = kind + data
        return struct.pack(">I", len(data)) + body + struct.pack(">I", zlib.crc32(body) & 0xFFFFFFFF)
    header = struct.pack(">IIBBBBB", 1, 1, 8, 6, 0, 0, 0)  # 1x1, 8-bit RGBA
    pixels = zlib.compress(b"\x00\x00\x00\x00\x00")       # filter byte + one transparent pixel
    return b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", header) + chunk(b"IDAT", pixels) + chunk(b"IEND", b"")


def referenced_icons():
    found = set()
    for folder, _, files in os.walk(ROOT):
        for name in files:
            if name.endswith((".cs", ".xaml")):
                with open(os.path.join(folder, name), encoding="utf-8", errors="ignore") as f:
                    found.update(PATTERN.findall(f.read()))
    return sorted(found)


def main():
    png = blank_png()
    written = 0
    for rel in referenced_icons():
        path = os.path.join(ROOT, *rel.split("/"))
        if os.path.exists(path):
            continue
        os.makedirs(os.path.dirname(path), exist_ok=True)
        with open(path, "wb") as f:
            f.write(png)
        written += 1
    print("placeholders written:", written)


if __name__ == "__main__":
    main()
