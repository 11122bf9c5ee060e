/* Plain stand-in for the native end-to-end library SecureFramework.dll, which can't be had here.
 * It has the 25 entry points of src/Presence2/SecureFrameworkInterop.cs and does no cryptography:
 * a message or file "encrypted" for a room is handed back as its UTF-8 bytes, keys are empty.
 * Built by src/SquareApi.csproj with cc and loaded by Mono as SecureFramework.dll. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { void *pointer; int32_t size; } RawBuffer;

static RawBuffer last;
static int logOn, appKeySet;

/* UTF-16 text (CharSet.Unicode) to a UTF-8 buffer that stays valid until the next call. */
static RawBuffer *to_buffer(const uint16_t *text)
{
    size_t n = 0, i;
    unsigned char *out;
    while (text && text[n]) n++;
    free(last.pointer);
    out = malloc(n * 3 + 1);
    last.size = 0;
    for (i = 0; i < n; i++) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80) out[last.size++] = (unsigned char)c;
        else if (c < 0x800) { out[last.size++] = 0xC0 | (c >> 6); out[last.size++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[last.size++] = 0xE0 | (c >> 12); out[last.size++] = 0x80 | ((c >> 6) & 0x3F); out[last.size++] = 0x80 | (c & 0x3F); }
        else { out[last.size++] = 0xF0 | (c >> 18); out[last.size++] = 0x80 | ((c >> 12) & 0x3F); out[last.size++] = 0x80 | ((c >> 6) & 0x3F); out[last.size++] = 0x80 | (c & 0x3F); }
    }
    last.pointer = out;
    return &last;
}

static RawBuffer *copy_bytes(const void *data, int32_t size)
{
    free(last.pointer);
    last.pointer = malloc(size > 0 ? size : 1);
    if (size > 0) memcpy(last.pointer, data, size);
    last.size = size;
    return &last;
}

void InitSecureFramework(uint16_t *config) { (void)config; }
void DeinitSecureFramework(void) { free(last.pointer); last.pointer = NULL; last.size = 0; }
int SetRoomMember(int64_t room, void *members, int count) { (void)room; (void)members; return count >= 0 ? 0 : -1; }
int ResetRoomMember(int64_t room, int64_t *members, int count) { (void)room; (void)members; return count >= 0 ? 0 : -1; }
int SetRoomLeader(int64_t room, int64_t leader) { (void)room; (void)leader; return 0; }
int ResetRoomLeader(int64_t room, int64_t leader) { (void)room; (void)leader; return 0; }
int SetEnteredDeivce(int64_t room, void *keys, int count) { (void)room; (void)keys; return count >= 0 ? 0 : -1; }
int SetRoomPasscode(int64_t room, uint16_t *pass) { (void)room; (void)pass; return 0; }
RawBuffer *CreateKeys(int64_t room, int64_t version) { (void)room; (void)version; return copy_bytes("", 0); }
RawBuffer *GenKeyExchangeMsg(int64_t room) { (void)room; return copy_bytes("", 0); }
int SetKeyExchangeMsg(int64_t room, void *device, uint16_t *msg) { (void)room; (void)device; (void)msg; return 0; }
RawBuffer *EncryptMsgForDB(uint16_t *msg) { return to_buffer(msg); }
RawBuffer *DecryptMsgForDB(uint16_t *msg) { return to_buffer(msg); }
RawBuffer *EncryptFileForDB(uint16_t *path) { return to_buffer(path); }
RawBuffer *DecryptFileForDB(uint16_t *path) { return to_buffer(path); }
RawBuffer *GetEncryptedMsg(int64_t room, uint16_t *msg) { (void)room; return to_buffer(msg); }
RawBuffer *GetMsgFromRecv(int64_t room, int64_t sender, void *data, int size) { (void)room; (void)sender; return copy_bytes(data, size); }
RawBuffer *GetEncryptedFile(int64_t room, uint16_t *path) { (void)room; return to_buffer(path); }
RawBuffer *GetFileFromRecv(int64_t room, int64_t sender, uint16_t *path) { (void)room; (void)sender; return to_buffer(path); }
int ExitRoom(int64_t room) { (void)room; return 0; }
int GetVersionInfo(void) { return 1; }
void SetLog(int isOn) { logOn = isOn; }
int SetAppSecurityKey(uint16_t *path) { appKeySet = path != NULL; return 0; }
int UpdateAppSecurityKey(uint16_t *path) { appKeySet = path != NULL; return 0; }
int IsSetAppSecurityKey(void) { return appKeySet; }
