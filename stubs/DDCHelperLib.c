/* Stand-in for the maker's native DDC/CI library DDCHelperLib.dll, with the structures as
 * CSDDCHelperAPILib's Class1.cs declares them. It simulates two monitors: the first on a digital
 * input, the second on VGA. Each keeps a current value, a maximum and a factory value per VCP code
 * that its capabilities list; the BRISALIO extended commands keep values by their command bytes.
 * If DDCHELPER_STATE_FILE names a file, the values are read from it before each call and written to
 * it after each set, one line a value: "V <monitor> <code hex> <value>" or "E <monitor> <key hex> <value>". */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MID_LEN 32
#define MAX_PATH 260
#define LOG_LEN 52000

typedef struct { int curDispIndex; char strName[1024]; char strDeviceName[1024]; } stDisplayPackage_T;
typedef struct { int curDispIndex; char strCapabilites[32767]; } stMonitorCapPackage_T;
typedef struct {
    char sManufacturer[32], sMonitorName[32], sModelName[32], sSerialNumber[32], sManufacturerDate[32], sVersion[32];
    char TimingRecommandation[32], Description[32], ScreenSize[32], PlugAndPlayID[32], DisplayGamma[32];
    char RedChromaticity[32], GreenChromaticity[32], BlueChromaticity[32], DisplayTypeAndSignal[32], WhitePoint[32];
} stMonitorEDIDInfo_T;
typedef struct { char sSerialNumber[MID_LEN]; int iSNLength; int extCode; int iReadLength; } stMonitorSNDeal_T;
typedef struct {
    int curDispIndex;
    unsigned char Command, ResultCode;
    int CurValue, MaxValue, iFlag, i32ReservedField;
    char sMessage[MAX_PATH];
    unsigned char iabSendLength, iabRecvLength;
    unsigned char abSend[520], abRecv[520];
} stDDCAPIPackage_T;
typedef struct { char sLogBuf[LOG_LEN]; } stLogBuf_T;

typedef struct { unsigned char code; int cur, max, factory; } vcp_T;
typedef struct { unsigned int key; int value; } ext_T;
typedef struct {
    const char *name, *device, *factorySN, *caps;
    const char *edid[16];
    vcp_T vcp[32];
    ext_T ext[64];
    int next;
} monitor_T;

#define VCP_COMMON {0x04, 0, 1, 0}, {0x10, 70, 100, 70}, {0x12, 50, 100, 50}, {0x14, 0x05, 0x0B, 0x05}, \
    {0x16, 50, 100, 50}, {0x18, 50, 100, 50}, {0x1A, 50, 100, 50}, {0x62, 30, 100, 30}, {0x72, 0x78, 0xA0, 0x78}, \
    {0x86, 0x01, 0x22, 0x01}, {0x8D, 2, 2, 2}, {0xAA, 1, 4, 1}, {0xCC, 0x02, 0xEF, 0x02}, {0xD6, 1, 5, 1}, {0xE9, 2, 2, 2}

static monitor_T monitors[] = {
    { "BRISALIO B27D", "\\\\.\\DISPLAY1" "%c" "Monitor0", "BRS27D0A1234567",
      "(prot(monitor)type(lcd)model(B27D)cmds(01 02 03 07 0C E3 F3)vcp(02 04 10 12 14(01 04 05 06 07 08 0B) 16 18 1A "
      "60(0F 11 12) 62 72(50 64 78 8C A0) 86(01 02 04 08 21 22) 8D AA CC(01 02 03 04 05 06 0D) D6(01 04 05) E9)mccs_ver(2.2))",
      { "BRS", "BRISALIO B27D", "B27D", "BRS27D00000001", "2020-W32", "1.4", "2560x1440@60Hz", "27 inch IPS", "597x336mm",
        "BRS2701", "2.20", "0.640,0.330", "0.300,0.600", "0.150,0.060", "Digital DisplayPort", "0.313,0.329" },
      { VCP_COMMON, {0x60, 0x0F, 0x12, 0x0F} }, {{0, 0}}, 0 },
    { "BRISALIO V22A", "\\\\.\\DISPLAY2" "%c" "Monitor0", "BRS22A0B7654321",
      "(prot(monitor)type(lcd)model(V22A)cmds(01 02 03 07 0C E3 F3)vcp(02 04 0E 10 12 14(01 05 06 08 0B) 16 18 1A 1E 20 30 3E "
      "60(01 02 0F) 62 72(64 78 8C) 86(01 02 08) 8D AA CC(01 02 04 0D) D6(01 04 05) E9)mccs_ver(2.1))",
      { "BRS", "BRISALIO V22A", "V22A", "BRS22A00000002", "2019-W11", "1.3", "1680x1050@60Hz", "22 inch TN", "474x296mm",
        "BRS2202", "2.20", "0.645,0.335", "0.305,0.605", "0.150,0.055", "Analog VGA", "0.313,0.329" },
      { VCP_COMMON, {0x60, 0x01, 0x0F, 0x01}, {0x0E, 50, 100, 50}, {0x1E, 0, 1, 0}, {0x20, 50, 100, 50},
        {0x30, 50, 100, 50}, {0x3E, 50, 100, 50} }, {{0, 0}}, 0 },
};
#define MONITOR_COUNT ((int)(sizeof(monitors) / sizeof(monitors[0])))

static char logBuf[LOG_LEN];
static int curDisplay;

static void logLine(const char *fmt, ...)
{
    size_t len = strlen(logBuf);
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(logBuf + len, sizeof(logBuf) - len, fmt, ap);
    va_end(ap);
    len = strlen(logBuf);
    if (len + 1 < sizeof(logBuf)) { logBuf[len] = '\n'; logBuf[len + 1] = 0; }
}

static monitor_T *monitorAt(int index)
{
    return (index >= 0 && index < MONITOR_COUNT) ? &monitors[index] : NULL;
}

static vcp_T *findVcp(monitor_T *m, unsigned char code)
{
    for (int i = 0; m != NULL && i < 32 && m->vcp[i].max != 0; i++)
        if (m->vcp[i].code == code) return &m->vcp[i];
    return NULL;
}

static ext_T *findExt(monitor_T *m, unsigned int key, int create)
{
    for (int i = 0; i < m->next; i++)
        if (m->ext[i].key == key) return &m->ext[i];
    if (!create || m->next >= 64) return NULL;
    m->ext[m->next].key = key;
    m->ext[m->next].value = 0;
    return &m->ext[m->next++];
}

static void loadState(void)
{
    const char *path = getenv("DDCHELPER_STATE_FILE");
    FILE *f = path ? fopen(path, "r") : NULL;
    char kind;
    int index, value;
    unsigned int key;
    if (f == NULL) return;
    while (fscanf(f, " %c %d %x %d", &kind, &index, &key, &value) == 4) {
        monitor_T *m = monitorAt(index);
        if (m == NULL) continue;
        if (kind == 'V') { vcp_T *v = findVcp(m, (unsigned char)key); if (v) v->cur = value; }
        else if (kind == 'E') { ext_T *e = findExt(m, key, 1); if (e) e->value = value; }
    }
    fclose(f);
}

static void saveState(void)
{
    const char *path = getenv("DDCHELPER_STATE_FILE");
    char tmp[4096];
    if (path == NULL) return;
    snprintf(tmp, sizeof(tmp), "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (f == NULL) return;
    for (int i = 0; i < MONITOR_COUNT; i++) {
        for (int j = 0; j < 32 && monitors[i].vcp[j].max != 0; j++)
            fprintf(f, "V %d %02X %d\n", i, monitors[i].vcp[j].code, monitors[i].vcp[j].cur);
        for (int j = 0; j < monitors[i].next; j++)
            fprintf(f, "E %d %06X %d\n", i, monitors[i].ext[j].key, monitors[i].ext[j].value);
    }
    fclose(f);
    rename(tmp, path);   /* readers never see a half-written file */
}

int logDDCDrvClean(void)
{
    logBuf[0] = 0;
    return 0;
}

int logBufGetDDCDrv(stLogBuf_T *log)
{
    snprintf(log->sLogBuf, sizeof(log->sLogBuf), "%s", logBuf);
    return 0;
}

int DDCCIHelperIni(void)
{
    logLine("DDCCIHelperIni: %d monitors", MONITOR_COUNT);
    return 0;
}

int EnumDisplayIDIni(stDisplayPackage_T *pkg)
{
    char device[64];
    loadState();
    pkg->strName[0] = pkg->strDeviceName[0] = 0;
    for (int i = 0; i < MONITOR_COUNT; i++) {
        snprintf(device, sizeof(device), monitors[i].device, '/');
        strncat(pkg->strName, monitors[i].name, sizeof(pkg->strName) - strlen(pkg->strName) - 2);
        strcat(pkg->strName, ";");
        strncat(pkg->strDeviceName, device, sizeof(pkg->strDeviceName) - strlen(pkg->strDeviceName) - 2);
        if (i + 1 < MONITOR_COUNT) strcat(pkg->strDeviceName, ";");
    }
    pkg->curDispIndex = curDisplay;
    logLine("EnumDisplayIDIni: %s cur=%d", pkg->strName, curDisplay);
    return 0;
}

int EnumMonitorCapabilitesStr(stMonitorCapPackage_T *pkg)
{
    monitor_T *m = monitorAt(pkg->curDispIndex);
    snprintf(pkg->strCapabilites, sizeof(pkg->strCapabilites), "%s", m ? m->caps : "");
    logLine("EnumMonitorCapabilitesStr: disp=%d %s", pkg->curDispIndex, m ? "ok" : "no monitor");
    return m ? 0 : 1;
}

int DDCSupportJudge_C(int dispIndex, stMonitorEDIDInfo_T *edid)
{
    monitor_T *m = monitorAt(dispIndex);
    logLine("DDCSupportJudge_C: disp=%d %s", dispIndex, m ? "DDC/CI" : "no monitor");
    if (m == NULL) return 1;
    curDisplay = dispIndex;
    for (int i = 0; i < 16; i++) snprintf((char *)edid + i * 32, 32, "%s", m->edid[i]);
    return 0;
}

int MonitorGetFactorySN_C(int dispIndex, stMonitorSNDeal_T *sn)
{
    monitor_T *m = monitorAt(dispIndex);
    logLine("MonitorGetFactorySN_C: disp=%d ext=0x%02X", dispIndex, sn->extCode);
    if (m == NULL) return 1;
    snprintf(sn->sSerialNumber, sizeof(sn->sSerialNumber), "%s", m->factorySN);
    return 0;
}

int getStandardDDCCIValue_C(stDDCAPIPackage_T *pkg)
{
    loadState();
    vcp_T *v = findVcp(monitorAt(pkg->curDispIndex), pkg->Command);
    logLine("getStandardDDCCIValue_C: disp=%d code=0x%02X %s", pkg->curDispIndex, pkg->Command, v ? "ok" : "unsupported");
    if (v == NULL) { pkg->ResultCode = 1; return 1; }
    pkg->CurValue = v->cur;
    pkg->MaxValue = v->max;
    pkg->ResultCode = 0;
    return 0;
}

int setStandardDDCCIValue_C(stDDCAPIPackage_T *pkg)
{
    loadState();
    monitor_T *m = monitorAt(pkg->curDispIndex);
    vcp_T *v = findVcp(m, pkg->Command);
    logLine("setStandardDDCCIValue_C: disp=%d code=0x%02X value=%d %s", pkg->curDispIndex, pkg->Command, pkg->CurValue, v ? "ok" : "unsupported");
    if (v == NULL) { pkg->ResultCode = 1; return 1; }
    v->cur = pkg->CurValue;
    if (pkg->Command == 0x04) {            /* restore factory defaults */
        for (int i = 0; i < 32 && m->vcp[i].max != 0; i++)
            if (m->vcp[i].code != 0xAA) m->vcp[i].cur = m->vcp[i].factory;
    } else if (pkg->Command == 0x1E) {     /* VGA auto setup: clock, phase, positions */
        static const unsigned char vga[] = { 0x0E, 0x3E, 0x20, 0x30 };
        for (int i = 0; i < 4; i++) { vcp_T *g = findVcp(m, vga[i]); if (g) g->cur = g->factory; }
        v->cur = v->factory;
    }
    saveState();
    pkg->ResultCode = 0;
    return 0;
}

static unsigned int extKey(const stDDCAPIPackage_T *pkg)
{
    return ((unsigned int)pkg->abSend[1] << 16) | ((unsigned int)pkg->abSend[2] << 8) | pkg->abSend[3];
}

int getBRISALIOExternDDCCIValue_C(stDDCAPIPackage_T *pkg)
{
    loadState();
    monitor_T *m = monitorAt(pkg->curDispIndex);
    unsigned int key = extKey(pkg);
    logLine("getBRISALIOExternDDCCIValue_C: disp=%d key=0x%06X", pkg->curDispIndex, key);
    if (m == NULL) return 1;
    ext_T *e = findExt(m, key, 0);
    int value = e ? e->value : 0;
    pkg->CurValue = value;
    pkg->MaxValue = 0xFFFF;
    memset(pkg->abRecv, 0, sizeof(pkg->abRecv));
    memcpy(pkg->abRecv, pkg->abSend + 1, 3);
    pkg->abRecv[3] = (unsigned char)(value >> 8);
    pkg->abRecv[4] = (unsigned char)value;
    return 0;
}

int setBRISALIOExternDDCCIValue_C(stDDCAPIPackage_T *pkg)
{
    loadState();
    monitor_T *m = monitorAt(pkg->curDispIndex);
    unsigned int key = extKey(pkg);
    int value = (pkg->abSend[4] << 8) | pkg->abSend[5];
    logLine("setBRISALIOExternDDCCIValue_C: disp=%d key=0x%06X value=%d", pkg->curDispIndex, key, value);
    ext_T *e = m ? findExt(m, key, 1) : NULL;
    if (e == NULL) return 1;
    e->value = value;
    saveState();
    return 0;
}
