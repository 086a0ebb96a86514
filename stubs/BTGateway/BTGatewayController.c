/*
 * Stand-in for the pen hub's native Bluetooth gateway AP\BTGatewayController.dll (a device, not
 * rebuilt). It keeps the callbacks it raises, answers Start and Stop, connects the pens
 * of a scenario file and plays their strokes, and answers battery requests and factory resets.
 *
 * The scenario file is named by the environment variable BTGATEWAY_SCENARIO: lines
 * "D,serial,time", "M,serial,time,page,x,y" and "U,serial,time" (time in milliseconds), as
 * PenStation records them ("Record scenario"). On Start every serial of the file connects, the
 * strokes play with their recorded pauses, and at the end of the file the pens disconnect. Without
 * the variable the gateway starts with no pen. A battery request is answered with the battery
 * level of this computer (100 on mains power without a battery).
 *
 * Built 32-bit, stdcall, undecorated exports: see BTGateway.csproj.
 */
#include <windows.h>
#include <oleauto.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __declspec(dllexport)
#define MAX_PENS 64
#define LINE_MAX_LEN 1024

typedef int (__stdcall *TOnPenConnected)(BSTR PenSerial, BYTE PenType, LONGLONG EventTime, BSTR ProductName, int PID);
typedef int (__stdcall *TOnPenDisconnected)(BSTR PenSerial, BYTE PenType, LONGLONG EventTime);
typedef int (__stdcall *TOnNewCoordinate)(BSTR PenSerial, BYTE PenType, LONGLONG EventTime, BSTR Page, LONGLONG AppX, LONGLONG AppY, BYTE SeqNumber, BYTE Force);
typedef int (__stdcall *TOnPenDown)(BSTR PenSerial, BYTE PenType, LONGLONG EventTime, BYTE PenDownSeqNumber, BYTE PenTipType, BOOL ValidColor, BYTE ColorR, BYTE ColorG, BYTE ColorB, BOOL SpcdGenerated);
typedef int (__stdcall *TOnPenUp)(BSTR PenSerial, BYTE PenType, LONGLONG EventTime, BYTE PenDownSeqNumber, BOOL SpcdGenerated);
typedef int (__stdcall *TOnRemainingBatteryCapacity)(BSTR PenSerial, BYTE PenType, LONGLONG EventTime, BYTE Capacity);
typedef int (__stdcall *TOnFactoryResetReply)(BSTR PenSerial, BYTE Reply);

/* The callbacks, as PenStation binds them; the bindings of the ones this stand-in never raises are
   accepted and dropped. */
static TOnPenConnected onPenConnected;
static TOnPenDisconnected onPenDisconnected;
static TOnNewCoordinate onNewCoordinate;
static TOnPenDown onPenDown;
static TOnPenUp onPenUp;
static TOnRemainingBatteryCapacity onRemainingBatteryCapacity;
static TOnFactoryResetReply onFactoryResetReply;

#define DROP_BINDING(name) EXPORT void __stdcall Binding##name(void *cb) { }
#define BIND(name, type, var) EXPORT void __stdcall Binding##name(type cb) { var = cb; }

BIND(OnPenConnected, TOnPenConnected, onPenConnected)
BIND(OnPenDisconnected, TOnPenDisconnected, onPenDisconnected)
BIND(OnNewCoordinate, TOnNewCoordinate, onNewCoordinate)
BIND(OnPenDown, TOnPenDown, onPenDown)
BIND(OnPenUp, TOnPenUp, onPenUp)
BIND(OnRemainingBatteryCapacity, TOnRemainingBatteryCapacity, onRemainingBatteryCapacity)
BIND(OnFactoryResetReply, TOnFactoryResetReply, onFactoryResetReply)
DROP_BINDING(OnPenInfo)
DROP_BINDING(OnPenBatteryCritical)
DROP_BINDING(OnPenBatteryWarning)
DROP_BINDING(OnPenCongested)
DROP_BINDING(OnPenDecodingStatus)
DROP_BINDING(OnPenActionArea)
DROP_BINDING(OnPenStarted)
DROP_BINDING(OnPenStartSend)
DROP_BINDING(OnBTDisconnected)
DROP_BINDING(OnCameraRestarted)
DROP_BINDING(OnPenError)
DROP_BINDING(OnNewEraserCoordinate)
DROP_BINDING(OnReportBufferStatus)
DROP_BINDING(OnReportSequenceStatus)
DROP_BINDING(OnMemoryFillLevel)
DROP_BINDING(OnClearStrokesStatus)
DROP_BINDING(OnHoverModeReply)
DROP_BINDING(OnOperatingModeStatus)
DROP_BINDING(OnSoundControlReply)

/* One run between Start and Stop. Stop only signals it: the playing thread may be inside a
   callback that waits for PenStation's window thread, which is itself waiting for Stop. */
typedef struct Run
{
    HANDLE stop;
    FILE *file;
} Run;

static CRITICAL_SECTION lock;
static Run *current;
static WCHAR pens[MAX_PENS][64];
static int penCount;

BOOL WINAPI DllMain(HINSTANCE inst, DWORD reason, LPVOID reserved)
{
    if (reason == DLL_PROCESS_ATTACH)
    {
        InitializeCriticalSection(&lock);
    }
    return TRUE;
}

static LONGLONG NowMillis(void)
{
    FILETIME ft;
    ULARGE_INTEGER u;
    GetSystemTimeAsFileTime(&ft);
    u.LowPart = ft.dwLowDateTime;
    u.HighPart = ft.dwHighDateTime;
    return (LONGLONG)((u.QuadPart - 116444736000000000ULL) / 10000ULL);
}

static BSTR ToBstr(const char *s)
{
    WCHAR w[LINE_MAX_LEN];
    if (MultiByteToWideChar(CP_UTF8, 0, s, -1, w, LINE_MAX_LEN) == 0)
    {
        w[0] = 0;
    }
    return SysAllocString(w);
}

static BOOL IsConnected(const WCHAR *serial)
{
    BOOL found = FALSE;
    int i;
    EnterCriticalSection(&lock);
    for (i = 0; i < penCount && !found; i++)
    {
        found = wcscmp(pens[i], serial) == 0;
    }
    LeaveCriticalSection(&lock);
    return found;
}

/* Splits a scenario line in place; returns the number of fields. */
static int Split(char *line, char **f, int max)
{
    int n = 0;
    char *p = line;
    line[strcspn(line, "\r\n")] = 0;
    if (strncmp(p, "\xEF\xBB\xBF", 3) == 0)
    {
        p += 3;
    }
    while (n < max)
    {
        f[n++] = p;
        p = strchr(p, ',');
        if (p == NULL)
        {
            break;
        }
        *p++ = 0;
    }
    return n;
}

static void ConnectPens(FILE *file)
{
    char line[LINE_MAX_LEN];
    char *f[6];
    while (fgets(line, sizeof line, file) != NULL)
    {
        if (Split(line, f, 6) >= 3 && f[1][0] != 0)
        {
            BSTR serial = ToBstr(f[1]);
            if (!IsConnected(serial) && penCount < MAX_PENS)
            {
                BSTR product = SysAllocString(L"BTGateway stand-in");
                EnterCriticalSection(&lock);
                wcsncpy(pens[penCount], serial, 63);
                penCount++;
                LeaveCriticalSection(&lock);
                if (onPenConnected != NULL)
                {
                    onPenConnected(serial, 0, NowMillis(), product, 0);
                }
                SysFreeString(product);
            }
            SysFreeString(serial);
        }
    }
    rewind(file);
}

static DWORD WINAPI Play(LPVOID arg)
{
    Run *run = (Run *)arg;
    char line[LINE_MAX_LEN];
    char *f[6];
    LONGLONG last = -1;
    BOOL stopped = FALSE;
    int i;

    ConnectPens(run->file);
    while (!stopped && fgets(line, sizeof line, run->file) != NULL)
    {
        int n = Split(line, f, 6);
        LONGLONG time;
        BSTR serial;
        if (n < 3 || f[1][0] == 0)
        {
            continue;
        }
        time = _atoi64(f[2]);
        if (0 <= last && last < time)
        {
            stopped = WaitForSingleObject(run->stop, (DWORD)(time - last)) == WAIT_OBJECT_0;
        }
        else
        {
            stopped = WaitForSingleObject(run->stop, 0) == WAIT_OBJECT_0;
        }
        if (stopped)
        {
            break;
        }
        last = time;
        serial = ToBstr(f[1]);
        if (strcmp(f[0], "D") == 0 && n == 3 && onPenDown != NULL)
        {
            onPenDown(serial, 0, time, 0, 0, FALSE, 0, 0, 0, FALSE);
        }
        else if (strcmp(f[0], "M") == 0 && n == 6 && onNewCoordinate != NULL)
        {
            BSTR page = ToBstr(f[3]);
            onNewCoordinate(serial, 0, time, page, _atoi64(f[4]), _atoi64(f[5]), 0, 0);
            SysFreeString(page);
        }
        else if (strcmp(f[0], "U") == 0 && n == 3 && onPenUp != NULL)
        {
            onPenUp(serial, 0, time, 0, FALSE);
        }
        SysFreeString(serial);
    }

    /* The end of the scenario: its pens go away and the run is no longer current (Stop and Start
       must not reach it once it is freed). */
    if (!stopped)
    {
        EnterCriticalSection(&lock);
        stopped = current != run;
        LeaveCriticalSection(&lock);
        for (i = 0; !stopped && i < penCount; i++)
        {
            BSTR serial = SysAllocString(pens[i]);
            if (onPenDisconnected != NULL)
            {
                onPenDisconnected(serial, 0, NowMillis());
            }
            SysFreeString(serial);
        }
        EnterCriticalSection(&lock);
        if (current == run)
        {
            penCount = 0;
            current = NULL;
        }
        LeaveCriticalSection(&lock);
    }
    fclose(run->file);
    CloseHandle(run->stop);
    free(run);
    return 0;
}

EXPORT int __stdcall Start(void)
{
    const char *path = getenv("BTGATEWAY_SCENARIO");
    FILE *file = NULL;
    Run *run;
    HANDLE thread;

    EnterCriticalSection(&lock);
    if (current != NULL)
    {
        LeaveCriticalSection(&lock);
        return 0;
    }
    penCount = 0;
    LeaveCriticalSection(&lock);
    if (path == NULL || path[0] == 0)
    {
        return 0;
    }
    file = fopen(path, "r");
    if (file == NULL)
    {
        return 1;
    }
    run = (Run *)calloc(1, sizeof(Run));
    run->stop = CreateEvent(NULL, TRUE, FALSE, NULL);
    run->file = file;
    EnterCriticalSection(&lock);
    current = run;
    LeaveCriticalSection(&lock);
    thread = CreateThread(NULL, 0, Play, run, 0, NULL);
    CloseHandle(thread);
    return 0;
}

EXPORT int __stdcall Stop(void)
{
    EnterCriticalSection(&lock);
    if (current != NULL)
    {
        SetEvent(current->stop);
        current = NULL;
    }
    LeaveCriticalSection(&lock);
    return 0;
}

typedef struct Reply
{
    BSTR serial;
} Reply;

static DWORD WINAPI BatteryReply(LPVOID arg)
{
    Reply *r = (Reply *)arg;
    SYSTEM_POWER_STATUS status;
    BYTE capacity = 100;
    if (GetSystemPowerStatus(&status) && status.BatteryLifePercent <= 100)
    {
        capacity = status.BatteryLifePercent;
    }
    if (onRemainingBatteryCapacity != NULL)
    {
        onRemainingBatteryCapacity(r->serial, 0, NowMillis(), capacity);
    }
    SysFreeString(r->serial);
    free(r);
    return 0;
}

static DWORD WINAPI FactoryResetReply(LPVOID arg)
{
    Reply *r = (Reply *)arg;
    if (onFactoryResetReply != NULL)
    {
        onFactoryResetReply(r->serial, 0);
    }
    SysFreeString(r->serial);
    free(r);
    return 0;
}

/* Answers on a thread of its own, as the pen does; 1 when no such pen is connected. */
static int Answer(BSTR PenSerial, LPTHREAD_START_ROUTINE answer)
{
    Reply *r;
    if (PenSerial == NULL || !IsConnected(PenSerial))
    {
        return 1;
    }
    r = (Reply *)calloc(1, sizeof(Reply));
    r->serial = SysAllocString(PenSerial);
    CloseHandle(CreateThread(NULL, 0, answer, r, 0, NULL));
    return 0;
}

EXPORT int __stdcall RequestRemainingBatteryCapacity(BSTR PenSerial)
{
    return Answer(PenSerial, BatteryReply);
}

EXPORT int __stdcall FactoryReset(BSTR PenSerial, BYTE mode)
{
    return Answer(PenSerial, FactoryResetReply);
}
