/*
 * Stand-in for the native RP1210 adapter drivers the app loads (libnblr32, libnuln2r32, libcil7r32,
 * libcimr32, libcim16r32, libnedl3r32) and for the cmlnr32 translator (libcmlnr32). No adapter is
 * found and every connect answers ERR_HARDWARE_NOT_RESPONDING unless a test feeds adapters and bus
 * messages through the StandIn_* exports. Built once per library name:
 *   -DPREFIX=nblr32      exports nblr32_RP1210_* and DorvodorSetDataPath (or <prefix>_DorvodorSetDataPath)
 *   -DCMLNR32            exports RP1210_*, cmlnr32_SetDataPath and the cmlnr32_* translator calls
 */
#include <stdio.h>
#include <string.h>
#include <stdint.h>

#define ERR_INVALID_CLIENT_ID 129
#define ERR_HARDWARE_NOT_RESPONDING 142
#define ERR_COMMAND_NOT_SUPPORTED 143
#define IOCTL_SCAN_DEVICES 0x00020003

#define MAX_ADAPTERS 10
#define ADAPTER_ENTRY 256
#define MAX_MESSAGES 1024
#define MAX_MESSAGE 2048
#define MAX_CLIENTS 16

static char adapters[MAX_ADAPTERS][ADAPTER_ENTRY];
static char adapterDiscovery[MAX_ADAPTERS][ADAPTER_ENTRY];
static int adapterCount;

static char messageProtocol[MAX_MESSAGES][32];
static unsigned char messages[MAX_MESSAGES][MAX_MESSAGE];
static short messageLengths[MAX_MESSAGES];
static int messageCount;

static int clientConnected[MAX_CLIENTS];
static char clientProtocol[MAX_CLIENTS][32];
static int clientCursor[MAX_CLIENTS];
static int sentCount;

static char dataPath[1024];
static char bluetoothAddress[256];

#ifdef CMLNR32
#define RP(name) RP1210_##name
#else
#define CAT2(a, b) a##_RP1210_##b
#define CAT(a, b) CAT2(a, b)
#define RP(name) CAT(PREFIX, name)
#define CATD2(a) a##_DorvodorSetDataPath
#define CATD(a) CATD2(a)
#endif

/* ---- feeding, for tests ---- */

void StandIn_Reset(void)
{
    adapterCount = 0;
    messageCount = 0;
    sentCount = 0;
    memset(clientConnected, 0, sizeof(clientConnected));
    bluetoothAddress[0] = 0;
}

/* An adapter as a scan reports it: unique id, status (0 = available) and discovery string. */
void StandIn_AddAdapter(const char *uniqueId, int status, const char *discovery)
{
    if (adapterCount >= MAX_ADAPTERS)
        return;
    snprintf(adapters[adapterCount], ADAPTER_ENTRY, "%s,%d,%s", uniqueId, status, discovery);
    snprintf(adapterDiscovery[adapterCount], ADAPTER_ENTRY, "%s", discovery);
    adapterCount++;
}

/* A message on the bus, read by every client connected with a protocol string starting with protocol. */
void StandIn_AddMessage(const char *protocol, const unsigned char *data, int length)
{
    if (messageCount >= MAX_MESSAGES || length > MAX_MESSAGE)
        return;
    snprintf(messageProtocol[messageCount], sizeof(messageProtocol[0]), "%s", protocol);
    memcpy(messages[messageCount], data, length);
    messageLengths[messageCount] = (short)length;
    messageCount++;
}

int StandIn_SentCount(void)
{
    return sentCount;
}

/* ---- RP1210 API ---- */

static int IsKnownAdapter(const char *discovery)
{
    for (int i = 0; i < adapterCount; i++)
        if (strcmp(adapterDiscovery[i], discovery) == 0)
            return 1;
    return 0;
}

static int IsConnected(short clientId)
{
    return clientId >= 0 && clientId < MAX_CLIENTS && clientConnected[clientId];
}

short RP(ClientConnect)(int hwnd, short deviceId, const char *protocol, int txBufferSize, int rxBufferSize, short isAppPacketizing)
{
    if (adapterCount == 0)
        return ERR_HARDWARE_NOT_RESPONDING;

    /* The adapter asked for is named by the protocol string's DiscoveryString or the Bluetooth address. */
    const char *discovery = protocol ? strstr(protocol, "DiscoveryString=") : NULL;
    if (discovery != NULL)
    {
        char wanted[ADAPTER_ENTRY];
        snprintf(wanted, sizeof(wanted), "%s", discovery + strlen("DiscoveryString="));
        char *end = strchr(wanted, ',');
        if (end)
            *end = 0;
        if (!IsKnownAdapter(wanted))
            return ERR_HARDWARE_NOT_RESPONDING;
    }
    else if (bluetoothAddress[0] != 0 && !IsKnownAdapter(bluetoothAddress))
    {
        return ERR_HARDWARE_NOT_RESPONDING;
    }

    for (short id = 0; id < MAX_CLIENTS; id++)
    {
        if (!clientConnected[id])
        {
            clientConnected[id] = 1;
            clientCursor[id] = 0;
            snprintf(clientProtocol[id], sizeof(clientProtocol[0]), "%s", protocol ? protocol : "");
            return id;
        }
    }

    return ERR_HARDWARE_NOT_RESPONDING;
}

short RP(ClientDisconnect)(short clientId)
{
    if (!IsConnected(clientId))
        return ERR_INVALID_CLIENT_ID;
    clientConnected[clientId] = 0;
    return 0;
}

short RP(SendMessage)(short clientId, const unsigned char *message, short length, short notify, short block)
{
    if (!IsConnected(clientId))
        return ERR_INVALID_CLIENT_ID;
    sentCount++;
    return 0;
}

short RP(ReadMessage)(short clientId, unsigned char *buffer, short bufferSize, short block)
{
    if (!IsConnected(clientId))
        return -ERR_INVALID_CLIENT_ID;

    while (clientCursor[clientId] < messageCount)
    {
        int i = clientCursor[clientId]++;
        if (strncmp(clientProtocol[clientId], messageProtocol[i], strlen(messageProtocol[i])) != 0)
            continue;
        short length = messageLengths[i] < bufferSize ? messageLengths[i] : bufferSize;
        memcpy(buffer, messages[i], length);
        return length;
    }

    return 0;
}

short RP(SendCommand)(short command, short clientId, unsigned char *clientCommand, short size)
{
    if (!IsConnected(clientId))
        return ERR_INVALID_CLIENT_ID;
    return 0;
}

void RP(ReadVersion)(char *dllMajor, char *dllMinor, char *apiMajor, char *apiMinor)
{
    if (dllMajor) strcpy(dllMajor, "1");
    if (dllMinor) strcpy(dllMinor, "0");
    if (apiMajor) strcpy(apiMajor, "3");
    if (apiMinor) strcpy(apiMinor, "0");
}

short RP(GetErrorMsg)(short errorCode, char *description)
{
    const char *text;
    switch (errorCode)
    {
    case ERR_INVALID_CLIENT_ID: text = "Invalid client ID"; break;
    case ERR_HARDWARE_NOT_RESPONDING: text = "No adapter found"; break;
    case ERR_COMMAND_NOT_SUPPORTED: text = "Command not supported"; break;
    default: return ERR_COMMAND_NOT_SUPPORTED;
    }
    snprintf(description, 80, "%s", text);
    return 0;
}

short RP(GetHardwareStatus)(short clientId, unsigned char *info, short infoSize, short block)
{
    if (!IsConnected(clientId))
        return ERR_INVALID_CLIENT_ID;
    memset(info, 0, infoSize);
    return 0;
}

short RP(ReadDetailedVersion)(short clientId, char *apiVersion, char *dllVersion, char *firmwareVersion)
{
    if (!IsConnected(clientId))
        return ERR_INVALID_CLIENT_ID;
    if (apiVersion) strcpy(apiVersion, "3.0");
    if (dllVersion) strcpy(dllVersion, "1.0");
    if (firmwareVersion) strcpy(firmwareVersion, "1.0");
    return 0;
}

short RP(Ioctl)(short clientId, int ioctlId, unsigned char *input, unsigned char *output)
{
    if (ioctlId != IOCTL_SCAN_DEVICES)
        return ERR_COMMAND_NOT_SUPPORTED;

    /* A 4-byte count, then one 256-byte "id,status,discovery" entry per adapter. */
    int32_t count = adapterCount;
    memcpy(output, &count, sizeof(count));
    for (int i = 0; i < adapterCount; i++)
    {
        memset(output + 4 + i * ADAPTER_ENTRY, 0, ADAPTER_ENTRY);
        memcpy(output + 4 + i * ADAPTER_ENTRY, adapters[i], strlen(adapters[i]));
    }
    return 0;
}

#ifdef CMLNR32
void cmlnr32_SetDataPath(const char *path)
{
    snprintf(dataPath, sizeof(dataPath), "%s", path ? path : "");
}

void cmlnr32_SetBluetoothAddress(const char *address)
{
    snprintf(bluetoothAddress, sizeof(bluetoothAddress), "%s", address ? address : "");
}

static char devicePrefix[64];
static short deviceParamsId;

void cmlnr32_SetDeviceParams(const char *prefix, short deviceId)
{
    snprintf(devicePrefix, sizeof(devicePrefix), "%s", prefix ? prefix : "");
    deviceParamsId = deviceId;
}

void cmlnr32_SetTranslatorMetadata(void *metadata, unsigned short numberOfDevices)
{
}

void cmlnr32_SetToolAddress(unsigned char toolAddress)
{
}

void cmlnr32_CleanUpTranslatorMetadata(void)
{
}
#else
void DorvodorSetDataPath(const char *path)
{
    snprintf(dataPath, sizeof(dataPath), "%s", path ? path : "");
}

void CATD(PREFIX)(const char *path)
{
    DorvodorSetDataPath(path);
}
#endif
