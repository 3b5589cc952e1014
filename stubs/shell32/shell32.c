/*
 * Stand-in for Windows' shell32.dll (libshell32.so), for TELRAVIO under Mono.
 * SHFileOperationW: FO_DELETE removes every path of pFrom (UTF-16, NUL-separated, ended by two NULs).
 * There is no recycle bin here: FOF_ALLOWUNDO changes nothing. Other operations fail.
 * SHObjectProperties: a plain stand-in for Windows' property sheet; it shows nothing and returns TRUE.
 */
#include <stdint.h>
#include <stdio.h>

#define FO_DELETE 3

typedef struct {
    void *hwnd;
    uint32_t wFunc;
    const uint16_t *pFrom;
    const uint16_t *pTo;
    uint16_t fFlags;
    int32_t fAnyOperationsAborted;
    void *hNameMappings;
    const uint16_t *lpszProgressTitle;
} SHFILEOPSTRUCTW;

/* UTF-16 to UTF-8; returns the number of UTF-16 units read (up to the NUL) */
static size_t to_utf8(const uint16_t *src, char *dst, size_t size)
{
    size_t i = 0, n = 0;
    for (; src[i]; i++) {
        uint32_t c = src[i];
        if (c >= 0xD800 && c < 0xDC00 && src[i + 1] >= 0xDC00 && src[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (src[++i] - 0xDC00);
        }
        if (n + 4 >= size) {
            break;
        }
        if (c < 0x80) {
            dst[n++] = (char)c;
        } else if (c < 0x800) {
            dst[n++] = (char)(0xC0 | (c >> 6));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            dst[n++] = (char)(0xE0 | (c >> 12));
            dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            dst[n++] = (char)(0xF0 | (c >> 18));
            dst[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    dst[n] = '\0';
    while (src[i]) {
        i++;
    }
    return i;
}

int SHFileOperationW(SHFILEOPSTRUCTW *op)
{
    char path[4096];
    const uint16_t *p;
    int failed = 0;

    if (op == NULL || op->wFunc != FO_DELETE || op->pFrom == NULL) {
        return 1;
    }
    for (p = op->pFrom; *p; p++) {
        p += to_utf8(p, path, sizeof(path));
        if (remove(path) != 0) {
            failed = 1;
        }
    }
    op->fAnyOperationsAborted = 0;
    return failed;
}

int SHFileOperation(SHFILEOPSTRUCTW *op)
{
    return SHFileOperationW(op);
}

int SHObjectProperties(void *hwnd, uint32_t type, const uint16_t *name, const uint16_t *page)
{
    return 1;
}

int SHObjectPropertiesW(void *hwnd, uint32_t type, const uint16_t *name, const uint16_t *page)
{
    return 1;
}
