/*
 * Stand-in for RCG32.dll, the native RTF generator that BeamWare calls through P/Invoke
 * (RTFDLLHelper.cs, BW2RTFExporter.cs). It builds a real RTF document from the calls it gets:
 * header and footer, text with font, size, bold and colour, paragraph alignment, tables with cell
 * widths, borders and background colours, page fields, page breaks and BMP pictures.
 * Only the functions that BeamWare calls are here; all return 0 on success, a negative value on
 * error, and RcgNewDoc returns the document id.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAXDOCS 16
#define MAXFONTS 32
#define MAXCOLORS 64
#define MAXCELLS 64

typedef struct { char *s; size_t len, cap; } buf_t;

typedef struct {
    int used;
    buf_t hdrftr, body;
    buf_t *out;                 /* where text goes: hdrftr or body */
    char fonts[MAXFONTS][64];
    int nfonts;
    int colors[MAXCOLORS];      /* COLORREF 0x00BBGGRR */
    int ncolors;
    int font, size, bold, color;
    buf_t rowdef;               /* \trowd ... \cellx of the current row */
    int cellx, rowstarted;
    int incell;
} doc_t;

static doc_t docs[MAXDOCS];

static void put(buf_t *b, const char *s)
{
    size_t n = strlen(s);
    if (b->len + n + 1 > b->cap) {
        b->cap = (b->len + n + 1) * 2;
        b->s = realloc(b->s, b->cap);
    }
    memcpy(b->s + b->len, s, n + 1);
    b->len += n;
}

static void putf(buf_t *b, const char *fmt, int v)
{
    char tmp[64];
    snprintf(tmp, sizeof tmp, fmt, v);
    put(b, tmp);
}

static doc_t *get(int id)
{
    if (id < 0 || id >= MAXDOCS || !docs[id].used) return NULL;
    return &docs[id];
}

static int color_index(doc_t *d, int c)
{
    for (int i = 0; i < d->ncolors; i++) if (d->colors[i] == c) return i + 1;
    if (d->ncolors == MAXCOLORS) return 0;
    d->colors[d->ncolors++] = c;
    return d->ncolors;
}

int RcgNewDoc(void)
{
    for (int i = 0; i < MAXDOCS; i++) {
        if (!docs[i].used) {
            memset(&docs[i], 0, sizeof(doc_t));
            docs[i].used = 1;
            docs[i].out = &docs[i].body;
            strcpy(docs[i].fonts[0], "Times New Roman");
            docs[i].nfonts = 1;
            docs[i].size = 12;
            put(&docs[i].body, "");
            put(&docs[i].hdrftr, "");
            return i;
        }
    }
    return -1;
}

int RcgEndDoc(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    free(d->hdrftr.s); free(d->body.s); free(d->rowdef.s);
    d->used = 0;
    return 0;
}

int RcgInitSect(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    d->out = &d->body;
    return 0;
}

int RcgBeginSectText(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    d->out = &d->body;
    put(d->out, "\\pard\\plain ");
    return 0;
}

static const char *hdrftr_word(int type)
{
    switch (type) {
    case 1: return "\\header"; case 2: return "\\headerf"; case 3: return "\\headerl"; case 4: return "\\headerr";
    case 5: return "\\footer"; case 6: return "\\footerf"; case 7: return "\\footerl"; case 8: return "\\footerr";
    default: return NULL;
    }
}

int RcgBeginHdrFtr(int id, int type)
{
    doc_t *d = get(id);
    const char *w = hdrftr_word(type);
    if (!d || !w) return -1;
    d->out = &d->hdrftr;
    put(d->out, "{");
    put(d->out, w);
    put(d->out, "\\pard\\plain ");
    return 0;
}

int RcgEndHdrFtr(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    put(d->out, "\\par}\n");
    d->out = &d->body;
    return 0;
}

int RcgTextFont(int id, const char *typeface, int pointSize, int style, int setReset)
{
    doc_t *d = get(id);
    if (!d) return -1;
    int f = -1;
    for (int i = 0; i < d->nfonts; i++) if (strcmp(d->fonts[i], typeface) == 0) f = i;
    if (f < 0 && d->nfonts < MAXFONTS) {
        strncpy(d->fonts[d->nfonts], typeface, 63);
        f = d->nfonts++;
    }
    d->font = f < 0 ? 0 : f;
    d->size = pointSize;
    /* style bit 2 is bold; setReset 1 sets the style, 0 clears it */
    if (style & 2) d->bold = setReset ? 1 : 0;
    else if (setReset) d->bold = 0;
    return 0;
}

int RcgTextColor(int id, int curColor, int foreground)
{
    doc_t *d = get(id);
    if (!d) return -1;
    if (foreground == 0) d->color = curColor;
    return 0;
}

int RcgResetTextProp(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    d->font = 0; d->size = 12; d->bold = 0; d->color = 0;
    return 0;
}

int RcgParaFlags(int id, int flags)
{
    doc_t *d = get(id);
    if (!d) return -1;
    if (flags & 1) put(d->out, "\\qc ");
    else if (flags & 2) put(d->out, "\\qr ");
    else if (flags & 0x400) put(d->out, "\\ql ");
    return 0;
}

int RcgResetParaProp(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    put(d->out, d->incell ? "\\pard\\intbl " : "\\pard ");
    return 0;
}

int RcgInsertText(int id, const char *text)
{
    doc_t *d = get(id);
    if (!d || !text) return -1;
    char tmp[32];
    snprintf(tmp, sizeof tmp, "{\\f%d\\fs%d", d->font, d->size * 2);
    put(d->out, tmp);
    if (d->bold) put(d->out, "\\b");
    putf(d->out, "\\cf%d ", color_index(d, d->color));
    const unsigned char *p = (const unsigned char *)text;
    while (*p) {
        if (*p == '\r') { p++; continue; }
        if (*p == '\n') { put(d->out, d->incell ? "\\line " : "\\par "); p++; continue; }
        if (*p == '\\' || *p == '{' || *p == '}') { char e[3] = { '\\', (char)*p, 0 }; put(d->out, e); p++; continue; }
        if (*p < 0x80) { char c[2] = { (char)*p, 0 }; put(d->out, c); p++; continue; }
        /* UTF-8 to \uN? */
        int cp = 0, n = 0;
        if ((*p & 0xE0) == 0xC0) { cp = *p & 0x1F; n = 1; }
        else if ((*p & 0xF0) == 0xE0) { cp = *p & 0x0F; n = 2; }
        else { cp = *p & 0x07; n = 3; }
        p++;
        while (n-- > 0 && (*p & 0xC0) == 0x80) cp = (cp << 6) | (*p++ & 0x3F);
        putf(d->out, "\\u%d?", cp > 32767 ? cp - 65536 : cp);
    }
    put(d->out, "}");
    return 0;
}

int RcgInsertPageField(int id, int which)
{
    doc_t *d = get(id);
    if (!d) return -1;
    put(d->out, which == 2 ? "{\\field{\\*\\fldinst NUMPAGES}{\\fldrslt 1}}" : "{\\field{\\*\\fldinst PAGE}{\\fldrslt 1}}");
    return 0;
}

int RcgInsertBreak(int id, int type)
{
    doc_t *d = get(id);
    if (!d) return -1;
    put(d->out, type == 2 ? "\\page " : "\\line ");
    return 0;
}

/* Embeds a BMP file as a device-independent bitmap; width and height are in twips. */
int RcgInsertPictFile(int id, const char *file, int width, int height, int linked)
{
    doc_t *d = get(id);
    if (!d) return -1;
    FILE *f = fopen(file, "rb");
    if (!f) return -2;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *data = malloc(n > 0 ? n : 1);
    long got = fread(data, 1, n, f);
    fclose(f);
    if (got < 54 || data[0] != 'B' || data[1] != 'M') { free(data); return -3; }
    int w = data[18] | data[19] << 8 | data[20] << 16 | data[21] << 24;
    int h = data[22] | data[23] << 8 | data[24] << 16 | data[25] << 24;
    put(d->out, "{\\pict\\dibitmap0");
    putf(d->out, "\\picw%d", w);
    putf(d->out, "\\pich%d", h < 0 ? -h : h);
    putf(d->out, "\\picwgoal%d", width);
    putf(d->out, "\\pichgoal%d\n", height);
    static const char hex[] = "0123456789abcdef";
    char line[129];
    int k = 0;
    for (long i = 14; i < got; i++) {   /* the DIB is the file without its 14-byte header */
        line[k++] = hex[data[i] >> 4];
        line[k++] = hex[data[i] & 15];
        if (k == 128) { line[k] = 0; put(d->out, line); put(d->out, "\n"); k = 0; }
    }
    line[k] = 0;
    put(d->out, line);
    put(d->out, "}");
    free(data);
    return 0;
}

int RcgBeginTableRow(int id, int indent, int height, int just, int isHdr, int cellMargin)
{
    doc_t *d = get(id);
    if (!d) return -1;
    d->rowdef.len = 0;
    put(&d->rowdef, "\\trowd");
    putf(&d->rowdef, "\\trgaph%d", cellMargin > 0 ? cellMargin : 108);
    putf(&d->rowdef, "\\trleft%d", indent);
    if (height) putf(&d->rowdef, "\\trrh%d", height);
    if (just == 1) put(&d->rowdef, "\\trqc");
    else if (just == 2) put(&d->rowdef, "\\trqr");
    if (isHdr) put(&d->rowdef, "\\trhdr");
    d->cellx = indent;
    d->rowstarted = 0;
    return 0;
}

static void border(doc_t *d, const char *side, int w)
{
    if (w <= 0) return;
    put(&d->rowdef, side);
    putf(&d->rowdef, "\\brdrs\\brdrw%d", w * 15);
}

int RcgNextCellInfo(int id, int width, int valign, int shading, int backColor, int leftWidth, int rightWidth, int topWidth, int botWidth, int mergeFlags)
{
    doc_t *d = get(id);
    if (!d) return -1;
    if (valign == 1) put(&d->rowdef, "\\clvertalc");
    else if (valign == 2) put(&d->rowdef, "\\clvertalb");
    border(d, "\\clbrdrl", leftWidth);
    border(d, "\\clbrdrr", rightWidth);
    border(d, "\\clbrdrt", topWidth);
    border(d, "\\clbrdrb", botWidth);
    putf(&d->rowdef, "\\clcbpat%d", color_index(d, backColor));
    d->cellx += width;
    putf(&d->rowdef, "\\cellx%d", d->cellx);
    return 0;
}

int RcgBeginCellText(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    if (!d->rowstarted) {
        put(d->out, d->rowdef.s);
        put(d->out, "\n");
        d->rowstarted = 1;
    }
    put(d->out, "\\pard\\intbl ");
    d->incell = 1;
    return 0;
}

int RcgEndCellText(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    put(d->out, "\\cell ");
    d->incell = 0;
    return 0;
}

int RcgEndTableRow(int id)
{
    doc_t *d = get(id);
    if (!d) return -1;
    put(d->out, d->rowdef.s);
    put(d->out, "\\row\n\\pard ");
    d->rowstarted = 0;
    return 0;
}

int RcgSaveFile(int id, const char *outFile)
{
    doc_t *d = get(id);
    if (!d) return -1;
    FILE *f = fopen(outFile, "wb");
    if (!f) return -2;
    fputs("{\\rtf1\\ansi\\ansicpg1252\\deff0\n{\\fonttbl", f);
    for (int i = 0; i < d->nfonts; i++) fprintf(f, "{\\f%d\\fnil %s;}", i, d->fonts[i]);
    fputs("}\n{\\colortbl;", f);
    for (int i = 0; i < d->ncolors; i++)
        fprintf(f, "\\red%d\\green%d\\blue%d;", d->colors[i] & 255, (d->colors[i] >> 8) & 255, (d->colors[i] >> 16) & 255);
    fputs("}\n\\paperw11906\\paperh16838\\margl1247\\margr1247\\margt1134\\margb1134\n", f);
    fputs(d->hdrftr.s, f);
    fputs(d->body.s, f);
    fputs("\\par}\n", f);
    fclose(f);
    return 0;
}
