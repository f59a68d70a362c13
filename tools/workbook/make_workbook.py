#!/usr/bin/env python3
"""Builds the DreamFantasia data workbook (the table file JGameDataInfoManager.LoadAll reads for the
default ProjectName) from JSON row files. Python 3 standard library only.

    python3 make_workbook.py <worktree>

Reads every rows/*.json beside this script (sorted by file name), each an object
{"<Sheet>": [[cell0, cell1, ...], ...], ...}: data rows only, cells in column-index order
(column 0 first); a cell is a number, a string, true/false or null (blank). Keys starting with "_"
are comments. Rows of the same sheet from several files are concatenated in file-name order.
Each sheet gets the header rows of headers.json (beside this script) first, then its data rows.
Only sheets that some rows file names are written (an empty list gives a header-only sheet).

Writes <worktree>/Assets/Data/41. DreamFantasia/01. DataInfo/DreamFantasiaTable.xlsx: a plain
.xlsx (workbook, one worksheet per sheet, shared strings, numbers as numbers, booleans as
booleans) with fixed timestamps, so the same rows give the same bytes.
"""
import glob
import json
import os
import sys
import zipfile
from collections import OrderedDict
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
WORKBOOK = os.path.join("Assets", "Data", "41. DreamFantasia", "01. DataInfo", "DreamFantasiaTable.xlsx")
# A game that loads its own workbook keeps its rows in <Game>/rows/*.json beside this script; its data folder
# (JGameBase.DataPathPrefix) gives the path: Assets/Data/<folder>/01. DataInfo/<Game>Table.xlsx.
GAME_FOLDERS = {"DinoAdventure": "30. DinoAdventure", "DreamFantasia": "41. DreamFantasia", "MetaCampus": "51. MetaCampus"}
# JOne's folder and workbook name (JGameDataInfoManager.LoadAll: Data/10. JOne/01. DataInfo/JOneDataTable.xlsx).
GAME_FOLDERS["JOne"] = "10. JOne"
GAME_WORKBOOKS = {"JOne": "JOneDataTable.xlsx"}
# DinoEcosystem's workbook lies in no game folder (JGameDataInfoManager.LoadAll: Data/01. DataInfo/HelloLucaTable.xlsx).
GAME_FOLDERS["DinoEcosystem"] = ""
GAME_WORKBOOKS["DinoEcosystem"] = "HelloLucaTable.xlsx"


def fail(message):
    sys.exit("make_workbook: " + message)


def load_json(path):
    try:
        with open(path, encoding="utf-8") as f:
            return json.load(f, object_pairs_hook=OrderedDict)
    except (OSError, ValueError) as e:
        fail("%s: %s" % (path, e))


def column_name(index):
    name = ""
    index += 1
    while index:
        index, rest = divmod(index - 1, 26)
        name = chr(ord("A") + rest) + name
    return name


def check_cell(cell, where):
    if cell is None or isinstance(cell, (bool, int, float, str)):
        return
    fail("%s: a cell must be a number, a string, true/false or null, not %r" % (where, cell))


def collect_rows(headers, rows_dir):
    """Sheet name -> data rows, from <rows_dir>/*.json in file-name order."""
    sheets = OrderedDict()
    for path in sorted(glob.glob(os.path.join(rows_dir, "*.json"))):
        data = load_json(path)
        if not isinstance(data, dict):
            fail("%s: the file must hold an object {\"Sheet\": [[...], ...]}" % path)
        for sheet, rows in data.items():
            if sheet.startswith("_"):
                continue
            if sheet not in headers:
                fail("%s: sheet %r has no header rows in headers.json (add them there)" % (path, sheet))
            if not isinstance(rows, list) or not all(isinstance(r, list) for r in rows):
                fail("%s: sheet %r must be a list of rows, each a list of cells" % (path, sheet))
            for n, row in enumerate(rows):
                for c, cell in enumerate(row):
                    check_cell(cell, "%s: %s row %d column %d" % (os.path.basename(path), sheet, n, c))
            sheets.setdefault(sheet, []).extend(rows)
    # Sheets in the order headers.json lists them.
    return OrderedDict((s, sheets[s]) for s in headers if s in sheets)


class SharedStrings:
    def __init__(self):
        self.index = {}
        self.strings = []
        self.count = 0

    def add(self, text):
        self.count += 1
        if text not in self.index:
            self.index[text] = len(self.strings)
            self.strings.append(text)
        return self.index[text]

    def xml(self):
        items = []
        for s in self.strings:
            space = ' xml:space="preserve"' if s != s.strip() or "\n" in s else ""
            items.append("<si><t%s>%s</t></si>" % (space, escape(s)))
        return ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
                '<sst xmlns="http://schemas.openxmlformats.org/spreadsheetml/2006/main" count="%d" uniqueCount="%d">%s</sst>'
                % (self.count, len(self.strings), "".join(items)))


def cell_xml(ref, cell, strings):
    if cell is None or cell == "":
        return ""
    if isinstance(cell, bool):
        return '<c r="%s" t="b"><v>%d</v></c>' % (ref, 1 if cell else 0)
    if isinstance(cell, int):
        return '<c r="%s"><v>%d</v></c>' % (ref, cell)
    if isinstance(cell, float):
        return '<c r="%s"><v>%s</v></c>' % (ref, repr(cell))
    return '<c r="%s" t="s"><v>%d</v></c>' % (ref, strings.add(cell))


def sheet_xml(rows, strings):
    lines = []
    for r, row in enumerate(rows):
        cells = "".join(cell_xml(column_name(c) + str(r + 1), cell, strings) for c, cell in enumerate(row))
        lines.append('<row r="%d">%s</row>' % (r + 1, cells))
    return ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
            '<worksheet xmlns="http://schemas.openxmlformats.org/spreadsheetml/2006/main">'
            '<sheetData>%s</sheetData></worksheet>' % "".join(lines))


def write_xlsx(path, sheets):
    strings = SharedStrings()
    worksheets = [sheet_xml(rows, strings) for rows in sheets.values()]
    names = list(sheets.keys())

    content_types = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
                     '<Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types">'
                     '<Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/>'
                     '<Default Extension="xml" ContentType="application/xml"/>'
                     '<Override PartName="/xl/workbook.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"/>'
                     '<Override PartName="/xl/styles.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml"/>'
                     '<Override PartName="/xl/sharedStrings.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml"/>'
                     + "".join('<Override PartName="/xl/worksheets/sheet%d.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"/>' % (i + 1)
                               for i in range(len(names)))
                     + '</Types>')
    root_rels = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
                 '<Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
                 '<Relationship Id="rId1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" Target="xl/workbook.xml"/>'
                 '</Relationships>')
    workbook = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
                '<workbook xmlns="http://schemas.openxmlformats.org/spreadsheetml/2006/main" '
                'xmlns:r="http://schemas.openxmlformats.org/officeDocument/2006/relationships"><sheets>'
                + "".join('<sheet name="%s" sheetId="%d" r:id="rId%d"/>' % (escape(n, {'"': "&quot;"}), i + 1, i + 1)
                          for i, n in enumerate(names))
                + '</sheets></workbook>')
    n = len(names)
    workbook_rels = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
                     '<Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">'
                     + "".join('<Relationship Id="rId%d" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet" Target="worksheets/sheet%d.xml"/>' % (i + 1, i + 1)
                               for i in range(n))
                     + '<Relationship Id="rId%d" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles" Target="styles.xml"/>' % (n + 1)
                     + '<Relationship Id="rId%d" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings" Target="sharedStrings.xml"/>' % (n + 2)
                     + '</Relationships>')
    styles = ('<?xml version="1.0" encoding="UTF-8" standalone="yes"?>\n'
              '<styleSheet xmlns="http://schemas.openxmlformats.org/spreadsheetml/2006/main">'
              '<fonts count="1"><font><sz val="11"/><name val="Calibri"/></font></fonts>'
              '<fills count="1"><fill><patternFill patternType="none"/></fill></fills>'
              '<borders count="1"><border/></borders>'
              '<cellStyleXfs count="1"><xf numFmtId="0" fontId="0" fillId="0" borderId="0"/></cellStyleXfs>'
              '<cellXfs count="1"><xf numFmtId="0" fontId="0" fillId="0" borderId="0" xfId="0"/></cellXfs>'
              '</styleSheet>')

    parts = [("[Content_Types].xml", content_types), ("_rels/.rels", root_rels),
             ("xl/workbook.xml", workbook), ("xl/_rels/workbook.xml.rels", workbook_rels),
             ("xl/styles.xml", styles), ("xl/sharedStrings.xml", strings.xml())]
    parts += [("xl/worksheets/sheet%d.xml" % (i + 1), xml) for i, xml in enumerate(worksheets)]

    os.makedirs(os.path.dirname(path), exist_ok=True)
    tmp = path + ".tmp"
    with zipfile.ZipFile(tmp, "w", zipfile.ZIP_DEFLATED) as z:
        for name, text in parts:
            info = zipfile.ZipInfo(name, date_time=(1980, 1, 1, 0, 0, 0))
            info.compress_type = zipfile.ZIP_DEFLATED
            info.external_attr = 0o644 << 16
            z.writestr(info, text.encode("utf-8"))
    os.replace(tmp, path)


def main():
    if len(sys.argv) != 2:
        fail("usage: make_workbook.py <worktree>")
    headers = load_json(os.path.join(HERE, "headers.json"))
    for sheet, rows in headers.items():
        if not isinstance(rows, list) or not all(isinstance(r, list) for r in rows):
            fail("headers.json: %r must be a list of header rows" % sheet)
        if len(sheet) > 31 or any(ch in sheet for ch in "[]:*?/\\"):
            fail("headers.json: %r is not a valid sheet name" % sheet)

    books = [(os.path.join(HERE, "rows"), WORKBOOK)]
    for game in sorted(g for g in os.listdir(HERE) if os.path.isdir(os.path.join(HERE, g, "rows"))):
        if game not in GAME_FOLDERS:
            fail("%s/rows: no data folder known for the game %r (add it to GAME_FOLDERS)" % (game, game))
        books.append((os.path.join(HERE, game, "rows"), os.path.join("Assets", "Data", GAME_FOLDERS[game], "01. DataInfo", GAME_WORKBOOKS.get(game, game + "Table.xlsx"))))
    for rows_dir, workbook in books:
        data = collect_rows(headers, rows_dir)
        sheets = OrderedDict((s, headers[s] + rows) for s, rows in data.items())
        path = os.path.join(sys.argv[1], workbook)
        write_xlsx(path, sheets)
        print("make_workbook: wrote %s (%s)" % (path, ", ".join("%s %d" % (s, len(r)) for s, r in data.items()) or "no sheets"))


if __name__ == "__main__":
    main()
