/*
 * Stand-in for the ring reader library SCReader2.dll (not the real one): a plain shared
 * library, libSCReader2.so, with the entry points the program calls. Instead of a reader on a
 * serial port it hands out the rings of a list file named by SCREADER_RINGS, one ring per
 * TTF_Read, in file order, each once; the list is read anew on each read, so rings can be added
 * while the program runs, and a list under another name starts from its first ring. Each line is "RING UID": 8 hex digits each (4 bytes), e.g. "12AB34CD 0A0B0C0D".
 * A port that does not exist (IFD_OpenPort cannot open its path) fails with handle 0, as the
 * real one does. Build: gcc -shared -fPIC -o libSCReader2.so screader2.c
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int16_t VARIANT_BOOL; /* -1 true, 0 false */

static int handed_out;          /* rings of the list handed out so far */
static char list_path[4096];    /* the list they came from */
static uint8_t tag_ring[5];     /* the ring on the reader: 4 bytes of ring number + 1 byte */
static uint8_t tag_uid[4];
static int tag_present;

static int hex_bytes(const char *text, uint8_t *out, int n)
{
    for (int i = 0; i < n; i++) {
        unsigned int b;
        if (sscanf(text + 2 * i, "%2x", &b) != 1)
            return 0;
        out[i] = (uint8_t)b;
    }
    return 1;
}

/* Puts the next ring of the list on the reader; 0 when the list has no more rings. */
static int load_ring(void)
{
    const char *path = getenv("SCREADER_RINGS");
    FILE *f = path ? fopen(path, "r") : NULL;
    char ring[64], uid[64];
    int found = 0, n = 0;
    if (!f)
        return 0;
    if (strcmp(path, list_path) != 0) {
        snprintf(list_path, sizeof list_path, "%s", path);
        handed_out = 0;
    }
    while (fscanf(f, "%63s %63s", ring, uid) == 2) {
        if (n++ == handed_out) {
            found = strlen(ring) >= 8 && strlen(uid) >= 8 && hex_bytes(ring, tag_ring, 4) && hex_bytes(uid, tag_uid, 4);
            tag_ring[4] = 0;
            break;
        }
    }
    fclose(f);
    return found;
}

uint32_t IFD_OpenPort(const char *port, const char *param)
{
    int fd = (port && *port) ? open(port, O_RDWR | O_NOCTTY | O_NONBLOCK) : -1;
    (void)param;
    if (fd < 0)
        return 0;
    tag_present = 0;
    return (uint32_t)fd + 1;
}

VARIANT_BOOL IFD_ClosePort(uint32_t hPort)
{
    return (hPort != 0 && close((int)hPort - 1) == 0) ? -1 : 0;
}

uint32_t RF_Reset(uint32_t hPort, uint32_t mMsec)
{
    (void)mMsec;
    return hPort != 0 ? 0 : 1;
}

VARIANT_BOOL TTF_Read(uint32_t hPort, uint32_t dwMode, uint8_t *pDataBuf)
{
    (void)dwMode;
    if (hPort == 0 || !load_ring()) {
        tag_present = 0;
        return 0;
    }
    handed_out++;
    tag_present = 1;
    memcpy(pDataBuf, tag_ring, 5);
    return -1;
}

VARIANT_BOOL HTS_Active(uint32_t hPort, uint8_t *pUID)
{
    if (hPort == 0 || !tag_present) {
        memset(pUID, 0, 4);
        return 0;
    }
    memcpy(pUID, tag_uid, 4);
    return -1;
}

/* Writes ring number and random byte (5 bytes) onto the ring on the reader. */
VARIANT_BOOL HTS_ChangePigeon(uint32_t hPort, const uint8_t *pUID)
{
    if (hPort == 0 || !tag_present)
        return 0;
    memcpy(tag_ring, pUID, 5);
    return -1;
}

VARIANT_BOOL SC_DoBell(uint32_t hPort, uint32_t lCount, uint32_t lOn, uint32_t lOff)
{
    (void)lCount; (void)lOn; (void)lOff;
    return hPort != 0 ? -1 : 0;
}
