/*
 * Stand-in for the loudspeaker system's native audio library VsipAudioPALib.dll, which cannot be
 * had here. Only the functions that VerintAudio calls, with plain export names; Mono maps the
 * decorated names to them (CYLETOR.Ants.App.Model.dll.config). No sound is made: a broadcast is a
 * state with a start time and, for a WAV file, the length its header gives.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MAX_DEVICES 64

typedef struct {
    char name[100];
    char ip[40];
    int selected;
} Device;

static Device devices[MAX_DEVICES];
static int device_count;
static char last_error[512];
static int playing;        /* 0 nothing, 1 microphone, 2 WAV file */
static int looping;
static double play_end;

static double now_seconds(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

static int fail(const char *message, const char *detail)
{
    snprintf(last_error, sizeof last_error, "%s%s", message, detail ? detail : "");
    return 0;
}

static Device *find_device(void *handle)
{
    Device *device = (Device *)handle;
    if (device < devices || device >= devices + device_count)
        return NULL;
    return device;
}

static int any_selected(void)
{
    for (int i = 0; i < device_count; i++)
        if (devices[i].selected)
            return 1;
    return 0;
}

/* Copies the value of attribute name="..." found inside tag into out. */
static int read_attribute(const char *tag, const char *end, const char *name, char *out, size_t size)
{
    char pattern[32];
    snprintf(pattern, sizeof pattern, " %s=\"", name);
    const char *start = strstr(tag, pattern);
    if (!start || start > end)
        return 0;
    start += strlen(pattern);
    const char *stop = strchr(start, '"');
    if (!stop || stop > end || (size_t)(stop - start) >= size)
        return 0;
    memcpy(out, start, stop - start);
    out[stop - start] = '\0';
    return 1;
}

int VAPA_InitializeLibrary(void)
{
    device_count = 0;
    playing = 0;
    last_error[0] = '\0';
    return 1;
}

int VAPA_FinalizeLibrary(void)
{
    device_count = 0;
    playing = 0;
    return 1;
}

const char *VAPA_GetLastErrorString(void)
{
    return strdup(last_error);
}

/* Reads <Devices><Device name="Gate" ip="127.0.0.21"/>...</Devices>. */
int VAPA_LoadConfigureFile(const char *path)
{
    FILE *file = fopen(path, "rb");
    if (!file)
        return fail("cannot open device list file ", path);
    fseek(file, 0, SEEK_END);
    long length = ftell(file);
    fseek(file, 0, SEEK_SET);
    char *text = malloc(length + 1);
    size_t read = fread(text, 1, length, file);
    fclose(file);
    text[read] = '\0';

    device_count = 0;
    for (const char *tag = strstr(text, "<Device "); tag && device_count < MAX_DEVICES; tag = strstr(tag + 1, "<Device ")) {
        const char *end = strchr(tag, '>');
        if (!end)
            break;
        Device *device = &devices[device_count];
        if (read_attribute(tag, end, "name", device->name, sizeof device->name) &&
            read_attribute(tag, end, "ip", device->ip, sizeof device->ip)) {
            device->selected = 0;
            device_count++;
        }
    }
    free(text);
    if (device_count == 0)
        return fail("no device in device list file ", path);
    return 1;
}

int VAPA_GetAllAudioDevices(void **handles, int max)
{
    int count = device_count < max ? device_count : max;
    for (int i = 0; i < count; i++)
        handles[i] = &devices[i];
    return count;
}

int VAPA_GetDeviceInfo(void *handle, char *name, int name_size, char *ip, int ip_size)
{
    Device *device = find_device(handle);
    if (!device || name_size < 1 || ip_size < 1)
        return fail("unknown device", NULL);
    snprintf(name, name_size, "%s", device->name);
    snprintf(ip, ip_size, "%s", device->ip);
    return 1;
}

int VAPA_SelectDevice(void *handle)
{
    Device *device = find_device(handle);
    if (!device)
        return fail("unknown device", NULL);
    device->selected = 1;
    return 1;
}

int VAPA_UnselectDevice(void *handle)
{
    Device *device = find_device(handle);
    if (!device)
        return fail("unknown device", NULL);
    device->selected = 0;
    return 1;
}

/* Broadcasts the microphone to the selected devices until VAPA_StopPA. */
int VAPA_StartPA(void)
{
    if (!any_selected())
        return fail("no device selected", NULL);
    playing = 1;
    return 1;
}

static unsigned read_le32(const unsigned char *bytes)
{
    return bytes[0] | bytes[1] << 8 | bytes[2] << 16 | (unsigned)bytes[3] << 24;
}

/* Plays a RIFF/WAVE file to the selected devices: for its length, or until VAPA_StopPA when looping. */
int VAPA_StartPAFile(const char *path, int loop)
{
    if (!any_selected())
        return fail("no device selected", NULL);
    FILE *file = fopen(path, "rb");
    if (!file)
        return fail("cannot open WAV file ", path);
    unsigned char header[12], chunk[8], format[16];
    unsigned byte_rate = 0, data_size = 0;
    int has_data = 0;
    if (fread(header, 1, 12, file) != 12 || memcmp(header, "RIFF", 4) || memcmp(header + 8, "WAVE", 4)) {
        fclose(file);
        return fail("not a RIFF/WAVE file: ", path);
    }
    while (!has_data && fread(chunk, 1, 8, file) == 8) {
        unsigned size = read_le32(chunk + 4);
        if (!memcmp(chunk, "fmt ", 4) && size >= 16 && fread(format, 1, 16, file) == 16) {
            byte_rate = read_le32(format + 8);
            size -= 16;
        } else if (!memcmp(chunk, "data", 4)) {
            data_size = size;
            has_data = 1;
            break;
        }
        fseek(file, size + (size & 1), SEEK_CUR);
    }
    fclose(file);
    if (!has_data || byte_rate == 0)
        return fail("WAV file has no format or data chunk: ", path);
    playing = 2;
    looping = loop;
    play_end = now_seconds() + (double)data_size / byte_rate;
    return 1;
}

int VAPA_StopPA(void)
{
    playing = 0;
    return 1;
}

int VAPA_IsWavStopped(void)
{
    if (playing == 2 && !looping && now_seconds() >= play_end)
        playing = 0;
    return !playing;
}
