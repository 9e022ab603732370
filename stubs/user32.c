/* Stand-in for Windows' user32.dll (also loaded as User32.dll): the calls the project imports.
 * Two display adapters, \\.\DISPLAY1 (primary) and \\.\DISPLAY2, each with a few modes, a current mode
 * and an orientation; the display topology; the last input time (no input device here: the time the
 * library was loaded, less USER32_IDLE_MS if set); the monitor power message.
 * Each call that changes something writes a line on stderr. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define DM_DISPLAYORIENTATION 0x00000080u
#define DM_PELSWIDTH 0x00080000u
#define DM_PELSHEIGHT 0x00100000u
#define DM_DISPLAYFREQUENCY 0x00400000u
#define ENUM_CURRENT_SETTINGS (-1)
#define DISP_CHANGE_BADMODE (-2)
#define SDC_APPLY 0x00000080u
#define QDC_DATABASE_CURRENT 0x00000004u

typedef struct {
    char dmDeviceName[32];
    unsigned short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    unsigned int dmFields;
    int dmPositionX, dmPositionY;
    unsigned int dmDisplayOrientation, dmDisplayFixedOutput;
    short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    unsigned short dmLogPixels;
    unsigned int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
    unsigned int dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
} DEVMODEA;

typedef struct { unsigned int w, h, hz; } mode_T;
typedef struct { const char *name; mode_T modes[8]; int nmodes; int cur; unsigned int orientation; } adapter_T;

static adapter_T adapters[] = {
    { "\\\\.\\DISPLAY1", { {1920, 1080, 60}, {1920, 1080, 75}, {1680, 1050, 60}, {1280, 1024, 60}, {1024, 768, 60} }, 5, 0, 0 },
    { "\\\\.\\DISPLAY2", { {1680, 1050, 60}, {1280, 1024, 60}, {1280, 1024, 75}, {1024, 768, 60} }, 4, 0, 0 },
};
static unsigned int topology = 0x4; /* Extend */
static unsigned int lastInput;

static unsigned int tick(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (unsigned int)(ts.tv_sec * 1000ULL + ts.tv_nsec / 1000000ULL);
}

__attribute__((constructor)) static void init(void)
{
    const char *idle = getenv("USER32_IDLE_MS");
    lastInput = tick() - (unsigned int)(idle ? strtoul(idle, NULL, 10) : 0);
}

static adapter_T *find(const char *name)
{
    if (name == NULL || name[0] == 0) return &adapters[0];
    for (size_t i = 0; i < sizeof(adapters) / sizeof(adapters[0]); i++)
        if (strcmp(adapters[i].name, name) == 0) return &adapters[i];
    return NULL;
}

static void fill(DEVMODEA *dm, const adapter_T *a, int index, unsigned int orientation)
{
    const mode_T *m = &a->modes[index];
    int turned = orientation % 2;
    snprintf(dm->dmDeviceName, sizeof(dm->dmDeviceName), "%s", a->name);
    dm->dmFields = DM_DISPLAYORIENTATION | DM_PELSWIDTH | DM_PELSHEIGHT | DM_DISPLAYFREQUENCY;
    dm->dmDisplayOrientation = orientation;
    dm->dmBitsPerPel = 32;
    dm->dmPelsWidth = turned ? m->h : m->w;
    dm->dmPelsHeight = turned ? m->w : m->h;
    dm->dmDisplayFrequency = m->hz;
}

int EnumDisplaySettingsA(const char *device, int modeNum, DEVMODEA *dm)
{
    adapter_T *a = find(device);
    if (a == NULL) return 0;
    if (modeNum == ENUM_CURRENT_SETTINGS) { fill(dm, a, a->cur, a->orientation); return 1; }
    if (modeNum < 0 || modeNum >= a->nmodes) return 0;
    fill(dm, a, modeNum, a->orientation);
    return 1;
}

int ChangeDisplaySettingsExA(const char *device, DEVMODEA *dm, void *hwnd, unsigned int flags, void *lparam)
{
    adapter_T *a = find(device);
    (void)hwnd; (void)flags; (void)lparam;
    if (a == NULL) return DISP_CHANGE_BADMODE;
    if (dm == NULL) return 0;
    unsigned int orientation = (dm->dmFields & DM_DISPLAYORIENTATION) ? dm->dmDisplayOrientation % 4 : a->orientation;
    const mode_T *cur = &a->modes[a->cur];
    unsigned int w = (dm->dmFields & DM_PELSWIDTH) ? dm->dmPelsWidth : (orientation % 2 ? cur->h : cur->w);
    unsigned int h = (dm->dmFields & DM_PELSHEIGHT) ? dm->dmPelsHeight : (orientation % 2 ? cur->w : cur->h);
    unsigned int hz = (dm->dmFields & DM_DISPLAYFREQUENCY) ? dm->dmDisplayFrequency : cur->hz;
    unsigned int pw = w, ph = h;
    if (orientation % 2) { unsigned int t = w; w = h; h = t; }
    for (int i = 0; i < a->nmodes; i++) {
        if (a->modes[i].w == w && a->modes[i].h == h && a->modes[i].hz == hz) {
            a->cur = i;
            a->orientation = orientation;
            fprintf(stderr, "user32: ChangeDisplaySettingsEx %s %ux%u@%uHz orientation %u\n", a->name, pw, ph, hz, orientation * 90);
            return 0;
        }
    }
    return DISP_CHANGE_BADMODE;
}

typedef struct { unsigned int cbSize; unsigned int dwTime; } LASTINPUTINFO;

int GetLastInputInfo(LASTINPUTINFO *lii)
{
    lii->dwTime = lastInput;
    return 1;
}

long SendMessageA(void *hwnd, unsigned int msg, unsigned long wparam, long lparam)
{
    fprintf(stderr, "user32: SendMessage hwnd=%p msg=0x%04X wParam=0x%04lX lParam=%ld\n", hwnd, msg, wparam, lparam);
    return 0;
}

unsigned int GetDisplayConfigBufferSizes(unsigned int flags, int *numPaths, int *numModes)
{
    (void)flags;
    *numPaths = 2;
    *numModes = 4;
    return 0;
}

unsigned int QueryDisplayConfig(unsigned int flags, int *numPaths, void *paths, int *numModes, void *modes, unsigned int *topologyId)
{
    if (*numPaths < 2 || *numModes < 4) return 122; /* ERROR_INSUFFICIENT_BUFFER */
    memset(paths, 0, 72 * 2);
    memset(modes, 0, 64 * 4);
    *numPaths = 2;
    *numModes = 4;
    if (topologyId != NULL && (flags & QDC_DATABASE_CURRENT)) *topologyId = topology;
    return 0;
}

long SetDisplayConfig(unsigned int numPaths, void *paths, unsigned int numModes, void *modes, unsigned int flags)
{
    (void)numPaths; (void)paths; (void)numModes; (void)modes;
    if (flags & SDC_APPLY) {
        topology = flags & 0xF;
        fprintf(stderr, "user32: SetDisplayConfig topology 0x%X\n", topology);
    }
    return 0;
}
