/* Stand-in for the Windows API functions that ImpinjListener calls, for Mono on Linux.
 * Built twice: as libkernel32.so (the INI functions, reading and writing a real INI file)
 * and as libuser32.so (PostMessage, which writes "PostMessage <msg> <wParam> <lParam>" a line
 * to standard output, or to the file that the environment variable IMPINJ_POSTMESSAGE names).
 * Strings arrive as UTF-16; '\' in a path is a folder separator, as on Windows. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t WCHAR;

static char *utf8ksi(const WCHAR *s)
{
    size_t n = 0, i = 0;
    while (s[n]) n++;
    char *t = malloc(3 * n + 1);
    for (; *s; s++) {
        unsigned c = *s;
        if (c < 0x80) t[i++] = (char)c;
        else if (c < 0x800) { t[i++] = 0xC0 | c >> 6; t[i++] = 0x80 | (c & 0x3F); }
        else { t[i++] = 0xE0 | c >> 12; t[i++] = 0x80 | (c >> 6 & 0x3F); t[i++] = 0x80 | (c & 0x3F); }
    }
    t[i] = 0;
    return t;
}

static char *polku(const WCHAR *tiedosto)
{
    char *p = utf8ksi(tiedosto);
    for (char *q = p; *q; q++) if (*q == '\\') *q = '/';
    return p;
}

static void trimmaa(char **alku, char **loppu)
{
    while (**alku == ' ' || **alku == '\t') (*alku)++;
    while (*loppu > *alku && strchr(" \t\r\n", (*loppu)[-1])) (*loppu)--;
}

/* Is the line "[lohko]"? Sets *onko to 1 or 0 when it is a section line, returns 1 then. */
static int lohkorivi(char *rivi, const char *lohko, int *onko)
{
    char *a = rivi, *l = rivi + strlen(rivi);
    trimmaa(&a, &l);
    if (*a != '[' || l[-1] != ']') return 0;
    *onko = (size_t)(l - a - 2) == strlen(lohko) && strncasecmp(a + 1, lohko, l - a - 2) == 0;
    return 1;
}

/* Is the line "avain=..."? Then returns the value's start and sets *loppu to its end. */
static char *avainrivi(char *rivi, const char *avain, char **loppu)
{
    char *yht = strchr(rivi, '=');
    if (!yht) return NULL;
    char *a = rivi, *l = yht;
    trimmaa(&a, &l);
    if ((size_t)(l - a) != strlen(avain) || strncasecmp(a, avain, l - a) != 0) return NULL;
    a = yht + 1;
    *loppu = rivi + strlen(rivi);
    trimmaa(&a, loppu);
    return a;
}

uint32_t GetPrivateProfileStringW(const WCHAR *lohko, const WCHAR *avain, const WCHAR *oletus,
                                  WCHAR *tulos, uint32_t pituus, const WCHAR *tiedosto)
{
    char *l = utf8ksi(lohko), *k = utf8ksi(avain), *p = polku(tiedosto);
    char rivi[1024], *arvo = NULL, *loppu = NULL;
    int sisalla = 0;
    FILE *f = fopen(p, "r");
    while (f && !arvo && fgets(rivi, sizeof rivi, f))
        if (!lohkorivi(rivi, l, &sisalla) && sisalla)
            arvo = avainrivi(rivi, k, &loppu);
    if (f) fclose(f);
    uint32_t n = 0;
    if (arvo) {
        /* UTF-8 back to UTF-16 */
        for (unsigned char *u = (unsigned char *)arvo; u < (unsigned char *)loppu && n + 1 < pituus; n++) {
            if (*u < 0x80) tulos[n] = *u++;
            else if (*u < 0xE0) { tulos[n] = (*u & 0x1F) << 6 | (u[1] & 0x3F); u += 2; }
            else { tulos[n] = (*u & 0x0F) << 12 | (u[1] & 0x3F) << 6 | (u[2] & 0x3F); u += 3; }
        }
    } else
        for (; oletus && oletus[n] && n + 1 < pituus; n++) tulos[n] = oletus[n];
    if (pituus) tulos[n] = 0;
    free(l); free(k); free(p);
    return n;
}

int32_t WritePrivateProfileStringW(const WCHAR *lohko, const WCHAR *avain, const WCHAR *arvo,
                                   const WCHAR *tiedosto)
{
    char *l = utf8ksi(lohko), *k = utf8ksi(avain), *v = utf8ksi(arvo), *p = polku(tiedosto);
    char rivi[1024], *loppu;
    size_t koko = 0, tila = 4096;
    char *uusi = malloc(tila);
    int sisalla = 0, loytyi_lohko = 0, kirjoitettu = 0;
    FILE *f = fopen(p, "r");
#define LISAA(s) do { size_t m = strlen(s); while (koko + m + 1 > tila) uusi = realloc(uusi, tila *= 2); \
                      memcpy(uusi + koko, s, m); koko += m; } while (0)
#define LISAA_AVAIN() do { LISAA(k); LISAA("="); LISAA(v); LISAA("\n"); kirjoitettu = 1; } while (0)
    while (f && fgets(rivi, sizeof rivi, f)) {
        int oli_sisalla = sisalla;
        if (lohkorivi(rivi, l, &sisalla)) {
            if (oli_sisalla && !kirjoitettu) LISAA_AVAIN();
            loytyi_lohko |= sisalla;
        } else if (sisalla && !kirjoitettu && avainrivi(rivi, k, &loppu)) {
            LISAA_AVAIN();
            continue;
        }
        LISAA(rivi);
        if (rivi[strlen(rivi) - 1] != '\n') LISAA("\n");
    }
    if (f) fclose(f);
    if (!kirjoitettu) {
        if (!loytyi_lohko) { LISAA("["); LISAA(l); LISAA("]\n"); }
        LISAA_AVAIN();
    }
    f = fopen(p, "w");
    if (f) { fwrite(uusi, 1, koko, f); fclose(f); }
    free(uusi); free(l); free(k); free(v); free(p);
    return f != NULL;
}

int32_t PostMessage(void *hWnd, uint32_t msg, uint32_t wParam, uint32_t lParam)
{
    const char *nimi = getenv("IMPINJ_POSTMESSAGE");
    FILE *f = nimi ? fopen(nimi, "a") : stdout;
    if (!f) return 0;
    fprintf(f, "PostMessage %u %u %u\n", msg, wParam, lParam);
    if (f == stdout) fflush(f); else fclose(f);
    (void)hWnd;
    return 1;
}
