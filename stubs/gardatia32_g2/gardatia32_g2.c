/*
 * Stand-in for the maker's native conversion library gardatia32_g2.dll (libgardatia32_g2.so),
 * for TELRAVIO under Mono: the three functions PatternBlock calls, written from their callers.
 *   pdverchn      G data -> GA data (stitches of 0.1 mm, displacements relative)
 *   pgx_aa_ba2gg  A / BA records -> G data image (64-byte header + 8-byte records)
 *   pd_bb2gg_byte the A records of an E file -> the same G data image
 */
#include <math.h>
#include <stdint.h>
#include <string.h>

#define MAX_GDATA_SIZE  5000
#define MAX_GADATA_SIZE 20000
#define HEADER_SIZE     64
#define CODE_END        0x1F
#define CODE_MASK       0x1F
#define TYPE_A          16
#define TYPE_BA         32

#pragma pack(push, 1)
typedef struct { uint8_t Control, ZPos; int16_t XPos, YPos; } GAData;
typedef struct { uint8_t Command[8]; } GData;
typedef struct { int16_t PosX, PosY; } InPos;
typedef struct { int16_t TECADD, B_DATA_CNT, rest[37]; } StrDll;
#pragma pack(pop)

static int append_ga(GAData *ga, int *count, uint8_t control, int x, int y)
{
    if (*count >= MAX_GADATA_SIZE) {
        return -1;
    }
    ga[*count].Control = control;
    ga[*count].ZPos = 0;
    ga[*count].XPos = (int16_t)x;
    ga[*count].YPos = (int16_t)y;
    (*count)++;
    return 0;
}

short pdverchn(GAData *ga, short *taio, GData *g, InPos *in, StrDll *st, uint8_t *ver)
{
    int i, count = 0;

    if (ver == NULL || memcmp(ver, "X120", 4) != 0) {
        return -1;
    }
    for (i = 0; i < MAX_GDATA_SIZE; i++) {
        const uint8_t *c = g[i].Command;
        int x = (int16_t)(c[5] << 8 | c[4]);
        int y = (int16_t)(c[7] << 8 | c[6]);
        static const uint8_t zero[8];

        if (memcmp(c, zero, 8) == 0) {
            return -1;
        }
        if (c[0] == 0x01) {
            uint8_t code = c[1] & CODE_MASK;
            if (append_ga(ga, &count, code, 0, 0) != 0) {
                return -1;
            }
            if (code == CODE_END) {
                st->B_DATA_CNT = (int16_t)(i + 1);
                st->TECADD = (int16_t)count;
                return 0;
            }
        } else if (c[0] & 0x80) {
            if (append_ga(ga, &count, 3, x, y) != 0) {
                return -1;
            }
        } else {
            /* a sewn line, split into stitches no longer than the pitch */
            int pitch = c[3], n = 1, k, px = 0, py = 0;
            if (pitch > 0) {
                n = (int)ceil(sqrt((double)x * x + (double)y * y) / pitch);
                if (n < 1) {
                    n = 1;
                }
            }
            for (k = 1; k <= n; k++) {
                int nx = (int)lround((double)x * k / n);
                int ny = (int)lround((double)y * k / n);
                if (append_ga(ga, &count, 1, nx - px, ny - py) != 0) {
                    return -1;
                }
                px = nx;
                py = ny;
            }
        }
    }
    return -1;
}

/* A records (4 bytes: code, z, dx, dy) -> G image in out; returns the image size or -1 */
static long a_to_g_image(const uint8_t *a, int records, uint8_t *out)
{
    uint8_t g[MAX_GDATA_SIZE][8];
    int i, count = 0, ended = 0;
    long gsize;

    for (i = 0; i < records && !ended; i++) {
        const uint8_t *r = a + i * 4;
        uint8_t code = r[0] & CODE_MASK;
        uint8_t *rec;

        if (count >= MAX_GDATA_SIZE) {
            return -1;
        }
        rec = g[count++];
        memset(rec, 0, 8);
        if (code == 1) {            /* FED: speed 0, pitch 0xFF */
            rec[3] = 0xFF;
            rec[4] = r[2];
            rec[5] = (r[2] & 0x80) ? 0xFF : 0x00;
            rec[6] = r[3];
            rec[7] = (r[3] & 0x80) ? 0xFF : 0x00;
        } else if (code == 3) {     /* IDO */
            rec[0] = 0x80;
            rec[4] = r[2];
            rec[5] = (r[2] & 0x80) ? 0xFF : 0x00;
            rec[6] = r[3];
            rec[7] = (r[3] & 0x80) ? 0xFF : 0x00;
        } else {                    /* code record, the end included */
            rec[0] = 0x01;
            rec[1] = code;
            ended = (code == CODE_END);
        }
    }
    if (!ended) {
        return -1;
    }
    gsize = (long)count * 8;
    memset(out, 0, HEADER_SIZE);
    out[4] = (uint8_t)(gsize >> 8);
    out[5] = (uint8_t)gsize;
    memcpy(out + 60, "X120", 4);
    for (i = 0; i < count; i++) {
        /* in the order PatternBlock.BufToGdata reads them back */
        uint8_t *o = out + HEADER_SIZE + i * 8;
        o[0] = g[i][0]; o[1] = g[i][1]; o[2] = g[i][2]; o[3] = g[i][3];
        o[4] = g[i][5]; o[5] = g[i][4]; o[6] = g[i][7]; o[7] = g[i][6];
    }
    return HEADER_SIZE + gsize;
}

static short convert_a(const uint8_t *a, int records, uint8_t *data, int64_t *size)
{
    static uint8_t copy[MAX_GADATA_SIZE * 4];
    long result;

    if (records < 0 || records > MAX_GADATA_SIZE) {
        return -1;
    }
    /* the A records are read whole before the image is written over them */
    memcpy(copy, a, (size_t)records * 4);
    result = a_to_g_image(copy, records, data);
    if (result < 0) {
        return -1;
    }
    *size = result;
    return 0;
}

short pgx_aa_ba2gg(GAData *ga, short *taio, GData *g, InPos *in, StrDll *st, uint8_t *data, short itype, int64_t *size)
{
    if (itype != TYPE_A && itype != TYPE_BA) {
        return -1;
    }
    return convert_a(data, st->TECADD, data, size);
}

short pd_bb2gg_byte(GAData *ga, short *taio, GData *g, InPos *in, StrDll *st, uint8_t *head, uint8_t *data, int64_t *size)
{
    /* E header, little-endian: B size uint16 at 4, A size uint32 at 8 */
    uint32_t bsize = (uint32_t)(data[4] | data[5] << 8);
    uint32_t asize = (uint32_t)data[8] | (uint32_t)data[9] << 8 | (uint32_t)data[10] << 16 | (uint32_t)data[11] << 24;
    const uint8_t *a = data + HEADER_SIZE + bsize + asize / 4 * 2;
    short ret = convert_a(a, (int)(asize / 4), data, size);

    if (ret == 0) {
        memcpy(head, data, HEADER_SIZE);
    }
    return ret;
}
